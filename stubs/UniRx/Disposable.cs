// Stand-in for UniRx: Disposable helpers.
using System;

namespace UniRx
{
    public static class Disposable
    {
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
}
