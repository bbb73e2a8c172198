/*
 * Highlights one rectangle by placing a target image over it and tiling eight mask images around
 * it in a 3x3 grid. ShowMask supplies the rectangles and activates the object. SetSpot then lays
 * out the images for the chosen rectangle, and Start shows the first one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RectangleMask : MonoBehaviour
{
    [SerializeField]
    Image target;

    [SerializeField]
    List<Image> masks;

    List<Rect> rects;

    public void ShowMask(List<Rect> rects = null){
        this.rects = rects;
        gameObject.SetActive(true);
    }

    void Start(){
        SetSpot(0);
    }

    public void SetSpot(int index){
        // Does nothing while the object is inactive or before ShowMask has supplied rectangles;
        // index must lie within the list.
        if (!gameObject.activeSelf || rects == null) return;

        var r = rects[index];
        target.rectTransform.anchoredPosition = new Vector2(r.x, r.y);
        target.rectTransform.sizeDelta = new Vector2(r.width, r.height);

        // r2 flips y so that vertical values grow downward: a spot at y = -100 gives r2.y = 100,
        // the height of the band above it.
        var r2 = new Rect(r.x, -r.y, r.width, r.height);

        var rt = gameObject.GetComponent<RectTransform>();
        // offsetMax of this RectTransform serves as the full width and height; the right and
        // bottom masks stretch from the spot's edge to these values.
        var xMax = rt.offsetMax.x;
        var yMax = rt.offsetMax.y;

        // Masks 0-2 form the top row (left of, above and right of the spot), 3 and 4 sit beside
        // it, and 5-7 form the bottom row, so the list needs at least eight images.
        masks[0].rectTransform.anchoredPosition = Vector2.zero;
        masks[0].rectTransform.sizeDelta = new Vector2(r2.x, r2.y);
        masks[1].rectTransform.anchoredPosition = new Vector2(r2.x, 0f);
        masks[1].rectTransform.sizeDelta = new Vector2(r2.width, r2.y); 
        masks[2].rectTransform.anchoredPosition = new Vector2(r2.x + r2.width , 0f);
        // For example, xMax 1080 with r2.x 100 and width 200 gives a right column 780 wide that
        // starts at x 300.
        masks[2].rectTransform.sizeDelta = new Vector2(xMax - (r2.x + r2.width), r2.y); 

        masks[3].rectTransform.anchoredPosition = new Vector2(0f, -r2.y);
        masks[3].rectTransform.sizeDelta = new Vector2(r2.x, r2.height);
 
        masks[4].rectTransform.anchoredPosition = new Vector2(r2.x + r2.width, -r2.y);
        masks[4].rectTransform.sizeDelta = new Vector2(xMax - (r2.x + r2.width), r2.height);

        masks[5].rectTransform.anchoredPosition = new Vector2(0f, -r2.y - r2.height);
        masks[5].rectTransform.sizeDelta = new Vector2(r2.x, yMax - (r2.y + r2.height));
 
        masks[6].rectTransform.anchoredPosition = new Vector2(r2.x, -r2.y -r2.height);
        masks[6].rectTransform.sizeDelta = new Vector2(r2.width, yMax - (r2.y + r2.height));
 
        masks[7].rectTransform.anchoredPosition = new Vector2(r2.x + r2.width , -r2.y -r2.height);
        masks[7].rectTransform.sizeDelta = new Vector2(xMax - (r2.x + r2.width), yMax - (r2.y + r2.height)); 
    }

}
