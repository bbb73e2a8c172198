/*
 * Shows a reward popup: the icon and panel scale in, a backlight spins, and clicks on the icon
 * wobble it, jitter it and replay the voice clip. Initialize supplies the sprite and clip and
 * completes the init subject, and that completion is what starts voice playback. Awake wires every
 * click stream to the icon's Button. The popup closes once, through the close button or the stream
 * from AndroidBackButtonUtil.BeginObserve.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UniRx;
using DG.Tweening;

public class CollectionEffectController : MonoBehaviour {
	public AudioSource voiceAudio;
	public Image rewardIcon;
	public Transform scaler;
	public GameObject backLight;
	public Button closeButton;
	public GameObject message;

	IDisposable escapeDisposable;
	AsyncSubject<Unit> init = new AsyncSubject<Unit>();

	public void Initialize(Sprite sprite, AudioClip voice)
	{
        // For an object with this name, init is never completed, so the voice stream set up in
        // Awake never starts.
        if (gameObject.name == "RouletteFailEffect(Clone)") { return; }
		rewardIcon.sprite = sprite;
		rewardIcon.SetNativeSize();
		voiceAudio.clip = voice;
		init.OnNext(Unit.Default);
		init.OnCompleted();
	}

	void Awake ()
	{
		var click = rewardIcon.GetComponent<Button>()
			.onClick.AsObservable()
			.Share();

		click
			.Select(_ => ElasticTweenAsync())
			.Switch()
			.Subscribe()
			.AddTo(gameObject);
		
		click
			.Subscribe(_ =>
			{
				rewardIcon.transform.localPosition = new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f));
			})
			.AddTo(gameObject);
		
		click
			.Take(1)
			.SubscribeWithState(this, (_, self) =>
			{
				self.message.SetActive(false);
			})
			.AddTo(gameObject);
		
		init
			.ContinueWith(_ =>
			{
				return click
					.StartWith(Unit.Default)
					.Select(__ => PlayVoiceAsync())
					.SwitchFirst();
			})
			.Subscribe()
			.AddTo(gameObject);
		
		IObservable<Unit> onClose;
		escapeDisposable = AndroidBackButtonUtil.BeginObserve(this, out onClose);
		closeButton.DelayOnClickAsObservable()
				   .Merge(onClose)
				   .Take(1)
				   .SubscribeWithState(this, (_, self) => self.Close())
				   .AddTo(gameObject);
	}

	void OnDestroy()
	{
		DisposableHelper.Dispose(ref escapeDisposable);
	}

	void Start ()
	{
		scaler.DOScale (Vector3.zero, 0.30f).From ().SetEase (Ease.OutBack).SetDelay (0.1f).Play ();
		Invoke ("MessageTween", 0.5f);
	}
		
	void Update() {
		// Spins the backlight 15 degrees per second of game time.
		backLight.transform.localRotation = Quaternion.Euler (0, 0, 15.0f * Time.time);
	}

	void MessageTween() {
		message.transform.ElasticScale(new Vector2 (0.95f, 0.95f), new Vector2 (1f, 1f));
	}

	void Close()
	{
		Destroy(this.gameObject);
	}

	IObservable<Unit> ElasticTweenAsync()
	{
		return Observable.CreateWithState(this, (self, observer) =>
		{
			return self.ElasticTween(observer);
		});
	}

	IDisposable ElasticTween(IObserver<Unit> observer)
	{
		rewardIcon.transform.localScale = new Vector3(0.95f,0.95f,1f);
		var tween = rewardIcon.transform.ElasticScale(1f, 1f);
		tween.OnComplete(() =>
		{
			observer.OnNext(Unit.Default);
			observer.OnCompleted();
		});
		return Disposable.CreateWithState(tween, seq =>
		{
			seq.Kill();
		});
	}

	IObservable<Unit> PlayVoiceAsync()
	{
		return Observable.Defer(() =>
		{
			voiceAudio.Play();
			return Observable.Timer(TimeSpan.FromSeconds(voiceAudio.clip.length)).AsUnitObservable();
		});
	}
}
