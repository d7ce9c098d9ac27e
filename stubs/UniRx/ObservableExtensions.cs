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
            return source.Subscribe(new ActionObserver<T>(onNext, ThrowError, null));
        }

        private static void ThrowError(Exception error)
        {
            ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Calls the given actions; after an error or completion it calls nothing more.
        /// </summary>
        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            private readonly Action<Exception> onError;
            private readonly Action onCompleted;
            private bool isStopped;

            internal ActionObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value)
            {
                if (!isStopped && onNext != null)
                {
                    onNext(value);
                }
            }

            public void OnError(Exception error)
            {
                if (isStopped)
                {
                    return;
                }
                isStopped = true;
                if (onError != null)
                {
                    onError(error);
                }
            }

            public void OnCompleted()
            {
                if (isStopped)
                {
                    return;
                }
                isStopped = true;
                if (onCompleted != null)
                {
                    onCompleted();
                }
            }
        }
    }
}
