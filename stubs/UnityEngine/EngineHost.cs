// Stand-in for the Unity engine: EngineHost, the one class through which the host and the tests drive the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Dialog { public string title, message; public string[] buttons; public Action<int> onAnswer; }
        static readonly List<Dialog> dialogs = new List<Dialog>();

        // The IMGUI part claims a tap on one of its buttons here.
        internal static Func<string, bool> GuiTap;

        public static event Action<string> Output;
        public static string SceneName { get; set; } = "Main";
        public static bool QuitRequested { get; internal set; }
        static bool quitSent;

        public static void Print(string line)
        {
            if (Output != null) Output(line); else Console.WriteLine(line);
        }

        public static void Reset(string dataPath)
        {
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null).ToArray()) Engine.DestroyNow(g);
            Engine.objects.Clear(); Engine.destroys.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear(); Engine.contacts.Clear();
            lock (Engine.posted) Engine.posted.Clear();
            dialogs.Clear();
            Time.frameCount = 0;
            Input.Clear();
            QuitRequested = quitSent = false;
            Engine.quitPending = false;
            EventSystem.current = null;
            SceneName = "Main";
            Resources.cache.Clear();
            Application.dataPath = dataPath;
            Application.ClearHandlers();
            AudioListener.volume = 1;
            PlayerPrefs.Load();
        }

        public static void Step() => Engine.Step();
        public static void Run(float seconds)
        {
            for (var end = Time.time + seconds - 1e-4f; Time.time < end && !QuitRequested;) Engine.Step();
        }

        public static void Post(Action action) { lock (Engine.posted) Engine.posted.Enqueue(action); }

        public static void Key(KeyCode key) => Input.Post(s => s.keysDown.Add(key));
        public static void Touch(float x, float y) => Input.Post(s => s.SetTouch(TouchPhase.Began, x, y));
        public static void Drag(float x, float y) => Input.Post(s => s.SetTouch(s.touchCount > 0 ? TouchPhase.Moved : TouchPhase.Began, x, y));
        public static void Release() => Input.Post(s => { if (s.touchCount > 0) s.SetTouch(TouchPhase.Ended, s.position.x, s.position.y); });

        public static void Contact(GameObject a, GameObject b)
        {
            if (Engine.contacts.Any(c => (c.a == a && c.b == b) || (c.a == b && c.b == a))) return;
            Engine.contacts.Add((a, b));
            Engine.Contact(a, b, "Enter");
        }

        public static void Separate(GameObject a, GameObject b)
        {
            var n = Engine.contacts.RemoveAll(c => (c.a == a && c.b == b) || (c.a == b && c.b == a));
            if (n > 0 && a && b) Engine.Contact(a, b, "Exit");
        }

        public static void Pause(bool paused)
        {
            foreach (var mb in Awoken()) Messages.Call(mb, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            QuitRequested = true;
            if (quitSent) return;
            quitSent = true;
            foreach (var mb in Awoken()) Messages.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static IEnumerable<MonoBehaviour> Awoken() => Engine.Behaviours().Where(m => m.awoken && !m.destroyed);

        public static void ShowDialog(string title, string message, string[] buttons, Action<int> onAnswer)
        {
            dialogs.Add(new Dialog { title = title, message = message, buttons = buttons, onAnswer = onAnswer });
            Print($"dialog: {title}: {message} [{string.Join("] [", buttons)}]");
        }

        public static bool Tap(string name)
        {
            for (var i = dialogs.Count - 1; i >= 0; i--)
            {
                var d = dialogs[i];
                var k = Array.IndexOf(d.buttons, name);
                if (k < 0) continue;
                dialogs.RemoveAt(i);
                Print($"dialog answer: {name}");
                d.onAnswer?.Invoke(k);
                return true;
            }
            foreach (var g in Tappables())
            {
                if (g.name != name && !g.GetComponentsInChildren<Text>().Any(t => t.enabled && t.text == name)) continue;
                var e = new PointerEventData(EventSystem.current) { position = Input.touchPosition };
                // Pointer handlers are found on the matched object itself, by name or text, with
                // no raycast and no search of parents; Unity's EventSystem hits a target by
                // raycast and walks up the hierarchy to a handler.
                foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
                foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
                foreach (var h in g.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
                return true;
            }
            return GuiTap != null && GuiTap(name);
        }

        static IEnumerable<GameObject> Tappables() => Engine.objects.Where(g => g.activeInHierarchy && IsTappable(g)).OrderByDescending(g => g.id);

        static bool IsTappable(GameObject g)
        {
            var b = g.GetComponent<Button>();
            if (b != null) return b.enabled && b.interactable;
            return g.GetComponents<IPointerClickHandler>().Any(h => !(h is Behaviour x) || x.enabled);
        }

        // The active screens and popups (the outermost instantiated prefab, else the root), their texts and tappable names;
        // the physics bodies (a collider or rigidbody not inside another body) at their screen pixels and angle.
        public static string Describe()
        {
            var sb = new StringBuilder($"scene {SceneName}, time {Time.time:F1}s\n");
            var cam = Camera.main;
            foreach (var d in dialogs) sb.Append($"dialog \"{d.title}\": {d.message} [{string.Join("] [", d.buttons)}]\n");
            string group = null;
            var shown = new HashSet<Text>();
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy).SelectMany(Engine.Subtree).Where(g => g.activeInHierarchy))
            {
                var button = g.GetComponent<Button>() is Button b && (b.enabled || g.GetComponent<Graphic>() is Graphic i && i.enabled) || IsTappable(g);
                var text = button ? g.GetComponentsInChildren<Text>().FirstOrDefault(Shows) : g.GetComponent<Text>();
                var body = cam != null && !(g.transform is RectTransform) && (g.GetComponent<Collider2D>() != null || g.GetComponent<Rigidbody2D>() != null)
                    && g.transform.parent?.GetComponentInParent<Rigidbody2D>() == null;
                if (!button && !body && (text == null || !Shows(text) || shown.Contains(text))) continue;
                if (text != null) shown.Add(text);
                Transform top = null, t = g.transform;
                for (; t.parent != null; t = t.parent) if (t.name.EndsWith("(Clone)")) top = t;
                var path = (top ?? t).name.Replace("(Clone)", "");
                if (path != group) sb.Append(group = path).Append(":\n");
                if (body)
                {
                    var p = (g.transform.position - cam.ScreenToWorldPoint(Vector3.zero)) * (Screen.height / (2 * cam.orthographicSize));
                    sb.Append($"  {g.name} at {p.x:F0} {p.y:F0}, angle {g.transform.eulerAngles.z:F0}\n");
                    continue;
                }
                var label = text == null ? "" : $"\"{text.text.Replace("\n", " ")}\"";
                sb.Append(button ? $"  [{g.name}]{(IsTappable(g) ? "" : " (off)")} {label}".TrimEnd() : "  " + label).Append('\n');
            }
            return sb.Append(GuiPass.Describe()).ToString();
        }

        static bool Shows(Text t) => t.enabled && !string.IsNullOrEmpty(t.text);
    }
}
