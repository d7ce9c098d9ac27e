// Stand-in for UniRx: AddTo, tying a subscription's life to a GameObject.
using System;
using System.Collections.Generic;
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
        [NonSerialized] private readonly List<IDisposable> disposablesOnDestroy = new List<IDisposable>();
        [NonSerialized] private bool calledDestroy;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (calledDestroy)
            {
                disposable.Dispose();
                return;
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
            foreach (IDisposable disposable in disposablesOnDestroy)
            {
                disposable.Dispose();
            }
            disposablesOnDestroy.Clear();
        }
    }
}
