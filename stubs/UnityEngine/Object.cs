// Stand-in for Unity's UnityEngine.Object: the base of every engine object. A destroyed object compares
// equal to null; Destroy waits for the end of the frame, DestroyImmediate acts at once; Instantiate deep-copies
// a GameObject tree and points references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other is null)
            {
                return destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Unity also has Destroy(obj, t) with a delay in seconds; here only this form exists, and
        /// the object goes at the end of the current RunFrame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            PlayerLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
            }
            else if (obj is Component c)
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Does nothing here, where Unity moves the target's root into a scene that is kept across
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Only untyped overloads exist; Unity also has the generic Instantiate&lt;T&gt; and forms
        /// taking a parent Transform, so callers here must cast the result.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, (Vector3?)position, (Quaternion?)rotation);
        }

        private static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // Any other Object is copied shallowly here, so lists and arrays it holds stay
                // shared with the original, where Unity's clone of such an object is made through
                // serialization and gets its own copies of serialized collections.
                Object plain = (Object)original.MemberwiseClone();
                plain.name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    RemapFields(c, map);
                }
            }
            if (source.activeSelf)
            {
                copy.SetActive(true);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        // Builds the copy inactive at its root, so no message runs before all the references are remapped.
        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, parent == null ? false : source.activeSelf);
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.GetComponents())
            {
                if (c is Transform)
                {
                    continue;
                }
                var clone = (Component)c.MemberwiseClone();
                clone.ResetEngineState(copy);
                map[c] = clone;
                copy.AttachComponent(clone);
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CopyTree(source.transform.GetChild(i).gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(target);
                    object mapped = CopyValue(value, map);
                    if (!ReferenceEquals(value, mapped))
                    {
                        f.SetValue(target, mapped);
                    }
                }
            }
        }

        // References into the copied tree go to the copies; lists, arrays and the project's [Serializable]
        // classes are copied as Unity's serializer would.
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object known))
            {
                return known;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (type.Assembly == typeof(Object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = CloneMethod.Invoke(value, null);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(copy);
                        object m = CopyValue(v, map);
                        if (!ReferenceEquals(v, m))
                        {
                            f.SetValue(copy, m);
                        }
                    }
                }
                return copy;
            }
            return value;
        }

        private static readonly MethodInfo CloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.AllObjects(true))
            {
                foreach (Component c in go.GetComponents())
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }
}
