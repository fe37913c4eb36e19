// Stand-in for MiniJSON: parses JSON into Dictionary<string, object>, List<object>, long, double, string, bool and null (hands on to Newtonsoft.Json).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // null when the text is not JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                // Newtonsoft's reader is more lenient than MiniJSON's own parser, so a
                // single-quoted string such as 'a' gives "a" here, where MiniJSON gives null.
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    return Convert(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token) list.Add(Convert(item));
                    return list;
                case JTokenType.Integer: return token.Value<long>();
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Boolean: return token.Value<bool>();
                case JTokenType.Null: return null;
                default: return token.ToString();
            }
        }
    }
}
