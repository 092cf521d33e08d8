// HOST PART of the Unity stand-in - not Unity API. It plays the engine for the example and the
// tests: it keeps the world, steps frames (FixedUpdate, Update, coroutines, LateUpdate, OnGUI,
// end-of-frame destroys and level loads), holds the build list and the device input, and keeps
// what Debug printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly HashSet<GameObject> suspended = new HashSet<GameObject>();
        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
        internal static int pendingLevel = -1;
        internal static AsyncOperation pendingAsync;
        static float fixedAccumulator;

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>Everything Debug printed, as "Log: ...", "Warning: ..." or "Error: ...".</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Seconds of unscaled time one frame lasts.</summary>
        public static float FrameTime = 0.02f;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        public static IEnumerable<string> Errors => Logs.Where(l => l.StartsWith("Error"));

        /// <summary>Drops every object, the prefs (memory and file), the build list, time, input and logs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; go.transform.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); suspended.Clear(); prefabs.Clear();
            scenes.Clear(); pendingLevel = -1; pendingAsync = null; fixedAccumulator = 0f;
            Logs.Clear(); QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); PlayerPrefs.Save();
            Application.loadedLevel = -1; Application.loadedLevelName = string.Empty; Application.ResetPaths();
            Screen.Reset(); QualitySettings.Reset(); Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
            GUI.Reset(); UnityEngine.EventSystems.EventSystem.current = null; UnityEngine.Analytics.Analytics.events.Clear();
            Physics.colliders.Clear(); Physics.bodies.Clear(); Physics.ignored.Clear(); ParticleSystem.all.Clear();
        }

        /// <summary>A new object standing for a prefab asset: it stays inactive in the scene, and
        /// its clones come out active, as Instantiate makes them from an asset.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.activeSelfField = false;
            prefabs.Add(prefab);
            return prefab;
        }

        /// <summary>Adds a scene to the build list; the builder makes its objects when it loads.</summary>
        public static void RegisterScene(int index, string name, Action build = null) => scenes[index] = (name, build);
        internal static int SceneIndex(string name) => scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();
        internal static bool HasScene(int index) => scenes.ContainsKey(index);

        /// <summary>The host ends: prefs are written as the engine writes them on quit.</summary>
        public static void End() => PlayerPrefs.Save();

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame.</summary>
        public static void Step()
        {
            Input.BeginFrame();
            Time.Advance(FrameTime);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Object.Alive(b) && b.awoken && !b.started && b.enabledField && b.gameObject.activeInHierarchy) { b.started = true; CallGuarded(b, "Start"); }
            if (Time.timeScale > 0f)
            {
                fixedAccumulator += Time.deltaTime;
                // The catch-up loop has no upper bound here, whereas Unity caps the frame time fed
                // to fixed steps at Time.maximumDeltaTime.
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Phase("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    RunCoroutines(Coroutine.Kind.Fixed);
                    Time.inFixedStep = false;
                }
            }
            Phase("Update");
            ParticleSystem.Age(Time.deltaTime);
            RunInvokes();
            RunCoroutines(Coroutine.Kind.NextFrame);
            Phase("LateUpdate");
            GUI.BeginFrame();
            Phase("OnGUI");
            GUI.EndFrame();
            RunCoroutines(Coroutine.Kind.EndOfFrame);
            foreach (var d in pendingDestroy.ToArray())
                if (d.at <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadNow(level); }
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                AsyncOperation op = pendingAsync; pendingAsync = null;
                LoadNow(op.level); op.isDone = true; op.progress = 1f;
            }
            Input.EndFrame();
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Object.Alive(b) && b.started && b.enabledField && b.gameObject.activeInHierarchy) CallGuarded(b, message);
        }

        /// <summary>Calls an engine message; an exception is logged as the engine logs it, and the frame goes on.</summary>
        internal static void CallGuarded(MonoBehaviour b, string message)
        {
            if (!Messages.Has(b, message)) return;
            try
            {
                object r = Messages.Invoke(b, message, Messages.NoArg);
                if (r is IEnumerator e) StartCoroutine(b, e, null);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.time < e.at) continue;
                if (e.rate < 0f) invokes.Remove(e); else e.at += Math.Max(e.rate, 1e-4f);
                if (!Object.Alive(e.owner)) { invokes.Remove(e); continue; }
                if (!e.owner.gameObject.activeInHierarchy) continue;
                if (!Messages.Has(e.owner, e.method)) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                CallGuarded(e.owner, e.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        static void RunCoroutines(Coroutine.Kind phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished) continue;
                if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(phase)) c.Advance();
            }
            coroutines.RemoveAll(c => c.finished);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb0) CallGuarded(mb0, "Awake");
            }
            if (b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                if (b is MonoBehaviour mb) CallGuarded(mb, "OnEnable");
                b.OnEnabledChanged();
            }
        }

        static IEnumerable<GameObject> ActiveTree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                if (child.gameObject.activeSelfField)
                    foreach (GameObject g in ActiveTree(child.gameObject)) yield return g;
        }

        /// <summary>The object has just become active in the hierarchy.</summary>
        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in ActiveTree(root).ToArray())
            {
                if (suspended.Contains(g)) continue;
                foreach (Component c in g.components.ToArray()) AwakeAndEnable(c);
            }
        }

        /// <summary>The object, active until now, leaves the hierarchy's active part.</summary>
        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in ActiveTree(root).ToArray())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (b.awoken && b.enabledField)
                    {
                        if (b is MonoBehaviour mb) CallGuarded(mb, "OnDisable");
                        b.OnEnabledChanged();
                    }
                    foreach (Coroutine c in coroutines) if (c.owner == b) c.Stop();
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in Tree(go).ToArray()) Remove(g);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken && b.enabledField && c.gameObject.activeInHierarchy)
                {
                    if (b is MonoBehaviour mb) CallGuarded(mb, "OnDisable");
                    b.enabledField = false; b.OnEnabledChanged();
                }
                if (c is MonoBehaviour m && m.awoken) CallGuarded(m, "OnDestroy");
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static void Remove(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) CallGuarded(mb, "OnDestroy");
            foreach (Component c in g.components.ToArray()) Forget(c);
            g.transform.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                foreach (Coroutine co in coroutines) if (co.owner == mb) co.Stop();
                invokes.RemoveAll(i => i.owner == mb);
            }
            if (c is Collider col) Physics.colliders.Remove(col);
            if (c is Rigidbody rb) Physics.bodies.Remove(rb);
        }

        internal static void LoadLevel(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            pendingLevel = index;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            pendingDestroy.RemoveAll(d => !Object.Alive(d.obj));
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            Time.timeSinceLevelLoad = 0f;
            scenes[index].build?.Invoke();
        }

        // ---- Serialized fields and Instantiate -------------------------------------------------

        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static bool IsStandIn(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) &&
            t != typeof(string) && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>Leaves a script's fields as the engine's loader does: arrays, lists and strings
        /// empty rather than null, and serializable classes (also as array elements) instantiated.</summary>
        internal static void SerializedDefaults(object target, int depth)
        {
            // Nesting stops past depth 6 here, while Unity's serializer nests serializable classes
            // down to a depth of 10.
            if (depth > 6 || (depth == 0 && IsStandIn(target.GetType()))) return;
            foreach (FieldInfo f in Fields(target.GetType(), typeof(MonoBehaviour)).Where(IsSerialized))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) is Array items && IsSerializableClass(t.GetElementType()))
                    for (int i = 0; i < items.Length; i++)
                        if (items.GetValue(i) == null)
                        {
                            object e = Activator.CreateInstance(t.GetElementType(), true);
                            items.SetValue(e, i);
                            SerializedDefaults(e, depth + 1);
                        }
                if (f.GetValue(target) != null) continue;
                if (t == typeof(string)) f.SetValue(target, string.Empty);
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object v = Activator.CreateInstance(t, true);
                    f.SetValue(target, v);
                    SerializedDefaults(v, depth + 1);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldStays)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (prefabs.Contains(source)) copy.activeSelfField = true;
            if (parent != null) copy.transform.SetParent(parent, worldStays);
            if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            else if (parent == null) { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            foreach (GameObject g in map.Keys.OfType<GameObject>().Select(k => (GameObject)map[k])) suspended.Remove(g);
            if (copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            suspended.Add(copy);
            map[source] = copy;
            copy.tag = source.tag; copy.layer = source.layer; copy.activeSelfField = source.activeSelfField;
            if (source.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !c.destroyed).ToArray())
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObjectField = copy;
                copy.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabledField = b.enabledField;
                n.OnAdded();
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool standIn = IsStandIn(from.GetType());
            foreach (FieldInfo f in Fields(from.GetType(), typeof(Behaviour)))
            {
                if (standIn ? f.IsNotSerialized || f.IsInitOnly : !IsSerialized(f)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v, r = (IList)Activator.CreateInstance(t);
                foreach (object e in l) r.Add(CopyValue(e, map, depth));
                return r;
            }
            if (depth < 7 && IsSerializableClass(t))
            {
                object r = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Fields(t, null).Where(f => !f.IsNotSerialized && !f.IsInitOnly)) f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (FieldInfo f in Fields(original.GetType(), typeof(Object))) if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // ---- Scene wiring ----------------------------------------------------------------------

        /// <summary>Fills the component's unset GameObject, Transform, Component and asset
        /// references with blank placeholder objects, as a loaded scene would have them set; a
        /// placeholder collider is disabled, so it stands in no one's way.</summary>
        public static T Fill<T>(T component) where T : Component
        {
            foreach (FieldInfo f in Fields(component.GetType(), typeof(MonoBehaviour)).Where(IsSerialized))
            {
                if (Object.Alive(f.GetValue(component) as Object)) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(GameObject)) v = new GameObject(f.Name);
                else if (t == typeof(Transform)) v = new GameObject(f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && IsStandIn(t)) v = new GameObject(f.Name).AddComponent(t);
                else if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    Object asset = (Object)Activator.CreateInstance(t, true);
                    asset.name = f.Name;
                    v = asset;
                }
                if (v is Collider placeholder) placeholder.enabled = false;
                if (v != null) f.SetValue(component, v);
            }
            return component;
        }
    }
}
