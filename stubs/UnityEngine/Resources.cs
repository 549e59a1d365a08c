// Engine stand-in (Unity): Resources.Load of the prefabs the host registered.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // Folders are separated by '/' only, as on a device; a missing path gives null.
        public static Object Load(string path)
        {
            return registered.TryGetValue(path, out var found) ? found : null;
        }
    }
}
