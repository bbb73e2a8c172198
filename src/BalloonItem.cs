/*
 * A balloon stage item: a trigger while the stage is edited, a solid body in play, and tinted red
 * while its BlockDetector reports a block. Selecting it adds 100 to its sorting orders so it draws
 * above the unselected items.
 */
using UnityEngine;
using Unity.Linq;
using System.Linq;
using UniRx;
using UniRx.Triggers;

public class BalloonItem : StageItemBase {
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
		collider.isTrigger = true;
		// With zero gravity it hangs in place; a collision in play sets a negative scale, which
		// pulls it opposite to gravity.
		rigidbody.gravityScale = 0f;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = 0f;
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

	void OnCollisionEnter2D() {
		if (IsPlaying) {
			rigidbody.gravityScale = -0.6f;
		}
	}

	void OnBlocked() {
		body.GetComponent<SpriteRenderer>().color = Color.red;
	}

	void OnUnblocked() {
		body.GetComponent<SpriteRenderer>().color = Color.white;
	}

	void SetSortingOrders(int offset) {
        body.GetComponent<SpriteRenderer>().sortingOrder = 40 + offset;
		// PickItem treats children on layer 11 as handles; they draw one step above the body, at
		// 41 against the body's 40.
		foreach (var renderer in gameObject.Children().Where(go => go.layer == 11).OfComponent<SpriteRenderer>()) {
            renderer.sortingOrder = 41 + offset;
		}

	}
}
