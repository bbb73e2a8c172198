/*
 * An extra pack button that follows the pack's unlock state. When unlocked, it shows the solved
 * count out of 15 and opens the pack's stage screen. When locked, it shows a button that opens the
 * unlock popup for ProductId.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StageExtraPackButton : MonoBehaviour {
	public GameObject unlockedDisplay;
	public GameObject lockedDisplay;
	public Button packButton;
	public Button lockedPackButton;
	public Text packText;
	public Text NumberOfSolved;
	public Text lockedPackName;
	public bool hasInvitationButton;
	public string packId;
	
	public string ProductId { get; set; }

	void Start() {
		var packData = PackDataCollection.Instance.GetPackData(packId);
		// The display is redrawn for each value IsUnlocked emits while this object lives.
		packData.IsUnlocked.Subscribe(v => {
			if (v) {
				unlockedDisplay.SetActive(true);
				lockedDisplay.SetActive(false);
				packText.text = "スペシャル";
				NumberOfSolved.text = StageCardData.Instance.GetNumberOfSolvedForPack(packId) + " / 15";
			} else {
				unlockedDisplay.SetActive(false);
				lockedDisplay.SetActive(true);
				lockedPackName.text = "スペシャル";
			}
		}).AddTo(gameObject);

		packButton.DelayOnClickAsObservable().Subscribe(_ => {
			ScreenManager.GotoSelectStageScreen (packId, () => {
				ScreenManager.GotoSelectExtraWorldScreen();
			});
		}).AddTo(gameObject);

		lockedPackButton.DelayOnClickAsObservable().Subscribe(_ => {
			// ProductId must be set before the locked button is clicked.
			UnlockExtraPackPopup.Create(ProductId);
		}).AddTo(gameObject);
	}
}
