// Engine stand-in (Unity): Resources.Load of the prefabs the host registered.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // '\' and '/' in the path are the same; a missing path gives null.
        public static Object Load(string path)
        {
            return registered.TryGetValue(Normalize(path), out var found) ? found : null;
        }

        internal static string Normalize(string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
