// Stands in for UniRx's Interval operator on the frame loop: game time (Time.deltaTime) is summed
// each frame on the MainThreadDispatcher and every full period sends the next count.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx.Operators
{
    internal sealed class IntervalObservable : IObservable<long>
    {
        private readonly float period;

        public IntervalObservable(TimeSpan period)
        {
            this.period = (float)period.TotalSeconds;
        }

        public IDisposable Subscribe(IObserver<long> observer)
        {
            var subscription = new Subscription();
            MainThreadDispatcher.Run(Tick(observer, subscription));
            return subscription;
        }

        private IEnumerator Tick(IObserver<long> observer, Subscription subscription)
        {
            long count = 0;
            float elapsed = 0f;
            while (true)
            {
                yield return null;
                if (subscription.disposed) yield break;
                elapsed += Time.deltaTime;
                if (elapsed >= period)
                {
                    elapsed -= period;
                    observer.OnNext(count++);
                }
            }
        }

        private sealed class Subscription : IDisposable
        {
            public bool disposed;

            public void Dispose()
            {
                disposed = true;
            }
        }
    }
}
