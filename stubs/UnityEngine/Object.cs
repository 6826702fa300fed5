// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, ScriptableObject.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>True while the object lives: a destroyed one tests false and equals null.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// ToString gives the bare name here, while Unity's gives the name followed by the object's
        /// type in parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.MarkForDestroy(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, position, rotation);

        /// <summary>Its root object, children and all, outlives every level load.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // A child object is walked up to its root and the whole root is kept, whereas Unity
            // keeps only root objects and, for a child, logs a warning and does nothing.
            Transform root = target is Component c ? c.transform : ((GameObject)target).transform;
            while (root.parentTransform != null) root = root.parentTransform;
            root.gameObject.keptOnLoad = true;
        }

        /// <summary>The first active one in the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Engine.FindAll<T>())
                return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.FindAll<T>()).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            // The new instance is named after its type, while Unity leaves a fresh
            // ScriptableObject's name empty.
            asset.name = typeof(T).Name;
            Serialization.FillEmpty(asset);
            return asset;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool selfActive = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool keptOnLoad;
        public int layer;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf => selfActive;

        public bool activeInHierarchy =>
            selfActive && !destroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            Engine.ChangeHierarchy(this, () => selfActive = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components that RequireComponent asks for first.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Serialization.FillEmpty(component);
            component.Attach(this);
            components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false);
            return found.ToArray();
        }

        /// <summary>Depth first, this object first whatever its active state; inactive children are passed over.</summary>
        void Collect<T>(List<T> found, bool firstOnly)
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                    if (firstOnly) return;
                }
            }
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                child.gameObject.Collect(found, firstOnly);
                if (firstOnly && found.Count > 0) return;
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        internal void Attach(GameObject gameObject) { owner = gameObject; }

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        /// <summary>The engine's own components hear of their object turning on here.</summary>
        internal virtual void OnEngineEnable() { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }
}
