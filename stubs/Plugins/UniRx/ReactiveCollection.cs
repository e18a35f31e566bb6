// Stands in for UniRx's ReactiveCollection<T>: a list that reports each add, remove, move, clear
// and count change to the streams its Observe* methods return.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    public struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; private set; }
        public T Value { get; private set; }
    }

    public struct CollectionRemoveEvent<T>
    {
        public CollectionRemoveEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; private set; }
        public T Value { get; private set; }
    }

    // No caller moves an item, so no move is ever sent; subscribers only name the event type.
    public struct CollectionMoveEvent<T>
    {
    }

    public interface IReadOnlyReactiveCollection<T>
    {
        int Count { get; }
        T this[int index] { get; }
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<Unit> ObserveReset();
    }

    public class ReactiveCollection<T> : Collection<T>, IReadOnlyReactiveCollection<T>
    {
        private Subject<CollectionAddEvent<T>> collectionAdd;
        private Subject<CollectionRemoveEvent<T>> collectionRemove;
        private Subject<CollectionMoveEvent<T>> collectionMove;
        private Subject<Unit> collectionReset;
        private Subject<int> countChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (collectionAdd != null) collectionAdd.OnNext(new CollectionAddEvent<T>(index, item));
            if (countChanged != null) countChanged.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (collectionRemove != null) collectionRemove.OnNext(new CollectionRemoveEvent<T>(index, item));
            if (countChanged != null) countChanged.OnNext(Count);
        }

        // Clear tells Reset, not a remove per item; the count stream hears of it only if items went.
        protected override void ClearItems()
        {
            int beforeCount = Count;
            base.ClearItems();
            if (collectionReset != null) collectionReset.OnNext(Unit.Default);
            if (beforeCount > 0 && countChanged != null) countChanged.OnNext(Count);
        }

        // Reorders in place without events (MailBoxMgr.SortMail sorts before the view is given the list).
        public void Sort(Comparison<T> comparison)
        {
            ((List<T>)Items).Sort(comparison);
        }

        public int FindIndex(Predicate<T> match)
        {
            return ((List<T>)Items).FindIndex(match);
        }

        public int FindIndex(int startIndex, Predicate<T> match)
        {
            return ((List<T>)Items).FindIndex(startIndex, match);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd()
        {
            return collectionAdd ?? (collectionAdd = new Subject<CollectionAddEvent<T>>());
        }

        public IObservable<CollectionRemoveEvent<T>> ObserveRemove()
        {
            return collectionRemove ?? (collectionRemove = new Subject<CollectionRemoveEvent<T>>());
        }

        public IObservable<CollectionMoveEvent<T>> ObserveMove()
        {
            return collectionMove ?? (collectionMove = new Subject<CollectionMoveEvent<T>>());
        }

        public IObservable<Unit> ObserveReset()
        {
            return collectionReset ?? (collectionReset = new Subject<Unit>());
        }

        // With notifyCurrentCount each subscriber first hears the count at the time it subscribes.
        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
        {
            IObservable<int> changes = countChanged ?? (countChanged = new Subject<int>());
            if (!notifyCurrentCount) return changes;
            return System.Reactive.Linq.Observable.Defer(() => System.Reactive.Linq.Observable.StartWith(changes, Count));
        }
    }
}
