/*
 * A static bar stage item that switches its collider between a trigger while editing and a solid
 * body in play, tints red while blocked, and lifts its sorting orders by 100 when selected.
 */
using UnityEngine;
using Unity.Linq;
using System.Linq;
using UniRx;

public class FixedBar : StageItemBase {
    public GameObject body;
    public Rigidbody2D rigidbody;
    public Collider2D collider;

	public override void OnSelected() {
		base.OnSelected();
		SetSortingOrders(100);
	}

	public override void OnDeselected() {
		base.OnDeselected();
		SetSortingOrders(0);
	}

	public override void Play() {
		base.Play();
		collider.isTrigger = false;
	}

	public override void Reset() {
		base.Reset();
		// Nothing else needs resetting, since this class never changes the bar's rigidbody.
		collider.isTrigger = true;
	}

	protected override void Awake() {
		base.Awake();
		BlockDetector.IsBlocked.SubscribeWithState(this, (blocked, self) => {
			if (blocked) {
				self.OnBlocked();
			} else {
				self.OnUnblocked();
			}
		});
		SetSortingOrders(0);
	}

	void Start() {
		TweenHelper.ElasticScale(transform, new Vector2(0.9f, 0.9f), new Vector2(1f, 1f));
	}

	void OnBlocked() {
		body.GetComponent<SpriteRenderer>().color = Color.red;
	}

	void OnUnblocked() {
		body.GetComponent<SpriteRenderer>().color = Color.white;
	}

	void SetSortingOrders(int offset) {
        // With the body at 80 and handles at 81, at offset 0 the bar draws above balloons at 40,
        // springs at 50 and conveyers at 60.
        body.GetComponent<SpriteRenderer>().sortingOrder = 80 + offset;
        foreach (var renderer in gameObject.Children().Where(go => go.layer == 11).OfComponent<SpriteRenderer>()) {
            renderer.sortingOrder = 81 + offset;
		}
	}
}
