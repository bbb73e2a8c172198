/*
 * Holds an element at a fixed on-screen size under canvas scaling by dividing its base size by the
 * canvas scale factor, so a base width of 600 at factor 2 gives 300. Reset fills the references
 * and the base size from the current layout.
 */
using UnityEngine;

public class IgnoreCanvasScale : MonoBehaviour
{
    public RectTransform rectTransform;
    public Canvas canvas;
    public Vector2 baseSize;

    public void UpdateScale()
    {
        rectTransform.sizeDelta = baseSize / canvas.scaleFactor;
    }

    void Reset()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();

        if (rectTransform)
        {
            baseSize = rectTransform.sizeDelta;
        }
    }

    void Start()
    {
        UpdateScale();
    }
}
