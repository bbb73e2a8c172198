using System;

public static class DisposableHelper
{
    /// <summary>
    /// Disposes and clears the reference; a null reference is left alone.
    /// </summary>
    public static void Dispose<T>(ref T disposable) where T : class, IDisposable
    {
        if (disposable != null)
        {
            disposable.Dispose();
            disposable = null;
        }
    }
}
