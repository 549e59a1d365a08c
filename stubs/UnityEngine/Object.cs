// Engine stand-in (Unity): Object, the root of engine objects (fake null, Instantiate, Destroy, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string objectName = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, null);
        }

        // The clone is a root object at that pose.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, go =>
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            });
        }

        // The clone is parented and keeps the original's local pose.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, null);
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !World.pendingDestroy.Contains(obj))
            {
                World.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            World.DestroyNow(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in World.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T found)
                {
                    return found;
                }
                foreach (var c in go.components)
                {
                    if (c is T t && !c.destroyed)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        // Deep-clones a GameObject (or a component's GameObject) with its components and children.
        static Object Clone(Object original, Transform parent, Action<GameObject> place)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var root = original is Component comp ? comp.gameObject : original as GameObject;
            if (root == null)
            {
                // Only GameObjects and components can be instantiated in this stub; any other
                // engine object throws here, whereas Unity can also clone other objects such as
                // assets.
                throw new ArgumentException("Instantiate of " + original.GetType().Name + " is not supported.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneObjects(root, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                    if (from is Behaviour b)
                    {
                        ((Behaviour)pair.Value).enabledSelf = b.enabledSelf;
                    }
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            place?.Invoke(copy);
            if (copy.activeInHierarchy)
            {
                World.Activate(copy);
            }
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject from, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[from] = to;
            map[from.transform] = to.transform;
            to.tag = from.tag;
            to.layer = from.layer;
            to.active = from.active;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            foreach (var c in from.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    var made = (Component)Activator.CreateInstance(c.GetType(), true);
                    made.go = to;
                    to.components.Add(made);
                    map[c] = made;
                }
            }
            foreach (var child in from.transform.children)
            {
                CloneObjects(child.gameObject, map).transform.SetParent(to.transform, false);
            }
            return to;
        }

        // Copies the fields declared below the engine base classes, as Unity copies serialized fields:
        // values, engine objects, arrays, lists and serializable classes; other fields keep the constructor's value.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(from);
                    // Every instance field without NonSerialized is copied here, including private
                    // fields without SerializeField and readonly fields; Unity copies only the
                    // fields it serializes and leaves the others at their constructor values.
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (value == null || value is Object || value is string || value.GetType().IsValueType || IsCopied(value.GetType())))
                    {
                        f.SetValue(to, CopyValue(value, map));
                    }
                }
            }
        }

        static bool IsCopied(Type type)
        {
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return true;
            }
            return (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly)
                && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
        }

        // References into the cloned hierarchy are remapped; copied containers and classes are new instances.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A field of a serializable class that is null stays null in the clone here, whereas
            // Unity's serializer gives such a field a new instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            if (value is Object || !IsCopied(value.GetType()))
            {
                return value;
            }
            if (value is Array array)
            {
                var newArray = (Array)array.Clone();
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (value is IList list)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                map[value] = newList;
                foreach (var item in list)
                {
                    newList.Add(CopyValue(item, map));
                }
                return newList;
            }
            var copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            // The map makes two fields that share one serializable object share one copy in the
            // clone, whereas Unity's default serialization gives each field its own copy.
            map[value] = copy;
            for (var t = value.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
                }
            }
            return copy;
        }
    }
}
