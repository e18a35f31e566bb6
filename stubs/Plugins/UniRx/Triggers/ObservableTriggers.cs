// Stands in for UniRx.Triggers: hidden components on a GameObject that turn the engine's OnEnable,
// OnDisable and OnDestroy messages into streams of Unit.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnEnableAsObservable(this GameObject gameObject)
        {
            return GetOrAddComponent<ObservableEnableTrigger>(gameObject).OnEnableAsObservable();
        }

        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject)
        {
            return GetOrAddComponent<ObservableEnableTrigger>(gameObject).OnDisableAsObservable();
        }

        // An object already destroyed answers at once.
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return System.Reactive.Linq.Observable.Return(Unit.Default);
            return GetOrAddComponent<ObservableDestroyTrigger>(gameObject).OnDestroyAsObservable();
        }

        private static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null) component = gameObject.AddComponent<T>();
            return component;
        }
    }

    internal sealed class ObservableEnableTrigger : MonoBehaviour
    {
        private Subject<Unit> onEnable;
        private Subject<Unit> onDisable;

        private void OnEnable()
        {
            if (onEnable != null) onEnable.OnNext(Unit.Default);
        }

        private void OnDisable()
        {
            if (onDisable != null) onDisable.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnEnableAsObservable()
        {
            return onEnable ?? (onEnable = new Subject<Unit>());
        }

        public IObservable<Unit> OnDisableAsObservable()
        {
            return onDisable ?? (onDisable = new Subject<Unit>());
        }
    }

    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        private bool destroyed;
        private Subject<Unit> onDestroy;

        private void OnDestroy()
        {
            destroyed = true;
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                onDestroy.OnCompleted();
            }
        }

        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (destroyed) return System.Reactive.Linq.Observable.Return(Unit.Default);
            return onDestroy ?? (onDestroy = new Subject<Unit>());
        }
    }
}
