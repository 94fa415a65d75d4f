// Stand-in for Unity's UnityEngine.GameObject: a named, tagged node with an active flag, a Transform and a
// list of components. Looking up a missing concrete component adds a blank one, as the scene would have held it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool activeState;
        private string objectTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool activeSelf)
        {
            this.name = name;
            active = activeSelf;
            activeState = activeSelf;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            PlayerLoop.AddRoot(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            set { objectTag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value)
            {
                return;
            }
            active = value;
            UpdateActiveState();
        }

        // Sends Awake/OnEnable/OnDisable to this object and its descendants whose activeInHierarchy changed.
        internal void UpdateActiveState()
        {
            bool now = activeInHierarchy;
            if (now == activeState || destroyed)
            {
                return;
            }
            activeState = now;
            foreach (Component c in components.ToArray())
            {
                if (activeState != now || destroyed)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    if (now)
                    {
                        b.Activate();
                    }
                    else
                    {
                        b.Deactivate();
                        (b as MonoBehaviour)?.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform child in transform.Children())
            {
                if (activeState != now || destroyed)
                {
                    return;
                }
                child.gameObject.UpdateActiveState();
            }
        }

        public IReadOnlyList<Component> GetComponents()
        {
            return components.ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    component = found;
                    return true;
                }
            }
            component = default;
            return false;
        }

        public T GetComponent<T>()
        {
            if (TryGetComponent(out T found))
            {
                return found;
            }
            // Unity returns null for a missing component. Here a concrete Component type is
            // created on this object, with its fields filled and Awake run if the object is
            // active. An interface, abstract or non-component T still gives default.
            if (IsAddable(typeof(T)))
            {
                return (T)(object)AddComponent(typeof(T));
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this, true);
            if (found != null)
            {
                return found;
            }
            // When nothing is found, the blank component is added to this object itself, not to a
            // child. GetComponentInParent below does the same.
            return IsAddable(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default;
        }

        private static T FindInChildren<T>(GameObject go, bool isRoot)
        {
            if (!isRoot && !go.activeSelf)
            {
                return default;
            }
            if (go.TryGetComponent(out T found))
            {
                return found;
            }
            foreach (Transform child in go.transform.Children())
            {
                found = FindInChildren<T>(child.gameObject, false);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            CollectInChildren(this, true, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool isRoot, List<T> list)
        {
            if (!isRoot && !go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.Children())
            {
                CollectInChildren(child.gameObject, false, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.TryGetComponent(out T found))
                {
                    return found;
                }
            }
            return IsAddable(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (!IsAddable(type))
            {
                throw new ArgumentException("Cannot add component of type " + type + ".");
            }
            if (type == typeof(Transform))
            {
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.ResetEngineState(this);
            components.Add(c);
            // Unity leaves such reference fields null after AddComponent. This stub fills them
            // before the Activate below, so Awake already sees them.
            SerializedFields.Fill(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.Activate();
            }
            return c;
        }

        // Adds an already made component (a copy made by Instantiate) without filling its fields.
        internal void AttachComponent(Component c)
        {
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.Activate();
            }
        }

        internal static bool IsAddable(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !type.ContainsGenericParameters;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            c.OnDestroying();
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b)
                {
                    b.Deactivate();
                }
            }
            foreach (Component c in components.ToArray())
            {
                c.OnDestroying();
            }
            foreach (Transform child in transform.Children())
            {
                child.gameObject.DestroyTree();
            }
            transform.Detach();
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
            activeState = false;
        }

        // Drops the object without sending any message (PlayerLoop.Reset).
        internal void Forget()
        {
            foreach (Transform child in transform.Children())
            {
                child.gameObject.Forget();
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
        }

        /// <summary>
        /// Any tag string is accepted here, and one that no object carries gives null (or an empty
        /// array below). Unity instead throws for a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.AllObjects(true))
            {
                if (go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.AllObjects(true))
            {
                if (go.tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }

    // Fills a new component's null serialized fields of a GameObject or concrete Component type with a blank
    // child named like the field (reusing a child of that name), before its Awake, to a small depth.
    internal static class SerializedFields
    {
        /// <summary>
        /// With a limit of 2, a component added while filling fields gets its own fields filled in
        /// turn, because its AddComponent calls Fill again. A component added during that second
        /// fill keeps null fields.
        /// </summary>
        private const int MaxDepth = 2;
        [ThreadStatic] private static int depth;

        internal static void Fill(Component c)
        {
            if (depth >= MaxDepth || c is Transform)
            {
                return;
            }
            depth++;
            try
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                    && t != typeof(Component); t = t.BaseType)
                {
                    // Only fields declared in the assembly that holds Object count, and none from
                    // the UnityEngine namespace.
                    if (t.Assembly != typeof(Object).Assembly || t.Namespace == "UnityEngine")
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                            || f.GetValue(c) != null)
                        {
                            continue;
                        }
                        if (f.FieldType == typeof(AnimationCurve))
                        {
                            f.SetValue(c, new AnimationCurve());
                            continue;
                        }
                        if (f.FieldType != typeof(GameObject) && !GameObject.IsAddable(f.FieldType))
                        {
                            continue;
                        }
                        Transform child = c.transform.FindExisting(f.Name);
                        if (child == null)
                        {
                            child = new GameObject(f.Name).transform;
                            child.SetParent(c.transform, false);
                        }
                        if (f.FieldType == typeof(GameObject))
                        {
                            f.SetValue(c, child.gameObject);
                        }
                        else
                        {
                            f.SetValue(c, GetOrAdd(child.gameObject, f.FieldType));
                        }
                    }
                }
            }
            finally
            {
                depth--;
            }
        }

        private static Component GetOrAdd(GameObject go, Type type)
        {
            foreach (Component existing in go.GetComponents())
            {
                if (type.IsInstanceOfType(existing))
                {
                    return existing;
                }
            }
            return go.AddComponent(type);
        }
    }
}
