/*
 * Keeps one IDisposable per element of a reactive collection: the callback runs for every current
 * element and every later add, and its disposable is released when that element is removed,
 * replaced or cleared by a reset. A dictionary keyed by the element holds these disposables, so
 * elements must be distinct by equality. Disposing the returned object unsubscribes from the
 * collection first and then disposes every remaining per-element result.
 */
using System;
using System.Collections.Generic;
using UniRx;

public static class ForEachReactiveExtensions
{
    public static IDisposable ForEachReactive<T>(this IReadOnlyReactiveCollection<T> source, Action<T> action)
    {
        // The action is passed as state rather than captured, and each call yields
        // Disposable.Empty because a plain action owns nothing to release.
        return ForEachReactiveWithState(source, action, (x, a) => { 
            a(x);
            return Disposable.Empty;
        });
    }

    public static IDisposable ForEachReactive<T>(this IReadOnlyReactiveCollection<T> source, Func<T, IDisposable> func)
    {
        return new ForEachReactiveImpl<T>(source, func);
    }

    public static IDisposable ForEachReactiveWithState<T, TState>(this IReadOnlyReactiveCollection<T> source, TState state, Func<T, TState, IDisposable> func)
    {
        return new ForEachReactiveImpl<T, TState>(source, state, func);
    }

    public class  ForEachReactiveImpl<T> : IDisposable
    {
        /// <summary>
        /// Maps each live element to the disposable its callback returned; set to null once this
        /// object is disposed.
        /// </summary>
        private Dictionary<T, IDisposable> dict;
        private IDisposable addConnection;
        private IDisposable removeConnection;
        private IDisposable replaceConnection;
        private IDisposable resetConnection;
        private bool disposed;

        public ForEachReactiveImpl(IReadOnlyReactiveCollection<T> source, Func<T, IDisposable> func)
        {
            dict = new Dictionary<T, IDisposable>();
            // Existing elements are handled before the change subscriptions start, so each
            // starting element gets its callback exactly once.
            foreach (var item in source)
            {
                Add(dict, item, func);
            }

            // The dictionary and callback are handed in as state arguments, so these handler
            // lambdas capture nothing.
            addConnection    = source.ObserveAdd().SubscribeWithState2(dict, func, (e, d, fn) => Add(d, e.Value, fn));
            removeConnection = source.ObserveRemove().SubscribeWithState(dict, (e, d) => Remove(d, e.Value));
            // A replace disposes the old element's result before creating the new one; replacing a
            // value with an equal one works because the key is removed before it is re-added.
            replaceConnection = source.ObserveReplace().SubscribeWithState2(dict, func, (e, d, fn) =>
            {
                Remove(d, e.OldValue);
                Add(d, e.NewValue, fn);
            });
            // A reset disposes every current result and empties the map.
            resetConnection = source.ObserveReset().SubscribeWithState(dict, (_, d) =>
            {
                foreach (var item in d.Values)
                {
                    item.Dispose();
                }
                d.Clear();
            });
        }

        public void Dispose()
        {
            // Repeated Dispose calls return here, so results are never disposed twice.
            if (disposed) return;
            disposed = true;

            // Subscriptions are cut before the element results are disposed, so no collection
            // event can add to the map while it is being emptied.
            if (addConnection    != null) { addConnection.Dispose();     addConnection = null; }
            if (removeConnection != null) { removeConnection.Dispose();  removeConnection = null; }
            if (replaceConnection != null) { replaceConnection.Dispose(); replaceConnection = null; }
            if (resetConnection  != null) { resetConnection.Dispose();   resetConnection = null; }

            if (dict != null)
            {
                foreach (var item in dict.Values)
                {
                    item.Dispose();
                }
                dict.Clear();
                dict = null;
            }
        }

        private static void Add(Dictionary<T, IDisposable> dict, T item, Func<T, IDisposable> func)
        {
            // Adding an element equal to one already tracked throws; for example, a collection
            // holding the same string twice fails on the second.
            if (dict.ContainsKey(item)) throw new InvalidOperationException("ForEachReactive does not support duplicate elements.");
            dict.Add(item, func(item));
        }

        private static void Remove(Dictionary<T, IDisposable> dict, T item)
        {
            // Removing an element that is not in the map throws KeyNotFoundException from the
            // indexer.
            dict[item].Dispose();
            dict.Remove(item);
        }
    }

    /// <summary>
    /// Same as the single-argument version, except the state is stored once and passed to every
    /// callback call along with the element.
    /// </summary>
    public class ForEachReactiveImpl<T, TState> : IDisposable
    {
        private Dictionary<T, IDisposable> dict;
        private IDisposable addConnection;
        private IDisposable removeConnection;
        private IDisposable replaceConnection;
        private IDisposable resetConnection;
        private bool disposed;

        public ForEachReactiveImpl(IReadOnlyReactiveCollection<T> source, TState state, Func<T, TState, IDisposable> func)
        {
            dict = new Dictionary<T, IDisposable>();
            foreach (var item in source)
            {
                Add(dict, item, func, state);
            }

            addConnection    = source.ObserveAdd().SubscribeWithState3(dict, func, state, (e, d, fn, st) => Add(d, e.Value, fn, st));
            removeConnection = source.ObserveRemove().SubscribeWithState(dict, (e, d) => Remove(d, e.Value));
            replaceConnection = source.ObserveReplace().SubscribeWithState3(dict, func, state, (e, d, fn, st) =>
            {
                Remove(d, e.OldValue);
                Add(d, e.NewValue, fn, st);
            });
            resetConnection = source.ObserveReset().SubscribeWithState(dict, (_, d) =>
            {
                foreach (var item in d.Values)
                {
                    item.Dispose();
                }
                d.Clear();
            });
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;

            if (addConnection    != null) { addConnection.Dispose();     addConnection = null; }
            if (removeConnection != null) { removeConnection.Dispose();  removeConnection = null; }
            if (replaceConnection != null) { replaceConnection.Dispose(); replaceConnection = null; }
            if (resetConnection  != null) { resetConnection.Dispose();   resetConnection = null; }

            if (dict != null)
            {
                foreach (var item in dict.Values)
                {
                    item.Dispose();
                }
                dict.Clear();
                dict = null;
            }
        }

        private static void Add(Dictionary<T, IDisposable> dict, T item, Func<T, TState, IDisposable> func, TState state)
        {
            if (dict.ContainsKey(item)) throw new InvalidOperationException("ForEachReactive does not support duplicate elements.");
            dict.Add(item, func(item, state));
        }

        private static void Remove(Dictionary<T, IDisposable> dict, T item)
        {
            dict[item].Dispose();
            dict.Remove(item);
        }
    }
}
