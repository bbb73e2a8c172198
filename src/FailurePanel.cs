/*
 * Drives the stage failure panel. Showing it sets the stage title, enabling it shows a banner and
 * an interstitial under the "result" key, and hiding it removes the banner. Its buttons offer a
 * rewarded video, a retry that needs at least one life and a confirmation, and an exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

public class FailurePanel : MonoBehaviour
{
    public Text stageTitle;
    public Button videoButton;
    public Button retryButton;
    public Button exitButton;

    // パネルが表示された時 に 広告を呼び出して、出なくなった時 に 広告を消す
    public void Show(string stageId, string packId)
    {
        gameObject.SetActive(true);
        stageTitle.text = StageString.StageName(packId, stageId);
    }

    public void Hide()
    {
        BannerSwitcher.Instance.Hide();
        gameObject.SetActive(false);
    }

	void OnEnable()
	{
        BannerSwitcher.Instance.Show();
        InterstitialSwitcher.Show("result");
	}

	// Use this for initialization
	void Start ()
	{
		// The video button is greyed out and disabled while the watch counter is above zero, and
		// restored once it is zero or less.
		VideoAdSwitcher.watchCounter.Subscribe (v => {
			if (v > 0) {
                videoButton.interactable = false;
                videoButton.gameObject
				           .GetComponent<Image> ().color = Color.gray;
			} else {
				videoButton.interactable = true;
				videoButton.gameObject
				           .GetComponent<Image> ().color = Color.white;
			}
		}).AddTo (this);

        videoButton.DelayOnClickAsObservable ().Subscribe (_ => {
			if(VideoAdSwitcher.watchCounter.Value <= 0)
				VideoAdSwitcher.Show (VideoAdSwitcher.GiveReward, null);
        }).AddTo (this);

		retryButton.DelayOnClickAsObservable ().Subscribe (_ => {
			if (LifeData.Instance.HaveMoreThanZeroLife ()) {
                var popup = ConfirmPopup.Create("リトライには\nライフを1消費します。\nよろしいですか？");
				// Confirming hides the panel before the retry is triggered and then destroys the
				// popup; with no life left, the shortage popup is shown instead.
				popup.ObserveOKClick().Subscribe(__ => {
					Hide ();
					GUIController.Instance.OnRetryButtonClicked ();
					Destroy(popup.gameObject);
				});
			} else {
                LifeShortagePopup.Create();
			}
		}).AddTo (this);

		exitButton.DelayOnClickAsObservable ().Subscribe (_ => {
			GUIController.Instance.OnExitButtonClicked ();
		}).AddTo (this);
	}
}
