// Stand-in for UniRx: AddTo, tying a subscription's life to a GameObject.
using System;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// Disposes the disposable when the component's GameObject is destroyed (at once if it
        /// already is).
        /// </summary>
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }

            GameObject owner = gameObjectComponent.gameObject;
            Triggers.ObservableDestroyTrigger trigger = owner.GetComponent<Triggers.ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = owner.AddComponent<Triggers.ObservableDestroyTrigger>();
            }
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    /// <summary>
    /// Added by AddTo to the object it ties disposables to; disposes them all in its OnDestroy.
    /// </summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized] private CompositeDisposable disposablesOnDestroy;
        [NonSerialized] private bool calledDestroy;

        public bool IsCalledOnDestroy
        {
            get { return calledDestroy; }
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (calledDestroy)
            {
                disposable.Dispose();
                return;
            }
            if (disposablesOnDestroy == null)
            {
                disposablesOnDestroy = new CompositeDisposable();
            }
            disposablesOnDestroy.Add(disposable);
        }

        private void OnDestroy()
        {
            if (calledDestroy)
            {
                return;
            }
            calledDestroy = true;
            if (disposablesOnDestroy != null)
            {
                disposablesOnDestroy.Dispose();
            }
        }
    }
}
