/*
 * A placeable bar whose two ends can be dragged to stretch and rotate it, on top of the drag and
 * selection handling in StageItemBase. Touching a stretch handle switches to Stretching and picks
 * which end follows the finger. While the touch is held, the body is rescaled, recentred and
 * rotated between the ends; other touches fall through to the base class. Play gives the bar
 * gravity and a solid collider, Reset freezes it again, and a blocked placement tints it red.
 */
using UnityEngine;
using UniRx;

public class StretchBar : StageItemBase {

	public GameObject body;
	public GameObject endLeft;
	public GameObject endRight;
	public GameObject translationHandle;
	public GameObject stretchHandleLeft;
	public GameObject stretchHandleRight;
	public Rigidbody2D rigidbody;

	/// <summary>
	/// Set on touch down on a stretch handle: the end that follows the finger and the end that
	/// stays put.
	/// </summary>
	GameObject currentEnd;
	GameObject oppositeEnd;

	public override void OnTouchDown (Vector2 touchPosition, GameObject handle)
	{
		if(handle == stretchHandleLeft){
			SetHandleState(HandleState.Disabled);
			SetState(StageItemState.Stretching);
			
			currentEnd = endLeft;
			oppositeEnd = endRight;
			
			return;
		}
		
		if(handle == stretchHandleRight){
			SetHandleState(HandleState.Disabled);
			SetState(StageItemState.Stretching);
			
			currentEnd = endRight;
			oppositeEnd = endLeft;
			
			return;
		}
		
		// Any other handle, such as the translation handle, is left to StageItemBase.
		base.OnTouchDown (touchPosition, handle);
	}

	public override void OnTouchHold (Vector2 touchPosition)
	{
		if(State == StageItemState.Stretching){
			Vector2 worldTouchPosition = Camera.main.ScreenToWorldPoint(touchPosition);
			currentEnd.transform.position = worldTouchPosition;

			// Ends at (0,0) and (4,3) give a distance of 5, so the body becomes 5 units wide and
			// its texture repeats 5 times instead of stretching.
			float distance = Vector2.Distance(currentEnd.transform.position, oppositeEnd.transform.position);
			Vector3 scale = body.transform.localScale;
			scale.x = distance;
			body.transform.localScale = scale;
			body.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(distance, 1);

			// In the same example, the body and translation handle move to the midpoint (2, 1.5)
			// and keep their own z.
			Vector2 center = (currentEnd.transform.position + oppositeEnd.transform.position) * 0.5f;
			Vector3 position = body.transform.position;
			position.x = center.x;
			position.y = center.y;
			body.transform.position = position;
		
			// Update handle position
			position = translationHandle.transform.position;
			position.x = center.x;
			position.y = center.y;
			translationHandle.transform.position = position;

			// Rotate to right angle
			Vector3 diff = endRight.transform.position - endLeft.transform.position;
			float angle =  Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
			Quaternion rotation = Quaternion.Euler(0, 0, angle);
			body.transform.rotation = rotation;
			currentEnd.transform.rotation = rotation;
			oppositeEnd.transform.rotation = rotation;
		}else{
			base.OnTouchHold (touchPosition);
		}

	}

	public override void OnSelected(){
		base.OnSelected();
		SetSortingOrders(100);
	}

	public override void OnDeselected(){
		base.OnDeselected();
		SetSortingOrders(0);
	}

	public override void Play ()
	{
		base.Play();
		// Gravity and a solid collider apply only during play; Reset restores the frozen,
		// trigger-only setup.
		rigidbody.gravityScale = 1;
		body.GetComponent<Collider2D>().isTrigger = false;
	}

	public override void Reset ()
	{
		base.Reset();
		rigidbody.gravityScale = 0;
		// Velocities are cleared so a bar that fell during play does not keep moving after a
		// reset.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = 0f;
		body.GetComponent<Collider2D>().isTrigger = true;
	}

	protected override void Awake(){
		base.Awake();

		// 置ける状態かどうかの判定。
		BlockDetector.IsBlocked.SubscribeWithState(this, (blocked, self) => {
		  	if(blocked){
				self.OnBlocked();
			}else{
				self.OnUnblocked();
			}
		});
		
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		audio.clip = Resources.Load<AudioClip>("SEs/bar");
		HitSoundUtility.Apply(audio).AddTo(gameObject);
		
		SetSortingOrders(0); // 配置後はデフォルトの並び順。
	}
	
	private void Start(){
		TweenHelper.ElasticScale(transform, new Vector2(0.9f, 0.9f), new Vector2(1.0f, 1.0f));
	}

	void OnBlocked(){
		body.GetComponent<MeshRenderer>().material.color = Color.red;
		endLeft.GetComponent<SpriteRenderer>().color = Color.red;
		endRight.GetComponent<SpriteRenderer>().color = Color.red;
	}
	
	void OnUnblocked(){
		body.GetComponent<MeshRenderer>().material.color = Color.white;
		endLeft.GetComponent<SpriteRenderer>().color = Color.white;
		endRight.GetComponent<SpriteRenderer>().color = Color.white;
	}
	
	void SetSortingOrders(int offset) {
		// With offset 0 the ends sort at 90, the body at 91 and the handles at 92, so handles draw
		// over the bar; selection adds 100 so a selected bar draws above unselected ones.
		endLeft.GetComponent<SpriteRenderer>().sortingOrder = 90 + offset;
		endRight.GetComponent<SpriteRenderer>().sortingOrder = 90 + offset;
		body.GetComponent<MeshRenderer>().sortingOrder = 91 + offset;
		translationHandle.GetComponent<SpriteRenderer>().sortingOrder = 92 + offset;
		stretchHandleLeft.GetComponent<SpriteRenderer>().sortingOrder = 92 + offset;
		stretchHandleRight.GetComponent<SpriteRenderer>().sortingOrder = 92 + offset;
	}
}
