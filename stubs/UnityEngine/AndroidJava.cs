// Engine stand-in (Unity): AndroidJavaObject and AndroidJavaClass, a plain Android device with no other apps.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Each Java object here is only its class name; what it answers comes from these tables.
        static readonly Dictionary<string, Func<object[], object>> statics = new Dictionary<string, Func<object[], object>>
        {
            { "java.util.Locale.getDefault", args => new AndroidJavaObject("java.util.Locale") },
            { "com.unity3d.player.UnityPlayer.currentActivity", args => new AndroidJavaObject("android.app.Activity") },
        };

        static readonly Dictionary<string, Func<object[], object>> calls = new Dictionary<string, Func<object[], object>>
        {
            { "java.util.Locale.getLanguage", args => Locale()[0] },
            { "java.util.Locale.getCountry", args => Locale()[1] },
            { "android.app.Activity.getPackageManager", args => new AndroidJavaObject("android.content.pm.PackageManager") },
            // No other app is installed, so there is no launch intent and nothing to start.
            { "android.content.pm.PackageManager.getLaunchIntentForPackage", args => null },
            { "android.app.Activity.startActivity", args => throw new Exception("android.content.ActivityNotFoundException: No Activity found to handle Intent") },
        };

        readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Find(calls, methodName)(args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Find(calls, methodName)(args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Find(statics, methodName)(args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)Find(statics, fieldName)(null);
        }

        public void Dispose()
        {
        }

        Func<object[], object> Find(Dictionary<string, Func<object[], object>> table, string member)
        {
            if (!table.TryGetValue(className + "." + member, out var answer))
            {
                throw new Exception("java.lang.NoSuchMethodError: " + className + "." + member);
            }
            return answer;
        }

        // The machine's language and country, from the current culture or else LANG; "en" and "US" if neither names a
        // locale, no country ("") for a locale without a region.
        static string[] Locale()
        {
            string name = CultureInfo.CurrentCulture.Name;
            if (name == "")
            {
                string lcAll = Environment.GetEnvironmentVariable("LC_ALL");
                name = (string.IsNullOrEmpty(lcAll) ? Environment.GetEnvironmentVariable("LANG") ?? "" : lcAll).Split('.', '@')[0];
            }
            string[] parts = name.Split('-', '_');
            if (parts[0].Length != 2)
            {
                return new[] { "en", "US" };
            }
            string country = parts.Length > 1 && parts[parts.Length - 1].Length == 2 ? parts[parts.Length - 1].ToUpperInvariant() : "";
            return new[] { parts[0].ToLowerInvariant(), country };
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
