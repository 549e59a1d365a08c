// Library stand-in (SimpleJSON): the parser entry, on Newtonsoft.Json.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        // Null text throws; text with no object or array in it gives null.
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                throw new ArgumentNullException(nameof(aJSON));
            }

            if (aJSON.IndexOfAny(new[] { '{', '[' }) < 0)
            {
                return null;
            }

            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)))
            {
                // Dates stay plain strings.
                reader.DateParseHandling = DateParseHandling.None;
                return JSONNode.Wrap(JToken.Load(reader));
            }
        }
    }
}
