// Stand-in for UniRx: Subject<T>, an observable that is also the observer pushing values to its subscribers.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Sends each OnNext to every current subscriber, in subscription order. After OnError or
    /// OnCompleted it sends nothing more, and a later subscriber gets that end at once. Disposing
    /// drops all subscribers; using it afterwards throws ObjectDisposedException.
    /// </summary>
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private List<IObserver<T>> observers = new List<IObserver<T>>();
        private bool isStopped;
        private bool isDisposed;
        private Exception lastError;

        public bool HasObservers
        {
            get { return !isStopped && !isDisposed && observers.Count > 0; }
        }

        public void OnNext(T value)
        {
            ThrowIfDisposed();
            if (isStopped)
            {
                return;
            }
            foreach (IObserver<T> observer in observers.ToArray())
            {
                observer.OnNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }
            ThrowIfDisposed();
            if (isStopped)
            {
                return;
            }
            isStopped = true;
            lastError = error;
            IObserver<T>[] current = observers.ToArray();
            observers.Clear();
            foreach (IObserver<T> observer in current)
            {
                observer.OnError(error);
            }
        }

        public void OnCompleted()
        {
            ThrowIfDisposed();
            if (isStopped)
            {
                return;
            }
            isStopped = true;
            IObserver<T>[] current = observers.ToArray();
            observers.Clear();
            foreach (IObserver<T> observer in current)
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null)
            {
                throw new ArgumentNullException(nameof(observer));
            }
            ThrowIfDisposed();
            if (isStopped)
            {
                if (lastError != null)
                {
                    observer.OnError(lastError);
                }
                else
                {
                    observer.OnCompleted();
                }
                return Disposable.Empty;
            }
            observers.Add(observer);
            return Disposable.Create(() =>
            {
                if (observers != null)
                {
                    observers.Remove(observer);
                }
            });
        }

        public void Dispose()
        {
            isDisposed = true;
            observers = null;
        }

        private void ThrowIfDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("Subject");
            }
        }
    }
}
