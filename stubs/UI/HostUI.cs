// Host API (stand-in only) for UI input: clicks, drags and ended edits as the EventSystem would deliver them.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        // Pointer click at the object's position, to the handlers of the object or of its nearest ancestor that has one
        public static void Click(GameObject go)
        {
            var data = PointerAt(go);
            foreach (var h in Handlers<IPointerClickHandler>(Nearest<IPointerClickHandler>(go)))
            {
                Deliver(() => h.OnPointerClick(data));
            }
        }

        // Begin drag, one drag by delta and end drag on the nearest object that takes drags; released
        // over the pressed object, its click comes before the end drag, as the EventSystem sends them
        public static void Drag(GameObject go, Vector2 delta)
        {
            var target = Nearest<IDragHandler>(go);
            var press = Nearest<IPointerClickHandler>(go);
            var data = PointerAt(go);
            data.delta = delta;
            foreach (var h in Handlers<IBeginDragHandler>(target))
            {
                Deliver(() => h.OnBeginDrag(data));
            }
            data.position += delta;
            foreach (var h in Handlers<IDragHandler>(target))
            {
                Deliver(() => h.OnDrag(data));
            }
            if (press != null && press.transform is RectTransform rt && RectTransformUtility.RectangleContainsScreenPoint(rt, data.position))
            {
                foreach (var h in Handlers<IPointerClickHandler>(press))
                {
                    Deliver(() => h.OnPointerClick(data));
                }
            }
            foreach (var h in Handlers<IEndDragHandler>(target))
            {
                Deliver(() => h.OnEndDrag(data));
            }
        }

        public static void EndEdit(InputField field, string text)
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        static PointerEventData PointerAt(GameObject go)
        {
            var p = go.transform.position;
            return new PointerEventData(null) { position = new Vector2(p.x, p.y), pressPosition = new Vector2(p.x, p.y) };
        }

        // As the EventSystem does, a handler that throws is logged and the others still run
        static void Deliver(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static GameObject Nearest<T>(GameObject go) where T : class
        {
            if (go == null || !go.activeInHierarchy)
            {
                return null;
            }
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Handlers on the object that are active and enabled
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null)
            {
                return list;
            }
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    list.Add(h);
                }
            }
            return list;
        }
    }
}
