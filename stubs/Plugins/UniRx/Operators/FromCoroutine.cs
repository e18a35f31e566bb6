// Stands in for UniRx's FromCoroutine operator: each subscription runs the coroutine on the
// MainThreadDispatcher; disposing the subscription cancels it (the token turns true, the coroutine
// is not stepped again and nothing more reaches the subscriber).
using System;
using System.Collections;

namespace UniRx.Operators
{
    internal sealed class FromCoroutineObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, CancellationToken, IEnumerator> coroutine;

        public FromCoroutineObservable(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
        {
            this.coroutine = coroutine;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = new CoroutineSubscription(observer);
            MainThreadDispatcher.Run(subscription.Run(coroutine(subscription, new CancellationToken(subscription))));
            return subscription;
        }

        private sealed class CoroutineSubscription : IObserver<T>, IDisposable, ICancellationSource
        {
            private readonly IObserver<T> observer;
            private bool disposed;
            private bool stopped;

            public CoroutineSubscription(IObserver<T> observer)
            {
                this.observer = observer;
            }

            public bool IsCancellationRequested
            {
                get { return disposed; }
            }

            // Steps the coroutine while the subscription lives. An exception of the coroutine's own
            // goes to OnError; one thrown by the subscriber's handlers goes on to the engine's log.
            public IEnumerator Run(IEnumerator routine)
            {
                while (!disposed)
                {
                    bool hasNext;
                    try
                    {
                        hasNext = routine.MoveNext();
                    }
                    catch (Exception e)
                    {
                        if (stopped || disposed) throw;
                        OnError(e);
                        yield break;
                    }
                    if (!hasNext) yield break;
                    yield return routine.Current;
                }
            }

            public void OnNext(T value)
            {
                if (disposed || stopped) return;
                try
                {
                    observer.OnNext(value);
                }
                catch
                {
                    stopped = true;
                    throw;
                }
            }

            public void OnError(Exception error)
            {
                if (disposed || stopped) return;
                stopped = true;
                observer.OnError(error);
            }

            public void OnCompleted()
            {
                if (disposed || stopped) return;
                stopped = true;
                observer.OnCompleted();
            }

            public void Dispose()
            {
                disposed = true;
            }
        }
    }
}
