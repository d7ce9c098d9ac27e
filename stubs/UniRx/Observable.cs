// Stand-in for UniRx: Observable.Timer, run on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>
        /// Each subscriber gets the value 0 once dueTime of scaled game time has passed since it
        /// subscribed (counted on the frame loop, so a time scale of 0 holds it), then completion.
        /// Disposing the subscription first cancels it.
        /// </summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new TimerObservable(dueTime);
        }

        private sealed class TimerObservable : IObservable<long>
        {
            private readonly TimeSpan dueTime;

            internal TimerObservable(TimeSpan dueTime)
            {
                this.dueTime = dueTime;
            }

            public IDisposable Subscribe(IObserver<long> observer)
            {
                FrameTimers.PendingTimer timer = FrameTimers.Add((float)dueTime.TotalSeconds, observer);
                return Disposable.Create(() => FrameTimers.Remove(timer));
            }
        }
    }

    /// <summary>
    /// The running timers, counted down with Time.deltaTime at each frame's end; all forgotten
    /// when the world is reset.
    /// </summary>
    internal static class FrameTimers
    {
        /// <summary>
        /// Allowance for float rounding when summing frame times.
        /// </summary>
        private const float TimeTolerance = 0.0001f;

        internal sealed class PendingTimer
        {
            internal float DueSeconds;
            internal float ElapsedSeconds;
            internal IObserver<long> Observer;
        }

        private static readonly List<PendingTimer> timers = new List<PendingTimer>();
        private static bool hooked;

        internal static PendingTimer Add(float dueSeconds, IObserver<long> observer)
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.FrameTick += Tick;
                EngineHost.WorldReset += timers.Clear;
            }
            PendingTimer timer = new PendingTimer { DueSeconds = dueSeconds, Observer = observer };
            timers.Add(timer);
            return timer;
        }

        internal static void Remove(PendingTimer timer)
        {
            timers.Remove(timer);
        }

        private static void Tick()
        {
            float deltaTime = Time.deltaTime;
            foreach (PendingTimer timer in timers.ToArray())
            {
                if (!timers.Contains(timer))
                {
                    continue;
                }
                timer.ElapsedSeconds += deltaTime;
                if (timer.ElapsedSeconds + TimeTolerance < timer.DueSeconds)
                {
                    continue;
                }
                timers.Remove(timer);
                try
                {
                    timer.Observer.OnNext(0L);
                    timer.Observer.OnCompleted();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }
}
