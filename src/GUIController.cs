/*
 * Drives a stage screen. It owns the play, stop, retry and exit streams and the playing and
 * support-item flags that scene objects subscribe to, wires the buttons in Awake, and loads the
 * stage's items, ball count and background in Init. Play spends a ball, hides the item panel and
 * raises playClick; Stop brings the panel back and either resets or, with too few balls, shows the
 * failure panel. Cards picked up in a run are buffered and saved only by ShowClear, which also
 * pays coins and switches screens after a delay. Init has to run before the support and pause
 * buttons, which read stage, packId and stageId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class GUIController : SingletonMonoBehaviourFast<GUIController>
{
	public ItemHoldersGroup itemHoldersGroup;
	public Button playButton;
	public Button stopButton;
	public Button supportButton;
	public Button pauseButton;
	public Button helpButton;
	public FailurePanel failurePanel;
	public SupportItemPanel supportItemPanel;
	public PausePanelSwitcher pausePanelSwitcher;
	public Button supportItemButton;
	public Image clearSign;
	public GameObject bottomItemsPanel;
	public SerifuManager serifuManager;
	public Image backgroundImage;
	public GameObject retryArrow;

	/// <summary>
	/// These subjects are pushed only from inside this class; other objects get read-only views
	/// through the Observe methods.
	/// </summary>
	Subject<Unit> playClick = new Subject<Unit>();
	Subject<Unit> stopClick = new Subject<Unit>();
	Subject<Unit> retryClick = new Subject<Unit>();
	Subject<Unit> exitClick = new Subject<Unit>();
	/// <summary>
	/// Changing playing swaps the play and stop buttons through the subscription in Awake.
	/// </summary>
	ReactiveProperty<bool> playing = new ReactiveProperty<bool>(false);
	ReactiveProperty<bool> isSupportItemPlaced = new ReactiveProperty<bool>(false);

	IDisposable escapeDisposable;
	StageMetadata stage;
	string stageId;
	string packId;
	string assetName;
	string description;
	int numberOfBall;
	/// <summary>
	/// Card indices touched during the current run; ShowClear saves them, while retry, or a stop
	/// with too few balls, discards them.
	/// </summary>
	List<int> obtainedCardIndex = new List<int>();

	public IReadOnlyReactiveProperty<bool> IsPlaying
	{
		get { return this.playing; }
	}

	public IReactiveProperty<bool> IsSupportItemPlaced
	{
		get { return this.isSupportItemPlaced; }
	}

	public IObservable<Unit> ObservePlayClick()
	{
		return playClick.AsObservable();
	}

	public IObservable<Unit> ObserveStopClick()
	{
		return stopClick.AsObservable();
	}

	public IObservable<Unit> ObserveRetryClick()
	{
		return retryClick.AsObservable();
	}

	public IObservable<Unit> ObserveExitClick()
	{
		return exitClick.AsObservable();
	}

	protected override void Awake()
	{
		base.Awake();
		// A ReactiveProperty emits its current value on subscribe, so the initial false shows play
		// and hides stop right away.
		playing.Subscribe(x =>
		{
			if (x) {
				playButton.gameObject.SetActive(false);
				stopButton.gameObject.SetActive(true);
			} else {
				playButton.gameObject.SetActive(true);
				stopButton.gameObject.SetActive(false);
			}
		});
		helpButton
			.DelayOnClickAsObservable()
			.Subscribe(_ => HelpPopup.Create())
			.AddTo(gameObject);

		isSupportItemPlaced.Subscribe(v => {
			if(v) {
				supportItemButton.interactable = false;
				var image = supportItemButton.gameObject.GetComponent<Image>();
				image.color = Color.gray;
			} else {
				supportItemButton.interactable = true;
				var image = supportItemButton.gameObject.GetComponent<Image>();
				image.color = Color.white;
			}
		}).AddTo(this);
		playButton
			.DelayOnClickAsObservable()
			.Subscribe(_ =>
			{
				// With too few balls a click does nothing.
				if (BallManager.Instance.HaveEnoughBalls()) {
					Play();
				}
			})
			.AddTo(gameObject);

		stopButton
			.DelayOnClickAsObservable()
			.Subscribe(_ =>
			Stop()
		)
			.AddTo(gameObject);

		supportButton
			.DelayOnClickAsObservable()
			.Subscribe(_ =>
			{
				supportItemPanel.Show(stage.SubItem1, stage.SubItem2, stage.SubItem3);
			})
			.AddTo(gameObject);

		IObservable<Unit> onEscape;
		// The Android back key and the pause button both open the pause panel; escapeDisposable
		// ends the back-key watch in OnDestroy.
		escapeDisposable = AndroidBackButtonUtil.BeginObserve(this, out onEscape);
		Observable.Merge(
			pauseButton.DelayOnClickAsObservable(),
			onEscape
		)
			.Subscribe(_ =>
			{
				pausePanelSwitcher.Show(packId, stageId);
			})
			.AddTo(gameObject)
		;
	}

	void OnDestroy()
	{
		DisposableHelper.Dispose(ref escapeDisposable);

		// CAUTION: SingletonMonoBehaviourFastはOnDestroyがよばれたら死ぬので
		if (AudioManager.Instance) AudioManager.Instance.failureSource.Stop();

		playing.Dispose();
	}

	void Start()
	{
		AudioManager.Instance.PlayNormalStage();
	}

	public void Init(string stageId, string packId, string assetName)
	{
		this.stageId = stageId;
		this.packId = packId;
		this.assetName = assetName;

		// Looks through every pack's stages and takes the first whose Id matches.
		this.stage = PackMetadataContainer.Load()
			.packs.SelectMany(pack => pack.stages)
			.FirstOrDefault(st => st.Id == stageId);

		itemHoldersGroup.SetItems(
			stage.Item1,
			stage.Item2,
			stage.Item3,
			stage.Item4,
			stage.Item5,
			stage.Item6
		);
		description = stage.Description_ja;
		numberOfBall = stage.Life;
		// numberOfBall is kept so retry can refill the same count.
		BallManager.Instance.RestoreFullBalls(numberOfBall);

		AssetBundleLoader.LoadBackgroundAsync(stage.Background)
			.Subscribe(tex =>
		{
			backgroundImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
			backgroundImage.type = Image.Type.Simple;
		});
	}

	public bool IsAlreadyGotOneCard(int cardIndex)
	{
		return StageCardData.Instance.GetAlreadyGotOneCard(stageId, cardIndex);
	}

	public void GetOneCard(int cardIndex)
	{
		// Only buffers the index; nothing is saved until ShowClear.
		obtainedCardIndex.Add(cardIndex);
	}

	public void OnExitButtonClicked()
	{
		exitClick.OnNext(Unit.Default);
		isSupportItemPlaced.Value = false;
		ScreenManager.GotoSelectStageScreen(packId, null);
	}

	public void OnRetryButtonClicked()
	{
		AudioManager.Instance.StopFailureSound();
		AudioManager.Instance.PlayNormalStage();

		obtainedCardIndex.Clear();
		LifeData.Instance.ConsumeOneLife();
		VideoAdSwitcher.watchCounter.Value = 0;
		// Raising stopClick first lets listeners reset as on a normal stop (Stage clears its
		// isClear flag, coins turn off their colliders) before retryClick fires last, once balls,
		// panels and flags are restored.
		this.stopClick.OnNext(Unit.Default);
		this.playing.Value = false;
		this.supportButton.interactable = true;
		this.clearSign.enabled = false;
		EnablePlayButtonInteraction();
		BallManager.Instance.RestoreFullBalls(numberOfBall);
		failurePanel.Hide();
		isSupportItemPlaced.Value = false;
		ScreenManager.Instance.ShowLoadingStageScreen(description);
		this.retryClick.OnNext(Unit.Default);
	}

	public void ShowClear()
	{
		playing.Value = false;
		playButton.interactable = false;
		clearSign.enabled = true;

		// アニメーション始まり
		var ct = clearSign.transform;
		ct.localScale = new Vector3(0.9f, 0.9f, 1f);
		ct.ElasticScale(1f, 1f);

		AudioManager.Instance.PlayGoalSound();

		foreach (var index in obtainedCardIndex)
		{
			StageCardData.Instance.ObtainOneCard(stageId, index);		// Save data
			UserCoinData.Instance.GainOneCard();						// 獲得した栄養剤計算につかう
		}

		// A first clear pays 3 coins and a repeat clear 1; isClear is read here before SetSolved
		// marks the stage, so this order matters.
		var rewardCarrot = !StageCardData.Instance.CardDatas[stageId].isClear ? 3 : 1;
		UserCoinData.Instance.GainCoins(rewardCarrot);
		StageCardData.Instance.SetSolved(stageId);
		StageCardData.Instance.Save();
		// アニメ-ション終ったら終わり
		Observable.Timer(TimeSpan.FromSeconds(1.2f))
			.Subscribe(_ => ScreenManager.GotoStageClear(stageId, packId, assetName, description, rewardCarrot)).AddTo(this);
	}

	//失敗画面隠す
	public void HideFailurePanel()
	{
		failurePanel.Hide();
	}

	public void EnablePlayButtonInteraction()
	{
		playButton.interactable = true;
		var image = playButton.gameObject.GetComponent<Image>();
		image.color = Color.white;
	}

	public void DisablePlayButtonInteraction()
	{
		playButton.interactable = false;
		var image = playButton.gameObject.GetComponent<Image>();
		image.color = Color.gray;
	}

	/// <summary>
	/// A ball is spent before playing turns true, and playClick fires last, after the buttons and
	/// item panel have switched.
	/// </summary>
	void Play()
	{
		if (BannerSwitcher.Instance) {
			BannerSwitcher.Instance.Show();
		}
		AudioManager.Instance.PlayPlayButtonSound();
		ConsumeBall();
		playing.Value = true;
		HideItemPanel();
		supportButton.gameObject.SetActive(false);

		playClick.OnNext(Unit.Default);
	}

	// ボール消費
	void ConsumeBall()
	{
		// In the scene named StageUnitTest, runs do not use up balls.
		if (SceneManager.GetActiveScene().name == "StageUnitTest") return;

		BallManager.Instance.ConsumeBall();
	}

	void Stop()
	{
		if (BannerSwitcher.Instance) {
			BannerSwitcher.Instance.Hide();
		}
		// ShowItemPanel moves the panel only while playing is still true, so it must run before
		// playing is set false below.
		ShowItemPanel();
		supportButton.gameObject.SetActive(true);
		playing.Value = false;
		clearSign.enabled = false;
		stopClick.OnNext(Unit.Default);
		// With enough balls left it only plays the reset sound; otherwise buffered cards are
		// dropped, music stops and the failure panel opens.
		if (BallManager.Instance.HaveEnoughBalls()) {
			AudioManager.Instance.PlayResetButtonSound();
		}
		else {
			obtainedCardIndex.Clear();
			AudioManager.Instance.bgmSource.Stop();
			AudioManager.Instance.PlayFailureSound();
			failurePanel.Show(stageId, packId);
		}
	}

	void ShowItemPanel()
	{
		if (playing.Value)
		{
			// 上に表示
			var distanceBetweenCurrentToTop = 0 - bottomItemsPanel.GetComponent<RectTransform>().anchoredPosition.y;
			var itemShow = DG.Tweening.DOTween.Sequence();
			itemShow.Append(bottomItemsPanel.transform.DOLocalMoveY(
				distanceBetweenCurrentToTop,
				0.24f)
				.SetRelative(true)
				.SetEase(DG.Tweening.Ease.OutCubic));
			itemShow.Play();
		}
	}

	void HideItemPanel()
	{
		// The panel hides at y -140: from y 0 it moves -140, and from -140 it moves 0, so a
		// repeated call does not push it lower.
		var hiddenY = -140f;
		var distanceToHidden = hiddenY - bottomItemsPanel.GetComponent<RectTransform>().anchoredPosition.y;

		var itemhide = DG.Tweening.DOTween.Sequence();
		itemhide.Append(bottomItemsPanel.transform.DOLocalMoveY(distanceToHidden, 0.24f)
			.SetRelative(true)
			.SetEase(DG.Tweening.Ease.OutCubic)
		);
		itemhide.Play();
	}
}
