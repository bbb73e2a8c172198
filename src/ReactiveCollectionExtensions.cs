/*
 * Turns a reactive collection into an observable that reduces the current elements to one value
 * and recomputes it whenever an element is added or removed. The All and Any helpers map elements
 * to booleans and reduce them through CombineLatest. CombineLatestImpl keeps a list of selected
 * values for each subscription, and the disposable it hands back to ForEachReactive for each
 * element removes that element's value again. AllPropertiesTrue instead watches a reactive
 * property on each element, so it also republishes when a property changes.
 */
using UniRx;
using System;
using System.Linq;
using System.Collections.Generic;

public static class ReactiveCollectionExtensions
{
    /// <summary>
    /// Elements are used as they are; on an empty collection All yields true, so the first value
    /// emitted is true.
    /// </summary>
    public static IObservable<bool> AllTrue(this IReadOnlyReactiveCollection<bool> sources)
    {
        return sources
            .CombineLatest(x => x, xs => xs.All(x => x));
    }

    /// <summary>
    /// The selector runs once, when an element is added, so a later change inside that element is
    /// not seen unless the element is removed and added again.
    /// </summary>
    public static IObservable<bool> AllTrue<T>(this IReadOnlyReactiveCollection<T> sources, Func<T, bool> boolSelector)
    {
        return sources
            .CombineLatest(boolSelector, xs => xs.All(x => x));
    }

    public static IObservable<bool> AllFalse(this IReadOnlyReactiveCollection<bool> sources)
    {
        return sources
            .CombineLatest(x => x, xs => xs.All(x => !x));
    }

    public static IObservable<bool> AllFalse<T>(this IReadOnlyReactiveCollection<T> sources, Func<T, bool> boolSelector)
    {
        return sources
            .CombineLatest(boolSelector, xs => xs.All(x => !x));
    }

    /// <summary>
    /// On an empty collection Any yields false, so the first value emitted is false.
    /// </summary>
    public static IObservable<bool> AnyTrue(this IReadOnlyReactiveCollection<bool> sources)
    {
        return sources
            .CombineLatest(x => x, xs => xs.Any(x => x));
    }

    public static IObservable<bool> AnyTrue<T>(this IReadOnlyReactiveCollection<T> sources, Func<T, bool> boolSelector)
    {
        return sources
            .CombineLatest(boolSelector, xs => xs.Any(x => x));
    }

    public static IObservable<bool> AnyFalse(this IReadOnlyReactiveCollection<bool> sources)
    {
        return sources
            .CombineLatest(x => x, xs => xs.Any(x => !x));
    }

    public static IObservable<bool> AnyFalse<T>(this IReadOnlyReactiveCollection<T> sources, Func<T, bool> boolSelector)
    {
        return sources
            .CombineLatest(boolSelector, xs => xs.Any(x => !x));
    }

    /// <summary>
    /// True while every element's property is true, following adds and removes; unlike AllTrue the
    /// properties are re-read as they change.
    /// </summary>
    public static IObservable<bool> AllPropertiesTrue<T>(this IReadOnlyReactiveCollection<T> sources, Func<T, IReadOnlyReactiveProperty<bool>> propertySelector)
    {
        return Observable.Create<bool>(observer =>
        {
            // Each subscription gets its own list, as in CombineLatest.
            var properties = new List<IReadOnlyReactiveProperty<bool>>();
            // Recomputes over every watched property; with none left it publishes true.
            Action publish = () => observer.OnNext(properties.All(p => p.Value));
            var connection = sources.ForEachReactive(item =>
            {
                var property = propertySelector(item);
                properties.Add(property);
                // The property gives its value on subscribe and again on each change.
                var propertyConnection = property.Subscribe(_ => publish());
                // Removing an element unsubscribes its property, drops it from the list and
                // republishes, so the result can turn true when the last false property leaves.
                return Disposable.Create(() =>
                {
                    propertyConnection.Dispose();
                    properties.Remove(property);
                    publish();
                });
            });
            // Publishes once more after ForEachReactive returns, so an empty collection still
            // yields true.
            publish();
            return connection;
        }).DistinctUntilChanged();
    }

    /// <summary>
    /// Reduces the selected values of all current elements with resultSelector each time an element
    /// arrives or leaves; nothing is evaluated until something subscribes.
    /// </summary>
    public static IObservable<TR> CombineLatest<T, TR>(
            this IReadOnlyReactiveCollection<T> sources,
            Func<T, TR> selector,
            Func<IEnumerable<TR>, TR> resultSelector)
    {
        return new CombineLatestImpl<T, TR>(sources, selector, resultSelector);
    }

    /// <summary>
    /// Holds only the three delegates; all changing state belongs to each subscription.
    /// </summary>
    class CombineLatestImpl<T, TR> : IObservable<TR>
    {
        IReadOnlyReactiveCollection<T> sources;
        Func<T, TR> selector;
        Func<IEnumerable<TR>, TR> resultSelector;

        public CombineLatestImpl(
            IReadOnlyReactiveCollection<T> sources,
            Func<T, TR> selector,
            Func<IEnumerable<TR>, TR> resultSelector)
        {
            this.sources = sources;
            this.selector = selector;
            this.resultSelector = resultSelector;
        }

        public IDisposable Subscribe(IObserver<TR> observer)
        {
            // Emits the result for no elements first, so subscribers see a value before any
            // element is added; for AllTrue that value is true.
            observer.OnNext(resultSelector(Enumerable.Empty<TR>()));

            // Each Subscribe call gets its own list, so two subscribers never share values.
            var list = new List<TR>();

            return sources.ForEachReactive(item =>
            {
                var value = selector(item);
                list.Add(value);
                observer.OnNext(resultSelector(list));
                // The returned disposable takes this value out of the list when the element
                // leaves.
                return new RemoveDisposable(this, observer, list, value);
            });
        }

        class RemoveDisposable : IDisposable
        {
            CombineLatestImpl<T, TR> parent;
            IObserver<TR> observer;
            List<TR> list;
            TR value;

            public RemoveDisposable(CombineLatestImpl<T, TR> parent, IObserver<TR> observer, List<TR> list, TR value)
            {
                this.parent = parent;
                this.observer = observer;
                this.list = list;
                this.value = value;
            }

            public void Dispose()
            {
                // List.Remove drops the first equal value rather than this element's own entry;
                // when values are equal, either choice gives the same reduction.
                list.Remove(value);
                observer.OnNext(parent.resultSelector(list));
            }
        }
    }
}
