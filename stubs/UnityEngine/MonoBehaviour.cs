// Engine stand-in (Unity): MonoBehaviour, with its messages found by name, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Sends messages and runs Invoke and coroutines for the host; unlike Unity's MonoBehaviour it
    /// has no public CancelInvoke, InvokeRepeating or StopCoroutine, so a pending Invoke can be
    /// dropped only through the host's CancelInvokes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enableSent;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        class Invocation
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
        }

        // Calls the method after that many seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            var method = Find(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = this, name = methodName, due = Time.now + time });
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        }

        // Runs synchronously up to the first yield; stops when the object is deactivated or destroyed.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void AwakeAndEnable()
        {
            if (!awoken)
            {
                awoken = true;
                Send(this, "Awake");
            }
            EnableIfActive();
        }

        internal void EnableIfActive()
        {
            if (awoken && enabledSelf && !enableSent && !destroyed && gameObject.activeInHierarchy)
            {
                enableSent = true;
                Send(this, "OnEnable");
            }
        }

        internal void DisableIfEnabled()
        {
            if (enableSent)
            {
                enableSent = false;
                Send(this, "OnDisable");
            }
        }

        // Sends a message; false when the behaviour has no such method. Exceptions are logged, as the engine does.
        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            var method = Find(mb.GetType(), name, args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return true;
        }

        // The most-derived declaration of the name, any access; a message may omit its one argument.
        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (var t = type; t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == argCount)
                    {
                        found = m;
                        break;
                    }
                    if (n == 0)
                    {
                        found = m;
                    }
                }
            }
            methods[(type, name, argCount)] = found;
            return found;
        }

        internal static void RunDueInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (invokes.Contains(i) && Time.now >= i.due - Time.Epsilon)
                {
                    invokes.Remove(i);
                    Send(i.owner, i.name);
                }
            }
        }

        internal static void CancelInvokes(MonoBehaviour mb)
        {
            invokes.RemoveAll(i => ReferenceEquals(mb, null) || ReferenceEquals(i.owner, mb));
        }
    }
}
