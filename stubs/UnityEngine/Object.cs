// Stand-in for the Unity engine's object model: Object (fake null), GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal bool kept;
        readonly int id = ++nextId;

        public virtual string name { get; set; }

        /// <summary>
        /// Gives the short type name, as in "Cube (GameObject)", whereas Unity writes the full one,
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) Host.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child's whole root hierarchy is kept here, whereas Unity accepts only root objects
            // and logs a warning for others.
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Serializer.Clone(original, null); }
        public static Object Instantiate(Object original) { return Serializer.Clone(original, null); }
        /// <summary>
        /// The rotation argument is not used, whereas Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Serializer.Clone(original, null, position); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Serializer.Clone(original, parent, null, instantiateInWorldSpace);
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return (T[])FindObjectsOfType(typeof(T), includeInactive); }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var objects = Host.Live.Where(g => includeInactive || g.activeInHierarchy);
            List<Object> found = type == typeof(GameObject) ? objects.ToList<Object>() : objects.SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)).ToList<Object>();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            template = Serializer.Loading;
            transform = new Transform();
            transform.Attach(this);
            if (!template) Host.Live.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken as a tag here, whereas Unity throws when the tag is set to one that
        /// is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !template && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Awaken(this);
            else if (was && !activeInHierarchy) Host.Deactivated(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
                {
                    if (need != null && GetComponent(need) == null) AddComponent(need);
                }
            }
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rt = new RectTransform();
                rt.CopyFrom(transform);
                components.Remove(transform);
                transform = rt;
                rt.Attach(this);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Serializer.ApplyDefaults(c);
            if (activeInHierarchy) Host.Awaken(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.template) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t) Collect(child, list, includeInactive);
        }
        /// <summary>
        /// Inactive objects on the way up are searched too, whereas Unity's overload without
        /// includeInactive skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                var root = Host.Live.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                Transform t = root == null ? null : root.transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return Host.Live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
            go.components.Add(this);
        }

        public override string name { get { return owner.name; } set { owner.name = value; } }
        // As in Unity, a destroyed component has no gameObject to give.
        public GameObject gameObject { get { if (destroyed) throw new MissingReferenceException("The " + GetType().Name + " has been destroyed"); return owner; } }
        /// <summary>
        /// Unlike gameObject, this still answers after the component is destroyed, whereas Unity
        /// throws a MissingReferenceException.
        /// </summary>
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken;
        internal bool live;
        internal bool startPending;
        internal bool started;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (on) Host.Enable(this);
                else Host.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no parameterless method leaves m null, so the Invoke call throws a
            // NullReferenceException, whereas Unity logs that the coroutine could not be started.
            var m = GetType().GetMethod(methodName, Host.AnyInstance, null, Type.EmptyTypes, null);
            return Host.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Host.StopRoutines(r => r.owner == this && r.root == routine); }
        public void StopCoroutine(string methodName) { Host.StopRoutines(r => r.owner == this && r.method == methodName); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Host.Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.ApplyDefaults(o);
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinAttribute : Attribute
    {
        public MinAttribute(float min) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
