// Stand-in for the Unity engine: coroutines and the yield instructions the frame loop understands.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes once that many seconds of scaled game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield value that holds its coroutine while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    /// <summary>A running coroutine; yielding it waits for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object current;
        internal int yieldFrame;
        internal long stamp;
        internal double resumeTime;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>Steps the running coroutines from the frame loop.</summary>
    internal static class CoroutineScheduler
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static long lastStamp;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            coroutine.finished = true;
            running.Remove(coroutine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (running.Count == 0)
            {
                return;
            }
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (ReferenceEquals(coroutine.owner, owner))
                {
                    Stop(coroutine);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine coroutine in running)
            {
                coroutine.finished = true;
            }
            running.Clear();
        }

        /// <summary>After Update: every coroutine whose wait is over and that yielded in an earlier frame.</summary>
        internal static void RunFramePhase()
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.finished || coroutine.yieldFrame >= Time.frameCount || coroutine.current is WaitForEndOfFrame)
                {
                    continue;
                }
                if (OwnerGone(coroutine))
                {
                    Stop(coroutine);
                    continue;
                }
                // Any other yielded value resumes the routine in the next frame. That includes a
                // plain IEnumerator that is not a CustomYieldInstruction: it is never stepped
                // itself. Unity instead runs a yielded IEnumerator as a nested coroutine and
                // resumes the outer one when it ends.
                switch (coroutine.current)
                {
                    case WaitForSeconds _ when Time.timeAsDouble < coroutine.resumeTime:
                        continue;
                    case CustomYieldInstruction custom when StillWaiting(coroutine, custom):
                        continue;
                    case Coroutine other when !other.finished:
                        continue;
                }
                Advance(coroutine);
            }
        }

        /// <summary>At the end of the frame: every coroutine that yielded WaitForEndOfFrame before this phase.</summary>
        internal static void RunEndOfFramePhase()
        {
            long limit = lastStamp;
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.finished || !(coroutine.current is WaitForEndOfFrame) || coroutine.stamp > limit)
                {
                    continue;
                }
                if (OwnerGone(coroutine))
                {
                    Stop(coroutine);
                    continue;
                }
                Advance(coroutine);
            }
        }

        private static bool OwnerGone(Coroutine coroutine)
        {
            GameObject gameObject = coroutine.owner.owner;
            return coroutine.owner.isDestroyed || gameObject == null || !gameObject.IsInScene || !gameObject.activeInHierarchy;
        }

        private static bool StillWaiting(Coroutine coroutine, CustomYieldInstruction custom)
        {
            try
            {
                return custom.keepWaiting;
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                Stop(coroutine);
                return true;
            }
        }

        /// <summary>Runs the routine to its next yield (straight on through custom waits that are already over).</summary>
        private static void Advance(Coroutine coroutine)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = coroutine.routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    more = false;
                }
                if (coroutine.finished)
                {
                    return;
                }
                if (!more)
                {
                    Finish(coroutine);
                    return;
                }
                object current = coroutine.routine.Current;
                coroutine.current = current;
                coroutine.yieldFrame = Time.frameCount;
                coroutine.stamp = ++lastStamp;
                if (current is WaitForSeconds wait)
                {
                    coroutine.resumeTime = Time.timeAsDouble + wait.seconds;
                }
                else if (current is CustomYieldInstruction custom && !StillWaiting(coroutine, custom) && !coroutine.finished)
                {
                    continue;
                }
                else if (current is Coroutine other && other.finished)
                {
                    coroutine.current = null;
                }
                return;
            }
        }

        /// <summary>Ends the coroutine and resumes at once those that were waiting for it.</summary>
        private static void Finish(Coroutine coroutine)
        {
            Stop(coroutine);
            foreach (Coroutine waiting in running.ToArray())
            {
                if (!waiting.finished && ReferenceEquals(waiting.current, coroutine) && !OwnerGone(waiting))
                {
                    Advance(waiting);
                }
            }
        }
    }
}
