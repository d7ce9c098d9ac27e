// Stand-in for UniRx: Disposable helpers and CompositeDisposable.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);

        /// <summary>
        /// A disposable that runs the action on its first Dispose only.
        /// </summary>
        public static IDisposable Create(Action disposeAction)
        {
            return new ActionDisposable(disposeAction);
        }

        private sealed class ActionDisposable : IDisposable
        {
            private Action disposeAction;

            internal ActionDisposable(Action disposeAction)
            {
                this.disposeAction = disposeAction;
            }

            public void Dispose()
            {
                Action action = disposeAction;
                disposeAction = null;
                if (action != null)
                {
                    action();
                }
            }
        }
    }

    /// <summary>
    /// Holds disposables and disposes them all together; one added after that is disposed at once.
    /// </summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();
        private bool isDisposed;

        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        public int Count
        {
            get { return disposables.Count; }
        }

        public void Add(IDisposable item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (isDisposed)
            {
                item.Dispose();
                return;
            }
            disposables.Add(item);
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            IDisposable[] current = disposables.ToArray();
            disposables.Clear();
            foreach (IDisposable item in current)
            {
                item.Dispose();
            }
        }
    }
}
