// SDK stand-in (Google Tag Manager plugin, remote config): string values read from a local container file.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class GoogleTagManagerPlugin
{
    private static readonly GoogleTagManagerPlugin instance = new GoogleTagManagerPlugin();

    private GoogleTagManagerPlugin()
    {
    }

    public static GoogleTagManagerPlugin Instance
    {
        get { return instance; }
    }

    // The container is a JSON object of key -> string, at GTM_CONTAINER_FILE or
    // <persistentDataPath>/gtm-container.json. "" when the file or the key is missing.
    // The flag (callers pass false) changes nothing here.
    public string GetString(string key, bool flag)
    {
        string path = Environment.GetEnvironmentVariable("GTM_CONTAINER_FILE");
        if (string.IsNullOrEmpty(path))
        {
            path = Path.Combine(Application.persistentDataPath, "gtm-container.json");
        }

        if (!File.Exists(path))
        {
            return "";
        }

        JObject container = JObject.Parse(File.ReadAllText(path));
        return container.Value<string>(key) ?? "";
    }
}
