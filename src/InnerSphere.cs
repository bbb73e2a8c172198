/*
 * Keeps this object's world rotation fixed each frame, whatever its parent does.
 */
using UnityEngine;

public class InnerSphere : MonoBehaviour
{
    private void LateUpdate()
    {
        gameObject.transform.rotation = Quaternion.identity;
    }
}
