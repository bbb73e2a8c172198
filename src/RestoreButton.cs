/*
 * On Awake, hides the restore button and makes it stop reacting, while its game object stays
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreButton : MonoBehaviour
{
    void Awake()
    {
        // Turning the Button component off stops clicks, and turning the Image off stops drawing,
        // but the object stays in the hierarchy.
        GetComponent<Button>().enabled = false;
        GetComponent<Image>().enabled = false;
    }
}
