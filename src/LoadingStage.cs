/*
 * Loading screen for a stage. It shows loading text for a random wait, then a start button. The
 * first click on that button shows the stage tutorial, hides the loading-stage banner and destroys
 * the screen.
 */
using UniRx;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadingStage : MonoBehaviour {
    public Button startButton;
    public GameObject loadingText;
    public Text descriptionText;

    public void Init(string description) {
        descriptionText.text = description;
    }

    IObservable<Unit> RandomDelay() {
        // The int overload of Random.Range excludes its maximum, so the wait is 3, 4 or 5 seconds.
        var duration = UnityEngine.Random.Range(3, 6);
        return Observable.Timer(TimeSpan.FromSeconds(duration)).AsUnitObservable();
    }

    IObservable<Unit> StartTrigger() {
        return startButton.DelayOnClickAsObservable().Take(1);
    }

    void Awake() {
        RectangleBannerSwitcher.ShowOnLoadingStage();
        loadingText.SetActive(true);
        startButton.gameObject.SetActive(false);
    }

    void Start() {
        RandomDelay().Subscribe(_ => {
            loadingText.SetActive(false);
            startButton.gameObject.SetActive(true);

            // Subscribed only after the button is shown, and Take(1) in StartTrigger limits it to
            // one start.
            StartTrigger().Subscribe(__ => {
                // NOTE トリガーが引かれたらステージセリフを見せる
                GUIController.Instance.serifuManager.TryShowTutorial(StageScreen.Current.StageId);
                RectangleBannerSwitcher.HideOnLoadingStage();
                Destroy(gameObject);
            }).AddTo(gameObject);
        }).AddTo(gameObject);
    }
}
