/*
 * A conveyer stage item built around a Conveyer helper, made in Awake with speed 2 and reversed.
 * During play the helper is handed each rigidbody that starts or stops touching the item. The body
 * collider is a trigger while editing and solid in play, the item tints red while blocked, and
 * selection lifts its sorting orders by 100.
 */
using UnityEngine;
using Unity.Linq;
using System.Linq;
using UniRx;

public class ConveyerItem : StageItemBase {
    public GameObject body;
    Conveyer conveyer;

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
		body.GetComponent<Collider2D>().isTrigger = false;
	}

	public override void Reset() {
		base.Reset();
		// As a trigger, the body lets items overlap while editing and raises no collision
		// callbacks.
		body.GetComponent<Collider2D>().isTrigger = true;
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
		conveyer = new Conveyer(transform) {
			Speed = 2f,
			Reversed = true
		};
		SetSortingOrders(0);
	}

	void Start() {
		TweenHelper.ElasticScale(transform, new Vector2(0.9f, 0.9f), new Vector2(1f, 1f));
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// Contacts during editing are ignored, so only contacts during play reach the conveyer.
		if (!IsPlaying) {
			return;
		}
		conveyer.OnCollisionEnter(collision.rigidbody);
	}

	void OnCollisionExit2D(Collision2D collision) {
		if (!IsPlaying) {
			return;
		}
		conveyer.OnCollisionExit(collision.rigidbody);
	}

	void OnBlocked() {
		body.GetComponent<SpriteRenderer>().color = Color.red;
	}

	void OnUnblocked() {
		body.GetComponent<SpriteRenderer>().color = Color.white;
	}

	void SetSortingOrders(int offset) {
        body.GetComponent<SpriteRenderer>().sortingOrder = 60 + offset;
		foreach (var renderer in gameObject.Children().Where(go => go.layer == 11).OfComponent<SpriteRenderer>()) {
            renderer.sortingOrder = 61 + offset;
		}
	}
}
