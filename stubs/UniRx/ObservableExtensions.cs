// Stand-in for UniRx: the Subscribe(Action<T>) extension on System.IObservable<T>.
using System;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// Subscribes with a handler for each value. An error the source sends is thrown (as UniRx
        /// does when no error handler is given); completion is ignored.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;

            internal ActionObserver(Action<T> onNext)
            {
                this.onNext = onNext;
            }

            public void OnNext(T value)
            {
                onNext(value);
            }

            public void OnError(Exception error)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }

            public void OnCompleted()
            {
            }
        }
    }
}
