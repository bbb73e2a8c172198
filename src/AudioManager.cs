using UniRx;
using UnityEngine;

/// <summary>
/// Plays the BGM and sound effects. The on/off flag is saved in PlayerPrefs ("sound_on") and
/// applied to every source through AudioListener.volume.
/// </summary>
public class AudioManager : SingletonMonoBehaviourFast<AudioManager>
{
    const string IS_ON_KEY = "sound_on";

    public AudioSource bgmSource;
    public AudioSource failureSource;

    [SerializeField]
    private AudioSource seSource;

    [SerializeField]
    private AudioClip defaultBGM;
    [SerializeField]
    private AudioClip titleBGM;
    [SerializeField]
    private AudioClip normalStageBGM;
    [SerializeField]
    private AudioClip collectionBGM;
    [SerializeField]
    private AudioClip failureSound;
    [SerializeField]
    private AudioClip clearSound;
    [SerializeField]
    private AudioClip goalSound;
    [SerializeField]
    private AudioClip playButtonSound;
    [SerializeField]
    private AudioClip resetButtonSound;
    [SerializeField]
    private AudioClip toolButtonSound;
    [SerializeField]
    private AudioClip stageButtonSound;
    [SerializeField]
    private AudioClip coinSound;
    [SerializeField]
    private AudioClip buttonSound;

    private ReactiveProperty<bool> isOn;
    public IReadOnlyReactiveProperty<bool> IsOn { get { return isOn; } }

    protected override void Awake()
    {
        base.Awake();
        isOn = new ReactiveProperty<bool>(PlayerPrefsHelper.GetBool(IS_ON_KEY, true));
        PlayOrMute(true);
    }

    public void Switch()
    {
        isOn.Value = !isOn.Value;
        PlayerPrefsHelper.SetBool(IS_ON_KEY, isOn.Value);
        PlayerPrefs.Save();
        PlayOrMute(true);
    }

    /// <summary>
    /// false mutes everything (before a video ad); true restores the sound if it is switched on.
    /// </summary>
    public void PlayOrMute(bool play)
    {
        AudioListener.volume = play && isOn.Value ? 1f : 0f;
    }

    public void PlayDefault() { PlayBGM(defaultBGM); }
    public void PlayTitleSound() { PlayBGM(titleBGM); }
    public void PlayNormalStage() { PlayBGM(normalStageBGM); }
    public void PlayCollectionBGM() { PlayBGM(collectionBGM); }

    public void PlayFailureSound()
    {
        failureSource.clip = failureSound;
        failureSource.Play();
    }

    public void StopFailureSound() { failureSource.Stop(); }

    public void PlayClearSound() { seSource.PlayOneShot(clearSound); }
    public void PlayGoalSound() { seSource.PlayOneShot(goalSound); }
    public void PlayPlayButtonSound() { seSource.PlayOneShot(playButtonSound); }
    public void PlayResetButtonSound() { seSource.PlayOneShot(resetButtonSound); }
    public void PlayToolButtonSound() { seSource.PlayOneShot(toolButtonSound); }
    public void PlayStageButtonSound() { seSource.PlayOneShot(stageButtonSound); }
    public void PlayCoinSound() { seSource.PlayOneShot(coinSound); }
    public void PlayButtonSound() { seSource.PlayOneShot(buttonSound); }

    /// <summary>
    /// Menu screens call this on every visit, so a BGM that is already playing is not restarted.
    /// </summary>
    private void PlayBGM(AudioClip clip)
    {
        if (bgmSource.clip == clip && bgmSource.isPlaying) return;
        bgmSource.clip = clip;
        bgmSource.loop = true;
        bgmSource.Play();
    }
}
