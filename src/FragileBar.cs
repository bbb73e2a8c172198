/*
 * A bar of three pieces that breaks a short time after a tagged body hits it in play. It falls
 * under gravity, its pieces swing apart and back, and it then deactivates itself. Awake records
 * each piece's local position so Reset can undo a break, and the breakTimer field keeps a second
 * break from starting. Blocked tinting and selection sorting work as on the other stage items,
 * applied to all three pieces.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Unity.Linq;
using System.Linq;
using UniRx;
using System;
using DG.Tweening;

public class FragileBar : StageItemBase {
	public GameObject firstObject;
	public GameObject secondObject;
	public GameObject thirdObject;
	public string targetTagName = "Sphere";
    public Rigidbody2D rigidbody;
	public PolygonCollider2D collider;

	Vector3 firstObjectOriginalPosition;
	Vector3 secondObjectOriginalPosition;
	Vector3 thirdObjectOriginalPosition;

	/// <summary>
	/// The pending break and its animation, cancelled by Reset; one break per play.
	/// </summary>
	IDisposable breakTimer;
	Sequence breakSequence;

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
		var pos = transform.position;
		// AddItem spawns items at z -2; play moves the bar back onto z 0.
		pos.z = 0f;
		transform.position = pos;
		collider.isTrigger = false;
	}

	/// <summary>
	/// A pending break is cancelled first. SetActive(true) comes next because a broken bar has
	/// deactivated itself; Reset then restores the physics state and each piece's local position
	/// and rotation.
	/// </summary>
	public override void Reset() {
		base.Reset();
		DisposableHelper.Dispose(ref breakTimer);
		if (breakSequence != null) {
			breakSequence.Kill();
		}
		gameObject.SetActive(true);
		collider.isTrigger = true;
		rigidbody.gravityScale = 0f;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = 0f;
		firstObject.transform.localPosition = firstObjectOriginalPosition;
		secondObject.transform.localPosition = secondObjectOriginalPosition;
		thirdObject.transform.localPosition = thirdObjectOriginalPosition;
		// Rotations go back to identity, so the pieces are assumed to start unrotated.
		firstObject.transform.localRotation = Quaternion.identity;
		secondObject.transform.localRotation = Quaternion.identity;
        thirdObject.transform.localRotation = Quaternion.identity;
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
		// These are captured before any break can move the pieces, and they are the values Reset
		// restores.
		firstObjectOriginalPosition = firstObject.transform.localPosition;
		secondObjectOriginalPosition = secondObject.transform.localPosition;
		thirdObjectOriginalPosition = thirdObject.transform.localPosition;
		SetSortingOrders(0);
    }

	void Start() {
		TweenHelper.ElasticScale(transform, new Vector2(0.9f, 0.9f), new Vector2(1f, 1f));
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// targetTagName defaults to Sphere, so other bodies bounce off without breaking the bar.
		if (collision.gameObject.tag != targetTagName) {
			return;
		}
		if (!IsPlaying) {
			return;
		}
		if (breakTimer != null) {
			return;
		}
		// The break runs on this timeline: a 0.3 s delay, 0.25 s of rotation outward, and, through
		// the two yoyo loops, 0.25 s back. The bar therefore vanishes about 0.8 s after the hit.
		breakTimer = Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(_ => {
			// A gravity scale of 1 lets the bar fall while it animates; Reset sets it back to 0.
			rigidbody.gravityScale = 1f;
			var seq = breakSequence = DOTween.Sequence();
			seq.Append(firstObject.transform.DOLocalRotate(new Vector3(0, 0, 35), 0.25f));
			seq.Insert(0, secondObject.transform.DOLocalRotate(new Vector3(0, 0, -25), 0.25f));
			seq.Insert(0, thirdObject.transform.DOLocalRotate(new Vector3(0, 0, 30), 0.25f));
			seq.SetLoops(2, LoopType.Yoyo);
			// Deactivating also changes the item's active state, which StageItemManager watches,
			// so a broken bar no longer blocks play.
			seq.OnComplete(() => gameObject.SetActive(false));
			seq.Play();
        }).AddTo(gameObject);
	}

	void OnBlocked() {
		firstObject.GetComponent<SpriteRenderer>().color = Color.red;
		secondObject.GetComponent<SpriteRenderer>().color = Color.red;
		thirdObject.GetComponent<SpriteRenderer>().color = Color.red;
	}

	void OnUnblocked() {
		firstObject.GetComponent<SpriteRenderer>().color = Color.white;
		secondObject.GetComponent<SpriteRenderer>().color = Color.white;
		thirdObject.GetComponent<SpriteRenderer>().color = Color.white;
	}

	void SetSortingOrders(int offset) {
        firstObject.GetComponent<SpriteRenderer>().sortingOrder = 70 + offset;
        secondObject.GetComponent<SpriteRenderer>().sortingOrder = 70 + offset;
        thirdObject.GetComponent<SpriteRenderer>().sortingOrder = 70 + offset;
        foreach (var renderer in gameObject.Children().Where(go => go.layer == 11).OfComponent<SpriteRenderer>()) {
            renderer.sortingOrder = 81 + offset;
		}
	}
}
