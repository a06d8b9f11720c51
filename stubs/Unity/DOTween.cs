// Stand-in for DOTween (DG.Tweening): Vector3 tweens and sequences that take their start value
// when they start, move each frame by their ease and loops, and end exactly on their end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InSine, OutSine, InOutSine, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started;
        // DOTween's default ease for tweens is OutQuad.
        internal Func<float, float> ease = t => t * (2 - t);
        internal Action begin;
        internal Action<float> apply;

        internal virtual void Begin() { begin(); }
        internal virtual void Apply(float t) { apply(t); }

        public float Duration() { return loops < 0 ? float.PositiveInfinity : duration * loops; }

        /// <summary>Moves to the given time from its start; true once it is complete.</summary>
        internal bool Goto(float time)
        {
            if (!started) { started = true; Begin(); }
            bool complete = loops >= 0 && time >= duration * loops;
            int loop = complete ? loops - 1 : duration > 0 ? (int)(time / duration) : 0;
            float t = complete || duration <= 0 ? 1 : (time - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(t <= 0 ? 0 : t >= 1 ? 1 : ease(t));
            return complete;
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float lastStart;

        public Sequence() { ease = t => t; }

        public Sequence Append(Tween tween) { return Insert(duration, tween); }
        public Sequence Join(Tween tween) { return Insert(lastStart, tween); }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add(new KeyValuePair<float, Tween>(atPosition, tween));
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + tween.Duration());
            return this;
        }

        internal override void Begin()
        {
            foreach (var item in items) { item.Value.started = true; item.Value.Begin(); }
        }

        internal override void Apply(float t)
        {
            foreach (var item in items)
                item.Value.Goto(Math.Clamp(t * duration - item.Key, 0, item.Value.Duration()));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// All three arguments are ignored in this stub, whereas DOTween's Init sets up recycling,
        /// safe mode and logging.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            tweens.Add(sequence);
            return sequence;
        }

        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            var tween = new Tween { duration = duration };
            Vector3 from = Vector3.zero, to = Vector3.zero;
            tween.begin = () => { from = getter(); to = tween.relative ? from + endValue : endValue; };
            tween.apply = t => setter(Vector3.LerpUnclamped(from, to, t));
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by the engine stand-in once a frame; kill empties the list.</summary>
        internal static void Step(float deltaTime, bool kill = false)
        {
            if (kill) tweens.Clear();
            foreach (Tween tween in tweens.ToArray())
            {
                tween.elapsed += deltaTime;
                if (tween.elapsed >= tween.delay && tween.Goto(tween.elapsed - tween.delay)) tweens.Remove(tween);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutBack: return (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = snapping
                ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, endValue, duration);
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0, 0), duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0, endValue, 0), duration);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // Euler angles are interpolated component by component here, so a turn can go the long
            // way round. DOTween's default RotateMode.Fast takes the shortest path.
            return DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(0, endValue, 0), duration);
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = t => DOTween.Evaluate(ease, t);
            return tween;
        }

        public static T SetRelative<T>(this T tween) where T : Tween
        {
            tween.relative = true;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }
}
