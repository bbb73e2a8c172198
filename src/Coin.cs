/*
 * A collectible whose collider is live only while playing. It follows GUIController's play, stop
 * and retry streams to toggle its collider and visibility. On touching a tagged object it buffers
 * its index with GUIController, hides itself and plays a sound. Cards already saved for this stage
 * stay hidden, and Update fakes a spin by scaling x with the absolute sine of a running angle.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class Coin : MonoBehaviour
{
	public int index;
	public string targetTagName = "Sphere";

	CircleCollider2D circleCollider;
	float angle;

	void Awake()
	{
		circleCollider = GetComponent<CircleCollider2D>();
		// Starts off so nothing is collected while the stage is being edited; the play
		// subscription below turns it on.
		circleCollider.enabled = false;
		// 半透明な機能じゃない栄養剤の処理が、不透明なステージ編集中画面に影響ないようにする。
		GetComponent<SpriteRenderer>().sortingOrder = 10;
		// Animatorを一時的に無効にしてアニメーションを止める。
		var anim = GetComponent<Animator>();
		if(anim) anim.enabled = false;
		// sin波の始まる角度を設定
		angle = Random.Range(0, 360);
	}
	void Start()
	{
		// 取った栄養剤は消しておく
		if (GUIController.Instance.IsAlreadyGotOneCard(index))
		{
			gameObject.SetActive(false);
		}
		GUIController.Instance.ObservePlayClick()
			.Subscribe(_ =>
			{
				circleCollider.enabled = true;
			})
			.AddTo(gameObject);
		GUIController.Instance.ObserveStopClick()
			.Subscribe(_ =>
			{
				circleCollider.enabled = false;
			})
			.AddTo(gameObject);
		GUIController.Instance.ObserveRetryClick()
			.Subscribe(_ =>
			{
				if (!GUIController.Instance.IsAlreadyGotOneCard(index))
				{
					gameObject.SetActive(true);
					circleCollider.enabled = true;
				}
				else {
					gameObject.SetActive(false);
				}
			})
			.AddTo(gameObject);
	}

	void Update()
	{
		// 回転 sin波をx軸のスケールに反映させる
		var coinTransform = gameObject.transform;
		var scale = coinTransform.localScale;
		// Scale x follows |sin(angle)|: angle 90 gives full width 1, angle 0 gives 0 (edge-on), so
		// the coin seems to turn.
		scale.x = Mathf.Abs(Mathf.Sin(angle * Mathf.Deg2Rad));
		coinTransform.localScale = scale;

		// 点滅の時間設定
		angle += 180 * Time.deltaTime;
		// At 180 degrees a second, one half-turn takes one second; the modulo keeps angle under
		// 180, where |sin| repeats. The random start of 0–359 falls under 180 after the first
		// frame.
		angle %= 180;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag != targetTagName) return;

		GUIController.Instance.GetOneCard(index);
		gameObject.SetActive(false);

		AudioManager.Instance.PlayCoinSound();
	}
}
