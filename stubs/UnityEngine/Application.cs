// Engine stand-in (Unity): Application; OpenURL and Quit are recorded and printed, not acted on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        // The host's record of OpenURL and Quit calls; EngineHost.Reset clears them.
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitRequested { get; set; }

        public static string persistentDataPath
        {
            get { return EngineHost.PersistentDataPath; }
        }

        // The setter is the host's knob for the app's version.
        public static string version { get; set; } = "1.0";

        public static void OpenURL(string url)
        {
            Console.WriteLine("[OpenURL] " + url);
            OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            QuitRequested = true;
        }

        internal static void ResetForHost()
        {
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }
}
