// Stand-in for the Unity engine's object model: UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and coroutines. Objects come to life, run and die as Unity's do; Host plays them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// The object is destroyed at once, with OnDisable and OnDestroy sent during this call.
        /// Unity defers destruction to the end of the current frame, so there the object still
        /// answers as alive until then.
        /// </summary>
        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            // A child given here keeps its whole root hierarchy. Unity keeps only root objects and
            // warns when given one that has a parent.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Instantiate(original, parent);

        public static T FindObjectOfType<T>() where T : Object => Host.FindObjectOfType<T>();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool prefab;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                if (value) Host.Activate(this); else Host.Deactivate(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T AddComponent<T>() where T : Component
        {
            T c = (T)System.Activator.CreateInstance(typeof(T));
            Host.Attach(this, c);
            return c;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (T found in InChildren<T>(includeInactive)) return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => new List<T>(InChildren<T>(includeInactive)).ToArray();

        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (T found in GetComponents<T>()) yield return found;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (T found in child.gameObject.InChildren<T>(includeInactive)) yield return found;
            }
        }

        public static GameObject Find(string name) => Host.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        // How Instantiate copies this component; the copy's references are pointed at the copies afterwards.
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Parents only add their offsets here; their rotation and scale are ignored, unlike in
            // Unity. For example, a child at local (1,0,0) under a parent at (5,0,0) scaled by 2
            // sits at (6,0,0) here but at (7,0,0) in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. Unity's
        /// SetParent(Transform) does the reverse: it keeps the world position and changes the local
        /// one.
        /// </summary>
        public void SetParent(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this); else Host.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this); else if (!gameObject.prefab) Host.roots.Add(gameObject);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.Find(c => c.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m) Host.EnabledChanged(m);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = copy.onEnabled = false;
            return copy;
        }
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
