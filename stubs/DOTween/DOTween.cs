// Stand-in for DOTween (DG.Tweening): tweens that run from the value at their creation to their end value,
// linearly, over frames, stepped by a hidden updater script made at first use.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Plugins.Options
{
    public struct StringOptions { }
    public struct VectorOptions { }
    internal struct PlainOptions { }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Action<T1> setter;
        readonly T1 startValue;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;

        internal TweenerCore(object target, Func<T1> getter, Action<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.target = target;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            startValue = getter();
            DOTween.Add(this);
        }

        internal override void Apply(float progress) => setter(lerp(startValue, endValue, progress));
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these six eases exist here, a small part of DOTween's Ease enum.
    /// </summary>
    public enum Ease { Unset, Linear, InQuint, InCirc, InBack, Flash }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal bool started, paused, backwards, killed, autoKill = true, updateIndependent;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal abstract void Apply(float progress);

        internal void Step(float dt)
        {
            if (killed || paused) return;
            if (target is Component c && c.gameObject.destroyed) { killed = true; return; }
            if (!started) { started = true; onStart?.Invoke(); }
            elapsed = backwards ? Math.Max(0, elapsed - dt) : Math.Min(duration, elapsed + dt);
            // Progress is always elapsed / duration, a straight line, so the stored ease never
            // shapes it, whereas DOTween passes progress through the ease curve.
            Apply(duration <= 0 ? 1 : elapsed / duration);
            onUpdate?.Invoke();
            if (backwards && elapsed <= 0) paused = true;
            else if (!backwards && elapsed >= duration) Finish();
        }

        internal void Finish()
        {
            if (autoKill) killed = true;
            else paused = true;
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween { }

    internal class TweenUpdater : MonoBehaviour
    {
        void Update() => DOTween.StepAll(Time.deltaTime);
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();
        static TweenUpdater updater;

        internal static void Reset()
        {
            tweens = new List<Tween>();
            updater = null;
        }

        internal static void Add(Tween t)
        {
            if (updater == null || updater.gameObject.destroyed) updater = new GameObject("[DOTween]").AddComponent<TweenUpdater>();
            tweens.Add(t);
        }

        internal static void StepAll(float dt)
        {
            foreach (Tween t in tweens.ToArray()) UnityHost.Engine.Guard(() => t.Step(dt));
            tweens.RemoveAll(t => t.killed);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            List<Tween> found = tweens.FindAll(t => t.target == target && !t.killed);
            found.ForEach(action);
            return found.Count;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new TweenerCore<float, float, PlainOptions>(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            if (t.killed) return;
            if (!t.started) { t.started = true; t.onStart?.Invoke(); }
            t.elapsed = t.duration;
            t.backwards = false;
            t.paused = false;
            t.Apply(1);
            t.Finish();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// The flag is stored, but Step always gets Time.deltaTime, whereas in DOTween
        /// SetUpdate(true) makes the tween run on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.updateIndependent = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, end, duration, Lerp);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, target.localPosition.y, target.localPosition.z), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(target.localPosition.x, endValue, target.localPosition.z), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, target.localScale.y, target.localScale.z), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(target.localScale.x, endValue, target.localScale.z), duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            new TweenerCore<float, float, PlainOptions>(target, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new TweenerCore<float, float, PlainOptions>(target, () => target.alpha, a => target.alpha = a, endValue, duration, (a, b, p) => a + (b - a) * p);

        /// <summary>Types the text out: the share of its characters that the progress gives.</summary>
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration) =>
            new TweenerCore<string, string, StringOptions>(target, () => target.text, s => target.text = s, endValue, duration,
                (a, b, p) => b.Substring(0, (int)(b.Length * p)));

        public static int DOComplete(this Component target) => DOTween.ForTarget(target, t => t.Complete());

        public static int DOPlayForward(this Component target) => DOTween.ForTarget(target, t => { t.backwards = false; t.paused = false; });

        public static int DOPlayBackwards(this Component target) => DOTween.ForTarget(target, t => { t.backwards = true; t.paused = false; });
    }
}
