// Stand-in for Unity's UnityEngine.Transform: parent, ordered children, local position/scale and rotation.
// World position is the parent's world position plus the local position (no scale or rotation of parents).
// FindChild/Find create a blank child when the named one is missing, as the scene would have held it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// SetParent does nothing for destroyed objects or an unchanged parent and refuses a parent
    /// inside the object's own subtree; otherwise it moves the object between the old and new child
    /// lists or the PlayerLoop roots and refreshes the active state. Unlike Unity, rotation and
    /// localRotation are one value that ignores parent rotations, and worldPositionStays keeps only
    /// the position, where Unity also keeps world rotation and scale. Path lookups walk one direct
    /// child per segment, taking the first name match.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Quaternion localRotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        internal void Attach(GameObject owner)
        {
            ResetEngineState(owner);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (destroyed || (newParent is object && newParent.destroyed) || ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot parent '" + name + "' under its own descendant.");
                    return;
                }
            }
            Vector3 world = position;
            Detach();
            parentTransform = newParent;
            if (newParent == null)
            {
                PlayerLoop.AddRoot(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            gameObject.UpdateActiveState();
        }

        // Takes the object out of its parent's children (or the scene roots).
        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
            else
            {
                PlayerLoop.RemoveRoot(gameObject);
            }
        }

        internal Transform[] Children()
        {
            return children.ToArray();
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parentTransform != null ? parentTransform.children.IndexOf(this) : PlayerLoop.RootIndex(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                PlayerLoop.MoveRoot(gameObject, index);
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }

        // Finds a child by name or path "a/b" and, when it is missing, creates it blank.
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = t.DirectChild(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        public Transform Find(string name)
        {
            return FindChild(name);
        }

        // Finds a child by name or path "a/b" without creating anything; null when missing.
        public Transform FindExisting(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.DirectChild(part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        private Transform DirectChild(string childName)
        {
            foreach (Transform c in children)
            {
                if (c.gameObject.name == childName)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
