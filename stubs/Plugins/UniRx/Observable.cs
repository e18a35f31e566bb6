// Stands in for UniRx's Observable factories and operators that src uses. Where and SelectMany are
// System.Reactive's; FromCoroutine and Interval run on the engine's frame loop (MainThreadDispatcher).
using System;
using System.Collections;
using UniRx.Operators;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
        {
            return new FromCoroutineObservable<T>((observer, cancellationToken) => coroutine(observer));
        }

        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
        {
            return new FromCoroutineObservable<T>(coroutine);
        }

        // Counts 0, 1, 2... once per period of game time (Time.deltaTime), from the frame after subscribing.
        public static IObservable<long> Interval(TimeSpan period)
        {
            return new IntervalObservable(period);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return System.Reactive.Linq.Observable.Where(source, predicate);
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
        {
            return System.Reactive.Linq.Observable.SelectMany(source, selector);
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
        }
    }
}
