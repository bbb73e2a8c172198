using UniRx;

public static class DisposableSubjectHelper
{
    /// <summary>
    /// Completes, disposes and clears the subject; a null reference is left alone.
    /// </summary>
    public static void Dispose<T>(ref Subject<T> subject)
    {
        if (subject != null)
        {
            subject.OnCompleted();
            subject.Dispose();
            subject = null;
        }
    }
}
