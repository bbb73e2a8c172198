/*
 * Shows a reward popup with a star effect, scaling the panel in and spinning the backlight. Escape
 * through KeyInputMutex or the close button closes it once, destroying the object and completing
 * the ObserveClose subject. OnDestroy releases the key subscription and the star effect created in
 * init.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UniRx;
using DG.Tweening;

public class GachaEffectController : MonoBehaviour {
    public Canvas canvas;

    public GameObject effect_1;
    public GameObject effect_2;
    public GameObject effect_3;
    public GameObject stareffectPrefab;
    private GameObject stareffect;

    public Image rewardIcon;
    public Transform scaler;
    public GameObject backLight;
    public Button closeButton;

    AsyncSubject<Unit> closeSubject;
    IDisposable escapeDisposable;

	public void init(Sprite sprite, float scale = 1f)
	{
		rewardIcon.sprite = sprite;
		rewardIcon.SetNativeSize();
		rewardIcon.transform.localScale = new Vector3(scale, scale, 1f);

		stareffect = GameObject.Instantiate(stareffectPrefab);
		stareffect.transform.Init();
	}

    public IObservable<Unit> ObserveClose()
    {
        // The subject is created lazily; if none exists when the popup closes, no close event is
        // sent, and a later call returns a subject that never completes.
        return closeSubject ?? (closeSubject = new AsyncSubject<Unit>());
    }

	void Awake()
	{
		canvas.worldCamera = Camera.main;
		KeyInputMutex.Default.ObserveKeyDown(this, KeyCode.Escape, out escapeDisposable)
            .Merge(closeButton.DelayOnClickAsObservable())
		  .Take(1)
		  .Subscribe(_ =>
		   {
               Destroy(this.gameObject);

               if (closeSubject != null)
               {
                   closeSubject.OnNext(Unit.Default);
                   closeSubject.OnCompleted();
               }
           })
		  .AddTo(gameObject);	
	}

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref escapeDisposable);
		Destroy(stareffect);
    }

    void Start ()
	{
		// From() animates the scaler up from zero after a 0.1 s delay.
		scaler.DOScale (Vector3.zero, 0.30f).From ().SetEase (Ease.OutBack).SetDelay (0.1f).Play ();
	}
		
	void Update() {
		backLight.transform.localRotation = Quaternion.Euler (0, 0, 15.0f * Time.time);
	}
}
