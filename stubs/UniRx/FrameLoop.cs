// Stand-in for UniRx: the hidden frame-loop dispatcher (coroutines) and the IScheduler on game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
    /// <summary>Runs UniRx's coroutines and due scheduled work in its Update; made on demand, again after a scene reset.</summary>
    sealed class FrameDispatcher : MonoBehaviour
    {
        static FrameDispatcher current;

        readonly List<Work> queue = new List<Work>();

        internal static FrameDispatcher Current
        {
            get
            {
                if (current == null)
                {
                    var go = new GameObject("UniRx FrameDispatcher");
                    DontDestroyOnLoad(go);
                    current = go.AddComponent<FrameDispatcher>();
                }
                return current;
            }
        }

        /// <summary>Starts the coroutine here; disposing stops it.</summary>
        internal static IDisposable Run(IEnumerator routine)
        {
            var dispatcher = Current;
            var coroutine = dispatcher.StartCoroutine(routine);
            return System.Reactive.Disposables.Disposable.Create(() =>
            {
                if (dispatcher != null && coroutine != null) { dispatcher.StopCoroutine(coroutine); }
            });
        }

        internal void Enqueue(Work work)
        {
            var i = queue.Count;
            while (i > 0 && queue[i - 1].Due > work.Due) { i--; }
            queue.Insert(i, work);
        }

        void Update()
        {
            // Work made due by work run here runs in this same frame.
            while (queue.Count > 0 && queue[0].Due <= Time.time + 1e-5f)
            {
                var work = queue[0];
                queue.RemoveAt(0);
                work.Invoke();
            }
        }

        internal sealed class Work : IDisposable
        {
            internal float Due;
            Func<IDisposable> action;
            IDisposable result;

            internal Work(float due, Func<IDisposable> action)
            {
                Due = due;
                this.action = action;
            }

            internal void Invoke()
            {
                var run = action;
                action = null;
                if (run != null) { result = run(); }
            }

            public void Dispose()
            {
                action = null;
                result?.Dispose();
            }
        }
    }

    /// <summary>Rx.NET scheduler on the engine's frame loop and game time (Time.time).</summary>
    sealed class FrameScheduler : IScheduler
    {
        internal static readonly FrameScheduler Instance = new FrameScheduler();

        static readonly DateTimeOffset Start = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        public DateTimeOffset Now => Start.AddSeconds(Time.time);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            // Time stands still within a frame, so work due later (however little) waits for a later frame.
            var work = new FrameDispatcher.Work(Time.time + (dueTime > TimeSpan.Zero ? Math.Max((float)dueTime.TotalSeconds, Time.deltaTime) : 0), () => action(this, state));
            FrameDispatcher.Current.Enqueue(work);
            return work;
        }
    }
}
