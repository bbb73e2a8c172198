/*
 * Holds the most recently awakened stage screen in a static field. Once Initialize runs, it loads
 * the stage asset asynchronously, places it under this object and gives it the stage ID. It then
 * initializes the GUI controller with the same IDs.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StageScreen : MonoBehaviour {
	public GUIController guiController;
	private static StageScreen current = null;
	private string stageId;
	private string packId;
	private string assetName;

	public static StageScreen Current {
		get {
			return current;
		}
	}

	public string StageId {
		get { return stageId; }
	}

	public string PackId {
		get { return packId; }
	}

	public string AssetName {
		get { return assetName; }
	}

	void Awake() {
		current = this;
	}

	public void Initialize(string stageId, string packId, string assetName) {
		this.stageId = stageId;
		this.packId = packId;
		this.assetName = assetName;
		if (FirstSoysauceBonus.State == FirstSoysauceBonusState.Unconfirmed) {
			// 購入確認前なので購入確認できる状態にしておく
			FirstSoysauceBonus.State = FirstSoysauceBonusState.Receivable;
		}

		// The subscription is tied to this object, so if the object is destroyed before loading
		// finishes, the stage is never instantiated.
		AssetBundleLoader.LoadStageAsync(this.PackId, this.AssetName).SubscribeWithState(this, (stageAsset, self) => {
			var sceneObject = GameObject.Instantiate(stageAsset);
			sceneObject.transform.SetParent(self.transform, false);
			sceneObject.GetComponent<IStage>().StageId = self.StageId;

			guiController.Init(self.StageId, self.PackId, self.AssetName);
		}).AddTo(gameObject);
	}

}
