// Stand-in for Unity's asset side: Resources.Load of the files under Resources/ (text, PNG
// sprites, WAV clips, .asset ScriptableObjects and .prefab GameObject templates, both JSON),
// Instantiate's copy of serialized fields, serialized-field defaults and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in Extensions(systemTypeInstance))
            {
                string file = Path.Combine(Root, path + ext);
                Object o;
                if (cache.TryGetValue(file, out o)) return o;
                if (!File.Exists(file)) continue;
                o = Read(file, ext);
                o.name = Path.GetFileName(path);
                cache[file] = o;
                return systemTypeInstance.IsInstanceOfType(o) ? o : null;
            }
            return null;
        }

        static string[] Extensions(Type t)
        {
            // A PNG is always read as a Sprite (see Read), so asking for a Texture2D fails the
            // type check below and gives null in this stub, unlike Unity, which returns the
            // imported texture for the same path.
            if (t == typeof(Sprite) || t == typeof(Texture2D)) return new[] { ".png" };
            if (t == typeof(TextAsset)) return new[] { ".json", ".txt" };
            if (t == typeof(AudioClip)) return new[] { ".wav" };
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return new[] { ".prefab" };
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return new[] { ".asset" };
            return new[] { ".prefab", ".asset", ".json", ".txt", ".png", ".wav" };
        }

        static Object Read(string file, string ext)
        {
            switch (ext)
            {
                case ".png":
                    byte[] png = File.ReadAllBytes(file);
                    var tex = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = Path.GetFileNameWithoutExtension(file) };
                    return new Sprite { texture = tex };
                case ".wav":
                    byte[] wav = File.ReadAllBytes(file);
                    int byteRate = BitConverter.ToInt32(wav, 28);
                    return new AudioClip { length = byteRate == 0 ? 0 : (wav.Length - 44) / (float)byteRate };
                case ".prefab":
                    return Serializer.ReadPrefab(JObject.Parse(File.ReadAllText(file)));
                case ".asset":
                    return Serializer.ReadAsset(JObject.Parse(File.ReadAllText(file)));
                default:
                    return new TextAsset(File.ReadAllText(file));
            }
        }

        static int BigEndian(byte[] b, int at) { return b.Length < at + 4 ? 0 : (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        internal static void Reset() { cache.Clear(); }
    }

    internal static class Serializer
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Assembly engine = typeof(Object).Assembly;
        internal static bool Loading;
        static bool cloning;

        internal static bool Suspended { get { return Loading || cloning; } }

        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == engine).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
            }).FirstOrDefault(x => typeof(Object).IsAssignableFrom(x) && (x.FullName == name || x.Name == name));
            if (t == null) throw new TypeLoadException("No script named " + name);
            return types[name] = t;
        }

        // The fields Unity keeps: public or [SerializeField], not [NonSerialized], static or readonly;
        // for the engine's own types every field that is not [NonSerialized].
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Host.AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1) continue; // Unity keeps no multidimensional arrays
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.FieldType.IsInterface || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>))) continue;
                    yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray
                && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == engine) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        // Unity's defaults for null serialized fields of the game's types.
        internal static void ApplyDefaults(object o, int depth = 0)
        {
            if (depth > 6) return;
            foreach (FieldInfo f in Fields(o.GetType()).Where(x => x.DeclaringType.Assembly != engine))
            {
                Type t = f.FieldType;
                object current = f.GetValue(o);
                if (current != null && t.IsValueType && t.Assembly != engine && t.Assembly != typeof(object).Assembly)
                {
                    ApplyDefaults(current, depth + 1);
                    f.SetValue(o, current);
                }
                if (current != null) continue;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsGenericType || IsSerializableClass(t) ? Activator.CreateInstance(t) : null;
                if (v == null) continue;
                f.SetValue(o, v);
                if (IsSerializableClass(t)) ApplyDefaults(v, depth + 1);
            }
        }

        internal static GameObject ReadPrefab(JObject json)
        {
            Loading = true;
            try
            {
                var pending = new List<KeyValuePair<Component, JObject>>();
                GameObject root = Build(json, null, pending);
                foreach (var p in pending) Populate(p.Key, p.Value, root);
                return root;
            }
            finally
            {
                Loading = false;
            }
        }

        static GameObject Build(JObject json, Transform parent, List<KeyValuePair<Component, JObject>> pending)
        {
            var go = new GameObject((string)json["name"] ?? "GameObject");
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive((bool?)json["active"] ?? true);
            go.tag = (string)json["tag"] ?? "Untagged";
            go.layer = (int?)json["layer"] ?? 0;
            var required = new HashSet<Component>(go.components);
            foreach (JObject c in json["components"] ?? new JArray())
            {
                Type t = FindType((string)c["script"]);
                Component comp = go.components.FirstOrDefault(x => x.GetType() == t && required.Remove(x));
                if (comp == null)
                {
                    int before = go.components.Count;
                    comp = go.AddComponent(t);
                    foreach (Component extra in go.components.Skip(before)) if (extra != comp) required.Add(extra);
                }
                pending.Add(new KeyValuePair<Component, JObject>(comp, c));
            }
            foreach (JObject child in json["children"] ?? new JArray()) Build(child, go.transform, pending);
            return go;
        }

        internal static ScriptableObject ReadAsset(JObject json)
        {
            var o = (ScriptableObject)Activator.CreateInstance(FindType((string)json["script"]), true);
            ApplyDefaults(o);
            Populate(o, json, null);
            return o;
        }

        static void Populate(object target, JObject json, GameObject root)
        {
            Type type = target.GetType();
            foreach (JProperty p in json.Properties())
            {
                if (p.Name == "script") continue;
                FieldInfo f = Fields(type).FirstOrDefault(x => x.Name == p.Name);
                if (f != null)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, root));
                    continue;
                }
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                // A JSON key that matches neither a serialized field nor a public writable
                // property throws here, unlike Unity, which quietly drops serialized data it has
                // no field for; public properties are also set here, which Unity's serializer does
                // not do for script types.
                if (prop == null || !prop.CanWrite) throw new MissingMemberException(type.Name, p.Name);
                prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
            }
        }

        static object Convert(JToken tok, Type t, GameObject root)
        {
            if (tok == null || tok.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return Resolve((string)tok, t, root);
            if (t.IsArray)
            {
                var items = tok.Select(x => Convert(x, t.GetElementType(), root)).ToArray();
                Array a = Array.CreateInstance(t.GetElementType(), items.Length);
                Array.Copy(items, a, items.Length);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JToken x in tok) list.Add(Convert(x, t.GetGenericArguments()[0], root));
                return list;
            }
            if (tok is JArray && t.GetField("m_PersistentCalls", Host.AnyInstance) != null)
            {
                object ev = Activator.CreateInstance(t);
                FieldInfo calls = t.GetField("m_PersistentCalls", Host.AnyInstance);
                calls.SetValue(ev, Convert(tok, calls.FieldType, root));
                return ev;
            }
            if (tok is JObject && !t.IsPrimitive && t.Assembly != typeof(object).Assembly && (t.IsClass || t.Assembly != engine))
            {
                object o = Activator.CreateInstance(t, true);
                ApplyDefaults(o);
                Populate(o, (JObject)tok, root);
                return o;
            }
            return tok.ToObject(t);
        }

        static Object Resolve(string path, Type t, GameObject root)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (root != null && (path == "." || path.StartsWith("./")))
            {
                Transform tr = path == "." ? root.transform : root.transform.Find(path.Substring(2));
                if (tr == null) throw new ArgumentException("No object at " + path + " in " + root.name);
                return Pick(tr.gameObject, t);
            }
            Object o = Resources.Load(path, typeof(Component).IsAssignableFrom(t) ? typeof(GameObject) : t);
            if (o == null) throw new FileNotFoundException("No resource at " + path);
            return o is GameObject ? Pick((GameObject)o, t) : o;
        }

        static Object Pick(GameObject go, Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Object)) return go;
            return go.GetComponent(t) ?? throw new ArgumentException(go.name + " has no " + t.Name);
        }

        // Instantiate: copies the hierarchy and its serialized fields, pointing references inside
        // the copied hierarchy at the copies.
        internal static Object Clone(Object original, Transform parent, Vector3? position = null, bool worldPositionStays = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject)
            {
                var so = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, so, new Dictionary<Object, Object>(), 0);
                so.name = original.name + "(Clone)";
                return so;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            cloning = true;
            try
            {
                copy = Copy(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map, 0);
                copy.name = source.name + "(Clone)";
                Transform t = copy.transform;
                if (parent != null) t.SetParent(parent, false);
                if (worldPositionStays || position.HasValue) t.position = position ?? source.transform.position;
            }
            finally
            {
                cloning = false;
            }
            Host.Awaken(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.SetActive(source.activeSelf);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components.ToList())
            {
                Component comp = c is RectTransform ? go.AddComponent(typeof(RectTransform))
                    : c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) comp.Attach(go);
                if (c is Behaviour) ((Behaviour)comp).enabled = ((Behaviour)c).enabled;
                map[c] = comp;
            }
            foreach (Transform child in source.transform) Copy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            if (from is Transform)
            {
                var a = (Transform)from;
                var b = (Transform)to;
                b.localPosition = a.localPosition;
                b.localScale = a.localScale;
                b.localRotation = a.localRotation;
            }
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            var o = v as Object;
            if (!(o is null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var array = v as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return a;
            }
            var list = v as IList;
            if (list != null)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in list) l.Add(CopyValue(x, map, depth));
                return l;
            }
            if (depth > 6 || v.GetType().Assembly == typeof(object).Assembly) return v;
            // A field whose class lacks [Serializable] is still copied into the clone here, since
            // Fields does not check the field's class; Unity does not serialize such a field, so
            // its Instantiate leaves the clone's field as the constructor made it.
            object copy = v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            // The requested type is not checked in this stub: Unity throws for a top-level array
            // or primitive and for types deriving from UnityEngine.Object, while here such types
            // go straight to Json.NET.
            object o = JsonConvert.DeserializeObject(json, type, settings);
            return o ?? Activator.CreateInstance(type);
        }

        class FieldResolver : DefaultContractResolver
        {
            // Fields of the game's own classes and structs are kept only when the type is [Serializable].
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serializer.Fields(objectType).Where(f => Kept(f.FieldType)).Cast<MemberInfo>().ToList();
            }

            static bool Kept(Type t)
            {
                if (t.IsArray) t = t.GetElementType();
                else if (t.IsGenericType) t = t.GetGenericArguments()[0];
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly
                    || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
