// Engine stand-in (Unity): Component, the base of everything attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public string tag => go.tag;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        // This object, then its ancestors.
        public T GetComponentInParent<T>()
        {
            // Ancestors are searched whether they are active or not; Unity's GetComponentInParent
            // skips inactive objects unless includeInactive is passed.
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        // This object, then its descendants depth-first; active objects only unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = new List<T>();
            Collect(transform, includeInactive, all, true);
            return all.Count > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var all = new List<T>();
            Collect(transform, false, all, false);
            return all.ToArray();
        }

        static bool Collect<T>(Transform t, bool includeInactive, List<T> all, bool firstOnly)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return false;
            }
            foreach (var c in t.gameObject.components)
            {
                if (c is T found && !c.destroyed)
                {
                    all.Add(found);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (var child in t.children)
            {
                if (Collect(child, includeInactive, all, firstOnly) && firstOnly)
                {
                    return true;
                }
            }
            return false;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, SendMessageOptions.RequireReceiver);
        }

        // Calls the method on every MonoBehaviour of this object; logs an error when none has it.
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    received |= MonoBehaviour.Send(mb, methodName);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0
    }
}
