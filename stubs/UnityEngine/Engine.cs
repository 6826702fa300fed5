// Stand-in for Unity's player loop: the scene's objects, levels, the frame, waking, destroying and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class InvokeEntry
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal double next;
        internal float rate;
    }

    /// <summary>What Unity's player does for the scripts; the host program drives it.</summary>
    public static class Engine
    {
        internal const float FrameTime = 0.02f;

        /// <summary>Where print and Debug.Log write, with the game time in front.</summary>
        public static TextWriter Out = Console.Out;

        internal static double time;
        internal static float deltaTime;
        internal static float timeScale = 1f;
        internal static long frame;
        internal static bool inFixedStep;
        static double fixedAccumulator;
        static long yieldSequence;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static int deferWake;

        static readonly Dictionary<string, (int index, Action build)> levels = new Dictionary<string, (int, Action)>();
        static string pendingLevel;
        internal static string loadedLevelName;
        internal static int loadedLevel;

        public static IReadOnlyList<GameObject> Objects => scene;

        public static void RegisterLevel(string name, int index, Action build) { levels[name] = (index, build); }

        internal static void RequestLoad(string name) { pendingLevel = name; }

        /// <summary>
        /// If no registered level has this index, First throws InvalidOperationException at the
        /// call, while Unity reports an error and loads nothing.
        /// </summary>
        internal static void RequestLoad(int index) { pendingLevel = levels.First(l => l.Value.index == index).Key; }

        /// <summary>A new run of the player: nothing is kept from an earlier one.</summary>
        public static void Start(string name) => LoadLevel(name, false);

        /// <summary>Destroys every object of the old level but those kept on load, builds the new one, then wakes it.</summary>
        static void LoadLevel(string name, bool keep = true)
        {
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null && !(keep && go.keptOnLoad)) DestroyNow(go);
            routines.RemoveAll(c => !c.owner);
            invokes.RemoveAll(i => !i.owner);
            loadedLevelName = name;
            // If the name was never registered, this throws KeyNotFoundException at the end of the
            // frame, where Unity logs an error instead.
            loadedLevel = levels[name].index;
            Build(levels[name].build);
        }

        /// <summary>Objects made inside build wake (Awake, then OnEnable) only once all of it is built.</summary>
        static void Build(Action build)
        {
            int first = scene.Count;
            deferWake++;
            try { build(); }
            finally { deferWake--; }
            List<GameObject> made = scene.Skip(first).Where(go => go.activeInHierarchy).ToList();
            Wake(made);
        }

        /// <summary>Keeps a built object out of the scene: not updated, not found, only cloned.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject part in Subtree(go))
            {
                part.isPrefab = true;
                scene.Remove(part);
            }
            return go;
        }

        /// <summary>A scene object by name, active or not.</summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(go => go.name == name && !go.destroyed);

        public static void Run(float seconds)
        {
            // Time moves in frames of exactly 0.02 s, unlike Unity's frames of varying length, so
            // Run(1) steps 50 frames.
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame, in Unity's order.</summary>
        static void Step()
        {
            frame++;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.isEnabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            fixedAccumulator += deltaTime;
            // With every frame the same length, timeScale 1 gives exactly one FixedUpdate per
            // frame, 0.5 gives one every second frame (0.01 + 0.01 reaches 0.02) and 0 gives none;
            // in Unity the count per frame varies with how long the frame took.
            while (fixedAccumulator >= FrameTime - 1e-9)
            {
                fixedAccumulator -= FrameTime;
                inFixedStep = true;
                SendAll("FixedUpdate");
                Physics.Step(FrameTime);
                inFixedStep = false;
            }

            SendAll("Update");
            UnityEngine.AI.NavMeshAgent.StepAll(deltaTime);
            RunInvokes();
            ResumeRoutines(false);
            SendAll("LateUpdate");
            ResumeRoutines(true);

            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();

            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (entry.owner.destroyed) { invokes.Remove(entry); continue; }
                if (!entry.owner.gameObject.activeInHierarchy || time < entry.next - 1e-6) continue;
                entry.next += entry.rate;
                Call(entry.owner, FindMethod(entry.owner.GetType(), entry.methodName, 0));
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, next = time + delay, rate = rate });
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            long mark = yieldSequence;
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.stopped) { Finish(c); continue; }
                object wait = c.waitingFor;
                bool ready;
                if (wait is WaitForEndOfFrame) ready = endOfFrame && c.yieldSequence <= mark;
                else if (endOfFrame || c.yieldFrame >= frame) ready = false;
                else if (wait is WaitForSeconds) ready = time >= c.resumeAt - 1e-6;
                else if (wait is WaitUntil until) ready = Check(c, until.predicate);
                else ready = true;
                if (ready && !c.stopped) Advance(c);
            }
        }

        static bool Check(Coroutine c, Func<bool> predicate)
        {
            try { return predicate(); }
            catch (Exception e) { Report(e); Finish(c); return false; }
        }

        /// <summary>Runs a routine up to its next yield; one stopped meanwhile ends there.</summary>
        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || c.stopped) { Finish(c); return; }
            c.waitingFor = c.routine.Current;
            c.yieldFrame = frame;
            c.yieldSequence = ++yieldSequence;
            if (c.waitingFor is WaitForSeconds w) c.resumeAt = time + w.seconds;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            }
            methods[(type, name, parameterCount)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour b, string message) => Call(b, FindMethod(b.GetType(), message, 0));

        static void Call(object target, MethodInfo method)
        {
            if (method == null) return;
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            // Only the exception's type, its message and the first line of its stack trace go out,
            // as one error line, where Unity logs the whole stack trace.
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
        }

        // ---- activation ----

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Subtree(child.gameObject))
                    yield return go;
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        static bool InScene(GameObject go) => !go.isPrefab && !go.destroyed;

        /// <summary>Runs a change of activity or parent and tells every object that turned on or off.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> parts = Subtree(root).ToList();
            List<bool> before = parts.Select(p => p.activeInHierarchy).ToList();
            change();
            List<GameObject> turnedOn = new List<GameObject>();
            for (int i = 0; i < parts.Count; i++)
            {
                bool now = parts[i].activeInHierarchy;
                if (now == before[i] || !InScene(parts[i])) continue;
                if (now) turnedOn.Add(parts[i]);
                else Sleep(parts[i]);
            }
            if (deferWake == 0) Wake(turnedOn);
        }

        static void Wake(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    // Every Awake in the list runs before any OnEnable, whereas Unity calls each
                    // script's OnEnable straight after its own Awake.
                    if (c is MonoBehaviour b && !b.awoken && go.activeInHierarchy)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    if (c is MonoBehaviour b && b.isEnabled) Send(b, "OnEnable");
                    else if (!(c is MonoBehaviour)) c.OnEngineEnable();
                }
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.isEnabled) Send(b, "OnDisable");
                    b.StopAllCoroutines();
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (deferWake > 0 || !InScene(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            if (c is MonoBehaviour b)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.isEnabled) Send(b, "OnEnable");
            }
            else c.OnEngineEnable();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || !m.awoken || !b.gameObject.activeInHierarchy || !InScene(b.gameObject)) return;
            Send(m, b.isEnabled ? "OnEnable" : "OnDisable");
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T self) yield return self;
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) yield return t;
            }
        }

        // ---- destroying ----

        internal static void MarkForDestroy(Object o)
        {
            if (o && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                List<GameObject> parts = Subtree(go).ToList();
                foreach (GameObject part in parts)
                    if (part.activeInHierarchy) Sleep(part);
                foreach (GameObject part in parts)
                {
                    foreach (Component c in part.components)
                        if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                }
                foreach (GameObject part in parts)
                {
                    foreach (Component c in part.components) c.destroyed = true;
                    part.destroyed = true;
                    scene.Remove(part);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.isEnabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    if (b.awoken) Send(b, "OnDestroy");
                    b.StopAllCoroutines();
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- cloning ----

        /// <summary>
        /// Clones the GameObject tree, copies every component's fields and points references inside the
        /// tree at the clones; the clone wakes once it is whole.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Only a GameObject or a Component can be cloned; any other Object fails this cast
            // with InvalidCastException, while Unity's Instantiate also copies assets such as
            // ScriptableObjects.
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            deferWake++;
            try
            {
                copy = CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                        Serialization.CopyFields(from, (Component)pair.Value, map);
                }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { deferWake--; }
            if (deferWake == 0 && copy.activeInHierarchy) Wake(Subtree(copy).Where(g => g.activeInHierarchy).ToList());
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer };
            copy.selfActive = source.selfActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            copy.transform.CopyLocal(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.Attach(copy);
                copy.components.Add(added);
                if (c is Behaviour b) ((Behaviour)added).isEnabled = b.isEnabled;
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
