// Stand-in for UniRx: Subject<T>, an observable that pushes the values given to its OnNext to its subscribers.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Sends each OnNext to every current subscriber, in subscription order.
    /// </summary>
    public sealed class Subject<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (IObserver<T> observer in observers.ToArray())
            {
                observer.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }
}
