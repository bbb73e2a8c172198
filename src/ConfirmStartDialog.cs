/*
 * Confirms the start of a stage. Create keeps at most one dialog open and stores the stage
 * arguments on it before Start runs, so Start can fill in the title, the remaining card count and
 * the thumbnail. Close, back and start all go through the PopupTween fade. After that fade, start
 * either opens the life shortage popup or consumes one life and enters the stage screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class ConfirmStartDialog : MonoBehaviour {
    private static GameObject openDialog;

    public Canvas canvas;

    public Button closeButton;
    public Button startButton;

    public Text stageTitle;
    public Text coins;
    public Image stageCapture;

    public PopupTween tween;

    string stageId;
    string packId;
    string assetName;
    CardData cardData;
    string description;
    IDisposable backButtonDisposable;

    public static GameObject Create(string stageId, string packId, string assetName, CardData cardData, string description) {
        // When a dialog is already open, the new arguments are discarded and the existing dialog
        // is returned.
        if (openDialog == null) {
            openDialog = (GameObject)Instantiate(Resources.Load("Popups/ConfirmStartDialog", typeof(GameObject)));
            // Fields are set right after Instantiate, which runs Awake but not Start, so Start
            // reads these values.
            var self = openDialog.GetComponent<ConfirmStartDialog>();
            self.stageId = stageId;
            self.packId = packId;
            self.assetName = assetName;
            self.cardData = cardData;
            self.description = description;
        }
        return openDialog;
    }

    void Awake() {
        canvas.worldCamera = Camera.main;

        IObservable<Unit> backButtonClick;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out backButtonClick);
        Observable.Merge(closeButton.DelayOnClickAsObservable(),
                         backButtonClick)
                  .Take(1)
                  .SubscribeWithState(this, (_, self) => self.Close())
                  .AddTo(gameObject);

        startButton.DelayOnClickAsObservable().Subscribe(_ => {
            Close(() => {
                // The life check runs after the dialog is destroyed, so a shortage replaces this
                // dialog with the life popup.
                if (!LifeData.Instance.HaveMoreThanZeroLife()) {
                    LifeShortagePopup.Create();
                } else {
                    LifeData.Instance.ConsumeOneLife();
                    ScreenManager.GotoStageScreen(stageId, packId, assetName, description, false);
                }
            });
        }).AddTo(this);
    }

    void OnDestroy() {
        DisposableHelper.Dispose(ref backButtonDisposable);
    }

    void Start() {
        stageTitle.text = StageString.StageName(packId, stageId);
        coins.text = cardData.NumberOfCardLeft().ToString();

        AssetBundleLoader.LoadStageThumbnailAsync(stageId).Subscribe(tex => {
            // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
            stageCapture.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }).AddTo(gameObject);
    }

    void Close(Action callback = null) {
        tween.OnClose(() =>{
            openDialog = null;
            Destroy(gameObject);
            if(callback != null){
                callback();
            }
        });
    }
}
