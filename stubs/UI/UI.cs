// Stand-in for UnityEngine.UI: graphics, the selectable controls with their value events, ScrollRect and GraphicRaycaster.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Neither eventData.button nor the button's active state is checked here, unlike Unity's
        /// Button, which ignores clicks other than the left one and invokes onClick only while it
        /// is active and interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// The pointer button is ignored here too, whereas Unity's Toggle switches only on a left
        /// click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        // Clamped to the range (rounded for whole numbers); fires only on a change
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    v = Mathf.Round(v);
                }
                if (m_Value == v)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_Value;
        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp01(value);
                if (m_Value == v)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text = "";

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        public DropdownEvent onValueChanged = new DropdownEvent();

        // Clamped to the options; fires only on a change
        public int value
        {
            get => m_Value;
            set
            {
                var v = Math.Max(0, Math.Min(value, options.Count - 1));
                if (m_Value == v)
                {
                    return;
                }
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> texts)
        {
            foreach (var t in texts)
            {
                options.Add(new OptionData(t));
            }
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = m_Value < options.Count ? options[m_Value].text : "";
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        /// <summary>
        /// Here text is a plain field, so setting it raises nothing, while setting Unity's
        /// InputField.text raises onValueChanged; this stub has no onValueChanged at all.
        /// </summary>
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Scrollbar horizontalScrollbar;
        float m_HorizontalPosition;

        // Kept in step with the horizontal scrollbar when there is one
        public float horizontalNormalizedPosition
        {
            // Here the position is a stored, clamped number that moves no content, not a value
            // worked out from the content and viewport bounds as in Unity's ScrollRect.
            get => horizontalScrollbar != null ? horizontalScrollbar.value : m_HorizontalPosition;
            set
            {
                m_HorizontalPosition = Mathf.Clamp01(value);
                if (horizontalScrollbar != null)
                {
                    horizontalScrollbar.value = m_HorizontalPosition;
                }
            }
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        // Active, enabled raycast targets under this object whose screen rect holds the position, topmost first
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            Collect(transform, eventData.position, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        static void Collect(Transform t, Vector2 position, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            var g = t.GetComponent<Graphic>();
            if (g != null && g.isActiveAndEnabled && g.raycastTarget && t is RectTransform rt
                && RectTransformUtility.RectangleContainsScreenPoint(rt, position))
            {
                hits.Add(new RaycastResult { gameObject = t.gameObject });
            }
            for (var i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), position, hits);
            }
        }
    }
}
