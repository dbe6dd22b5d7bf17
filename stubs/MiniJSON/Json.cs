// MiniJSON, a JSON library that no registry serves: a small replacement written from the game's callers.
// JSON text becomes plain objects (Dictionary<string, object>, List<object>, string, long, double, bool,
// null) and back, handed on to Newtonsoft.Json. Text that is not JSON gives null.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    return Plain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        private static object Plain(JToken token)
        {
            JObject obj = token as JObject;
            if (obj != null) return obj.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
            JArray array = token as JArray;
            if (array != null) return array.Select(Plain).ToList();
            return ((JValue)token).Value;
        }
    }
}
