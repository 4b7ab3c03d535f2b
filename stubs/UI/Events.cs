// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): runtime listeners plus persistent calls set from prefab files.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // One call set in a prefab: a method by name on the target or on its GameObject's components
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        /// <summary>
        /// Unity's persistent call also stores an argument mode, fixed arguments and a call state;
        /// here only target and method exist, so a prefab can pass no fixed value and cannot switch
        /// a call off.
        /// </summary>
        public string method;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public abstract void RemoveAllListeners();

        // Runs each persistent call; argType is null for an event without argument
        protected void InvokePersistent(Type argType, object arg)
        {
            if (m_PersistentCalls == null)
            {
                return;
            }
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call == null || call.target == null || string.IsNullOrEmpty(call.method))
                {
                    continue;
                }
                // Unity calls a persistent method on the stored target only; here, when the target
                // has no match, its GameObject and then each component on it are tried, and the
                // first match is called.
                var go = call.target as GameObject ?? ((Component)call.target).gameObject;
                var owners = new List<object> { call.target };
                if (!ReferenceEquals(go, call.target))
                {
                    owners.Add(go);
                }
                owners.AddRange(go.GetComponents<Component>());
                foreach (var owner in owners)
                {
                    var m = FindMethod(owner.GetType(), call.method, argType);
                    if (m == null)
                    {
                        continue;
                    }
                    try
                    {
                        m.Invoke(owner, m.GetParameters().Length == 0 ? null : new[] { arg });
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    break;
                }
            }
        }

        // A method taking the event's argument wins over one taking none; private methods of base types count
        static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            MethodInfo none = null;
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType))
                    {
                        return m;
                    }
                    if (ps.Length == 0 && none == null)
                    {
                        none = m;
                    }
                }
            }
            return none;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Calls;

        List<UnityAction> Calls => m_Calls ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Calls.Add(call);

        public override void RemoveAllListeners() => Calls.Clear();

        public void Invoke()
        {
            InvokePersistent(null, null);
            foreach (var call in Calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> m_Calls;

        List<UnityAction<T0>> Calls => m_Calls ??= new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => Calls.Add(call);

        public override void RemoveAllListeners() => Calls.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(typeof(T0), arg0);
            foreach (var call in Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
