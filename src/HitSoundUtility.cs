/*
 * Plays an impact sound from an AudioSource whenever its GameObject collides in 2D and the impact
 * is hard enough. Volume comes from relative collision speed, and SwitchFirst lets only one sound
 * run at a time: collisions that arrive while a clip is still running are dropped rather than
 * queued or cutting it off. The returned IDisposable ends the collision subscription.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public static class HitSoundUtility
{
    public static IDisposable Apply(AudioSource audio)
    {
        // The 0.3 volume threshold means a relative speed of at least 1.5 is needed to make a
        // sound.
        return audio.gameObject.OnCollisionEnter2DAsObservable() // ObservableCollision2DTrigger.OnCollisionEnter2DAsObservable
            .Select(SpeedToVolume)                               // IObservable<float>
            .Where(volume => volume >= 0.3f)                     // IObservable<float>
            .Select(volume => PlaySoundAsync(audio, volume))     // IObservable<IObservable<Unit>>
            .SwitchFirst()                                       // IObservable<Unit>
            .Subscribe();
    }

    /// <summary>
    /// Same as the other overload, but picks the clip per collision when its sound starts, so a
    /// collision dropped by SwitchFirst leaves the playing clip alone.
    /// </summary>
    public static IDisposable Apply(AudioSource audio, Func<Collision2D, AudioClip> clipSelector)
    {
        return audio.gameObject.OnCollisionEnter2DAsObservable()                               // ObservableCollision2DTrigger.OnCollisionEnter2DAsObservable
            .Select(c => Tuple.Create(c, SpeedToVolume(c)))                                    // IObservable<Tuple<Collision2D, float>>
            .Where(tuple => tuple.Item2 >= 0.3f)                                               // IObservable<Tuple<Collision2D, float>>
            .Select(tuple => Observable.Defer(() =>
            {
                // The clip is assigned before PlaySoundAsync is subscribed, because Play and the
                // timer length both read audio.clip at that moment.
                audio.clip = clipSelector(tuple.Item1);
                return PlaySoundAsync(audio, tuple.Item2);
            }))                                                                                // IObservable<IObservable<Unit>>
            .SwitchFirst()                                                                     // IObservable<Unit>
            .Subscribe();
    }

    private static float SpeedToVolume(Collision2D c)
    {
        // Volume is speed times 0.2, clamped to 0..1: a speed of 2 gives 0.4, and any speed of 5
        // or more gives full volume 1.
        return Mathf.Clamp01(c.relativeVelocity.magnitude * 0.2f);
    }

    private static IObservable<Unit> PlaySoundAsync(AudioSource audio, float volume)
    {
        // Nothing plays until subscription, which SwitchFirst only does when no earlier sound is
        // active. The timer emits one Unit after the clip's length and then completes, which lets
        // SwitchFirst accept the next collision.
        return Observable.Create<Unit>(observer =>
        {
            audio.volume = volume;
            audio.Play();
            // The clip length is read when the sound starts, so the source needs a clip assigned
            // by then.
            return Observable.Timer(TimeSpan.FromSeconds(audio.clip.length))    // Timer
                .AsUnitObservable()
                .Subscribe(observer);
        });
    }
}
