// Stand-in for the System.Json package, which NuGet does not serve here.
// Only the members the code calls; the parsing is handed on to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Json
{
    public class JsonValue : IEnumerable
    {
        readonly JToken token;

        internal JsonValue(JToken token)
        {
            this.token = token;
        }

        public static JsonValue Parse(string jsonString)
        {
            return Wrap(JToken.Parse(jsonString));
        }

        static JsonValue Wrap(JToken token)
        {
            return token is JObject ? new JsonObject(token) : new JsonValue(token);
        }

        public JsonValue this[string key]
        {
            get
            {
                if (!ContainsKey(key))
                    throw new KeyNotFoundException(key);
                return Wrap(token[key]);
            }
        }

        public bool ContainsKey(string key)
        {
            return token is JObject obj && obj.ContainsKey(key);
        }

        // String values keep their quotes, as JSON text does.
        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JToken item in (JArray)token)
                yield return Wrap(item);
        }
    }

    public class JsonObject : JsonValue
    {
        internal JsonObject(JToken token) : base(token)
        {
        }
    }
}
