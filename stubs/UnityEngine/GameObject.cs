// Stand-in for Unity's GameObject: components, activation (with the Awake/OnEnable/OnDisable messages), layer and scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal Scene sceneRef;
        bool m_Active = true;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            isAsset = Resources.building > 0;
            if (!isAsset)
            {
                sceneRef = SceneManager.ForNewObject;
                EngineLoop.objects.Add(this);
            }
            // Of the given types, only RectTransform is used, to choose the transform; Unity's
            // constructor also adds every other listed component.
            transform = (Transform)AddRaw(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// The layer is stored as given; Unity rejects values outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => transform.root.gameObject.sceneRef;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // In a scene, active and not destroyed: what receives messages.
        internal bool Live => !isAsset && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_Active != value)
            {
                bool was = Live;
                m_Active = value;
                EngineLoop.Changed(this, was);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c = AddRaw(type);
            EngineLoop.Added(c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            FillDefaults(c);
            components.Add(c);
            if (!isAsset)
            {
                EngineLoop.components.Add(c);
            }
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                found.AddRange(go.components.OfType<T>());
                foreach (Transform child in go.transform.children)
                {
                    Collect(child.gameObject, includeInactive, found);
                }
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if ((includeInactive || t.gameObject.activeInHierarchy) && t.gameObject.GetComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }
            return default;
        }

        internal override void Kill()
        {
            if (destroyed)
            {
                return;
            }
            // As in Unity, every component gets OnDisable while its siblings are still there.
            foreach (Component c in components.ToArray())
            {
                EngineLoop.Disable(c);
            }
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform))
                {
                    c.Kill();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Kill();
            }
            transform.parent?.children.Remove(transform);
            transform.Kill();
            base.Kill();
        }

        internal override void Doom()
        {
            base.Doom();
            foreach (Transform child in transform.children)
            {
                child.gameObject.Doom();
            }
        }
    }
}
