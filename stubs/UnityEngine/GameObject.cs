// Engine stand-in (Unity): GameObject, and the world of live objects (activation and destruction).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal string scene;
        Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        // Passing typeof(RectTransform) gives the object a RectTransform (UI objects).
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownTransform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            ownTransform.go = this;
            this.components.Add(ownTransform);
            scene = SceneManagement.SceneManager.building;
            World.objects.Add(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => ownTransform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is accepted here, whereas Unity reports an error for a layer outside the range 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || isAsset || destroyed)
                {
                    return false;
                }
                var parent = ownTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            World.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake (and OnEnable) run inside the call when the object is active; Start runs later.
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.AwakeAndEnable();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            return ownTransform.GetComponentInChildren<T>();
        }
    }

    // The live objects and what happens when they become active, inactive or destroyed.
    static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
            {
                Activate(go);
            }
            else if (wasActive && !now)
            {
                Deactivate(go);
            }
        }

        // go has just become active in the hierarchy: Awake the first time, then OnEnable, parents first.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    mb.AwakeAndEnable();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        // go has just become inactive in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.DisableIfEnabled();
                    Coroutine.StopAll(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // Destroys at once: OnDisable then OnDestroy for the object and its children.
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour one)
                {
                    one.DisableIfEnabled();
                    Coroutine.StopAll(one);
                    if (one.awoken)
                    {
                        MonoBehaviour.Send(one, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            // Passing a Transform destroys its whole GameObject here, whereas Unity refuses to
            // destroy a Transform component and logs an error instead.
            var go = obj is Transform t ? t.gameObject : obj as GameObject;
            if (go == null)
            {
                obj.destroyed = true;
                return;
            }
            var all = new List<GameObject>();
            Collect(go, all);
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            foreach (var each in all)
            {
                foreach (var comp in each.components.ToArray())
                {
                    if (comp is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        MonoBehaviour.Send(mb, "OnDestroy");
                    }
                }
            }
            foreach (var each in all)
            {
                Forget(each);
            }
            var parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
        }

        // Marks an object and its components destroyed without any message.
        internal static void Forget(GameObject go)
        {
            foreach (var comp in go.components)
            {
                comp.destroyed = true;
                if (comp is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                    MonoBehaviour.CancelInvokes(mb);
                }
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, all);
            }
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        // The enabled behaviours of active objects, in creation order.
        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (var c in go.components)
                    {
                        if (c is MonoBehaviour mb && mb.enabledSelf && !mb.destroyed)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }
    }
}
