/*
 * Rotates the whole object about z by angle, then puts head and foot at world points startPos and
 * endPos; in the editor it draws a 5-unit blue ray along the foot's forward axis.
 */
using UnityEngine;

public class Carrot : MonoBehaviour
{
	[SerializeField]
	SpriteRenderer head;
	[SerializeField]
	SpriteRenderer foot;

	public void SetPosition(Vector2 startPos, Vector2 endPos, float angle)
	{
		this.gameObject.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		// 胴体
		this.head.transform.position = startPos;
		// 足
		this.foot.transform.position = endPos;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Vector3 moveVector = foot.transform.TransformDirection(Vector3.forward)*5;
		Gizmos.DrawRay(foot.transform.position,moveVector);
	}
}
