/*
 * Stand-in for the Unity engine's player loop (UnityEngine), which no registry serves. The example
 * and the tests drive it: Step runs one frame (Start, Update, invokes, coroutines, web callbacks,
 * tweens), Trigger2D raises OnTriggerEnter2D between two objects, Reset empties the scene. As in
 * Unity, an exception thrown by a script's message or coroutine step is logged and the frame goes on.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        internal static int pendingRequests;

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            // Only Start and Update are sent to behaviours here; unlike Unity's player loop there
            // is no FixedUpdate or LateUpdate, and no physics step, so trigger messages come only
            // from Trigger2D.
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Live(b)) Call(b, "Update");

            foreach (KeyValuePair<float, Action> invoke in invokes.ToArray())
                if (Time.time >= invoke.Key) { invokes.Remove(invoke); invoke.Value(); }

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done);

            Action callback;
            while (mainThread.TryDequeue(out callback)) callback();
            DG.Tweening.DOTween.Step(Time.deltaTime, deltaTime);
        }

        public static void Steps(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Steps frames until done() holds; false when timeoutSeconds of real time pass first.</summary>
        public static bool RunUntil(Func<bool> done, float deltaTime = 1f / 60f, float timeoutSeconds = 10f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Step(deltaTime);
                if (pendingRequests > 0) Thread.Sleep(1);
            }
            return true;
        }

        public static void Trigger2D(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            // Unlike Unity's 2D physics, which sends OnTriggerEnter2D only when the colliders
            // overlap, at least one is a trigger and a Rigidbody2D is involved, this sends it
            // whenever both objects have a Collider2D and are active in the hierarchy.
            if (ca == null || cb == null || !a.activeInHierarchy || !b.activeInHierarchy) return;
            foreach (Component c in a.components.ToArray()) Call(c, "OnTriggerEnter2D", cb);
            foreach (Component c in b.components.ToArray()) Call(c, "OnTriggerEnter2D", ca);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) Destroy(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            Action ignored;
            while (mainThread.TryDequeue(out ignored)) { }
            DG.Tweening.DOTween.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static Object Find(Type type, string tag = null)
        {
            foreach (GameObject g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed && (tag == null || g.tag == tag)) return c;
            return null;
        }

        /// <summary>Calls a message method (any access level) by name; returns what it returns.</summary>
        internal static object Call(Component target, string methodName, params object[] args)
        {
            if (target.destroyed) return null;
            Type type = target.GetType();
            string key = type.FullName + "." + methodName + "/" + args.Length;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == methodName && m.GetParameters().Length == args.Length) { method = m; break; }
                methods[key] = method;
            }
            if (method == null) return null;
            // As Unity does, a script's exception is logged and the frame goes on.
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); return null; }
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour b, bool stopCoroutines)
        {
            if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
            if (stopCoroutines) StopCoroutines(b);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (g.activeInHierarchy != nowActive) return;
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                if (nowActive) Activate(b);
                else Deactivate(b, true);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object obj)
        {
            // Destruction happens during this call, with OnDisable and OnDestroy sent at once,
            // whereas Unity's Object.Destroy defers it until after the current Update loop.
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                g.transform.SetParentRaw(null);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Deactivate(b, true);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Clones the whole object tree of original; serialized fields (public or [SerializeField])
        /// are copied, and references into the tree point at the clone, as Unity's Instantiate does.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (copy.activeSelf) ActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name);
            g.tag = source.tag;
            g.activeSelfValue = source.activeSelf;
            g.transform.SetParentRaw(parent);
            // Only the local position is copied to the clone, whereas Unity's Instantiate also
            // copies rotation and scale.
            g.transform.localPosition = source.transform.localPosition;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, Remap(f.GetValue(source), map));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                        yield return f;
        }

        /// <summary>As Unity's serializer leaves them, serialized strings and arrays start empty, never null.</summary>
        internal static void InitSerialized(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, is shared with
            // the original, whereas Unity's Instantiate gives the clone its own copy of such
            // values.
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            object current = c.routine.Current;
            if (current is Coroutine) return ((Coroutine)current).done;
            if (current is WaitForSeconds) return Time.time >= c.resumeAt;
            // Any other yielded value resumes on the next frame, including WaitForEndOfFrame or a
            // custom yield instruction, which Unity waits on; a yielded IEnumerator is not run as
            // a nested coroutine here, unlike Unity.
            return true;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); more = false; }
            if (!more) { c.done = true; return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            if (wait != null) c.resumeAt = Time.time + wait.seconds;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add(new KeyValuePair<float, Action>(Time.time + delay, () => Call(owner, methodName)));
        }
    }
}
