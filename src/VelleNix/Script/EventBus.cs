/*
 * A global, string-keyed event registry. The handlers for each name are stored as one combined
 * delegate in a static dictionary: On adds a handler, Off removes one and Emit invokes them all.
 * Overloads cover handlers with zero to four arguments. On, Off and Emit for a name must use the
 * same delegate type, because the stored object is cast back with as. Handlers run synchronously,
 * in subscription order, on the thread that calls Emit.
 */
using System;
using System.Collections.Generic;

namespace VelleNix.Script
{
    public static class EventBus
    {
        /// <summary>
        /// Values are typed as object so that one dictionary can hold delegates of every arity. Off
        /// removes a name's entry once its last handler is gone.
        /// </summary>
        private static readonly Dictionary<string,object> _events = new Dictionary<string, object>();

        /// <summary>
        /// Event names used as keys, so publishers and subscribers agree on the same string.
        /// </summary>
        public const string OnLanguageChanged = "OnLanguageChanged";

        public const string OnTargetFinded = "OnTargetFinded";
        
        #region 无参数事件

        //监听
        public static void On(string name, Action h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                // If the stored delegate has a different signature, as yields null and the
                // combination is just h, so the new handler replaces the earlier ones for that
                // name.
                var old = (e as Action);
                _events[name] = old + h;
            }
            else
            {
                _events.Add(name, h);
            }
        }
        
        //取消监听
        public static void Off(string name, Action h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = e as Action;
                // Delegate subtraction removes the last matching occurrence of h. Removing a
                // handler that was never added leaves the list unchanged.
                old -= h;
                if (old==null)
                    _events.Remove(name);
                else
                    _events[name] = old;
            }
        }
        
        //发射
        public static void Emit(string name)
        {
            if (_events.TryGetValue(name, out var e))
            {
                (e as Action)?.Invoke();
            }
        }
        

        #endregion

        #region 1参数事件

        //监听
        public static void On<T>(string name, Action<T> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                // Same add-or-create logic as the parameterless On. Here the key's existing
                // delegate must also be an Action<T> for the handlers to combine.
                var old = (e as Action<T>);
                _events[name] = old + h;
            }
            else
            {
                _events.Add(name, h);
            }
        }
        
        //取消监听
        public static void Off<T>(string name, Action<T> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = e as Action<T>;
                old -= h;
                if (old==null)
                    _events.Remove(name);
                else
                    _events[name] = old;
            }
        }
        
        //发射
        public static void Emit<T>(string name,T data)
        {
            // T must match the registration exactly. An Action<string> handler is not reached by
            // Emit<object>, because the as cast then yields null.
            if (_events.TryGetValue(name, out var e))
            {
                (e as Action<T>)?.Invoke(data);
            }
        }
        

        #endregion

        #region 2参数事件

        //监听
        public static void On<T,T2>(string name, Action<T,T2> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                // Two-argument version of the same add-or-create logic.
                var old = (e as Action<T,T2>);
                _events[name] = old + h;
            }
            else
            {
                _events.Add(name, h);
            }
        }
        
        //取消监听
        public static void Off<T,T2>(string name, Action<T,T2> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = e as Action<T,T2>;
                old -= h;
                if (old==null)
                    _events.Remove(name);
                else
                    _events[name] = old;
            }
        }
        
        //发射
        public static void Emit<T,T2>(string name,T t, T2 t2)
        {
            // Both type arguments are inferred from the call. Emit(name, 1, 2f) becomes
            // Emit<int,float> and misses handlers registered as <int,int>.
            if (_events.TryGetValue(name, out var e))
            {
                (e as Action<T,T2>)?.Invoke(t,t2);
            }
        }
        

        #endregion

        #region 3参数事件

        //监听
        public static void On<T,T2,T3>(string name, Action<T,T2,T3> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = (e as Action<T,T2,T3>);
                _events[name] = old + h;
            }
            else
            {
                _events.Add(name, h);
            }
        }
        
        //取消监听
        public static void Off<T,T2,T3>(string name, Action<T,T2,T3> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = e as Action<T,T2,T3>;
                old -= h;
                if (old==null)
                    _events.Remove(name);
                else
                    _events[name] = old;
            }
        }
        
        //发射
        public static void Emit<T,T2,T3>(string name,T t, T2 t2, T3 t3)
        {
            // A handler that throws stops the remaining handlers in the combined delegate, and the
            // exception propagates out of Emit.
            if (_events.TryGetValue(name, out var e))
            {
                (e as Action<T,T2,T3>)?.Invoke(t,t2,t3);
            }
        }
        

        #endregion

        #region 4参数事件

        //监听
        public static void On<T,T2,T3,T4>(string name, Action<T,T2,T3,T4> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = (e as Action<T,T2,T3,T4>);
                _events[name] = old + h;
            }
            else
            {
                _events.Add(name, h);
            }
        }
        
        //取消监听
        public static void Off<T,T2,T3,T4>(string name, Action<T,T2,T3,T4> h)
        {
            if (_events.TryGetValue(name, out var e))
            {
                var old = e as Action<T,T2,T3,T4>;
                old -= h;
                if (old==null)
                    _events.Remove(name);
                else
                    _events[name] = old;
            }
        }
        
        //发射
        public static void Emit<T,T2,T3,T4>(string name,T t, T2 t2, T3 t3, T4 t4)
        {
            // Delegates are immutable, so handlers added or removed while Emit runs take effect
            // only from the next Emit.
            if (_events.TryGetValue(name, out var e))
            {
                (e as Action<T,T2,T3,T4>)?.Invoke(t,t2,t3,t4);
            }
        }

        #endregion
        
        #region helper

        /// <summary>
        /// Unlike the names above, these are static fields rather than constants, so their values
        /// can be reassigned at runtime.
        /// </summary>
        public static string OnGameReseted = "OnGameReseted";

        public static string OnMagnifierToggle = "OnMagnifierToggle";

        /// <summary>
        /// Drops every handler for the name at once, whatever its signature.
        /// </summary>
        public static void RemoveEventHandles(string name)
        {
            _events.Remove(name);
        }

        #endregion
    }
}
