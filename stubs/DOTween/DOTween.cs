// Stand-in for DOTween (DG.Tweening): tweens advance on the engine's frame loop, reach their end value and fire OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal bool playing = true;
        internal TweenCallback onComplete;
        internal abstract void Apply(float factor);
    }

    public class Tweener : Tween
    {
        readonly DOSetter<float> mSetter;
        readonly float mFrom, mTo;
        internal Tweener(DOSetter<float> setter, float from, float to, float duration) { mSetter = setter; mFrom = from; mTo = to; this.duration = duration; }
        /// <summary>
        /// Values move linearly in this stub, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal override void Apply(float factor) => mSetter(Mathf.Lerp(mFrom, mTo, factor));
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() => Engine.Updated += Update;

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new Tweener(setter, startValue, endValue, duration);
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.playing) continue;
                if (t.delay > 0f) { t.delay -= Time.deltaTime; continue; }
                t.elapsed += Time.deltaTime;
                float f = t.duration > 0f ? Mathf.Clamp01(t.elapsed / t.duration) : 1f;
                t.Apply(f);
                if (f < 1f) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOPlayForward(this Component target)
        {
            int n = 0;
            foreach (var t in DOTween.tweens) if (ReferenceEquals(t.target, target)) { t.playing = true; n++; }
            return n;
        }
    }
}
