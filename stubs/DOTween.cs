// Stand-in for DOTween: move, local rotate and scale tweens that interpolate linearly from the value
// at their start, sequences that play appended tweens one after another, loops (-1 for ever) and
// Clear. The host advances every tween through DOTween.ManualUpdate each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast }

    public class Tween
    {
        internal float duration;
        private float elapsed;
        private int loops = 1;

        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        /// <summary>Moves on by deltaTime; true once every loop has played.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (loops >= 0 && elapsed >= duration * loops)
            {
                Goto(duration);
                return true;
            }
            Goto(duration > 0 ? elapsed % duration : duration);
            return false;
        }

        internal virtual void Goto(float time) { }
    }

    public class Tweener : Tween
    {
        private Func<Action<float>> begin;
        private Action<float> apply;

        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
        }

        internal override void Goto(float time)
        {
            if (apply == null)
                apply = begin();
            // Progress is passed on as a plain fraction, so the motion is linear; DOTween's own
            // tweens ease with OutQuad by default unless another ease is set.
            apply(duration > 0 ? time / duration : 1);
        }
    }

    public class Sequence : Tween
    {
        private List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            tweens.Add(tween);
            duration += tween.duration;
            return this;
        }

        internal override void Goto(float time)
        {
            var start = 0f;
            foreach (var tween in tweens)
            {
                if (time >= start)
                    tween.Goto(Math.Min(time - start, tween.duration));
                start += tween.duration;
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static void Clear() { active.Clear(); }

        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // unscaledDeltaTime is ignored and every active tween moves here; in DOTween,
            // ManualUpdate advances only tweens set to the manual update type, while the others
            // update on their own each frame.
            foreach (var tween in active.ToList())
                if (tween.Advance(deltaTime))
                    active.Remove(tween);
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(duration, () =>
            {
                var from = target.position;
                return t => target.position = from + (endValue - from) * t;
            }));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(duration, () =>
            {
                var from = target.localScale;
                return t => target.localScale = from + (endValue - from) * t;
            }));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Add(new Tweener(duration, () =>
            {
                var from = target.localRotation;
                var to = Quaternion.Euler(endValue);
                return t => target.localRotation = Quaternion.Lerp(from, to, t);
            }));
        }
    }
}
