// Stand-in for the Unity engine's player loop: the scene's objects, the script messages and their
// order, frames, coroutines, Invoke, destroys, cloning and scene loads. The host program (player/)
// registers the scenes, drives the frames and hands in the phone's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each frame advances this fixed sixtieth of a second, not the wall-clock time Unity
        /// measures between frames.
        /// </summary>
        public const float frameTime = 1f / 60f;

        internal class Pending
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator routine;
            public float at;
            public bool unscaled;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Pending> routines = new List<Pending>();
        internal static List<Pending> invokes = new List<Pending>();
        static List<Component> liveComponents = new List<Component>();
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static float scaledTime;
        internal static float unscaledTime;
        internal static int frameCount;
        internal static int activeScene = -1;
        static bool building;
        static float fixedTime;

        /// <summary>
        /// Adds a scene to the build, at the next index; build makes its objects.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : "";
        }

        /// <summary>
        /// Destroys every object, and sets time, input, storage and the scene list back as at launch.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            liveComponents.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            SceneManager.pending.Clear();
            activeScene = -1;
            scaledTime = unscaledTime = fixedTime = 0;
            frameCount = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.Release();
            Input.Update();
            Random.Reset();
            PlayerPrefs.Reload();
            Purchasing.Store.Reset();
        }

        /// <summary>
        /// Replaces the current scene by the one at index, waking its objects once all are built.
        /// </summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.keepOnLoad && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            activeScene = index;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    Refresh(c);
                }
            }
        }

        /// <summary>
        /// One frame: Start where due, the fixed steps with physics, the host's input events,
        /// Update, coroutines, Invokes, then the frame's destroys and scene loads.
        /// </summary>
        public static void Frame(Action events = null)
        {
            frameCount++;
            foreach (Component c in liveComponents.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.started && mb.live)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }

            float delta = frameTime * Time.timeScale;
            fixedTime += delta;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToStarted("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime, liveComponents);
            }

            Time.deltaTime = delta;
            scaledTime += delta;
            unscaledTime += frameTime;
            if (events != null)
            {
                events();
            }
            SendToStarted("Update");
            foreach (Component c in liveComponents.ToArray())
            {
                if (c.live)
                {
                    c.Tick();
                }
            }

            foreach (Pending r in routines.ToArray())
            {
                if (routines.Contains(r) && r.frame < frameCount && (r.unscaled ? unscaledTime : scaledTime) >= r.at)
                {
                    Step(r);
                }
            }

            foreach (Pending i in invokes.ToArray())
            {
                if (scaledTime >= i.at && invokes.Remove(i))
                {
                    Send(i.owner, i.name);
                }
            }

            foreach (Object o in destroyQueue.ToArray())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
            SceneManager.ActivatePending();
            Input.Update();
        }

        static void SendToStarted(string message)
        {
            foreach (Component c in liveComponents.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started && mb.live)
                {
                    Send(mb, message);
                }
            }
        }

        /// <summary>
        /// Sends a message to every awake script, as the engine does for the application's events.
        /// </summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.awoken && c is MonoBehaviour mb)
                    {
                        Send(mb, message, args);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, whatever its access, on the class or a base class.
        /// </summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            string key = type.FullName + "." + message + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == message && candidate.GetParameters().Length == args.Length)
                        {
                            m = candidate;
                        }
                    }
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("exception: " + e.InnerException);
            }
        }

        internal static void Refresh(Component c)
        {
            if (building || c.owner == null)
            {
                return;
            }
            bool active = c.owner.activeInHierarchy && !c.destroyed;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                {
                    Send(c, "Awake");
                }
                active = c.owner.activeInHierarchy && !c.destroyed;
            }
            bool live = active && c.IsEnabled && c.awoken;
            if (live != c.live)
            {
                c.live = live;
                if (live)
                {
                    liveComponents.Add(c);
                }
                else
                {
                    liveComponents.Remove(c);
                }
                c.Live(live);
                if (c is MonoBehaviour)
                {
                    Send(c, live ? "OnEnable" : "OnDisable");
                }
            }
            if (!active)
            {
                routines.RemoveAll(r => r.owner == c);
                invokes.RemoveAll(r => r.owner == c);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyNow(c);
                }
                go.destroyed = true;
                go.transform.Attach(null);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                // The component gets OnDisable through Refresh but never an OnDestroy message,
                // whereas Unity calls OnDestroy on each destroyed script that had been active.
                c.destroyed = true;
                Refresh(c);
                c.owner.components.Remove(c);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Pending r = new Pending { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
        }

        /// <summary>
        /// Runs the coroutine to its next yield and reads what it waits for.
        /// </summary>
        static void Step(Pending r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("exception: " + e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            // Any yielded value other than these two waits, including null, an IEnumerator or any
            // other object, only resumes the routine next frame. Unity would instead run a yielded
            // IEnumerator as a nested coroutine and wait for it to end, and would hold
            // WaitForEndOfFrame and WaitForFixedUpdate until their own phases.
            object wait = r.routine.Current;
            r.frame = frameCount;
            r.unscaled = wait is WaitForSecondsRealtime;
            r.at = wait is WaitForSeconds s ? scaledTime + s.seconds
                : wait is WaitForSecondsRealtime u ? unscaledTime + u.seconds : 0;
        }

        /// <summary>
        /// Copies the original's whole GameObject tree; references into that tree point at the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject root = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(root, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.Attach(null);
            copy.transform.localPosition = root.transform.position;
            copy.transform.localRotation = root.transform.rotation;
            copy.transform.localScale = root.transform.lossyScale;
            building = wasBuilding;
            RefreshTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Any public or SerializeField field is copied whatever its type, while
                    // Unity's Instantiate carries over only fields of types it can serialize. A
                    // public Dictionary, for example, reaches the clone here as the same instance.
                    bool serialized = f.IsPublic || engineType || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                    {
                        f.SetValue(target, Remap(f.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Arrays of non-Object elements, lists of non-Object types and all other reference
            // values come back as the same instance, so the clone shares them with the original.
            // Unity's Instantiate gives the clone its own copies of serialized arrays, lists and
            // serializable classes.
            return value;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}
