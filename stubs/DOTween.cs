// Stands in for the DOTween library (DG.Tweening): a small tween engine run by the host's frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub, unlike DOTween, whose Ease enum has many more
    /// curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        public TweenCallback onComplete;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool active = true;

        static Tween()
        {
            Host.AfterUpdateHooks += UpdateAll;
            Host.ResetHooks += () => running.Clear();
        }

        protected Tween()
        {
            running.Add(this);
        }

        static void UpdateAll()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.active)
                    t.Step(Time.deltaTime);
                if (!t.active)
                    running.Remove(t);
            }
        }

        internal abstract void Step(float dt);
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        internal Vector3 start, end;
        readonly float duration;
        float elapsed;
        internal bool started;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        internal void ToFrom()
        {
            start = end;
            end = getter();
            started = true;
            setter(start);
        }

        internal override void Step(float dt)
        {
            if (target == null)
            {
                active = false;
                return;
            }
            if (!started)
            {
                start = getter();
                started = true;
            }
            elapsed += dt;
            float pos = duration > 0 ? elapsed / duration : float.MaxValue;
            bool done = loops >= 0 && pos >= loops;
            int i = done ? loops - 1 : (int)pos;
            float f = done ? 1f : pos - i;
            if (loopType == LoopType.Yoyo && i % 2 == 1)
                f = 1f - f;
            float e = EaseManager.Evaluate(ease, f, 1f);
            setter(start + (end - start) * e);
            if (done)
            {
                active = false;
                onComplete?.Invoke();
            }
        }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t)
        {
            return t.active;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Starts at the given value and goes to the current one.
        public static Tweener From(this Tweener t)
        {
            t.ToFrom();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(v.x, s.y, s.z);
            }, new Vector3(endValue, 0f, 0f), duration);
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>
        /// Takes only the ease, time and duration here and gives OutQuad for any ease other than
        /// Linear, while DOTween's own Evaluate also takes a custom ease function, an overshoot and
        /// a period.
        /// </summary>
        public static float Evaluate(Ease easeType, float time, float duration)
        {
            float t = time / duration;
            return easeType == Ease.Linear ? t : -t * (t - 2f);
        }
    }
}
