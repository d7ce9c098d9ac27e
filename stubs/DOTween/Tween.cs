// Stand-in for DOTween (DG.Tweening): Tween and Tweener, the callbacks and the play state of one tween.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// One tween: it plays from its creation, is advanced by the frame loop with scaled time, and
    /// after completing is killed unless SetAutoKill(false) was given. A killed tween calls nothing
    /// more.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = EaseCurves.DefaultEase;
        internal bool autoKill = true;

        /// <summary>
        /// The object the tween animates, when it animates one: once destroyed, the tween is killed.
        /// </summary>
        internal UnityEngine.Object target;

        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal bool isActive = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool onStartCalled;

        /// <summary>
        /// Seconds into the current loop.
        /// </summary>
        internal float position;
        internal int completedLoops;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        /// <summary>
        /// Reads the start values; done when the tween first plays.
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Sets the animated value for the given eased progress of the current loop.
        /// </summary>
        internal abstract void ApplyProgress(float easedProgress);

        internal void Update(float deltaTime)
        {
            if (!isActive || !isPlaying)
            {
                return;
            }

            if (TargetDestroyed())
            {
                Kill();
                return;
            }

            if (!DoStartup())
            {
                return;
            }

            if (!onStartCalled)
            {
                onStartCalled = true;
                Invoke(onStart, "OnStart");
                if (!isActive || !isPlaying)
                {
                    return;
                }
            }

            bool finished = false;
            if (duration <= 0f)
            {
                position = 0f;
                completedLoops = loops < 0 ? completedLoops : Math.Max(0, loops - 1);
                finished = loops >= 0;
            }
            else
            {
                position += deltaTime;
                while (position >= duration)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops)
                    {
                        position = duration;
                        finished = true;
                        break;
                    }
                    position -= duration;
                    completedLoops++;
                }
            }

            if (!Apply())
            {
                return;
            }

            Invoke(onUpdate, "OnUpdate");
            if (!isActive)
            {
                return;
            }

            if (finished)
            {
                isComplete = true;
                isPlaying = false;
                Invoke(onComplete, "OnComplete");
                if (autoKill && isActive)
                {
                    Kill();
                }
            }
        }

        internal void Kill()
        {
            isActive = false;
            isPlaying = false;
        }

        internal void Play()
        {
            if (!isActive || isComplete)
            {
                return;
            }
            isPlaying = true;
        }

        internal void Pause()
        {
            if (!isActive)
            {
                return;
            }
            isPlaying = false;
        }

        /// <summary>
        /// Back to the start values, paused.
        /// </summary>
        internal void Rewind()
        {
            if (!isActive)
            {
                return;
            }
            GoToStart();
            isPlaying = false;
        }

        /// <summary>
        /// Back to the start values, playing.
        /// </summary>
        internal void Restart()
        {
            if (!isActive)
            {
                return;
            }
            GoToStart();
            isPlaying = true;
        }

        private void GoToStart()
        {
            position = 0f;
            completedLoops = 0;
            isComplete = false;
            if (startupDone)
            {
                Apply();
            }
        }

        private bool TargetDestroyed()
        {
            return !ReferenceEquals(target, null) && target == null;
        }

        private bool DoStartup()
        {
            if (startupDone)
            {
                return true;
            }
            try
            {
                Startup();
                startupDone = true;
                return true;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("DOTween: a tween could not read its start value and was killed (" + exception.Message + ")");
                isActive = false;
                isPlaying = false;
                return false;
            }
        }

        private bool Apply()
        {
            float fraction = duration > 0f ? position / duration : 1f;
            if (fraction > 1f)
            {
                fraction = 1f;
            }
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                fraction = 1f - fraction;
            }

            float eased = EaseCurves.Evaluate(ease, fraction);

            try
            {
                ApplyProgress(eased);
                return true;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("DOTween: a tween could not set its value and was killed (" + exception.Message + ")");
                isActive = false;
                isPlaying = false;
                return false;
            }
        }

        private static void Invoke(TweenCallback callback, string callbackName)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                Debug.LogWarning("DOTween: an error inside a tween's " + callbackName + " callback was caught");
                Debug.LogException(exception);
            }
        }
    }

    /// <summary>
    /// A tween that animates a value from a start to an end.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    /// <summary>
    /// Animates any value type through a getter and a setter, with a linear blend between the start
    /// and the end value.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> blend;
        private readonly T endValue;
        private readonly bool isRelative;
        private T startValue;
        private T changeValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> blend, bool isRelative = false)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.blend = blend;
            this.isRelative = isRelative;
        }

        internal override void Startup()
        {
            startValue = getter();
            T end = isRelative ? blend(startValue, endValue, 1f) : endValue;
            changeValue = Subtract(end, startValue);
        }

        internal override void ApplyProgress(float easedProgress)
        {
            setter(blend(startValue, changeValue, easedProgress));
        }

        private T Subtract(T end, T start)
        {
            // blend(a, b, t) is a + b * t, so the change is end + start * -1.
            return blend(end, start, -1f);
        }
    }

    /// <summary>
    /// A punch: the value swings away from its start by the punch vector and comes back to the
    /// start exactly when the tween ends. vibrato sets the extra swings per second; elasticity
    /// (0..1) how far the backward swings go past the start.
    /// </summary>
    internal sealed class PunchTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3 punch;
        private readonly int halfSwings;
        private readonly float elasticity;
        private Vector3 startValue;

        internal PunchTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            this.getter = getter;
            this.setter = setter;
            this.punch = punch;
            this.duration = duration;
            this.halfSwings = 1 + Math.Max(0, (int)Math.Round(vibrato * duration));
            this.elasticity = Math.Clamp(elasticity, 0f, 1f);
            this.ease = Ease.Linear;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void ApplyProgress(float easedProgress)
        {
            float wave = MathF.Sin(halfSwings * MathF.PI * easedProgress);
            if (wave < 0f)
            {
                wave *= elasticity;
            }
            float amount = wave * (1f - easedProgress);
            setter(startValue + punch * amount);
        }
    }
}
