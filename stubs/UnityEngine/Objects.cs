// Stand-in for the Unity engine's objects: Object, GameObject, components, transforms, messages and coroutines.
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
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, false, Vector3.zero, Quaternion.identity); }

        static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Host.CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, false);
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Host.Place(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (obj)
                Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy)
                    continue;
                if (go is T)
                    found.Add((T)(Object)go);
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset, keep;
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform))
                    AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
                Host.behaviours.Add((MonoBehaviour)c);
        }
        internal bool InScene { get { return !isAsset && !destroyed; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            if (!value && was && InScene)
                Host.Broadcast(this, false);
            active = value;
            if (value && activeInHierarchy && InScene)
                Host.Broadcast(this, true);
        }
        public bool CompareTag(string t) { return tag == t; }
        public static GameObject FindWithTag(string t)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws for a tag
            // missing from the project's tag list.
            return Host.objects.FirstOrDefault(g => g.InScene && g.activeInHierarchy && g.tag == t);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
                    if (need != null && GetComponent(need) == null)
                        AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            Host.InitFields(c);
            Attach(c);
            if (c is MonoBehaviour && InScene && activeInHierarchy)
                ((MonoBehaviour)c).Wake();
            return c;
        }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found, true);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> found, bool self)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy && !self)
                return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform c in t.children)
                Collect(c, includeInactive, found, false);
        }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are ignored, so a message with no receiver does nothing, where Unity
            // logs an error under RequireReceiver, the default.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        /// What the engine moves on by itself each frame after Update (animators, agents, sounds).
        internal virtual void Advance(float deltaTime) { }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, null, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                var b = this as MonoBehaviour;
                if (b != null && b.awoken && gameObject.InScene && gameObject.activeInHierarchy)
                    b.SetEnabledState(value);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledState, started;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = m;
            return m;
        }
        /// Calls the method of that name, at any access, with the value when it takes one.
        internal bool Call(string name, object value = null)
        {
            MethodInfo m = Find(GetType(), name);
            if (m == null || destroyed)
                return false;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Host.Report(e.InnerException);
            }
            return true;
        }
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && !enabledState && !destroyed)
                SetEnabledState(true);
        }
        internal void SetEnabledState(bool on)
        {
            enabledState = on;
            Call(on ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// The matrix holds only rotation and position, since these transforms carry no scale,
        /// while Unity's also applies the object's scale.
        /// </summary>
        public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4(rotation, position); } }
        /// Setting the parent keeps the world pose.
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }
    }

    /// A UI transform on a canvas of scale 1 anchored at the screen origin: anchoredPosition is the position's x and y.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(position.x, position.y); }
            set { position = new Vector3(value.x, value.y, position.z); }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class YieldInstruction
    {
        internal virtual bool Ready(Coroutine c) { return true; }
    }
    public class WaitForSeconds : YieldInstruction
    {
        float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
        internal override bool Ready(Coroutine c) { return Time.time >= c.since + seconds; }
    }
    public class WaitUntil : YieldInstruction
    {
        Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        internal override bool Ready(Coroutine c) { return predicate(); }
    }
    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal float since;
        internal int frame;
        internal override bool Ready(Coroutine c) { return done; }
        internal void Step()
        {
            frame = Time.frameCount;
            since = Time.time;
            try
            {
                done = done || !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Host.Report(e);
            }
        }
        internal bool Waiting
        {
            get
            {
                var y = routine.Current as YieldInstruction;
                return frame == Time.frameCount || (y != null && !y.Ready(this));
            }
        }
    }
    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float due, repeat;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
