// Stand-in for the Signals framework (SignalsFramework): Signal, an event without data that can be fired and observed.
using System;
using UniRx;

namespace SignalsFramework
{
    /// <summary>
    /// Fire sends Unit.Default to every current subscriber.
    /// </summary>
    public class Signal : IObservable<Unit>
    {
        private readonly Subject<Unit> subject = new Subject<Unit>();

        public void Fire()
        {
            subject.OnNext(Unit.Default);
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            return subject.Subscribe(observer);
        }
    }
}
