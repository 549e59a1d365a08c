// Library stand-in (SimpleJSON): a node over a Newtonsoft JToken; a missing key gives a node that equals null.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        // Null for a missing key or index.
        internal readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        internal static JSONNode Wrap(JToken token)
        {
            if (token is JArray)
            {
                return new JSONArray((JArray)token);
            }

            return new JSONNode(token);
        }

        // Missing, or a JSON null.
        private bool IsNull
        {
            get { return token == null || token.Type == JTokenType.Null; }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JObject obj = token as JObject;
                JToken child;
                if (obj != null && obj.TryGetValue(aKey, out child))
                {
                    return Wrap(child);
                }

                return new JSONNode(null);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JArray array = token as JArray;
                if (array != null && aIndex >= 0 && aIndex < array.Count)
                {
                    return Wrap(array[aIndex]);
                }

                return new JSONNode(null);
            }
        }

        // The text of a string, number or bool; "" for a missing node, a JSON null, an object or an array.
        public string Value
        {
            get
            {
                JValue value = token as JValue;
                if (value == null || value.Value == null)
                {
                    return "";
                }

                if (value.Type == JTokenType.Boolean)
                {
                    return (bool)value.Value ? "true" : "false";
                }

                return System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }

        public int Count
        {
            get
            {
                JContainer container = token as JContainer;
                return container != null ? container.Count : 0;
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return (int)d;
                }

                return 0;
            }
        }

        // Any non-empty text that is not "true"/"false" counts as true.
        public bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b))
                {
                    return b;
                }

                return !string.IsNullOrEmpty(Value);
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        // JSON text; "" for a missing node.
        public override string ToString()
        {
            return token == null ? "" : token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        // A missing node or a JSON null equals null; other nodes are equal when they are the same JSON element.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            JSONNode other = b as JSONNode;
            bool bNull = ReferenceEquals(b, null) || (!ReferenceEquals(other, null) && other.IsNull);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }

            return !ReferenceEquals(other, null) && ReferenceEquals(a.token, other.token);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return IsNull ? 0 : token.GetHashCode();
        }
    }
}
