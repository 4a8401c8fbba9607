// Stand-in for DOTween (DG.Tweening), written for these scripts: tweens driven by scaled Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has six eases, where DOTween's Ease has many more; a tween left unset eases
    /// OutQuad, as DOTween's default does.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic, OutBack, OutSine, InOutSine }

    public delegate void TweenCallback();
    public delegate void TweenCallback<T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool playing = true, killed, started;
        internal TweenCallback onComplete;
        float elapsed;
        int loopsDone;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            DOTween.Runner.tweens.Add(this);
        }

        // Safe mode: a tween whose target was destroyed is killed quietly.
        internal virtual bool TargetGone => target is UnityEngine.Object o && o == null;

        // First play: a tweener takes its start value here.
        internal virtual void Start() => started = true;

        // Puts the tween where it is at this time of one loop (0..duration).
        internal abstract void Render(float time);

        // A loop restarts.
        internal virtual void Rewind() { }

        internal void Advance(float dt)
        {
            if (!started) Start();
            elapsed += dt;
            while (elapsed >= duration)
            {
                Render(duration);
                if (killed) return;
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    killed = true;
                    onComplete?.Invoke();
                    return;
                }
                elapsed -= duration;
                Rewind();
                if (duration <= 0f) return;
            }
            Render(elapsed);
        }

        internal void Stop(bool complete)
        {
            if (killed) return;
            if (complete)
            {
                if (!started) Start();
                Render(duration);
            }
            killed = true;
            if (complete) onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        // Reads the start value when the tween first plays and returns the setter of the eased progress.
        readonly Func<Action<float>> startup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> startup) : base(target, duration) => this.startup = startup;

        internal override void Start()
        {
            started = true;
            apply = startup();
        }

        internal override void Render(float time)
        {
            float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
            apply(t >= 1f ? 1f : Easing.Evaluate(ease, t));
        }
    }

    public class Sequence : Tween
    {
        class Entry { public float at; public Tween tween; public TweenCallback callback; public bool done; }

        readonly List<Entry> entries = new List<Entry>();
        float lastStart;

        internal Sequence() : base(null, 0f) => ease = Ease.Linear;

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Insert(new Entry { at = duration, tween = t });
        }

        public Sequence Join(Tween t) => Insert(new Entry { at = lastStart, tween = t });

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(0f, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => Insert(new Entry { at = duration, callback = callback });

        Sequence Insert(Entry entry)
        {
            if (entry.tween != null)
            {
                // The sequence drives its tweens from now on.
                DOTween.Runner.tweens.Remove(entry.tween);
                duration = Math.Max(duration, entry.at + entry.tween.duration);
            }
            entries.Insert(entries.FindLastIndex(e => e.at <= entry.at) + 1, entry);
            return this;
        }

        internal override bool TargetGone => base.TargetGone || entries.Exists(e => e.tween != null && e.tween.TargetGone);

        // Each entry starts when the position reaches it; a nested tween takes its start value then.
        internal override void Render(float time)
        {
            for (int i = 0; i < entries.Count && !killed; i++)
            {
                Entry e = entries[i];
                if (e.done || time < e.at) continue;
                e.done = e.callback != null || e.tween.killed;
                if (e.done)
                {
                    e.callback?.Invoke();
                    continue;
                }
                if (!e.tween.started) e.tween.Start();
                float local = Math.Min(time - e.at, e.tween.duration);
                e.tween.Render(local);
                e.done = local >= e.tween.duration;
                if (e.done) e.tween.onComplete?.Invoke();
            }
        }

        // Children re-run from the start values they captured the first time.
        internal override void Rewind()
        {
            foreach (Entry e in entries)
            {
                e.done = false;
                e.tween?.Rewind();
            }
        }
    }

    // The hidden persistent object whose Update advances the top-level tweens.
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.playing) continue;
                if (t.TargetGone) t.killed = true;
                else t.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutBack: return (t - 1f) * (t - 1f) * ((back + 1f) * (t - 1f) + back) + 1f;
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
                case Ease.InOutSine: return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
                default: return t * (2f - t);
            }
        }

        // Unclamped (eases may overshoot), landing exactly on the end value.
        internal static float Lerp(float a, float b, float e) => e >= 1f ? b : Mathf.LerpUnclamped(a, b, e);
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e) => e >= 1f ? b : Vector3.LerpUnclamped(a, b, e);
    }

    public static class DOTween
    {
        static DOTweenRunner runner;

        // After an engine reset the old runner == null, so a new one starts with no tweens.
        internal static DOTweenRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<DOTweenRunner>();
                }
                return runner;
            }
        }

        public static Sequence Sequence() => new Sequence();

        // The start value is read when the tween first plays.
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener(null, duration, () => { float from = getter(); return e => setter(Easing.Lerp(from, endValue, e)); });

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener(null, duration, () => { Vector3 from = getter(); return e => setter(Easing.Lerp(from, endValue, e)); });

        // Kills the top-level tweens with this target; returns how many.
        public static int Kill(object target, bool complete = false)
        {
            if (runner == null || target == null) return 0;
            int count = 0;
            foreach (Tween t in runner.tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                t.Stop(complete);
                count++;
            }
            return count;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new Tweener(null, duration, () => e => onVirtualUpdate(Easing.Lerp(from, to, e)));

        /// <summary>
        /// Runs on scaled Time.deltaTime in this stub, unlike DOTween, whose DelayedCall ignores
        /// Time.timeScale by default.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            new Tweener(null, delay, () => e => { }).SetEase(Ease.Linear).OnComplete(callback);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        // -1 (any negative) loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(1, loops); return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static bool IsPlaying(this Tween t) => t.playing && !t.killed;
        // complete: jump to the end values and fire OnComplete.
        public static void Kill(this Tween t, bool complete = false) => t.Stop(complete);
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => t.position, v => t.position = v, endValue);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => t.localScale, v => t.localScale = v, endValue);

        // Each Euler angle goes the shortest way.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, true);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, true);

        // A decaying oscillation about the start scale: vibrato half-waves, backswings scaled by elasticity.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            About(t, duration, () => t.localScale, v => t.localScale = v, false, () => e =>
            {
                float wave = Mathf.Sin(e * Math.Max(1, vibrato) * Mathf.PI);
                return punch * ((wave < 0f ? wave * elasticity : wave) * (1f - e));
            });

        /// <summary>
        /// Takes no fadeOut argument here and always fades out, where DOTween's DOShakeScale takes
        /// fadeOut, true by default.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f) =>
            About(t, duration, () => t.localScale, v => t.localScale = v, false, () => Shake(duration, strength, vibrato, randomness, true));

        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            About(t, duration, () => t.localPosition, v => t.localPosition = v, snapping, () => Shake(duration, strength, vibrato, randomness, fadeOut));

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);

        static Tweener Make(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool angles = false) =>
            new Tweener(t, duration, () =>
            {
                Vector3 from = get();
                Vector3 to = angles ? from + new Vector3(Mathf.DeltaAngle(from.x, end.x), Mathf.DeltaAngle(from.y, end.y),
                    Mathf.DeltaAngle(from.z, end.z)) : end;
                return e => set(Easing.Lerp(from, to, e));
            });

        // Moves about the start value by an offset of the (linear) progress, and ends exactly on it.
        static Tweener About(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, bool snapping,
            Func<Func<float, Vector3>> makeOffset) =>
            new Tweener(t, duration, () =>
            {
                Vector3 from = get();
                Func<float, Vector3> offset = makeOffset();
                return e =>
                {
                    Vector3 v = e <= 0f || e >= 1f ? from : from + offset(e);
                    set(snapping && e < 1f ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v);
                };
            }).SetEase(Ease.Linear);

        // Random offsets (vibrato per second) joined by straight moves, from zero back to zero.
        static Func<float, Vector3> Shake(float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            float r = Mathf.Clamp01(randomness / 180f);
            Vector3 dir = RandomDirection();
            for (int k = 1; k < n; k++)
            {
                // With no randomness each shake goes straight back the other way.
                dir = Unit(dir * (r - 1f) + RandomDirection() * r, RandomDirection());
                points[k] = dir * (strength * (fadeOut ? 1f - (float)k / n : 1f));
            }
            return e =>
            {
                int k = Math.Min((int)(e * n), n - 1);
                return Vector3.LerpUnclamped(points[k], points[k + 1], e * n - k);
            };
        }

        static Vector3 RandomDirection() => Unit(new Vector3((float)random.NextDouble() * 2f - 1f,
            (float)random.NextDouble() * 2f - 1f, (float)random.NextDouble() * 2f - 1f), new Vector3(0f, 1f, 0f));

        static Vector3 Unit(Vector3 v, Vector3 fallback)
        {
            float length = Mathf.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return length > 1e-4f ? v / length : fallback;
        }
    }
}
