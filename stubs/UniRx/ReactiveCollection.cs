// Stand-in for UniRx: ReactiveCollection, its interfaces and its Add/Remove/Replace/Reset events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    /// <summary>
    /// No Index member, unlike UniRx's add, remove and replace events, which also give the item's
    /// position.
    /// </summary>
    public readonly record struct CollectionAddEvent<T>(T Value);
    public readonly record struct CollectionRemoveEvent<T>(T Value);
    public readonly record struct CollectionReplaceEvent<T>(T OldValue, T NewValue);

    /// <summary>
    /// No ObserveCountChanged or ObserveMove, which UniRx's collection also offers.
    /// </summary>
    public interface IReadOnlyReactiveCollection<T> : IEnumerable<T>
    {
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<CollectionReplaceEvent<T>> ObserveReplace();
        IObservable<Unit> ObserveReset();
    }

    public interface IReactiveCollection<T> : IList<T>, IReadOnlyReactiveCollection<T> { }

    /// <summary>A Collection that reports changes; setting the indexer always raises Replace, Clear raises Reset.</summary>
    public class ReactiveCollection<T> : Collection<T>, IReactiveCollection<T>, IDisposable
    {
        readonly RxSubjects.Subject<CollectionAddEvent<T>> add = new RxSubjects.Subject<CollectionAddEvent<T>>();
        readonly RxSubjects.Subject<CollectionRemoveEvent<T>> remove = new RxSubjects.Subject<CollectionRemoveEvent<T>>();
        readonly RxSubjects.Subject<CollectionReplaceEvent<T>> replace = new RxSubjects.Subject<CollectionReplaceEvent<T>>();
        readonly RxSubjects.Subject<Unit> reset = new RxSubjects.Subject<Unit>();

        public ReactiveCollection() { }

        public ReactiveCollection(List<T> list) : base(new List<T>(list)) { }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            add.OnNext(new CollectionAddEvent<T>(item));
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            remove.OnNext(new CollectionRemoveEvent<T>(item));
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            replace.OnNext(new CollectionReplaceEvent<T>(old, item));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            reset.OnNext(Unit.Default);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => add;
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => remove;
        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() => replace;
        public IObservable<Unit> ObserveReset() => reset;

        public void Dispose()
        {
            add.OnCompleted();
            remove.OnCompleted();
            replace.OnCompleted();
            reset.OnCompleted();
        }
    }
}
