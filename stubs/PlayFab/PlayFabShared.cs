// PlayFab stand-in: the SDK's error, settings and JSON helpers that the game's PlayFab callers name.
using System.Collections.Generic;

namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);

    /// <summary>
    /// Only the codes this stand-in answers with.
    /// </summary>
    public enum PlayFabErrorCode
    {
        AccountNotFound,
        NameNotAvailable,
        NotAuthenticated,
        CloudScriptNotFound,
        ConnectionError
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }

    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(json);
        }
    }
}

namespace PlayFab.Json
{
    /// <summary>
    /// A cloud function's object result; string values are plain System.String.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
    }
}
