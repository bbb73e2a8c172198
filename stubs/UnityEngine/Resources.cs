// Stand-in for the Unity engine: Resources and the prefab/data-asset loader.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out var asset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? PrefabLoader.FromJson(File.ReadAllText(file), type) : null;
                cache[path] = asset;
            }
            if (asset == null) return PrefabLoader.IsArt(type) ? cache[path] = PrefabLoader.Placeholder(type, path) : null;
            return asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : asset;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    internal static class PrefabLoader
    {
        internal static bool IsArt(Type type) => type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type) || type == typeof(AudioClip) || type == typeof(Shader) || type == typeof(Material);

        internal static Object Placeholder(Type type, string name)
        {
            Object o = type == typeof(Material) ? new Material((Shader)null) : typeof(Texture).IsAssignableFrom(type) ? new Texture2D(0, 0)
                : type == typeof(Sprite) ? Sprite.Create(new Texture2D(0, 0), new Rect(), Vector2.zero) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        internal static Object FromJson(string json, Type type) => null;
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation) => null;
    }
}
