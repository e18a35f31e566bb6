// Stands in for UniRx's ReactiveProperty<T> and its interfaces: a value that tells its subscribers
// the current value on subscribing and every change after; System.Reactive's BehaviorSubject<T>
// keeps the value and the subscribers.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    public class ReactiveProperty<T> : IReactiveProperty<T>
    {
        private readonly BehaviorSubject<T> subject;

        public ReactiveProperty()
            : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            subject = new BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get { return subject.Value; }
            set
            {
                // Setting the value it already holds tells no one.
                if (!EqualityComparer<T>.Default.Equals(subject.Value, value))
                {
                    subject.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subject.Subscribe(observer);
        }

        // The value's text (a label shows a count so).
        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }
}
