// Stand-in engine's host side (not the real engine): scenes, prefabs, resources, frames, input and the object world.
// Frame order (RunFrame): time += FrameDelta; input pressed since the last frame becomes this frame's; pending Starts;
// Update; Tick; coroutines resumed (null/0 next frame, WaitForSeconds by game time, Coroutine/AsyncOperation when
// done); LateUpdate; render (OnPostRender on objects with an enabled Camera); WaitForEndOfFrame coroutines;
// end-of-frame destroys; requested scene loads; EndOfFrame; this frame's input clears.
// Scene loads requested with Application.LoadLevel / SceneManager.LoadSceneAsync happen at the end of the frame,
// after the destroys: non-kept roots are destroyed, the builder runs, then Awake/OnEnable in creation order, and
// Start before the next frame's Update. An async load stays at progress 0.9 while allowSceneActivation is false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>What the host (player/, tests) calls to build scenes and run frames.</summary>
    public static partial class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly List<(string name, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
        static int hold;
        static GameObject holder;

        internal static event Action Tick, EndOfFrame, Resetting;

        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string ActiveSceneName { get; private set; }
        public static float FrameDelta { get; set; } = 1 / 60f;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>A new GameObject under the inactive, kept prefab holder: it gets no messages; its clones do.</summary>
        public static GameObject NewPrefab(string name)
        {
            if (!holder) holder = new GameObject("Prefabs") { self = false, kept = true };
            GameObject go = new GameObject(name);
            go.transform.SetParent(holder.transform, false);
            return go;
        }

        public static void LoadScene(string name) { Load(name); DestroyDue(); }
        public static void PressKey(KeyCode k) => Input.pending.Add(k);
        public static void PressMouse(int button) => Input.pending.Add(KeyCode.Mouse0 + button);
        public static void SetMousePosition(Vector3 p) => Input.mousePosition = p;
        public static void SetScreen(int w, int h) => Screen.SetResolution(w, h, Screen.fullScreen);

        public static void RunFor(float seconds)
        {
            double end = Time.real + seconds - 1e-6;
            while (Time.real < end && !QuitRequested) RunFrame();
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameDelta;
            // Every frame advances by the fixed FrameDelta, scaled by timeScale, unlike Unity,
            // where the frame time is measured.
            Time.deltaTime = FrameDelta * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.real += FrameDelta;
            Input.down.UnionWith(Input.pending);
            Input.pending.Clear();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            Each("Update");
            Safe(Tick);
            Coroutine.Resume(false);
            Each("LateUpdate");
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled)
                    foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m && m.isActiveAndEnabled) Send(m, "OnPostRender");
            Coroutine.Resume(true);
            // Here, destroys that are due run after OnPostRender and the WaitForEndOfFrame
            // coroutines; Unity carries them out after the Update loop and before rendering.
            DestroyDue();
            foreach (var l in loads.ToArray())
            {
                // Once activation is allowed, the scene is built at the end of this frame and
                // progress goes straight to 1; Unity loads in the background and reports progress
                // over several frames.
                if (l.op != null && !l.op.allowSceneActivation) { l.op.progress = 0.9f; continue; }
                loads.Remove(l);
                Load(l.name);
                if (l.op != null) { l.op.progress = 1f; l.op.isDone = true; }
            }
            Safe(EndOfFrame);
            Input.down.Clear();
        }

        /// <summary>For in-process tests: destroys everything and clears every piece of engine state.</summary>
        public static void Reset()
        {
            hold = 0;
            foreach (GameObject go in objects.ToArray()) if (go.transform.parentTr == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); Coroutine.all.Clear(); scenes.Clear(); resources.Clear(); doomed.Clear(); loads.Clear();
            holder = null; ActiveSceneName = null; QuitRequested = false; FrameDelta = 1 / 60f;
            ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            Time.now = Time.real = 0; Time.frameCount = 0; Time.deltaTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1;
            Input.pending.Clear(); Input.down.Clear(); Input.mousePosition = Vector3.zero;
            Screen.SetResolution(1920, 1080, true); Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            Application.dataPath = null; Application.runInBackground = false; Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
            QualitySettings.antiAliasing = 0; QualitySettings.vSyncCount = 1; Random.seed = 0;
            Safe(Resetting);
        }

        internal static IEnumerable<GameObject> RootObjects() => objects.FindAll(g => g.transform.parentTr == null);

        internal static AsyncOperation RequestLoad(string name, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return null; }
            loads.Add((name, op));
            return op;
        }

        static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { RequestLoad(name, null); return; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.parentTr == null && !go.kept) DestroyNow(go);
            ActiveSceneName = name;
            Console.WriteLine("Loading scene: " + name);
            hold++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { hold--; }
            if (hold == 0) Wake(objects.ToArray());
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, message);
        }

        static void Safe(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
                try { h(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Calls a method found by name (any access level) with these arguments; exceptions are logged.</summary>
        internal static object Send(Object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name, args.Length), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (mi.Name == name && !mi.IsGenericMethod && mi.GetParameters().Length == args.Length) { m = mi; break; }
                methods[(type, name, args.Length)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- lifecycle ----

        internal static Component Attach(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour m) { behaviours.Add(m); if (hold == 0) Activate(m); }
            return c;
        }

        static void Activate(MonoBehaviour b)
        {
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.on && !b.live && !b.destroyed && b.go.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour b)
        {
            if (b.live) { b.live = false; Send(b, "OnDisable"); }
        }

        static void Wake(IEnumerable<GameObject> list)
        {
            foreach (GameObject go in list)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) Activate(m);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            Wake(new[] { go });
            foreach (Transform t in go.transform.children.ToArray()) WakeTree(t.go);
        }

        static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m) { Deactivate(m); foreach (Coroutine r in m.routines.ToArray()) r.Stop(); }
            foreach (Transform t in go.transform.children.ToArray()) if (t.go.self) Sleep(t.go);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.self == value) return;
            bool was = go.activeInHierarchy;
            go.self = value;
            ActiveChanged(go, was);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was && !now) Sleep(go);
            else if (!was && now && hold == 0) WakeTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || !m.awoken) return;
            if (!m.on) Deactivate(m);
            else if (hold == 0) Activate(m);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.now + delay));
        }

        static void DestroyDue()
        {
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.now + 1e-6) { doomed.Remove(d); DestroyNow(d.obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                Kill(go);
                go.transform.parentTr?.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) { Kill(c); c.go.components.Remove(c); }
            else
            {
                if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Kill(c);
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.go);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour m)
            {
                Deactivate(m);
                if (m.awoken) Send(m, "OnDestroy");
                foreach (Coroutine r in m.routines.ToArray()) r.Stop();
                behaviours.Remove(m);
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            Type type = original.GetType();
            if (src == null)
            {
                ConstructorInfo copyCtor = type.GetConstructor(new[] { type });
                Object copy = copyCtor != null ? (Object)copyCtor.Invoke(new object[] { original }) : original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root;
            hold++;
            try
            {
                root = CopyTree(src, map, made, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);
                root.name = src.name + "(Clone)";
                Transform rt = root.transform;
                if (parent != null) { rt.parentTr = parent; parent.children.Add(rt); }
                if (position != null) { rt.position = position.Value; rt.rotation = rotation.Value; }
            }
            finally { hold--; }
            if (hold == 0) Wake(made);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
            Transform s = src.transform, t = go.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            made.Add(go);
            map[src] = go;
            map[s] = t;
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    Component n = Attach(go, c.GetType());
                    if (n is Behaviour nb) nb.on = ((Behaviour)c).on;
                    map[c] = n;
                    pairs.Add((c, n));
                }
            foreach (Transform child in s.children)
            {
                Transform ct = CopyTree(child.go, map, made, pairs).transform;
                ct.parentTr = t;
                t.children.Add(ct);
            }
            return go;
        }

        static bool Engine(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>Copies the fields Unity would serialize (the stand-in's own types: all of their fields).</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = to.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((Engine(t) || f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        static bool Serializable(Type t)
        {
            if (Plain(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
            return Engine(t) && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        static object CopyValue(object v, Type t, Dictionary<object, object> map, int depth)
        {
            // A null field of a plain serializable class stays null in the clone here; Unity's
            // serializer has no null for such classes and gives the clone a new default instance.
            if (v == null || Plain(t)) return v;
            if (typeof(Object).IsAssignableFrom(t)) return map.TryGetValue(v, out object m) ? m : v;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Array a = (Array)v, n = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), e, map, depth), i);
                return n;
            }
            if (t.IsGenericType)
            {
                Type e = t.GetGenericArguments()[0];
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(CopyValue(x, e, map, depth));
                return n;
            }
            if (Engine(t)) return v;
            if (depth > 10) return null;
            object o = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, o, map, depth + 1);
            return o;
        }
    }
}
