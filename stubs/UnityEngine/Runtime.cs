// Stand-in for Unity's player loop: messages by name, the frame loop, coroutines, Invoke, copies,
// destruction, plain physics and scene loading. Driven by the host (see Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal class Pending { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<GameObject> built = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, int> sceneIndex = new Dictionary<string, int>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool building;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            else if (c is Collider) colliders.Add((Collider)c);
            else if (c is Rigidbody) bodies.Add((Rigidbody)c);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length == args) { m = c; break; }
            return methods[key] = m;
        }

        // Calls a message by name, private ones too; an exception is logged as Unity logs it, and play goes on.
        internal static object Call(MonoBehaviour target, string name, bool required, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null)
            {
                if (required) Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
                return null;
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + target.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, name, false, args);
        }

        internal static void SendAll(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((Behaviour)c).enabled && ((Behaviour)c).awoken) Send(c, name, arg);
        }

        // Awake when an object is active for the first time, OnEnable each time; Start waits for the frame loop.
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            Behaviour b = c as Behaviour;
            if (b == null || !(b is MonoBehaviour)) { c.Activated(); return; }
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && c.go.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Sleep(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            foreach (Coroutine r in routines) if (r.owner == b) r.done = true;
            if (b.awoken && b.enabled) Send(b, "OnDisable");
        }

        static void Walk(Transform t, Action<Component> act)
        {
            foreach (Component c in t.gameObject.components.ToArray()) act(c);
            foreach (Transform child in t.children.ToArray()) Walk(child, act);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (building) return;
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go.transform);
            else if (was && !now) Walk(go.transform, Sleep);
        }

        static void Activate(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components.ToArray()) Wake(c);
            foreach (Transform child in t.children.ToArray()) Activate(child);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (routine == null || !owner.go.activeInHierarchy) { c.done = true; return c; }
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + c.owner.GetType().Name + "\n" + e.StackTrace);
                more = false;
            }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            WaitForSeconds w = c.wait as WaitForSeconds;
            if (w != null) c.due = Time.time + w.seconds;
        }

        static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                object w = c.wait;
                // Only null, WaitForSeconds, WaitForFixedUpdate, AsyncOperation and Coroutine ever
                // resume a routine, so one yielding WaitForEndOfFrame or any other object stays
                // paused, where Unity resumes it.
                bool ready = fixedStep ? w is WaitForFixedUpdate
                    : w == null || (w is WaitForSeconds && Time.time >= c.due - 1e-4f)
                      || (w is AsyncOperation && ((AsyncOperation)w).isDone) || (w is Coroutine && ((Coroutine)w).done);
                if (ready) Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.awoken || !b.enabled || !b.go.activeInHierarchy) continue;
                if (!b.started) { b.started = true; Send(b, "Start"); }
                if (message != null && !b.destroyed && b.enabled && b.go.activeInHierarchy) Send(b, message);
            }
        }

        internal static void Frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            Time.now += Time.deltaTime;
            Each(null);
            if (Time.timeScale > 0)
            {
                // FixedUpdate and physics run once per frame with the frame's own step, not at
                // Unity's fixed timestep, which may run several times in a frame or not at all.
                Each("FixedUpdate");
                Physics.Step(Time.deltaTime);
                Resume(true);
            }
            Each("Update");
            Resume(false);
            foreach (Pending p in invokes.ToArray())
                if (Time.time >= p.due - 1e-4f)
                {
                    invokes.Remove(p);
                    if (!p.target.destroyed) Call(p.target, p.method, true);
                }
            EndOfFrame();
            keys.Clear();
        }

        internal static void EndOfFrame()
        {
            if (toDestroy.Count > 0)
            {
                foreach (Object o in toDestroy.ToArray()) Remove(o);
                toDestroy.Clear();
                Prune();
            }
            AsyncOperation load = loads.Find(l => l.allowSceneActivation);
            if (load != null)
            {
                loads.Clear();
                LoadScene(load.scene);
                load.isDone = true;
            }
        }

        static void Remove(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                if (c.go.activeInHierarchy) Sleep(c);
                c.go.components.Remove(c);
                // No OnDestroy is sent here or in Kill, while Unity calls it on a destroyed
                // behaviour that had awoken.
                c.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Walk(go.transform, Sleep);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.transform.parentValue = null;
            Kill(go.transform);
        }

        static void Kill(Transform t)
        {
            t.gameObject.destroyed = true;
            objects.Remove(t.gameObject);
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            foreach (Transform child in t.children) Kill(child);
        }

        static void Prune()
        {
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(p => p.target.destroyed);
        }

        internal static void LoadScene(int index)
        {
            Action build;
            if (!scenes.TryGetValue(index, out build)) { Debug.LogError("Scene " + index + " is not registered"); return; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) Remove(go);
            Prune();
            Host.scene = index;
            building = true;
            built.Clear();
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in built.ToArray())
                if (go.transform.parent == null) Activate(go.transform);
        }

        // Instantiate: copies the object, its children and components; references into the copied tree point into the copy.
        internal static Object Copy(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source.transform, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localScale = source.transform.localScale;
            if (place != null) place(copy.transform);
            else { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            if (!building) Activate(copy.transform);
            return map[original];
        }

        static GameObject Clone(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject src = t.gameObject, go = new GameObject(src.name);
            go.tag = src.tag;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[t] = go.transform;
            if (parent != null) { go.transform.parentValue = parent; parent.children.Add(go.transform); }
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in t.children) Clone(child, go.transform, map);
            return go;
        }

        // Unity copies what it serializes: the game's public fields and the engine's own state.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // Private fields of game classes are skipped even when marked
                    // [SerializeField], which Unity would copy.
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(n.GetValue(i), map), i);
                return n;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map));
                return n;
            }
            if (v != null && v.GetType().IsClass && v.GetType().IsSerializable && !(v is string) && !(v is Delegate))
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            return v;
        }
    }
}
