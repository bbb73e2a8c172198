// Stand-in for the Unity engine: Resources and the prefab / data-asset loader.
//
// Description format (Resources/<path>.json; comments and trailing commas allowed):
//   {"name": "Setting", "tag": "Untagged", "layer": 0, "active": true,
//    "components": [{"type": "RectTransform", "sizeDelta": [200, 80]},
//                   {"type": "Setting", "closeButton": "Panel/Close", "effect": "@Effects/Star", "icon": "star", "speed": 1.5}],
//    "children": [{"name": "Panel", "children": [{"name": "Close", "components": [{"type": "Button"}]}]}]}
// "type" is a class name, short or full. The other keys name a field (for engine components also a property,
// e.g. Transform localPosition / localEulerAngles / localScale, Image color, Text text) with its value: numbers,
// bools, strings, enum names, vectors / colours / rects as arrays (a quaternion as Euler [x, y, z]), arrays and
// lists as arrays, [Serializable] objects as objects. A Unity Object reference is a string: for art (Sprite,
// Texture2D, AudioClip, Shader, Material) the name of a blank placeholder; "@path" another Resources asset;
// else a path inside this prefab ("" is the root), giving that object or its component of the field's type.
// A game script's GameObject, engine-component or art field that the description leaves out gets a blank
// placeholder: a child named after the field carrying that component (art: named after the field).
// A data asset (ScriptableObject) is {"type": "PackMetadataContainer", <its fields as above>}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            // Unlike Unity, which gives null for a path with no asset, a missing description asked
            // for as an art type gives a blank placeholder named after the path. That result, null
            // included, is cached for every later call with the same path.
            if (!cache.TryGetValue(path, out var asset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? PrefabLoader.FromJson(File.ReadAllText(file), type, Path.GetFileName(path)) : null;
                if (asset == null && PrefabLoader.IsArt(type)) asset = PrefabLoader.Placeholder(type, path);
                cache[path] = asset;
            }
            return asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : asset;
        }

        /// <summary>
        /// Unloads nothing and returns an operation that is already done. Unity frees unreferenced
        /// assets over later frames, while the cache here keeps every loaded asset for good.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    internal static class PrefabLoader
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            [typeof(UI.Graphic)] = typeof(UI.Image), [typeof(UI.MaskableGraphic)] = typeof(UI.Image), [typeof(UI.Selectable)] = typeof(UI.Button),
            [typeof(Renderer)] = typeof(SpriteRenderer), [typeof(Collider2D)] = typeof(BoxCollider2D), [typeof(EventSystems.BaseRaycaster)] = typeof(UI.GraphicRaycaster),
        };

        internal static bool IsArt(Type t) => t == typeof(Sprite) || typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Shader) || t == typeof(Material);

        internal static Object Placeholder(Type type, string name)
        {
            Object o = type == typeof(Material) ? new Material((Shader)null) : typeof(Texture).IsAssignableFrom(type) ? new Texture2D(0, 0)
                : type == typeof(Sprite) ? Sprite.Create(new Texture2D(0, 0) { name = name }, new Rect(), Vector2.zero) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        internal static Object FromJson(string json, Type type, string name)
        {
            using var doc = JsonDocument.Parse(json, options);
            var e = doc.RootElement;
            var t = e.TryGetProperty("type", out var tn) ? FindType(tn.GetString()) : type;
            if (t != null && typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                Fill(asset, e, null);
                Defaults(asset, e, null);
                return asset;
            }
            Engine.building++;
            try
            {
                var pending = new List<(Component, JsonElement)>();
                var root = Build(e, null, name, pending);
                foreach (var (c, d) in pending) Fill(c is Transform ? c.transform : c, d, root);
                foreach (var (c, d) in pending) Defaults(c, d, c.transform);
                return root;
            }
            finally { Engine.building--; }
        }

        static GameObject Build(JsonElement e, Transform parent, string name, List<(Component, JsonElement)> pending)
        {
            var g = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : name);
            if (e.TryGetProperty("tag", out var tag)) g.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) g.layer = layer.GetInt32();
            if (e.TryGetProperty("active", out var active)) g.active = active.GetBoolean();
            if (parent != null) g.transform.SetParent(parent, false);
            if (e.TryGetProperty("components", out var cs))
                foreach (var c in cs.EnumerateArray())
                {
                    var t = FindType(c.GetProperty("type").GetString());
                    var existing = t == null ? null : g.GetComponent(t);
                    if (t != null) pending.Add((existing != null && existing.GetType() == t ? existing : g.AddComponent(t), c));
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Build(c, g.transform, "GameObject", pending);
            return g;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(y => y != null); } })
                .Where(x => x.FullName == name || x.Name == name).ToList();
            t = all.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) || typeof(ScriptableObject).IsAssignableFrom(x)) ?? all.FirstOrDefault();
            if (t == null) Debug.LogError($"prefab: unknown type {name}");
            return types[name] = t;
        }

        static void Fill(object target, JsonElement e, GameObject root)
        {
            foreach (var p in e.EnumerateObject())
            {
                if (p.Name == "type") continue;
                var (type, set) = Member(target.GetType(), p.Name);
                if (set == null) Debug.LogWarning($"prefab: {target.GetType().Name} has no {p.Name}");
                else set(target, Value(p.Value, type, root));
            }
        }

        static (Type, Action<object, object>) Member(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All) ?? t.GetFields(All).FirstOrDefault(x => x.GetCustomAttributes<FormerlySerializedAsAttribute>().Any(a => a.oldName == name));
                if (f != null) return (f.FieldType, f.SetValue);
                var p = t.GetProperty(name, All);
                if (p?.SetMethod != null) return (p.PropertyType, p.SetValue);
            }
            return (null, null);
        }

        static object Value(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t);
            if (t.IsValueType && Cloner.IsEngine(t))
            {
                var f = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                float At(int i, float d) => i < f.Length ? f[i] : d;
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                if (t == typeof(Color32)) return new Color32((byte)At(0, 0), (byte)At(1, 0), (byte)At(2, 0), (byte)At(3, 255));
                if (t == typeof(Quaternion)) return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Rect)) return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
            }
            if (t.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Value(x, t.GetElementType(), root)).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                Array.Copy(items, arr, items.Length);
                return arr;
            }
            if (Cloner.IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in v.EnumerateArray()) list.Add(Value(x, t.GetGenericArguments()[0], root));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Ref(v.GetString(), t, root);
            var o = Activator.CreateInstance(t, true);
            Fill(o, v, root);
            Defaults(o, v, null);
            return o;
        }

        static Object Ref(string s, Type t, GameObject root)
        {
            if (s.StartsWith("@")) return Resources.Load(s.Substring(1), t);
            if (IsArt(t)) return Placeholder(t, s);
            var tr = root == null ? null : s == "" ? root.transform : root.transform.Find(s);
            if (tr == null) { Debug.LogWarning($"prefab: no object at {s}"); return null; }
            return t == typeof(GameObject) ? tr.go : tr.go.GetComponent(t);
        }

        // What Unity's serialization guarantees: no null strings, arrays, lists or [Serializable] objects; then
        // the placeholders for a game script's references that the description leaves out.
        static void Defaults(object target, JsonElement given, Transform owner)
        {
            if (Cloner.IsEngine(target.GetType())) return;
            foreach (var f in Cloner.SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || given.TryGetProperty(f.Name, out _) ||
                    f.GetCustomAttributes<FormerlySerializedAsAttribute>().Any(a => given.TryGetProperty(a.oldName, out _))) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (Cloner.IsList(t) || !typeof(Object).IsAssignableFrom(t)) v = Activator.CreateInstance(t, true);
                else if (IsArt(t)) v = Placeholder(t, f.Name);
                else if (owner != null && t.Assembly == typeof(Object).Assembly && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
                {
                    if (concrete.TryGetValue(t, out var ct)) t = ct;
                    var ui = typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || t == typeof(RectTransform);
                    var child = ui ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
                    child.transform.SetParent(owner, false);
                    v = t == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(t) ? child.transform
                        : (object)child.AddComponent(t);
                }
                f.SetValue(target, v);
            }
        }
    }
}
