// Engine stand-in (Unity): SceneManager, Scene and LoadSceneMode; scenes are built in code by the host (EngineHost.RegisterScene).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();
        internal static readonly List<string> loaded = new List<string>();
        internal static string building; // the scene whose build is running; null is the first scene

        // Loads at once: runs the registered build; Single first destroys every object.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!registered.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in World.objects.ToArray())
                {
                    if (!go.isAsset && go.transform.parent == null)
                    {
                        World.DestroyNow(go);
                    }
                }
                loaded.Clear();
            }
            if (!loaded.Contains(sceneName))
            {
                loaded.Add(sceneName);
            }
            string outer = building;
            building = sceneName;
            try
            {
                build();
            }
            finally
            {
                building = outer;
            }
        }

        // Unloads at once, destroying the scene's objects; callers ignore the result.
        public static object UnloadSceneAsync(string sceneName)
        {
            if (loaded.Remove(sceneName))
            {
                foreach (var go in World.objects.ToArray())
                {
                    if (!go.isAsset && go.transform.parent == null && go.scene == sceneName)
                    {
                        World.DestroyNow(go);
                    }
                }
            }
            return null;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(name, loaded.Contains(name));
        }
    }

    public struct Scene
    {
        internal Scene(string name, bool isLoaded)
        {
            this.name = name;
            this.isLoaded = isLoaded;
        }

        public string name { get; }

        public bool isLoaded { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
