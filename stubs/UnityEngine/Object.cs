// Stand-in for the Unity engine: objects, the GameObject/Transform hierarchy and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj) { Engine.destroy(obj); }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y) {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object obj) { return obj != null; }
        /// <summary>
        /// Reference equality only: Unity's Equals treats a destroyed object as equal to null just
        /// as == does, but here a destroyed object Equals nothing but itself.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool persistent;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] components) {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in components) {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
            if (value) Engine.awakeActive();
        }

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.register(behaviour);
            return component;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        /// <summary>
        /// Searches inactive objects too, where Unity's GetComponentInParent by default skips
        /// components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Finds active objects only, as the engine does.
        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
        /// <summary>
        /// An unknown tag gives an empty array here, where Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        float localAngle;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        // Reaches inactive children too.
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name && !c.gameObject.destroyed); }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 world = position;
            float worldAngle = angle;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) {
                position = world;
                eulerAngles = new Vector3(0, 0, worldAngle);
            }
        }

        float angle { get { return localAngle + (parentTransform == null ? 0 : parentTransform.angle); } }
        static float normalize(float degrees) {
            degrees %= 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 position {
            get {
                if (parentTransform == null) return local;
                return parentTransform.position + Quaternion.Euler(0, 0, parentTransform.angle) * local;
            }
            set {
                local = parentTransform == null ? value
                    : Quaternion.Euler(0, 0, -parentTransform.angle) * (value - parentTransform.position);
            }
        }
        /// <summary>
        /// Only z is kept: any x and y given here are dropped and read back as 0, where Unity keeps
        /// all three axes.
        /// </summary>
        public Vector3 localEulerAngles { get { return new Vector3(0, 0, normalize(localAngle)); } set { localAngle = normalize(value.z); } }
        public Vector3 eulerAngles {
            get { return new Vector3(0, 0, normalize(angle)); }
            set { localAngle = normalize(value.z - (parentTransform == null ? 0 : parentTransform.angle)); }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
