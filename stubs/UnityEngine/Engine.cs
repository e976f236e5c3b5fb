// Stand-in for the Unity player loop. The host (example/) builds the scene between BeginLoad and
// EndLoad, then runs frames: queued input (OnMouseDown / OnMouseUp / OnMouseUpAsButton to the
// topmost enabled Collider2D under the mouse), Start of new scripts, Update, coroutines and
// Invoke timers, LateUpdate, then destroys. Not part of Unity's API: only the host and tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal interface IEngineUpdate { void EngineUpdate(); }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Timer> timers = new List<Timer>();
        static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        internal static bool loading;
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        static Vector3? pendingMove;
        static bool pendingPress, pendingRelease;
        static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static Collider2D pressedCollider;

        internal class Timer { public MonoBehaviour owner; public string method; public float due, rate; }

        /// <summary>
        /// Starts afresh as a new run of the program would: ends the scene and puts every static
        /// field of this assembly, then of the given ones, back to its initial value (so that a
        /// game initializer reads the new PlayerPrefs file).
        /// </summary>
        public static void Reset(params Assembly[] assemblies)
        {
            foreach (var asm in assemblies.Prepend(typeof(Engine).Assembly).Distinct())
                foreach (var type in asm.GetTypes())
                {
                    if (type.IsGenericTypeDefinition || type.IsEnum || type.IsInterface) continue;
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (type.TypeInitializer == null) continue;
                    // The runtime runs a type initializer once; a call emitted to it runs it again.
                    var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, typeof(Engine).Module, true);
                    var il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    ((Action)rerun.CreateDelegate(typeof(Action)))();
                }
        }

        public static void BeginLoad() { loading = true; }

        /// <summary>Runs Awake and OnEnable of every active object, in creation order.</summary>
        public static void EndLoad()
        {
            loading = false;
            foreach (var g in objects.ToArray())
                if (g.transform.parentTransform == null && g.activeInHierarchy) Propagate(g, true);
        }

        /// <summary>Marks an object as a prefab asset: outside the scene, a template for Instantiate.</summary>
        public static GameObject MakeAsset(GameObject go) { go.isAsset = true; return go; }

        public static void Press(Vector2 p) { pendingMove = p; pendingPress = true; }
        public static void Move(Vector2 p) { pendingMove = p; }
        public static void Release() { pendingRelease = true; }
        public static void KeyDown(KeyCode key) { pendingKeys.Add(key); }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n && !quitRequested; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 second, and time is the frame count times that. In
            // Unity both follow the real frame durations and are scaled by timeScale.
            Time.deltaTime = FrameTime;
            Time.time = frameCount * FrameTime;
            Input.BeginFrame(pendingMove, pendingPress, pendingRelease, pendingKeys);
            pendingMove = null; pendingPress = pendingRelease = false; pendingKeys.Clear();
            DispatchMouse();

            foreach (var b in pendingStart.ToArray())
            {
                if (b.destroyed || b.started || !b.go.activeInHierarchy || !b.enabledFlag) continue;
                b.started = true;
                pendingStart.Remove(b);
                Call(b, "Start");
            }
            pendingStart.RemoveAll(b => b.destroyed || b.started);

            var live = Behaviours();
            foreach (var b in live)
                if (Alive(b))
                {
                    if (b is MonoBehaviour && b.started) Call(b, "Update");
                    if (b is IEngineUpdate u) u.EngineUpdate();
                }
            RunCoroutines();
            RunTimers();
            foreach (var b in live) if (Alive(b) && b.started) Call(b, "LateUpdate");
            RunDestroys();
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.enabledFlag && b.go.activeInHierarchy;

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var g in objects)
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is Behaviour b && b.enabledFlag) list.Add(b);
            return list;
        }

        static void Call(Behaviour b, string method)
        {
            if (b is MonoBehaviour mb) Messages.Send(mb, method, null);
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in objects)
                if (g.activeInHierarchy) { var c = g.GetComponent<T>(); if (c != null) return c; }
            return null;
        }

        // ---- activation ----
        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (b.enabledFlag && !b.enableCalled) { b.enableCalled = true; b.OnEngineEnable(); Call(b, "OnEnable"); }
            if (b is MonoBehaviour && !b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
        }

        internal static void Sleep(Behaviour b, bool stopCoroutines)
        {
            if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
            if (stopCoroutines) StopCoroutines(c => c.owner == b);
        }

        /// <summary>Sends Awake / OnEnable (now active) or OnDisable (now inactive) through a subtree.</summary>
        internal static void Propagate(GameObject g, bool nowActive)
        {
            if (loading) return;
            if (nowActive != g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (nowActive) Wake(b); else Sleep(b, true);
                }
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeSelfFlag) Propagate(child.gameObject, nowActive);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            pendingDestroy.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            var due = pendingDestroy.Where(d => d.time <= Time.time + 1e-4f).ToList();
            pendingDestroy.RemoveAll(d => d.time <= Time.time + 1e-4f);
            foreach (var (obj, _) in due)
            {
                if (obj.destroyed) continue;
                if (obj is GameObject g) DestroyTree(g, true);
                else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
            }
        }

        static void DestroyTree(GameObject g, bool root)
        {
            if (g.destroyed) return;
            bool active = g.activeInHierarchy;
            foreach (var child in g.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyComponent(c, active);
            if (root && g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
            g.destroyed = true;
            g.transform.destroyed = true;
            objects.Remove(g);
        }

        static void DestroyComponent(Component c, bool active = true)
        {
            if (c is Behaviour b)
            {
                if (active) Sleep(b, true);
                if (b.awoken) Call(b, "OnDestroy");
                timers.RemoveAll(t => t.owner == b);
                pendingStart.Remove(b);
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray())
                if (which(c)) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext()) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is WaitForSeconds w) { co.resumeTime = Time.time + w.seconds; co.resumeFrame = frameCount + 1; return; }
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                // Anything else yielded, including a Coroutine returned by StartCoroutine, resumes
                // on the next frame, while Unity waits until a yielded Coroutine has finished.
                co.resumeTime = 0; co.resumeFrame = frameCount + 1;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (frameCount >= co.resumeFrame && Time.time + 1e-4f >= co.resumeTime) Step(co);
            }
        }

        // ---- Invoke ----
        internal static void AddTimer(MonoBehaviour owner, string method, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (!timers.Contains(t) || t.due > Time.time + 1e-4f) continue;
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.rate > 0) t.due += t.rate; else timers.Remove(t);
                Messages.Send(t.owner, t.method, null);
            }
        }

        // ---- mouse ----
        static Collider2D HitTest(Vector2 p)
        {
            Collider2D best = null;
            float bestZ = float.MaxValue;
            foreach (var g in objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components)
                    if (c is Collider2D col && col.enabledFlag && col.OverlapPoint(p))
                    {
                        float z = g.transform.position.z;
                        if (z <= bestZ) { best = col; bestZ = z; }
                    }
            }
            return best;
        }

        static void DispatchMouse()
        {
            if (Input.mouseDownThisFrame)
            {
                // The mouse position is used directly as a world point, with no camera. In Unity,
                // Input.mousePosition is in screen pixels and OnMouseDown finds colliders with a
                // ray from the camera.
                pressedCollider = HitTest(Input.mousePosition);
                pressedCollider?.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.mouseUpThisFrame && pressedCollider != null)
            {
                var pressed = pressedCollider;
                pressedCollider = null;
                if (pressed.destroyed) return;
                pressed.gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                if (HitTest(Input.mousePosition) == pressed) pressed.gameObject.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Every active object of the scene, for the host's look-ups.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.activeInHierarchy);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        internal static bool mouseDownThisFrame, mouseUpThisFrame;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        internal static void BeginFrame(Vector3? move, bool press, bool release, List<KeyCode> pressedKeys)
        {
            if (move.HasValue) mousePosition = move.Value;
            mouseDownThisFrame = press;
            mouseUpThisFrame = release;
            keys.Clear();
            foreach (var k in pressedKeys) keys.Add(k);
        }

        /// <summary>
        /// Only button 0 is tracked here, so any other button gives false, while Unity also reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUpThisFrame;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }
}
