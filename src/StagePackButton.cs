/*
 * A regular pack button that mirrors the pack's unlock state. When the pack is unlocked, a click
 * records PackIndex as the current pack and opens the pack's stage screen, passing a callback that
 * goes to the world selection screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StagePackButton : MonoBehaviour {
	public GameObject unlockedDisplay;
	public GameObject lockedDisplay;
	public Button packButton;
	public Text packText;
	public Text NumberOfSolved;
	public string packId;

	public int PackIndex { get; set; }

	void Start() {
		var packData = PackDataCollection.Instance.GetPackData(packId);
		packData.IsUnlocked.Subscribe(v => {
			if (v) {
				unlockedDisplay.SetActive(true);
				lockedDisplay.SetActive(false);
				packButton.interactable = true;
				packText.text = StageString.PackName(packId);
				NumberOfSolved.text = StageCardData.Instance.GetNumberOfSolvedForPack(packId) + " / 15";
			} else {
				unlockedDisplay.SetActive(false);
				lockedDisplay.SetActive(true);
				packButton.interactable = false;
			}
		}).AddTo(this);
		packButton.DelayOnClickAsObservable().Subscribe(_ => {
			// The state is checked again at click time, so a locked pack never sets the current
			// pack index or changes the screen.
			if (packData.IsUnlocked.Value) {
				StageStateData.Instance.CurrentPackIndex = PackIndex;
				ScreenManager.GotoSelectStageScreen (packId, () => {
					ScreenManager.GotoSelectWorldScreen();
				});
			}
		}).AddTo(this);
	}
}
