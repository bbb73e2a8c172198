/*
 * Extension helpers for Unity transforms: chaining a parent change with a local reset, enumerating
 * children, creating zeroed child objects, and summing local positions up the hierarchy. Both
 * AsAncestralLocalPosition overloads add each transform's localPosition while climbing, ignoring
 * the rotation and scale of the parents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class TransformExtension
{
    public static Transform SetParent(this Transform t, Transform parent)
    {
        // Assigning parent keeps the world transform; calling Init afterwards zeroes the local
        // position and resets the scale.
        t.parent = parent;
        return t;
    }

    public static Transform Init(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        return t;
    }

    public static IEnumerable<Transform> Children(this Transform t)
    {
        foreach (Transform child in t)
        {
            yield return child;
        }
    }

    public static Transform CreateChild(this Transform t)
    {
        var go = new GameObject();
        // This resolves to Unity's own Transform.SetParent, because C# prefers instance methods
        // over extensions; the next lines zero the local position and scale.
        go.transform.SetParent(t);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go.transform;
    }

    public static T CreateChild<T>(this Transform t) where T : Component
    {
        var go = t.CreateChild().gameObject;
        var component = go.AddComponent<T>();
        // Names the new object after the component type, for example "Image".
        component.name = typeof(T).Name;
        return component;
    }

    /// <summary>
    /// Tを持っている一番近い祖先のローカル位置を返す
    /// </summary>
	public static Vector3 AsAncestralLocalPosition<T>(this Transform t) where T : Component
    {
        var position = Vector3.zero;
        var component = default(T);

        // Stops at the first parent that carries T, or at the root; the sum includes t's own
        // localPosition but not that ancestor's. For example, t at (1,0,0) directly under a parent
        // with T gives (1,0,0).
        while (component == null)
        {
            if (t.parent == null) break;

            position += t.localPosition;
            component = t.parent.GetComponent<T>();
            t = t.parent;
        };

        return position;
    }

    /// <summary>
    /// ancestorがtの祖先である前提でのローカル位置を返す
    /// </summary>
	public static Vector3 AsAncestralLocalPosition(this Transform t, Transform ancestor)
    {
        var position = Vector3.zero;

        // If ancestor is not above t, the loop climbs to the root and returns the sum up to it,
        // leaving out the root's own position.
        while (t != ancestor)
        {
            if (t.parent == null) break;

            position += t.localPosition;
            t = t.parent;
        };

        return position;
    }
}
