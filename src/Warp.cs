/*
 * Teleports a tagged object to warpPoint. On entry it plays a sound and fades the object's sprite
 * and its InnerSphere child to clear together over 0.1 seconds. When the fade ends it restores
 * both to white, moves the object, plays an exit sound and bounces the warp point.
 */
using UnityEngine;
using DG.Tweening;

public class Warp : MonoBehaviour {

    public GameObject warpPoint;
    private string targetTagName = "Sphere";
    private AudioSource audio;
    private AudioClip warpInClip;
    private AudioClip warpOutClip;

    private void Awake(){
        audio = gameObject.AddComponent<AudioSource>();
        audio.volume = 0.5f;
        warpInClip = Resources.Load<AudioClip>("SEs/warp_in");
        warpOutClip = Resources.Load<AudioClip>("SEs/warp_out");
    }

	void OnTriggerEnter2D(Collider2D collider){
		if (!collider.gameObject.CompareTag (targetTagName)){
			return;
		}
        audio.clip = warpInClip;
        audio.Play();

		TweenHelper.ElasticScale(transform, new Vector2(0.9f, 0.9f), new Vector2(1.0f, 1.0f));

        GameObject player = collider.gameObject;
        var spriteRenderer = player.GetComponent<SpriteRenderer>();
        // The entering object needs a child named InnerSphere with a SpriteRenderer, or this
        // lookup fails.
        var spriteRendererInChildren = player.transform.Find("InnerSphere").GetComponent<SpriteRenderer>();
        var sequence = DOTween.Sequence();
        
        sequence.Append(spriteRendererInChildren.DOColor(Color.clear, 0.1f)).SetEase(Ease.Linear);

        // Join runs this fade at the same time as the inner one instead of after it.
        sequence.Join(spriteRenderer.DOColor(Color.clear, 0.1f)).SetEase(Ease.Linear);

        sequence.OnComplete( () =>  {
            audio.clip = warpOutClip;
            audio.Play();
            spriteRendererInChildren.color = Color.white;
            spriteRenderer.color = Color.white;
            // Only the position changes here; any velocity the object has is left as it was.
            player.transform.position = warpPoint.transform.position;
            TweenHelper.ElasticScale(warpPoint.transform, new Vector2(0.9f, 0.9f), new Vector2(1.0f, 1.0f));
        } );

        sequence.Play();
	}
}
