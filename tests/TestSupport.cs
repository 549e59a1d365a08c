using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The engine stand-in keeps its world in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: a fresh engine world, PlayerPrefs in a folder of its own, and the console
    /// (Debug.Log) captured in Log.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter log = new StringWriter();
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = dataPath;
            Console.SetOut(log);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            EngineHost.Reset();
            Directory.Delete(dataPath, true);
        }

        protected string Log
        {
            get { return log.ToString(); }
        }

        protected string DataPath
        {
            get { return dataPath; }
        }

        /// <summary>A new GameObject holding a new T, as a scene would; inactive objects stay unwoken.</summary>
        protected static T Make<T>(string name = null, bool active = true, Transform parent = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            T component = go.AddComponent<T>();
            go.SetActive(active);
            return component;
        }

        /// <summary>Sets a serialized (usually private) field, as the scene file would.</summary>
        protected static T Set<T>(T target, string field, object value)
        {
            FindField(target.GetType(), field).SetValue(target, value);
            return target;
        }

        protected static object Get(object target, string field)
        {
            return FindField(target.GetType(), field).GetValue(target);
        }

        /// <summary>Calls a method by name the way the engine or a UI event does, private ones included.</summary>
        protected static object Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    return m.Invoke(target, args);
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Step();
            }
        }

        static FieldInfo FindField(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(type.Name, field);
        }
    }
}
