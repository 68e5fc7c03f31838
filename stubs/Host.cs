// Stand-in for what the Unity player does around the game's code: it lays out registered scenes, plays
// frames (Awake and OnEnable as objects come to life, Start, FixedUpdate every 0.02 s, Update, coroutines,
// scene loads at the frame's end), holds a touch or a key for a frame, presses buttons, calls methods by
// name as Inspector bindings and animation events do, and delivers physics contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances exactly this much real time, and this much times timeScale of game
        /// time. In Unity, frame time varies with the device.
        /// </summary>
        public const float FrameSeconds = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building;
        static string pendingScene;
        static double fixedTime;
        static double realTime;
        static int frame;

        /// <summary>Every line the game logged, and the effects it played, in order.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Sounds = new List<string>();
        public static string Scene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        public static void RegisterScene(string name, Action layout) => scenes[name] = layout;

        /// <summary>Marks an object as a template: it never runs and is only copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.prefab = true;
            prefabs.Add(go);
            return go;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action layout))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keep) Destroy(go);
            }
            prefabs.ForEach(Destroy);
            prefabs.Clear();
            building = true;
            try { layout(); } finally { building = false; }
            Scene = name;
            Log("Scene " + name + " loaded");
            foreach (GameObject go in roots.ToArray()) Activate(go);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Runs an action after some seconds of real time, as a device or a service answers.</summary>
        internal static void Later(float seconds, Action action) => timers.Add(new KeyValuePair<double, Action>(realTime + seconds, action));

        public static void Frame()
        {
            frame++;
            realTime += FrameSeconds;
            foreach (KeyValuePair<double, Action> timer in timers.ToArray())
            {
                if (timer.Key > realTime + 1e-6) continue;
                timers.Remove(timer);
                Guard(timer.Value);
            }
            RunStarts();
            float delta = FrameSeconds * Time.timeScale;
            Time.clock += delta;
            fixedTime += delta;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = delta;
            // Only FixedUpdate and Update are sent. LateUpdate and OnGUI, which Unity also calls
            // each frame, are never called here.
            Broadcast("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && Time.clock + 1e-6 >= r.until) Step(r);
            }
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0 && !QuitRequested; i--) Frame();
        }

        public static void Touch(TouchPhase phase)
        {
            Input.touch = new Touch { phase = phase };
            Frame();
            Input.touch = null;
        }

        public static void Key(KeyCode key)
        {
            Input.key = key;
            Frame();
            Input.key = KeyCode.None;
        }

        /// <summary>Presses the button on an object as a touch on it would; false when it can't be pressed.</summary>
        public static bool Click(GameObject go)
        {
            RunStarts();
            Button button = go.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable || !go.activeInHierarchy) return false;
            Guard(button.onClick.Invoke);
            return true;
        }

        /// <summary>
        /// Calls a method by name on the first component of the object that has it; a method that takes
        /// params object[] gets the arguments as that array.
        /// </summary>
        public static bool Call(GameObject go, string method, params object[] args)
        {
            RunStarts();
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo found = Method(m.GetType(), method, args.Length);
                object[] given = args;
                if (found == null && (found = Method(m.GetType(), method, 1)) != null)
                {
                    if (found.GetParameters()[0].ParameterType != typeof(object[])) continue;
                    given = new object[] { args };
                }
                if (found == null) continue;
                Guard(() => found.Invoke(m, given));
                return true;
            }
            return false;
        }

        /// <summary>Two objects touch: triggers when either collider is one, else a collision.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            RunStarts();
            Collider ca = a.GetComponent<Collider>();
            Collider cb = b.GetComponent<Collider>();
            // Contacts are delivered even when neither object has a Rigidbody or a Collider. Unity
            // sends these messages only when colliders touch and at least one side has a
            // Rigidbody. With no Collider on the other side, OnTriggerEnter here receives null.
            bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            // Send looks only for a method with exactly one parameter, so an OnCollisionEnter
            // declared without its Collision parameter is not called, though Unity allows leaving
            // that parameter out.
            Deliver(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)cb : new Collision(b));
            Deliver(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)ca : new Collision(a));
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            {
                if (go.activeInHierarchy && !m.destroyed) Send(m, message, arg);
            }
        }

        public static GameObject Find(string name, int index = 0)
        {
            foreach (GameObject go in Active())
            {
                if (go.name == name && index-- == 0) return go;
            }
            return null;
        }

        /// <summary>The active objects of the scene and of those kept across loads, parents before children.</summary>
        public static IEnumerable<GameObject> Active()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Tree(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject inner in Tree(child.gameObject)) yield return inner;
            }
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Active())
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Ends everything, kept objects too, and starts the clock and the stand-ins anew.</summary>
        public static void Reset()
        {
            pendingScene = null;
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keep) Destroy(go);
            }
            while (roots.Count > 0) Destroy(roots[0]);
            prefabs.ForEach(Destroy);
            prefabs.Clear();
            behaviours.Clear();
            routines.Clear();
            timers.Clear();
            Logs.Clear();
            Sounds.Clear();
            Scene = null;
            QuitRequested = false;
            frame = 0;
            realTime = fixedTime = Time.clock = 0;
            Time.timeScale = 1;
            Input.touch = null;
            Input.key = KeyCode.None;
            PlayerPrefs.Reload();
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
            Advertisement.TestResult = ShowResult.Finished;
            Billing.Paid = false;
        }

        internal static void Log(string line)
        {
            Logs.Add(line);
            Console.WriteLine(line);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour m)
            {
                behaviours.Add(m);
                Wake(m);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Wake(m);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void Wake(MonoBehaviour m)
        {
            if (building || m.destroyed || !m.gameObject.activeInHierarchy) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled && !m.onEnabled && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                m.onEnabled = true;
                Send(m, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Disable(m);
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void Disable(MonoBehaviour m)
        {
            if (!m.onEnabled) return;
            m.onEnabled = false;
            Send(m, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour m)
        {
            if (m.enabled && m.awoken) Wake(m); else Disable(m);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c)
            {
                Kill(c);
                return;
            }
            GameObject go = (GameObject)obj;
            Deactivate(go);
            DestroyTree(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Kill(c);
            go.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour m)
            {
                Disable(m);
                if (m.awoken) Send(m, "OnDestroy");
                behaviours.Remove(m);
            }
            c.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try { copy = Copy(source, map); } finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform)) Remap(c, map);
            }
            copy.transform.SetParent(parent);
            Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // Every field is copied, including private and unserialized ones, and fields
                // holding lists or non-object arrays stay shared with the source. Unity's
                // Instantiate copies only serialized fields, as new lists and arrays, and leaves
                // the other fields at their defaults.
                Component copy = c.Copy();
                copy.destroyed = false;
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        // Points the copy's references to objects inside the copied hierarchy at their copies.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // Only fields holding an Object or an Object[] are followed. A List of objects
                    // keeps pointing at the source's objects, whereas Unity also remaps references
                    // held in serialized lists.
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        Object[] copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (!ReferenceEquals(copy[i], null) && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            // Only WaitForSeconds sets a wait. Any other yielded value, including the Coroutine
            // returned by StartCoroutine, resumes on the next frame. Unity instead makes yield
            // return StartCoroutine(...) wait until the inner coroutine ends.
            r.until = r.body.Current is WaitForSeconds wait ? Time.clock + wait.seconds : 0;
            if (!routines.Contains(r)) routines.Add(r);
        }

        public static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour m in behaviours.ToArray())
                {
                    if (m.started || !m.awoken || !m.enabled || m.destroyed || !m.gameObject.activeInHierarchy) continue;
                    m.started = any = true;
                    Send(m, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Send(m, message);
            }
        }

        static void Send(MonoBehaviour m, string message, params object[] args)
        {
            MethodInfo method = Method(m.GetType(), message, args.Length);
            if (method != null) Guard(() => method.Invoke(m, args));
        }

        // Message methods are found by name, private ones too, in the class and its bases.
        static MethodInfo Method(Type type, string name, int count)
        {
            string key = type.FullName + ":" + name + ":" + count;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    mi => mi.Name == name && mi.GetParameters().Length == count);
            }
            return methods[key] = found;
        }

        // An exception in the game's code is logged and play goes on, as in Unity.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.ToString());
            }
        }
    }
}
