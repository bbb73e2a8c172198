/*
 * Squeezes the object to 90% when pressed and springs it back on release to the scale recorded in
 * Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ElasticButtonTween : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    /// <summary>
    /// A Vector2 keeps only x and y, and ElasticScale leaves z as it is.
    /// </summary>
    Vector2 originalScale = Vector3.zero;

    public void OnPointerDown(PointerEventData pointer) {
        var scale = transform.localScale;
        scale.x *= 0.9f;
        scale.y *= 0.9f;
        transform.DOScale(scale, 0.2f);
    }

    public void OnPointerUp(PointerEventData pointer) {
        transform.ElasticScale(originalScale.x, originalScale.y);
    }

	void Start () {
        originalScale = transform.localScale;
	}
}
