// Stand-in for the Unity player loop. Host is the stand-in's own API: the example and the tests
// play the player's part through it (frames, scenes, input); the game's code never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static bool building;
        static int pendingScene = -1;
        static bool inEndOfFrame;
        static Action loaded;
        static readonly List<Action> ticks = new List<Action>();

        internal static event Action AfterUpdateHooks;
        internal static event Action ResetHooks;

        /// <summary>Builds the objects of scene i (given by the program that plays the scenes).</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Scene names in build order.</summary>
        public static string[] SceneNames = new string[0];
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>The machine's language unless set.</summary>
        public static SystemLanguage? SystemLanguage;
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }
        public static int ActiveScene { get; private set; } = -1;

        internal static bool Suspended { get { return building || Serializer.Suspended; } }

        public static SystemLanguage Language()
        {
            if (SystemLanguage.HasValue) return SystemLanguage.Value;
            string lang = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
            UnityEngine.SystemLanguage value;
            return Enum.TryParse(lang, out value) ? value : UnityEngine.SystemLanguage.English;
        }

        /// <summary>Clears every object, scene, input and time: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            Live.Clear();
            Routines.Clear();
            Invokes.Clear();
            destroys.Clear();
            pendingScene = -1;
            ActiveScene = -1;
            loaded = null;
            ticks.Clear();
            QuitRequested = false;
            FrameCount = 0;
            SystemLanguage = null;
            SceneBuilder = null;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Random.InitState(0);
            SceneManager.sceneLoaded = null;
            Application.Reset();
            ResetHooks?.Invoke();
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt = 1f / 60)
        {
            // No FixedUpdate or physics step runs in this frame, whereas Unity calls FixedUpdate
            // on its fixed timestep ahead of Update.
            FrameCount++;
            Time.Advance(dt);
            foreach (Behaviour b in Behaviours().Where(b => b.startPending).ToList())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                b.startPending = false;
                b.started = true;
                Call(b, "Start");
            }
            if (Input.GetMouseButtonDown(0)) MouseDown();
            foreach (Behaviour b in Behaviours().Where(b => b.started).ToList())
            {
                if (b.isActiveAndEnabled) Call(b, "Update");
            }
            RunRoutines(false);
            foreach (InvokeCall i in Invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (!Invokes.Contains(i)) continue;
                if (i.rate < 0) Invokes.Remove(i);
                else i.time += i.rate;
                if (i.owner) Call(i.owner, i.method);
                else Invokes.Remove(i);
            }
            foreach (Action tick in ticks.ToList()) tick();
            AfterUpdateHooks?.Invoke();
            foreach (Behaviour b in Behaviours().Where(b => b.started).ToList())
            {
                if (b.isActiveAndEnabled) Call(b, "LateUpdate");
            }
            GUI.BeginFrame();
            foreach (Behaviour b in Behaviours().Where(b => b.started).ToList())
            {
                if (b.isActiveAndEnabled) Call(b, "OnGUI");
            }
            inEndOfFrame = true;
            RunRoutines(true);
            inEndOfFrame = false;
            // Objects passed to Destroy stay alive through OnGUI and the end-of-frame coroutines
            // and go only here, whereas Unity removes them after the Update loop and before
            // rendering, so before OnGUI runs and WaitForEndOfFrame resumes.
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingScene >= 0) LoadNow();
            Input.EndFrame();
        }

        /// <summary>Runs frames of dt seconds until the given game time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return Live.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<Behaviour>().Where(b => b.awoken);
        }

        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        internal static AsyncOperation LoadAsync(int index)
        {
            var op = new AsyncOperation();
            Action tick = null;
            tick = () =>
            {
                // Progress climbs by a fixed 0.3 each frame whatever the scene, reaching 0.9 on
                // the third tick (0.3, 0.6, 0.9), while Unity's reflects the real loading; once
                // activation is allowed the scene is requested, loads at the end of that frame,
                // and Finish then sets isDone.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation) return;
                ticks.Remove(tick);
                RequestScene(index);
                loaded = () => op.Finish();
            };
            ticks.Add(tick);
            return op;
        }

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in Live.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(go);
            Time.timeSinceLevelLoad = 0;
            ActiveScene = index;
            var before = new HashSet<GameObject>(Live);
            building = true;
            try
            {
                SceneBuilder?.Invoke(index);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in Live.Where(g => !before.Contains(g) && g.transform.parent == null).ToList()) Awaken(go);
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene(), LoadSceneMode.Single);
            foreach (Behaviour b in Behaviours().ToList()) Call(b, "OnLevelWasLoaded", index);
            loaded?.Invoke();
            loaded = null;
        }

        // Awake and OnEnable of every behaviour in the active part of the hierarchy.
        internal static void Awaken(GameObject go)
        {
            if (Suspended || !go.activeInHierarchy) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && go.activeInHierarchy) Enable(b);
            }
            foreach (Transform child in go.transform) Awaken(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Transform child in go.transform) Deactivated(child.gameObject);
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) Disable(b);
            StopRoutines(r => r.owner.gameObject == go);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.live) return;
            b.live = true;
            Call(b, "OnEnable");
            if (!b.started) b.startPending = true;
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.Where(x => !(x is Transform)).ToList()) DestroyNow(c);
                go.transform.destroyed = true;
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                Live.Remove(go);
                return;
            }
            var b = obj as Behaviour;
            if (b != null)
            {
                Disable(b);
                if (b.awoken) Call(b, "OnDestroy");
                StopRoutines(r => r.owner == b);
                Invokes.RemoveAll(i => i.owner == b);
            }
            var comp = obj as Component;
            if (comp is Transform && !comp.gameObject.destroyed)
            {
                DestroyNow(comp.gameObject);
                return;
            }
            if (comp != null) comp.gameObject.components.Remove(comp);
            obj.destroyed = true;
        }

        static void MouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Collider2D hit = Physics2D.HitAt(cam.ScreenToWorldPoint(Input.mousePosition), Physics2D.DefaultRaycastLayers);
            if (hit == null) return;
            foreach (MonoBehaviour b in hit.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.isActiveAndEnabled && b.started) Call(b, "OnMouseDown");
            }
        }

        /// <summary>Calls a message by name on the most derived type that declares it.</summary>
        internal static object Call(Component c, string method, params object[] args)
        {
            string key = c.GetType().FullName + ":" + method + ":" + args.Length;
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    // As in Unity, a message may be declared without its parameter
                    m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).Where(x => x.Name == method && (x.GetParameters().Length == args.Length || x.GetParameters().Length == 0))
                        .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                }
                messages[key] = m;
            }
            if (m == null) return null;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == args.Length ? args : null);
                var routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, routine, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var r = new Coroutine { owner = owner, root = routine, method = method };
            r.stack.Push(routine);
            Routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine r in Routines.Where(x => match(x)).ToList())
            {
                r.done = true;
                Routines.Remove(r);
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine r in Routines.ToList())
            {
                if (r.done) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    StopRoutines(x => x == r);
                    continue;
                }
                if ((r.wait is WaitForEndOfFrame) == endOfFrame && Ready(r)) Advance(r);
            }
        }

        static bool Ready(Coroutine r)
        {
            object w = r.wait;
            if (w is WaitForEndOfFrame) return true;
            if (r.frame == FrameCount) return false;
            if (w is WaitForSeconds) return Time.time >= r.since + ((WaitForSeconds)w).seconds - 1e-5f;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        static void Advance(Coroutine r)
        {
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    r.stack.Clear();
                    r.stack.Push(top);
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        r.done = true;
                        Routines.Remove(r);
                    }
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    r.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                r.wait = top.Current;
                r.frame = inEndOfFrame && !(r.wait is WaitForEndOfFrame) ? -1 : FrameCount;
                r.since = Time.time;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            Invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float since;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// Finish raises no completed event, which Unity's AsyncOperation raises for its listeners
        /// when the operation ends.
        /// </summary>
        internal void Finish()
        {
            isDone = true;
            progress = 1;
        }
    }
}
