/*
 * A spring stage item that, during play, launches Sphere-tagged bodies entering its trigger and
 * then replays its elastic scale and its sound. It shares the blocked tint and selection sorting
 * of the other items and has no Play or Reset override.
 */
using UnityEngine;
using Unity.Linq;
using System.Linq;
using UniRx;

public class SpringItem : StageItemBase {
	public GameObject body;
	public AudioSource
			audio;

	public override void OnSelected() {
		base.OnSelected();
		SetSortingOrders(100);
	}

	public override void OnDeselected() {
		base.OnDeselected();
		SetSortingOrders(0);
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

	void OnTriggerEnter2D(Collider2D other) {
		if (!IsPlaying) {
			return;
		}
		if (other.gameObject.tag != "Sphere") {
			return;
		}
		var rb = other.GetComponent<Rigidbody2D>();
		// Zeroing the velocity first makes every launch the same 0.6 impulse along the spring's up
		// axis, whatever speed the sphere arrived with.
		rb.velocity = Vector3.zero;
		rb.AddForce(transform.up * 0.6f, ForceMode2D.Impulse);
		TweenHelper.ElasticScale(transform, new Vector2(0.9f, 0.9f), new Vector2(1f, 1f));
		// A sound that is already playing is left to finish instead of being restarted.
		if (!audio.isPlaying) {
			audio.Play();
		}
	}

	void OnBlocked() {
		body.GetComponent<SpriteRenderer>().color = Color.red;
	}

	void OnUnblocked() {
		body.GetComponent<SpriteRenderer>().color = Color.white;
	}

	void SetSortingOrders(int offset) {
        body.GetComponent<SpriteRenderer>().sortingOrder = 50 + offset;
		foreach (var renderer in gameObject.Children().Where(go => go.layer == 11).OfComponent<SpriteRenderer>()) {
            renderer.sortingOrder = 51 + offset;
		}
	}
}
