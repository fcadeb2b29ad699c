// The engine's part of the Unity stand-in: the scene's objects, the life cycle (Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke, destruction at the
// end of the frame, Instantiate, scene loading and the filling of serialized fields. The host drives
// it one frame at a time with Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        static readonly HashSet<Component> s_Awoken = new HashSet<Component>();
        static readonly HashSet<Component> s_Started = new HashSet<Component>();
        static readonly HashSet<Component> s_Enabled = new HashSet<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> s_Invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static int s_Loading;
        static int s_FillDepth;
        static readonly HashSet<(Component, string)> s_Unassigned = new HashSet<(Component, string)>();
        internal static bool BuildingAsset;
        static int? s_PendingScene;

        /// <summary>Builds scene INDEX: set by the host; called between BeginScene and EndScene.</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Every line the game logs (Debug.Log, print, Application.OpenURL, ...).</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static int ActiveScene { get; private set; }
        /// <summary>
        /// Every Step advances the clocks by exactly this much, with the scaled clock multiplied by
        /// timeScale, so each run times the same; Unity measures each frame's real length instead.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Forgets every object and timer: a fresh engine, as at the start of a run.</summary>
        public static void Reset()
        {
            SceneObjects.Clear(); s_Awoken.Clear(); s_Started.Clear(); s_Enabled.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear(); s_Assets.Clear(); s_Unassigned.Clear();
            s_Loading = 0; s_PendingScene = null; QuitRequested = false; Log.Clear();
            Time.time = 0; Time.frameCount = 0; Time.timeScale = 1; Time.deltaTime = 0;
        }

        public static void LoadScene(int index)
        {
            ActiveScene = index;
            BeginScene();
            try { SceneBuilder?.Invoke(index); }
            finally { EndScene(); }
        }

        /// <summary>Objects and components made until EndScene wait for it to be filled and woken.</summary>
        public static void BeginScene() => s_Loading++;
        public static void EndScene()
        {
            if (--s_Loading > 0) return;
            var made = SceneObjects.SelectMany(g => g.m_Components).Where(c => !s_Awoken.Contains(c)).ToList();
            foreach (var c in made) FillSerializedFields(c, c.gameObject);
            foreach (var go in SceneObjects.Where(g => g.m_Components.Any(c => !s_Awoken.Contains(c))).ToList())
                ActivationChanged(go, new HashSet<Component>());
        }

        internal static void RequestScene(int index) => s_PendingScene = index;

        // ---- registration and components ----
        internal static void Register(GameObject go) => SceneObjects.Add(go);

        internal static Component AddComponentInternal(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform takes the place of the plain one, keeping its place in the tree.
                var old = go.transform;
                var rect = (Transform)Activator.CreateInstance(type, true);
                rect.m_GameObject = go;
                go.m_Components[0] = rect;
                rect.localPosition = old.localPosition; rect.localRotation = old.localRotation; rect.localScale = old.localScale;
                foreach (var child in old.Children.ToList()) child.SetParent(rect, false);
                if (old.parent != null) { var p = old.parent; old.parent.Children.Remove(old); rect.SetParent(p, false); }
                return rect;
            }
            var c = AddComponentInternal(go, type);
            if (go.m_IsAsset || s_Loading > 0) { if (go.m_IsAsset) FillSerializedFields(c, go); return c; }
            FillSerializedFields(c, go);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        internal static bool IsEngineComponent(Type type) => typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Engine).Assembly && !type.IsAbstract;

        static bool IsGameType(Type type) => type.Assembly != typeof(Engine).Assembly && type.Assembly.GetName().Name != "Plugins";

        // ---- life cycle ----
        static bool IsLive(Component c) => c.gameObject != null && c.gameObject.activeInHierarchy && !c.gameObject.m_IsAsset && !c.m_Destroyed;
        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static HashSet<Component> ActiveComponents(GameObject go)
        {
            var set = new HashSet<Component>();
            if (go.m_IsAsset || s_Loading > 0) return set;
            void Walk(GameObject g)
            {
                foreach (var c in g.m_Components) if (IsLive(c) && IsEnabled(c)) set.Add(c);
                foreach (var t in g.transform.Children.ToArray()) Walk(t.gameObject);
            }
            Walk(go);
            return set;
        }

        internal static void ActivationChanged(GameObject go, HashSet<Component> before)
        {
            if (go.m_IsAsset || s_Loading > 0) return;
            var all = new List<Component>();
            void Walk(GameObject g) { all.AddRange(g.m_Components); foreach (var t in g.transform.Children.ToArray()) Walk(t.gameObject); }
            Walk(go);
            foreach (var c in all) if (IsLive(c) && !s_Awoken.Contains(c)) { s_Awoken.Add(c); CallMessage(c, "Awake", null); }
            foreach (var c in all)
            {
                bool live = IsLive(c) && IsEnabled(c);
                if (live && !s_Enabled.Contains(c)) { s_Enabled.Add(c); CallMessage(c, "OnEnable", null); }
                else if (!live && s_Enabled.Contains(c)) { s_Enabled.Remove(c); CallMessage(c, "OnDisable", null); }
            }
            if (!go.activeInHierarchy) s_Coroutines.RemoveAll(r => r.m_Owner.gameObject != null && r.m_Owner.transform.IsChildOf(go.transform) && (r.m_Done = true));
        }

        static void Wake(Component c) => ActivationChanged(c.gameObject, null);

        internal static void EnabledChanged(Behaviour b, bool wasLive)
        {
            if (b.gameObject == null || b.gameObject.m_IsAsset || s_Loading > 0) return;
            if (!s_Awoken.Contains(b)) return;
            if (b.isActiveAndEnabled && !s_Enabled.Contains(b)) { s_Enabled.Add(b); CallMessage(b, "OnEnable", null); }
            else if (!b.isActiveAndEnabled && s_Enabled.Contains(b)) { s_Enabled.Remove(b); CallMessage(b, "OnDisable", null); }
        }

        internal static void CallMessage(object target, string method, object value)
        {
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                var args = m.GetParameters().Length == 0 ? null : new[] { value };
                try
                {
                    var result = m.Invoke(target, args);
                    if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
                catch (TargetInvocationException e) { ReportException(e.InnerException); }
                return;
            }
        }

        public static void ReportException(Exception e)
        {
            var at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            // Logs the type, the message and only the first stack-trace line, all on one line;
            // Unity's log keeps the whole trace.
            Log.Add($"Exception: {e.GetType().Name}: {e.Message} {at}");
        }

        // ---- the frame ----
        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Time.frameCount++;

            var live = SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
                .Where(c => c is MonoBehaviour b && b.enabled && s_Awoken.Contains(c)).ToList();
            // Step calls only Start, Update, LateUpdate and OnGUI, so FixedUpdate never runs.
            // OnGUI runs once per frame, where Unity calls it for each GUI event, at least layout
            // and repaint.
            foreach (var c in live) if (!s_Started.Contains(c) && IsLive(c) && IsEnabled(c)) { s_Started.Add(c); CallMessage(c, "Start", null); }
            foreach (var c in live) if (s_Started.Contains(c) && IsLive(c) && IsEnabled(c)) CallMessage(c, "Update", null);
            RunCoroutines();
            RunInvokes();
            foreach (var c in live) if (s_Started.Contains(c) && IsLive(c) && IsEnabled(c)) CallMessage(c, "LateUpdate", null);
            foreach (var c in live) if (s_Started.Contains(c) && IsLive(c) && IsEnabled(c)) CallMessage(c, "OnGUI", null);
            RunDestroys();
            if (s_PendingScene is int scene)
            {
                s_PendingScene = null;
                foreach (var go in SceneObjects.Where(g => g.transform.parent == null && !g.m_KeepOnLoad).ToList()) DestroyNow(go);
                LoadScene(scene);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static bool Waiting(Coroutine co)
        {
            switch (co.m_Waiting)
            {
                case WaitForSeconds w: return Time.time < w.m_Seconds;
                case Coroutine other: return !other.m_Done;
                default: return false;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; break; }
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { ReportException(e); co.m_Done = true; break; }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    else if (top is CustomYieldInstruction) { co.m_Waiting = null; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); if (nested is CustomYieldInstruction) { co.m_Waiting = null; return; } continue; }
                if (y is WaitForSeconds w) { co.m_Waiting = new WaitForSeconds(Time.time + w.m_Seconds); return; }
                co.m_Waiting = y is Coroutine ? y : null;
                return;
            }
            s_Coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToList())
            {
                if (co.m_Done || Waiting(co)) continue;
                if (!co.m_Owner.isActiveAndEnabled && co.m_Owner.gameObject != null && !co.m_Owner.gameObject.activeInHierarchy) continue;
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) co.m_Done = true; }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Coroutines.Where(c => c.m_Owner == owner && c.m_Routine == routine)) co.m_Done = true;
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines.Where(c => ReferenceEquals(c.m_Owner, owner))) co.m_Done = true;
        }

        // ---- Invoke ----
        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) => s_Invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => s_Invokes.Any(i => ReferenceEquals(i.owner, owner) && i.method == method);

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToList())
            {
                if (inv.due > Time.time + 1e-4f || !s_Invokes.Contains(inv)) continue;
                s_Invokes.Remove(inv);
                if (inv.owner.m_Destroyed) continue;
                if (inv.repeat > 0) s_Invokes.Add((inv.owner, inv.method, inv.due + inv.repeat, inv.repeat));
                CallMessage(inv.owner, inv.method, null);
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            var due = s_Destroys.Where(d => d.due <= Time.time + 1e-4f).ToList();
            s_Destroys.RemoveAll(d => due.Contains(d));
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) { var before = ActiveComponents(go); go.m_Active = false; ActivationChanged(go, before); go.m_Active = true; }
                foreach (var child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.m_Components.ToList()) { if (s_Awoken.Contains(c)) CallMessage(c, "OnDestroy", null); Forget(c); }
                go.transform.parent?.Children.Remove(go.transform);
                SceneObjects.Remove(go);
                go.m_Destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (s_Enabled.Contains(c)) CallMessage(c, "OnDisable", null);
                if (s_Awoken.Contains(c)) CallMessage(c, "OnDestroy", null);
                c.gameObject?.m_Components.Remove(c);
                Forget(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            s_Awoken.Remove(c); s_Started.Remove(c); s_Enabled.Remove(c);
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
            foreach (var co in s_Coroutines.Where(r => ReferenceEquals(r.m_Owner, c))) co.m_Done = true;
            c.m_Destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneGameObject(go, parent);
            if (original is Component c) return CloneGameObject(c.gameObject, parent).GetComponent(c.GetType());
            // Any other Object is cloned as a new blank instance with only its name set. None of
            // its fields are copied, where Unity's Instantiate copies its serialized data.
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneGameObject(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Make(GameObject src, Transform newParent)
            {
                var dst = new GameObject(src.name) { tag = src.tag, m_Active = src.m_Active, m_FromResources = src.m_FromResources };
                if (src.transform is RectTransform) AddComponent(dst, typeof(RectTransform));
                map[src] = dst;
                map[src.transform] = dst.transform;
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
                if (newParent != null) dst.transform.SetParent(newParent, false);
                foreach (var c in src.m_Components.Skip(1))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_GameObject = dst;
                    dst.m_Components.Add(copy);
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
                foreach (var child in src.transform.Children.ToList()) Make(child.gameObject, dst.transform);
                return dst;
            }
            BeginScene();
            GameObject root;
            try
            {
                root = Make(original, parent);
                root.name = original.name + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            }
            finally { s_Loading--; }
            if (s_Loading == 0) ActivationChanged(root, new HashSet<Component>());
            return root;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly)) yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = !IsGameType(from.GetType());
            foreach (var f in AllFields(from.GetType()))
            {
                // Engine and plugin components copy every field that isn't readonly, private ones
                // too; game components copy only public and [SerializeField] fields.
                if (f.IsInitOnly || (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                var value = f.GetValue(from);
                // Only Object references and generic lists are remapped or renewed. Arrays and
                // instances of plain serializable classes stay shared between the original and the
                // clone, where Unity's Instantiate gives the clone its own copies.
                if (value is Object o) value = map.TryGetValue(o, out var m) ? m : o;
                else if (value is IList list && !engine && value.GetType().IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var im) ? im : item);
                    value = copy;
                }
                f.SetValue(to, value);
            }
        }

        // ---- serialized fields ----
        /// <summary>A reference the scene leaves empty in the inspector: it stays null.</summary>
        public static void LeaveUnassigned(Component component, string field) => s_Unassigned.Add((component, field));

        /// <summary>
        /// What the scene would have given a component: a null public or [SerializeField] field of a
        /// UnityEngine.Object type gets, for a game type, the scene's object of that type (else a
        /// placeholder carrying a new one), otherwise a blank placeholder.
        /// </summary>
        internal static void FillSerializedFields(object component, GameObject owner)
        {
            // Unity leaves a reference that the scene does not set as null; here each such field
            // gets an object unless LeaveUnassigned named it. The depth check limits nested fills
            // to four levels.
            if (!IsGameType(component.GetType()) || owner == null || s_FillDepth > 3) return;
            s_FillDepth++;
            try
            {
                foreach (var f in AllFields(component.GetType()))
                {
                    if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || (component is Component c && s_Unassigned.Contains((c, f.Name)))) continue;
                    var type = f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || !(f.GetValue(component) is null)) continue;
                    f.SetValue(component, Placeholder(type, f.Name, owner));
                }
            }
            finally { s_FillDepth--; }
        }

        static Object Placeholder(Type type, string name, GameObject owner)
        {
            if (IsGameType(type) && typeof(Component).IsAssignableFrom(type))
            {
                // The first matching component in SceneObjects order is taken. Objects loaded as
                // assets are skipped unless the owner is one too.
                var found = SceneObjects.Where(g => !g.m_IsAsset || owner.m_IsAsset).SelectMany(g => g.m_Components).FirstOrDefault(type.IsInstanceOfType);
                if (found != null) return found;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var wasAsset = BuildingAsset;
                BuildingAsset = owner.m_IsAsset;
                try
                {
                    var child = new GameObject(name);
                    child.transform.SetParent(owner.transform, false);
                    if (type == typeof(GameObject)) return child;
                    return child.AddComponent(type);
                }
                finally { BuildingAsset = wasAsset; }
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        // ---- Resources ----
        internal static Object LoadAsset(string path, Type type)
        {
            // A prefab and a blank asset of another type (a sprite, a clip) may share a name.
            var key = typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type) ? path : path + ":" + type.FullName;
            if (!s_Assets.TryGetValue(key, out var asset))
            {
                var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
                // Unity's Resources.Load returns null when no asset is found. Here, a GameObject
                // or component request with no prefab file still builds an empty GameObject, and
                // any other type gets a new blank object named after the path.
                if (System.IO.File.Exists(file) || typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
                {
                    BuildingAsset = true;
                    try
                    {
                        var go = new GameObject(System.IO.Path.GetFileName(path)) { m_FromResources = true };
                        if (System.IO.File.Exists(file))
                            foreach (var line in System.IO.File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                                go.AddComponent(FindType(line) ?? throw new TypeLoadException($"{file}: no type {line}"));
                        asset = go;
                    }
                    finally { BuildingAsset = false; }
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = System.IO.Path.GetFileName(path);
                }
                s_Assets[key] = asset;
            }
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static Type FindType(string fullName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Advances only in Step, by FrameTime a frame, so it stays fixed within a frame, unlike
        /// Unity's, which reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Equals time, so it is not set back when a scene loads, unlike Unity's.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Engine.LoadAsset(path, typeof(T));
        /// <summary>
        /// Always asks for a GameObject, so it never returns a sprite or clip stored at the path.
        /// With no prefab file it gives an empty GameObject, where Unity's untyped Load returns the
        /// asset of whatever type it finds.
        /// </summary>
        public static Object Load(string path) => Engine.LoadAsset(path, typeof(GameObject));
        public static Object Load(string path, Type type) => Engine.LoadAsset(path, type);
        /// <summary>
        /// Does nothing and returns nothing: loaded assets stay cached until Reset, where Unity
        /// frees the unused ones and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        /// <summary>
        /// The name is the build index as text, not the scene's name as in Unity.
        /// </summary>
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene, name = Engine.ActiveScene.ToString() };
    }
}
