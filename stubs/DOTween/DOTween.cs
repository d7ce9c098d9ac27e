// Stand-in for DOTween (DG.Tweening): DOTween.To, the tween settings and controls as extension methods, and the shortcut tweens on Transform and RectTransform.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Tweens a float from the getter's value (read when the tween starts) to endValue over
        /// duration seconds, writing each new value through the setter.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + b * t);
        }

        internal static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + b * t);
        }

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool isRelative)
        {
            return new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + b * t, isRelative);
        }
    }

    /// <summary>
    /// Settings, given while building a tween; each returns the tween for chaining.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            if (tween != null)
            {
                tween.ease = ease;
            }
            return tween;
        }

        /// <summary>
        /// Number of times the tween plays (-1 = forever) and how each new loop begins.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            if (tween != null)
            {
                tween.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                tween.loopType = loopType;
            }
            return tween;
        }

        public static T SetAutoKill<T>(this T tween, bool autoKillOnCompletion) where T : Tween
        {
            if (tween != null)
            {
                tween.autoKill = autoKillOnCompletion;
            }
            return tween;
        }

        /// <summary>
        /// Called once, when the tween first starts playing.
        /// </summary>
        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            if (tween != null)
            {
                tween.onStart = action;
            }
            return tween;
        }

        /// <summary>
        /// Called every frame the tween advances, after the new value is set.
        /// </summary>
        public static T OnUpdate<T>(this T tween, TweenCallback action) where T : Tween
        {
            if (tween != null)
            {
                tween.onUpdate = action;
            }
            return tween;
        }

        /// <summary>
        /// Called when the tween reaches its end (after all its loops); never for infinite loops.
        /// </summary>
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            if (tween != null)
            {
                tween.onComplete = action;
            }
            return tween;
        }
    }

    /// <summary>
    /// Controls of a running tween. Each accepts a null or killed tween and then does nothing.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween for good.
        /// </summary>
        public static void Kill(this Tween tween)
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }
    }

    /// <summary>
    /// Tween shortcuts on engine objects; the tween is bound to the object and killed when the
    /// object is destroyed.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Kills every live tween that animates target, with no callbacks.
        /// </summary>
        public static void DOKill(this Component target)
        {
            TweenManager.KillTweensOf(target);
        }

        /// <summary>
        /// Tweens the local scale to endValue.
        /// </summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tween = DOTween.To(() => target.localScale, value => target.localScale = value, endValue, duration);
            tween.target = target;
            return tween;
        }

        /// <summary>
        /// Swings the local scale by punch and back to the scale it had when the tween started.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Tweener tween = new PunchTweener(() => target.localScale, value => target.localScale = value, punch, duration, vibrato, elasticity);
            tween.target = target;
            return tween;
        }

        /// <summary>
        /// Tweens the size delta of a UI rectangle to endValue.
        /// </summary>
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Tweener tween = DOTween.To(() => target.sizeDelta, value => target.sizeDelta = value, endValue, duration);
            tween.target = target;
            return tween;
        }
    }

    /// <summary>
    /// Runs every live tween once per frame with the frame's scaled delta time (so a time scale of
    /// 0 holds them); removes killed ones; forgets all when the world is reset.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static void Add(Tween tween)
        {
            Hook();
            tweens.Add(tween);
        }

        internal static void KillTweensOf(UnityEngine.Object target)
        {
            foreach (Tween tween in tweens)
            {
                if (ReferenceEquals(tween.target, target))
                {
                    tween.Kill();
                }
            }
        }

        private static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            EngineHost.FrameTick += Update;
            EngineHost.WorldReset += Clear;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            Tween[] running = tweens.ToArray();
            foreach (Tween tween in running)
            {
                tween.Update(deltaTime);
            }
            tweens.RemoveAll(tween => !tween.isActive);
        }

        private static void Clear()
        {
            foreach (Tween tween in tweens)
            {
                tween.isActive = false;
                tween.isPlaying = false;
            }
            tweens.Clear();
        }
    }
}
