// Stand-in for HOTween (Holoville.HOTween): tweens a Vector3 or Color field or property found by
// name, on the DOTween stand-in's frame loop.
using System;
using System.Reflection;
using DG.Tweening;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { EaseOutSine, EaseOutBounce }

    public class TweenParms
    {
        internal string property;
        internal object endValue;

        public TweenParms Prop(string propertyName, object endValue)
        {
            property = propertyName;
            this.endValue = endValue;
            return this;
        }
    }

    public static class HOTween
    {
        public static void To(object target, float duration, string property, object endValue, bool isRelative, EaseType easeType, float delay)
        {
            Ease ease = easeType == EaseType.EaseOutBounce ? Ease.OutBounce : Ease.OutSine;
            Start(target, duration, property, null, endValue, t => DOTween.Evaluate(ease, t), isRelative, delay);
        }

        public static void To(object target, float duration, TweenParms parms)
        {
            // HOTween's default ease is EaseOutQuad.
            Start(target, duration, parms.property, null, parms.endValue, t => t * (2 - t), false, 0);
        }

        /// <summary>Goes from the given value back to the current one with an elastic ease of that
        /// amplitude and period.</summary>
        public static void Shake(object target, float duration, string property, object fromValue, float amplitude, float period)
        {
            float s = amplitude < 1 ? period / 4 : period / (2 * (float)Math.PI) * (float)Math.Asin(1 / amplitude);
            float a = Math.Max(amplitude, 1);
            Start(target, duration, property, fromValue, null, t =>
                a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2 * Math.PI) / period) + 1, false, 0);
        }

        /// <summary>A null from takes the current value when the tween starts; a null to tweens
        /// back to the current value.</summary>
        static void Start(object target, float duration, string property, object from, object to, Func<float, float> ease, bool relative, float delay)
        {
            Type type = target.GetType();
            FieldInfo field = type.GetField(property);
            PropertyInfo prop = field == null ? type.GetProperty(property) : null;
            Func<object> get = () => field != null ? field.GetValue(target) : prop.GetValue(target);
            Action<object> set = v => { if (field != null) field.SetValue(target, v); else prop.SetValue(target, v); };

            object start = null, end = null;
            var tween = new Tween { duration = duration, delay = delay, ease = ease };
            tween.begin = () =>
            {
                object current = get();
                start = from ?? current;
                end = to ?? current;
                if (relative && end is Vector3) end = (Vector3)start + (Vector3)end;
            };
            tween.apply = t => set(start is Color
                ? (object)Color.LerpUnclamped((Color)start, (Color)end, t)
                : Vector3.LerpUnclamped((Vector3)start, (Vector3)end, t));
            DOTween.tweens.Add(tween);
        }
    }
}
