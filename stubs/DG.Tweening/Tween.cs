// Stand-in for DOTween's core (Demigiant): tweens, sequences, settings and the per-frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    internal static class EaseMath
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear)
            {
                return t;
            }
            int k = (ease == Ease.Unset ? (int)Ease.OutQuad : (int)ease) - 2, family = k / 3;
            switch (k % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case 6: return 1 - MathF.Sqrt(MathF.Max(0, 1 - t * t));
                case 7: return t <= 0 ? 0 : t >= 1 ? 1 : -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1.075f) * 2 * MathF.PI / 0.3f);
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1 - Bounce(1 - t);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public abstract class Tween
    {
        public float timeScale = 1;
        internal object target;
        internal float duration, delay, pos, at;
        internal int loops = 1, born;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, speedBased, started, playing = true, active = true, nested, fired;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;

        internal abstract void Startup();
        internal abstract void Render(int loop, float frac);
        internal virtual bool Gone() => target is UnityEngine.Object o && o == null;

        internal bool Goto(float p)
        {
            pos = p;
            if (p < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float q = p - delay;
            int loop;
            float frac;
            bool done = false;
            if (duration <= 0 || loops >= 0 && q >= duration * loops)
            {
                loop = Math.Max(loops, 1) - 1;
                frac = 1;
                done = loops >= 0;
            }
            else
            {
                loop = (int)(q / duration);
                frac = q / duration - loop;
            }
            Render(loop, frac);
            return done;
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                Goto(delay + duration * loops + 1e-4f);
                active = false;
                onComplete?.Invoke();
            }
            active = false;
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal float dist;
        internal bool lookAt;

        internal override void Startup()
        {
            apply = setup();
            if (speedBased)
            {
                duration = duration > 0 ? dist / duration : 0;
            }
        }

        internal override void Render(int loop, float frac)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                frac = 1 - frac;
            }
            float e = EaseMath.Evaluate(ease, frac);
            apply(loopType == LoopType.Incremental ? e + loop : e);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override void Startup()
        {
        }

        internal override bool Gone() => items.Exists(t => t.Gone());

        internal override void Render(int loop, float frac)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                frac = 1 - frac;
            }
            float t = EaseMath.Evaluate(ease, frac) * duration;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Tween c = items[i];
                if (t < c.at && c.started)
                {
                    c.Goto(c.delay);
                    c.fired = false;
                }
            }
            foreach (Tween c in items)
            {
                if (t >= c.at && c.Goto(t - c.at) && !c.fired)
                {
                    c.fired = true;
                    c.onComplete?.Invoke();
                }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int frame;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.FrameStarted += () => frame++;
            Engine.Updated += Tick;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            t.born = frame;
            tweens.Add(t);
            return t;
        }

        static void Tick()
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.nested || !t.playing || t.born == frame)
                {
                    continue;
                }
                try
                {
                    if (t.Gone())
                    {
                        t.DoKill(false);
                        continue;
                    }
                    float dt = (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale;
                    if (t.Goto(t.pos + dt) && t.active)
                    {
                        t.onComplete?.Invoke();
                        t.active = false;
                    }
                }
                catch (Exception ex)
                {
                    t.active = false;
                    Engine.Report(ex);
                }
            }
            tweens.RemoveAll(t => !t.active || t.nested);
        }

        internal static int Each(object target, Action<Tween> action)
        {
            List<Tween> hit = tweens.FindAll(t => t.active && !t.nested && (target == null || ReferenceEquals(t.target, target)));
            hit.ForEach(action);
            return hit.Count;
        }

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>
        /// Matches tweens only by target reference and never by id, unlike DOTween, whose Kill also
        /// matches ids given with SetId; a null argument here kills every active tween that is not
        /// nested.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.DoKill(complete));

        public static int KillAll(bool complete = false) => Each(null, t => t.DoKill(complete));
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Takes only the ease type, whereas DOTween also has overloads that set overshoot,
        /// amplitude and period, so Back and Elastic here always use the fixed constants in
        /// EaseMath.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            t.onWaypointChange = action;
            return t;
        }

        /// <summary>
        /// The look-ahead, forward direction and up arguments are ignored and only a flag is set,
        /// whereas DOTween uses them to turn the target along its path.
        /// </summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            t.lookAt = true;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            t.nested = true;
            t.at = s.duration;
            s.duration += t.delay + t.duration * Math.Max(t.loops, 1);
            s.items.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = true;
            }
            return t;
        }
    }
}
