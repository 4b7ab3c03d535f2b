/*
 * Wraps a serializable value and notifies subscribers with (new, old) on every assignment to
 * Value, even when the new value equals the old one.
 */
using System;
using UnityEngine;

namespace VelleNix.LORVAREL
{
    [Serializable]
    public class Observerable<T>
    {
        [SerializeField] protected T value;

        public Observerable(T t)
        {
            value = t;
        }

        private event Action<T, T> events;
        /// <summary>
        /// Subscribing invokes every current subscriber, not just the new one, passing the current
        /// value as both new and old.
        /// </summary>
        public void On(Action<T, T> action)
        {
            events += action;
            events?.Invoke(value,value);
        }
        
        public void Off(Action<T, T> action)
        {
            events -= action;
        }
        
        public T Value
        {
            get => value;
            set 
            {
                var old = this.value;
                this.value = value;
                events?.Invoke(this.value, old);
            }
        }
    }
}
