// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject) and Behaviour
// (a component that can be enabled; OnEnable/OnDisable follow enabled).

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        // Awake has run (or, for engine components, the object has been active once).
        internal bool awoken;

        public Component()
        {
            owner = GameObject.constructing;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        // OnEnable was delivered and OnDisable is owed.
        internal bool enableDelivered;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField != value)
                {
                    enabledField = value;
                    PlayerLoop.EnabledChanged(this);
                }
            }
        }

        internal void SetEnabledRaw(bool value)
        {
            enabledField = value;
        }

        // Engine-side reactions of built-in behaviours (the Animator plays its enable clip).
        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }
    }
}
