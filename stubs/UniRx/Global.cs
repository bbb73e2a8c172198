// Stand-in for UniRx: the pieces that must sit in the global namespace.
using System;

/// <summary>Subscribe overloads; global so they win over System.ObservableExtensions in files importing both System and UniRx.</summary>
public static class UniRxSubscribeExtensions
{
    public static IDisposable Subscribe<T>(this IObservable<T> source) =>
        System.ObservableExtensions.Subscribe(source);

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
        System.ObservableExtensions.Subscribe(source, onNext);

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
        System.ObservableExtensions.Subscribe(source, onNext, onError);

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
        System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
}

/// <summary>Reports synchronously with a public Report, unlike System.Progress, whose Report is an explicit interface member and posts asynchronously.</summary>
public class Progress<T> : IProgress<T>
{
    readonly Action<T> report;

    public Progress(Action<T> report) { this.report = report; }

    public void Report(T value) => report(value);
}
