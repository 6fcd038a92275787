// Stand-in for Unity's GameObject: a named object in the one scene, with a RectTransform, components,
// an active flag and the look-ups the scripts use (see shared DESIGN.md, "The stand-in's scene").
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool keepOnLoad;
        private bool _activeSelf = true;
        private readonly RectTransform _transform;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            _transform = new RectTransform();
            Attach(_transform, false);
            if (inScene) Engine.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } internal set { _activeSelf = value; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            if (value) Activate();
        }

        /// <summary>Gives every component of an active scene object in this hierarchy its Awake and OnEnable.</summary>
        internal void Activate()
        {
            if (!inScene || !activeInHierarchy) return;
            foreach (Component c in components.ToArray()) c.Wake();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Activate();
        }

        internal void MoveInScene(bool value)
        {
            inScene = value;
            if (value) Engine.Register(this);
            foreach (Transform child in transform.children) child.gameObject.MoveInScene(value);
        }

        internal void Attach(Component c, bool wake)
        {
            c.gameObject = this;
            components.Add(c);
            if (wake) c.Wake();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c, inScene && activeInHierarchy);
            return c;
        }

        /// <summary>The component of that type; a blank object is taken to carry it, so one is added when missing.</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            if (destroyed || type.IsAbstract || type.IsInterface) return null;
            return AddComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (T t in GetComponentsInChildren<T>(false)) return t;
            return GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !_activeSelf) return;
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        /// <summary>The active scene object of that name; a missing scene object is made on demand (DESIGN.md rule 1).</summary>
        public static GameObject Find(string name)
        {
            if (name.EndsWith("(Clone)")) return null;
            bool exists = false;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name != name) continue;
                if (go.activeInHierarchy) return go;
                exists = true;
            }
            if (exists || Engine.WasDestroyed(name)) return null;
            return Engine.MakeOnDemand(name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
