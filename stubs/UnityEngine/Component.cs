// Stand-in for Unity's Component and Behaviour: the GameObject's parts, their lookups and the enabled switch.

namespace UnityEngine
{
    public class Component : Object
    {
        // Lifecycle: Awake sent; OnEnable sent (and no OnDisable since); Start sent.
        internal bool awoken, enabledCalled, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal virtual bool IsOn => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);

        internal override void Kill()
        {
            if (destroyed)
            {
                return;
            }
            EngineLoop.Disable(this);
            if (awoken)
            {
                EngineLoop.Send(this, "OnDestroy");
            }
            gameObject.components.Remove(this);
            base.Kill();
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (value)
                    {
                        EngineLoop.Enable(this);
                    }
                    else
                    {
                        EngineLoop.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;

        internal override bool IsOn => m_Enabled;
    }
}
