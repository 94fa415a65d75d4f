// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject. A Behaviour
// gets Awake once its object is active in the hierarchy, and OnEnable/OnDisable as it becomes live or not.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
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

        /// <summary>
        /// Like the lookups below, this passes to the GameObject. In this stub, that adds a missing
        /// concrete component and returns it, where Unity would return null.
        /// </summary>
        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return owner.TryGetComponent(out component);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        internal virtual void ResetEngineState(GameObject newOwner)
        {
            owner = newOwner;
            destroyed = false;
        }

        // Called once before the component is marked destroyed.
        internal virtual void OnDestroying()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool enabledState;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (destroyed || !awoken)
                {
                    return;
                }
                if (value)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledState; }
        }

        internal override void ResetEngineState(GameObject newOwner)
        {
            base.ResetEngineState(newOwner);
            awoken = false;
            enabledState = false;
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                OnAwake();
            }
            if (isEnabled && !enabledState && !destroyed && gameObject.activeInHierarchy)
            {
                enabledState = true;
                OnEnabling();
            }
        }

        internal void Deactivate()
        {
            if (enabledState)
            {
                enabledState = false;
                OnDisabling();
            }
        }

        internal override void OnDestroying()
        {
            Deactivate();
        }

        internal virtual void OnAwake()
        {
        }

        internal virtual void OnEnabling()
        {
        }

        internal virtual void OnDisabling()
        {
        }
    }
}
