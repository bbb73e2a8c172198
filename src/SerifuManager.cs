/*
 * Plays a tutorial dialogue. Each line is paired with a speaker position and shown one at a time
 * in the left, center or right panel, and taps on the touch detector button advance it until the
 * list runs out. Show must run before any tap, because it sets the list, the index and the tap
 * subscription. currentLineText tracks the text being animated, so that a tap can finish that text
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UniRx;

public class SerifuManager : MonoBehaviour {
	public CharacterLineLeft characterLineLeft;
	public CharacterLineCenter characterLineCenter;
	public CharacterLineRight characterLineRight;
	public Button touchDetector;
	public RectangleMask rectangleMask;
	public TutorialData tutorialData;

	private int index = 0;
	List<SerifuData> serifuDatas;
	CharacterLineText currentLineText;
	IDisposable touchDisposable;

	/// <summary>
	/// 指定のステージのチュートリアルを表示する
	/// </summary>
	/// <returns><c>true</c>, 表示した, <c>false</c>表示しなかった.</returns>
	/// <param name="stageId">Stage identifier.</param>
	public bool TryShowTutorial(string stageId) {
		if (!tutorialData.HasTutorial(stageId)) {
			return false;
		}

		var stageTutorial = tutorialData.FindTutorial(stageId);
		if (stageTutorial == null) {
			return false;
		}

		var serifuDatas = new List<SerifuData>();
		// Each position is paired with the serifusJa entry at the same index, so serifusJa needs
		// at least as many entries as positions.
		for (var i = 0; i < stageTutorial.positions.Count; ++i) {
			var position = stageTutorial.positions[i];
			var serifu = stageTutorial.serifusJa[i];
			serifuDatas.Add(new SerifuData(position, serifu));
		}

		Show(serifuDatas, stageTutorial.rects);

		return true;
	}

	/// <summary>
	/// Each call replaces the tap subscription of the one before; index restarts at 0, so the list
	/// must not be empty.
	/// </summary>
	public void Show(List<SerifuData> serifuDatas, List<Rect> maskRects = null) {
		this.serifuDatas = serifuDatas;
		rectangleMask.ShowMask(maskRects);
		gameObject.SetActive(true);
		index = 0;
		ShowSerifu(index);
		DisposableHelper.Dispose(ref touchDisposable);
		touchDisposable = touchDetector.onClick.AsObservable().SubscribeWithState(this, (_, self) => {
			self.OnTouchDetectorClick();
		}).AddTo(gameObject);
	}

	void ShowSerifu(int index) {
		SerifuData serifuData = serifuDatas[index];
		// Any position other than Left or Center falls through to the right panel.
		if (serifuData.position == CharacterLineBase.Position.Left) {
			characterLineLeft.Show(serifuData);
			currentLineText = characterLineLeft.AnimateText;
		} else if (serifuData.position == CharacterLineBase.Position.Center) {
			characterLineCenter.Show(serifuData);
			currentLineText = characterLineCenter.AnimateText;
		} else {
			characterLineRight.Show(serifuData);
			currentLineText = characterLineRight.AnimateText;
		}
	}

	void HideSerifu(int index) {
		SerifuData serifuData = serifuDatas[index];
		if (serifuData.position == CharacterLineBase.Position.Left) {
			characterLineLeft.Hide();
		} else if (serifuData.position == CharacterLineBase.Position.Center) {
			characterLineCenter.Hide();
		} else {
			characterLineRight.Hide();
		}
	}

	void OnTouchDetectorClick() {
		// A tap while the text is still animating only skips to the full text; only the next tap
		// advances.
		if (currentLineText != null && !currentLineText.IsFinished) {
			currentLineText.Skip();
			return;
		}

		// The current panel is hidden only when the next line uses another position. For Left,
		// Left, Right, the first tap keeps the left panel and the second hides it before the right
		// panel is shown.
		if (index + 1 < serifuDatas.Count) {
			var data = serifuDatas[index];
			var nextData = serifuDatas[index + 1];
			if (data.position != nextData.position) {
				HideSerifu(index);
			}
		}
		index += 1;
		// After the last line, no panel is hidden through HideSerifu; the whole manager object is
		// deactivated instead.
		if (index < serifuDatas.Count) {
			ShowSerifu(index);
			rectangleMask.SetSpot(index);
		} else {
			gameObject.SetActive(false);
		}
	}
}
