// Stand-in for the ScrollSnapRect paging script: pages through the children of a content transform.
using System;
using System.Linq;
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int startingPage;

    // Each child is a page.
    public Transform content;

    int? page;
    Vector2? down;

    // Follows startingPage until the first page turn, so it is right whichever Awake runs first.
    public int CurrentPage => page ?? Math.Max(0, Math.Min(startingPage, PageCount - 1));

    public int PageCount => content.Cast<Transform>().Count();

    public void NextScreen() => Turn(CurrentPage + 1);

    public void PreviousScreen() => Turn(CurrentPage - 1);

    void Turn(int to)
    {
        if (to >= 0 && to < PageCount)
        {
            page = to;
        }
    }

    // The shown page sits at the content's origin.
    Vector3 Target => PageCount == 0 ? content.localPosition : -content.Cast<Transform>().ElementAt(CurrentPage).localPosition;

    void Start()
    {
        content.localPosition = Target;
    }

    void Update()
    {
        // A vertical swipe of the finger pages: up for the next page, down for the previous one.
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                down = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended && down.HasValue)
            {
                var dy = touch.position.y - down.Value.y;
                if (Math.Abs(dy) > 50f)
                {
                    Turn(CurrentPage + (dy > 0 ? 1 : -1));
                }
                down = null;
            }
        }
        content.localPosition += (Target - content.localPosition) * Math.Min(1f, 10f * Time.deltaTime);
    }
}
