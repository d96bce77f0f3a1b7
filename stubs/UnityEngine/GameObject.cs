// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: components found by
// type (interfaces too), activation with its messages, coroutines and Invoke. The frame loop that
// calls them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool persistent;
        internal bool isAsset;
        public int layer;
        /// <summary>
        /// Any string can be stored here and compared by CompareTag. Unity instead raises an error
        /// when a tag that is not defined in the tag manager is assigned or compared.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AttachComponent(new Transform());
            Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfField && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            if (!wasActive && activeInHierarchy) Engine.Activate(this);
            else if (wasActive && !activeInHierarchy) Engine.Deactivate(this);
        }

        internal void AttachComponent(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform is not null)
                {
                    // A RectTransform replaces the plain Transform, keeping its place and children.
                    t.CopyFrom(transform);
                    components.Remove(transform);
                    transform.destroyed = true;
                }
                transform = t;
                components.Insert(0, t);
            }
            else components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (c is MonoBehaviour mb) Engine.Added(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset) return default;
            T own = GetComponent<T>();
            if (own is not null) return own;
            foreach (Transform child in transform.Children)
            {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found is not null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found is not null) return found;
            }
            return default;
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy) Engine.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledField && gameObject is not null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine is not null) routine.Stop(); }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }
}
