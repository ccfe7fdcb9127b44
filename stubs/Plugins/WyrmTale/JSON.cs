// Working replacement for the WyrmTale library: JSON, a JSON object built and read by key, backed by Newtonsoft.Json.
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WyrmTale
{
    public class JSON
    {
        private JObject obj = new JObject();

        // Takes string, int, bool or JSON[] values.
        public object this[string key]
        {
            set { obj[key] = value is JSON[] array ? new JArray(array.Select(j => j.obj)) : JToken.FromObject(value); }
        }

        // An empty or null text gives an empty object.
        public string serialized
        {
            get { return obj.ToString(Formatting.None); }
            set { obj = string.IsNullOrEmpty(value) ? new JObject() : JObject.Parse(value); }
        }

        // A missing key gives an empty array.
        public T[] ToArray<T>(string key)
        {
            JArray array = obj[key] as JArray;
            if (array == null)
                return new T[0];
            return array.Select(t => typeof(T) == typeof(JSON) ? (T)(object)new JSON { obj = (JObject)t } : t.ToObject<T>()).ToArray();
        }

        // A missing key gives 0, false or null.
        public int ToInt(string key)
        {
            return obj.Value<int>(key);
        }

        public bool ToBoolean(string key)
        {
            return obj.Value<bool>(key);
        }

        public string ToString(string key)
        {
            return obj.Value<string>(key);
        }
    }
}
