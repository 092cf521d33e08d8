// Stand-in for the Unity engine (not Unity's code): the object model - Object, GameObject,
// Component, Behaviour and MonoBehaviour - with the engine's lifecycle, messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>Takes effect at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            EngineHost.pendingDestroy.Add((obj, Time.time + t));
        }

        public static Object Instantiate(Object original) => EngineHost.Clone(original, null, false, default, default, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, null, true, position, rotation, false);
        public static Object Instantiate(Object original, Transform parent) => EngineHost.Clone(original, parent, false, default, default, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => EngineHost.Clone(original, parent, false, default, default, worldPositionStays);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) =>
            EngineHost.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => type.IsInstanceOfType(g) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).Cast<Object>())
                .ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        string tagField = "Untagged";
        /// <summary>
        /// This is a plain field, so any int is kept, whereas Unity's layer property rejects values
        /// outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            bool rect = components.Contains(typeof(RectTransform));
            transformField = rect ? new RectTransform() : new Transform();
            transformField.Attach(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws a UnityException when the tag
        /// is not defined in the project.
        /// </summary>
        public string tag { get => tagField; set => tagField = value; }
        public bool activeSelf => activeSelfField;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool activeInHierarchy => activeSelfField && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tagField == t;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool parentActive = transformField.parent == null || transformField.parent.gameObject.activeInHierarchy;
            if (!parentActive) { activeSelfField = value; return; }
            if (value) { activeSelfField = true; EngineHost.Activate(this); }
            else { EngineHost.Deactivate(this); activeSelfField = false; }
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transformField is RectTransform))
            {
                RectTransform rt = new RectTransform();
                rt.CopyFrom(transformField);
                transformField = rt;
                rt.Attach(this);
                return rt;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            EngineHost.SerializedDefaults(c, 0);
            c.OnAdded();
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            if (activeInHierarchy && !EngineHost.suspended.Contains(this)) EngineHost.AwakeAndEnable(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal IEnumerable<Component> AllComponents()
        {
            yield return transformField;
            foreach (Component c in components) if (!c.destroyed) yield return c;
        }

        public Component GetComponent(Type type) => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : AllComponents().FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// Unlike GetComponent, these calls have no destroyed check and still return the Transform
        /// of a destroyed GameObject. Unity throws MissingReferenceException when a destroyed
        /// object is accessed.
        /// </summary>
        public T[] GetComponents<T>() => AllComponents().OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => AllComponents().Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => (Component)GetComponentsInChildren(type, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        internal IEnumerable<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (Component c in AllComponents()) if (type.IsInstanceOfType(c)) yield return c;
            foreach (Transform child in transformField.children.ToArray())
                foreach (Component c in child.gameObject.GetComponentsInChildren(type, includeInactive)) yield return c;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = transformField; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => Messages.Send(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver, 0);
        public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 0);
        public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, Messages.NoArg, options, 0);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, options, 0);
        public void SendMessageUpwards(string methodName) => Messages.Send(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver, 1);
        public void SendMessageUpwards(string methodName, object value) => Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 1);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, Messages.NoArg, options, 1);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, options, 1);
        public void BroadcastMessage(string methodName) => Messages.Send(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver, 2);
        public void BroadcastMessage(string methodName, object value) => Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 2);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, Messages.NoArg, options, 2);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, options, 2);

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in EngineHost.objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag finds nothing and gives null here, whereas Unity throws a
        /// UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.FirstOrDefault(g => g.tagField == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transformField;
        public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        internal virtual void OnAdded() { }

        public bool CompareTag(string t) => gameObjectField.CompareTag(t);
        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObjectField.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
        public Component GetComponentInChildren(Type type) => gameObjectField.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => gameObjectField.GetComponentsInParent<T>();

        public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectField.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName) => gameObjectField.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => gameObjectField.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObjectField.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => gameObjectField.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObjectField.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object value) => gameObjectField.BroadcastMessage(methodName, value);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (destroyed || !awoken || !gameObject.activeInHierarchy) return;
                if (this is MonoBehaviour mb) EngineHost.CallGuarded(mb, value ? "OnEnable" : "OnDisable");
                OnEnabledChanged();
            }
        }
        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, Messages.NoArg);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Messages.Invoke(this, methodName, value);
            return result is IEnumerator e ? EngineHost.StartCoroutine(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) => EngineHost.coroutines.ForEach(c => { if (c.owner == this && c.methodName == methodName) c.Stop(); });
        public void StopCoroutine(IEnumerator routine) => EngineHost.coroutines.ForEach(c => { if (c.owner == this && c.root == routine) c.Stop(); });
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopAllCoroutines() => EngineHost.coroutines.ForEach(c => { if (c.owner == this) c.Stop(); });

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.InvokeEntry { owner = this, method = methodName, at = Time.time + time, rate = -1f });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.InvokeEntry { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => EngineHost.invokes.Any(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => EngineHost.invokes.Any(i => i.owner == this);
    }

    /// <summary>The SendMessage family, by reflection over each MonoBehaviour of the object.</summary>
    internal static class Messages
    {
        internal static readonly object NoArg = new object();
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
            return cache[(type, name)] = list.ToArray();
        }

        static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            if (value != NoArg)
            {
                MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1 &&
                    (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                if (one != null) return one;
            }
            return methods.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        /// <summary>Calls the method on one behaviour; an IEnumerator result runs as a coroutine.</summary>
        internal static object Invoke(MonoBehaviour target, string name, object value)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo m = Pick(methods, value);
            if (m == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the parameters do not fit.");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static bool Has(MonoBehaviour target, string name) => Methods(target.GetType(), name).Length > 0;

        /// <param name="mode">0 the object alone, 1 upwards, 2 the object and its children</param>
        internal static void Send(GameObject go, string name, object value, SendMessageOptions options, int mode)
        {
            if (!Object.Alive(go)) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (!go.activeInHierarchy) return;
            List<GameObject> targets = new List<GameObject>();
            if (mode == 1) for (Transform t = go.transform; t != null; t = t.parent) targets.Add(t.gameObject);
            else if (mode == 2) Collect(go, targets);
            else targets.Add(go);
            bool received = false;
            foreach (GameObject target in targets)
            {
                if (!target.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed || !Has(mb, name)) continue;
                    received = true;
                    object result = Invoke(mb, name, value);
                    if (result is IEnumerator e) mb.StartCoroutine(e);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            if (!go.activeInHierarchy) return;
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, into);
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Both arguments are dropped, so nothing can read them back, unlike Unity, whose
    /// TextAreaAttribute keeps them in public minLines and maxLines fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    /// <summary>
    /// Both arguments are dropped, so nothing can read them back, unlike Unity, whose
    /// RangeAttribute keeps them in public min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
