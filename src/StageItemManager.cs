/*
 * Keeps the placed stage items and drives editing and play. AddItem creates items under this
 * object, touches in edit mode select and move them, and the GUI's Play, Stop and Retry clicks
 * play, reset or destroy them. Awake publishes the instance as Current and keeps the play button
 * enabled only while no active item is blocked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using Action = System.Action;

public class StageItemManager : MonoBehaviour {
	private static StageItemManager current = null;
	public static StageItemManager Current { get { return current; } }
    
    GraphicRaycaster uiRaycaster;
    ReactiveCollection<GameObject> items = new ReactiveCollection<GameObject>();
    GameObject selectedItem;

	/// <summary>
	/// Shared buffers that IsOnUI and PickItem reuse, so raycasts create no new lists per touch.
	/// </summary>
	private PointerEventData pointerBuffer = new PointerEventData(EventSystem.current);
	private List<RaycastResult> raycastBuffer = new List<RaycastResult>();

    public GameObject AddItem(GameObject itemPrefab) {
    	DeselectAll();
        // The item is spawned at z -2 under this object and selected at once, after all others
        // were deselected.
        selectedItem = Instantiate(itemPrefab, new Vector3(0f, 0f, -2f), Quaternion.identity, transform);	
        items.Add(selectedItem);
        selectedItem.GetComponent<IStageItem>().OnSelected();
        return selectedItem;
    }

    public void RemoveItem(GameObject go) {
        items.Remove(go);
        Destroy(go);
    }

	void Awake() {
		current = this;
        uiRaycaster = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GraphicRaycaster>();
        // For each item, its active state is combined with IsBlocked and negated; the active state
        // starts at activeSelf and follows enable and disable events. An active blocked item gives
        // false and disables play, while an inactive one, such as a broken fragile bar, gives true
        // even if blocked.
        var canPlay = items.AllPropertiesTrue(go => Observable.AllTrue(Observable.StartWith(Observable.Merge(go.OnEnableAsObservable().SelectTrue(), go.OnDisableAsObservable().SelectFalse()), go.activeSelf), go.GetComponent<StageItemBase>().BlockDetector.IsBlocked).Not().ToReadOnlyReactiveProperty());
		canPlay.Subscribe(x => {
			if (x) {
				GUIController.Instance.EnablePlayButtonInteraction();
			} else {
				GUIController.Instance.DisablePlayButtonInteraction();
			}
		});
	}

	void OnDestroy() {
		items.Dispose();
	}
	
    void Start() {
		GUIController.Instance.ObservePlayClick().SubscribeWithState(this, (_, self) => self.Play()).AddTo(gameObject);
		GUIController.Instance.ObserveStopClick().SubscribeWithState(this, (_, self) => self.Reset()).AddTo(gameObject);
		GUIController.Instance.ObserveRetryClick().SubscribeWithState(this, (_, self) => self.Retry()).AddTo(gameObject);
    }

	void Update() {
		// Selection and dragging are switched off while the stage plays.
		if (GUIController.Instance.IsPlaying.Value) {
			return;
		}
		Vector2 touchPosition;
		if (StageTouchHelper.IsTouchDown(out touchPosition)) {
			if (!IsOnUI(touchPosition)) {
				GameObject handle;
				// A miss leaves no item to receive the hold and up events.
				selectedItem = PickItem(touchPosition, out handle);
				if (selectedItem) {
					DeselectAll();
					selectedItem.GetComponent<IStageItem>().OnSelected();
					selectedItem.GetComponent<IStageItem>().OnTouchDown(touchPosition, handle);
                }
			}
		} else if (StageTouchHelper.IsTouchHold(out touchPosition)) {
			if (selectedItem) {
				selectedItem.GetComponent<IStageItem>().OnTouchHold(touchPosition);
			}
		} else if (StageTouchHelper.IsTouchUp(out touchPosition)) {
            if (selectedItem) {
				selectedItem.GetComponent<IStageItem>().OnTouchUp(touchPosition);
			}
		}
	}

	void Play() {
		// Deselecting first returns every item to its base sorting orders before play.
		DeselectAll();
		foreach (var go in items) {
			go.GetComponent<IPlayable>().Play();
		}
	}

	void Reset () {
		foreach (var go in items) {
			go.GetComponent<IPlayable>().Reset();
		}
	}

	void Retry() {
		foreach (var go in items) {
			Destroy(go);
		}
		items.Clear();
	}

	bool IsOnUI(Vector2 position) {
		pointerBuffer.position = position;
		raycastBuffer.Clear();
		uiRaycaster.Raycast(pointerBuffer, raycastBuffer);
		return raycastBuffer.Count > 0;
	}

	/// <summary>
	/// The search runs in this order: a layer-11 handle first, then a hit object that is itself an
	/// item, then any hit whose parent is an item. A handle wins even if the item's body was hit
	/// before it.
	/// </summary>
	GameObject PickItem(Vector2 touchPosition, out GameObject handle) {
		pointerBuffer.position = touchPosition;
		raycastBuffer.Clear();
		EventSystem.current.RaycastAll(pointerBuffer, raycastBuffer);
        foreach (var res in raycastBuffer) {
            if (res.gameObject.layer == 11) {
                handle = res.gameObject;
                return ((MonoBehaviour)res.gameObject.GetComponentInParent<IStageItem>()).gameObject;
            }
        }
        foreach (var res in raycastBuffer) {
			if (res.gameObject.GetComponent<IStageItem>() != null) {
				handle = null;
				return res.gameObject;
			}
		}
		foreach (var res in raycastBuffer) {
			var item = res.gameObject.GetComponentInParent<IStageItem>();
			if (item != null) {
				handle = null;
				return ((MonoBehaviour)item).gameObject;
			}
		}
		handle = null;
		return null;
	}

	void DeselectAll() {
		foreach (var go in items) {
			go.GetComponent<IStageItem>().OnDeselected();
		}
	}

}
