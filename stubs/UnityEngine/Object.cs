// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and the attributes the game's scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes effect at the end of the frame; null and a second call are ignored.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!IsNull(o))
            {
                Host.destroyQueue.Add(o);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Active components of type T, or active GameObjects when T is GameObject.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    result.Add(t);
                }
                foreach (Component c in go.components)
                {
                    if (c is T tc && (!(c is Behaviour b) || b.enabled))
                    {
                        result.Add(tc);
                    }
                }
            }
            return result.ToArray();
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component c ? c.gameObject : o as GameObject;
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            go.keepOnLoad = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T t = new T();
            // The instance is named after its type here, while Unity gives a created instance an
            // empty name.
            t.name = typeof(T).Name;
            return t;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized]
        internal List<Component> components = new List<Component>();
        [NonSerialized]
        internal bool keepOnLoad;
        bool active = true;

        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type t in types)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Host.RefreshTree(this);
            }
        }

        public bool CompareTag(string t)
        {
            // Any string is compared as it is here, so an undefined tag just gives false. Unity
            // reports an error for a tag that is not defined in the project.
            return tag == t;
        }

        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Host.Refresh(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Depth first through this object and its children.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            // Inactive children and disabled components are collected too. Unity's
            // GetComponentsInChildren skips objects that are not active unless it is asked to
            // include them.
            Collect(transform, result);
            return result.ToArray();
        }

        static void Collect<T>(Transform t, List<T> result)
        {
            result.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, result);
            }
        }

        public T GetComponentInChildren<T>()
        {
            // Because this takes the first match from GetComponentsInChildren, it can return a
            // component on an inactive child. Unity's GetComponentInChildren only looks at active
            // objects by default.
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// This object first, then its parents, active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject owner;
        [NonSerialized]
        internal bool awoken;
        [NonSerialized]
        internal bool live;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string t) { return owner.CompareTag(t); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        internal virtual bool IsEnabled { get { return true; } }

        /// <summary>
        /// Called when the component starts or stops being active and enabled.
        /// </summary>
        internal virtual void Live(bool on) { }

        /// <summary>
        /// Called once a frame, in the update phase, while the component is live.
        /// </summary>
        internal virtual void Tick() { }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Host.Refresh(this);
            }
        }

        internal override bool IsEnabled { get { return isEnabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool started;

        /// <summary>
        /// Nothing is returned here, while Unity's StartCoroutine returns a Coroutine that can be
        /// yielded on or passed to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Stops only the coroutines that were started by this name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Pending { owner = this, name = methodName, at = Host.scaledTime + time });
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
