// Stand-in for the Unity engine: the player's insides (scene, messages, frame loop, coroutines, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The script's own method of that name (private and inherited ones too): with an argument the one-parameter form
        // is preferred and the parameterless one accepted, as Unity does.
        static MethodInfo Find(Type type, string name, bool withArg)
        {
            if (cache.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= (withArg ? 1 : 0) && !x.IsGenericMethodDefinition)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(type, name, withArg)] = m;
        }

        // Calls the message if the script defines it; an exception is logged as Unity does.
        internal static object Call(Component c, string name) => Invoke(c, Find(c.GetType(), name, false), null);
        internal static object Call(Component c, string name, object arg) => Invoke(c, Find(c.GetType(), name, true), arg);

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }
    }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        internal static Queue<Action> posted = new Queue<Action>();
        internal static int building;
        internal static bool quitPending;

        internal static IEnumerable<GameObject> Subtree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Subtree(c.go)));

        internal static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
            if (mb.enabled && !mb.enableFired && !mb.destroyed && mb.go.activeInHierarchy) { mb.enableFired = true; Messages.Call(mb, "OnEnable"); }
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray()) { if (!g.activeInHierarchy) return; Wake(c); }
            foreach (var t in g.transform.children.ToArray()) if (t.go.active && g.activeInHierarchy) Activate(t.go);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.OfType<MonoBehaviour>().ToArray()) Disable(c);
            foreach (var t in g.transform.children.ToArray()) if (t.go.active) Deactivate(t.go);
        }

        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            if (mb.enableFired) { mb.enableFired = false; Messages.Call(mb, "OnDisable"); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.go.activeInHierarchy) return;
            if (b.enabled) Wake(mb);
            else if (mb.enableFired) { mb.enableFired = false; Messages.Call(mb, "OnDisable"); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                var all = Subtree(g).ToArray();
                foreach (var x in all) foreach (var mb in x.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) Messages.Call(mb, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                foreach (var x in all) { x.destroyed = true; objects.Remove(x); foreach (var c in x.components) c.destroyed = true; }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Messages.Call(mb, "OnDestroy"); }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(o is Transform)) o.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) Finish(co);
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); if (co.stack.Count == 0) Finish(co); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co) => co.yieldFrame < Time.frameCount && co.wait switch
        {
            WaitForSeconds _ => Time.time >= co.resumeAt - 1e-5f,
            WaitForEndOfFrame _ => false,
            AsyncOperation op => op.isDone,
            Coroutine other => other.done,
            _ => true,
        };

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                if (endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co)) Advance(co);
            }
        }

        internal static void Contact(GameObject a, GameObject b, string phase)
        {
            var (ca, cb) = (ColliderOf(a), ColliderOf(b));
            // No Rigidbody2D is required for a contact here; Unity sends collision and trigger
            // messages only if at least one of the two objects has one.
            if ((ca != null && !ca.enabled) || (cb != null && !cb.enabled)) return;
            var trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            SendContact(a, b, cb, trigger, phase);
            SendContact(b, a, ca, trigger, phase);
        }

        // A Rigidbody2D's object answers for the collider on its children (Unity's compound body).
        static Collider2D ColliderOf(GameObject g) => g.GetComponent<Collider2D>() ?? (g.GetComponent<Rigidbody2D>() != null ? g.GetComponentInChildren<Collider2D>() : null);

        static void SendContact(GameObject self, GameObject other, Collider2D otherCollider, bool trigger, string phase)
        {
            if (self.destroyed) return;
            object arg = otherCollider;
            if (!trigger)
            {
                var (rs, ro) = (self.GetComponentInParent<Rigidbody2D>(), other.GetComponentInParent<Rigidbody2D>());
                arg = new Collision2D
                {
                    collider = otherCollider, gameObject = other, rigidbody = ro,
                    relativeVelocity = (ro != null ? ro.velocity : Vector2.zero) - (rs != null ? rs.velocity : Vector2.zero),
                };
            }
            var name = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach (var mb in self.components.OfType<MonoBehaviour>().ToArray()) Messages.Call(mb, name, arg);
        }

        internal static void Step()
        {
            while (true)
            {
                Action a;
                lock (posted) { if (posted.Count == 0) break; a = posted.Dequeue(); }
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            Input.Update();
            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Messages.Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            // Contacts are only the pairs the host registered through EngineHost.Contact, and Stay
            // is sent each frame before Update; Unity finds contacts from physics and sends them
            // in the fixed step. This stub never calls FixedUpdate either.
            foreach (var c in contacts.ToArray())
                if (c.a.activeInHierarchy && c.b.activeInHierarchy) Contact(c.a, c.b, "Stay");
                else contacts.Remove(c);
            Call("Update");
            RunCoroutines(false);
            foreach (var i in invokes.ToArray())
                if (Time.time >= i.at - 1e-5f) { invokes.Remove(i); if (!i.mb.destroyed) Messages.Call(i.mb, i.method); }
            Call("LateUpdate");
            // OnGUI runs once a frame here; Unity calls it several times a frame, once for layout
            // and once for each event, such as repaint or input.
            Call("OnGUI");
            RunCoroutines(true);
            for (var more = true; more;)
            {
                more = false;
                foreach (var d in destroys.ToArray())
                    if (d.at <= Time.time + 1e-5f) { destroys.Remove(d); DestroyNow(d.obj); more = true; }
            }
            if (quitPending) { quitPending = false; EngineHost.Quit(); }
            Time.frameCount++;
        }

        static void Call(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, message);
        }
    }
}
