// Stands in for UniRx's Subject<T>: a stream the owner pushes values into; the work is done by
// System.Reactive's Subject<T>.
using System;

namespace UniRx
{
    public sealed class Subject<T> : IObservable<T>
    {
        private readonly System.Reactive.Subjects.Subject<T> subject = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value)
        {
            subject.OnNext(value);
        }

        public void OnCompleted()
        {
            subject.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subject.Subscribe(observer);
        }
    }
}
