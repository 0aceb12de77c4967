// Stand-in for MiniJSON, the JSON reader that Unity projects carry: Json.Deserialize with
// MiniJSON's result types, the parsing handed on to Newtonsoft.Json.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// An object gives Dictionary&lt;string, object&gt;, an array List&lt;object&gt;, a number
        /// long or double; text that is no JSON gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    JToken token = JToken.ReadFrom(reader);
                    return reader.Read() ? null : ToObject(token);
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        private static object ToObject(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    return o.Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JArray a:
                    return a.Select(ToObject).ToList();
                case JValue v when v.Type == JTokenType.Integer:
                    return System.Convert.ToInt64(v.Value);
                case JValue v when v.Type == JTokenType.Float:
                    return System.Convert.ToDouble(v.Value);
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
