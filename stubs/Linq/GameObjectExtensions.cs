// Stand-in for LINQ to GameObject (Unity.Linq): child and descendant queries.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Linq
{
    public static class GameObjectExtensions
    {
        public static IEnumerable<GameObject> Children(this GameObject origin)
        {
            foreach (Transform child in origin.transform)
            {
                yield return child.gameObject;
            }
        }

        // Pre-order, the origin itself left out.
        public static IEnumerable<GameObject> Descendants(this GameObject origin)
        {
            foreach (var child in origin.Children())
            {
                yield return child;
                foreach (var d in child.Descendants())
                {
                    yield return d;
                }
            }
        }

        public static IEnumerable<T> OfComponent<T>(this IEnumerable<GameObject> source) where T : Component
        {
            foreach (var go in source)
            {
                var c = go.GetComponent<T>();
                if (c != null)
                {
                    yield return c;
                }
            }
        }
    }
}
