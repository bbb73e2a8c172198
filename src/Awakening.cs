/*
 * When a collider tagged targetTagName enters, gives the first Sphere-tagged object's Sphere the
 * awakening effect, then deactivates this object.
 */
using UnityEngine;

public class Awakening : MonoBehaviour 
{
	[SerializeField]
	string targetTagName = "Sphere";

	void OnTriggerEnter2D(Collider2D collider) 
	{
		//アタッチされたオブジェクトのタグがtargetTagNameと違ったら処理を抜ける
		if(!collider.gameObject.CompareTag(targetTagName)) return;

		var sphere = GameObject.FindGameObjectWithTag("Sphere").GetComponent<Sphere>();
		sphere.GiveAwakeningEffect();
		this.gameObject.SetActive(false);
	}
}
