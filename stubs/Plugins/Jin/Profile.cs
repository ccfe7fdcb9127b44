// Working replacement for the Jin library: Profile, a named set of saved values (string, int, bool, float by key).
using Newtonsoft.Json.Linq;

namespace Jin.Profiles
{
    public class Profile
    {
        public string Name { get; private set; }

        // Kept as JSON, as it is written to the profile's file.
        internal JObject Values = new JObject();

        public Profile(string name)
        {
            Name = name;
        }

        // A missing key gives default(T), or the given default.
        public T GetValue<T>(string key)
        {
            return GetValue(key, default(T));
        }

        public T GetValue<T>(string key, T def)
        {
            JToken token = Values[key];
            return token == null ? def : token.ToObject<T>();
        }

        public void SetValue(string key, string value) { Values[key] = value; }
        public void SetValue(string key, int value) { Values[key] = value; }
        public void SetValue(string key, bool value) { Values[key] = value; }
        public void SetValue(string key, float value) { Values[key] = value; }
    }
}
