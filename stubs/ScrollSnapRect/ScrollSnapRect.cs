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
        content.localPosition += (Target - content.localPosition) * Math.Min(1f, 10f * Time.deltaTime);
    }
}
