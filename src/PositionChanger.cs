/*
 * Moves any object whose tag is in the list to the destination point's position as soon as it
 * enters this trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionChanger : MonoBehaviour
{
    [SerializeField]
    private List<string> targetTagNames;

    [SerializeField]
    private GameObject destinationPoint;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (!targetTagNames.Contains(collider.gameObject.tag))
        {
            return;
        }

        // Only the position changes; velocity and rotation are left as they were.
        collider.gameObject.transform.position = destinationPoint.transform.position;
    }
}
