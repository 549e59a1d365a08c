// Library stand-in (SimpleJSON): an array node; the int indexer, Count and AsArray come from JSONNode.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        internal JSONArray(JArray array)
            : base(array)
        {
        }
    }
}
