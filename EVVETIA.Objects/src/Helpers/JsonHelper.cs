/*
 * Wraps Json.NET with error handling. Serialize writes type names for all objects, while
 * Deserialize does not use type names, and both return null instead of throwing when Json.NET
 * fails.
 */
using Newtonsoft.Json;

namespace EVVETIA.Objects.Helpers
{
    public static class JsonHelper<T> where T : class
    {
        public static string Serialize(T obj)
        {
            string json = null;
            try
            {
                json = JsonConvert.SerializeObject(obj, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All });
            }
            catch { }

            return json;
        }

        public static T Deserialize(string json)
        {
            T obj = null;
            try
            {
                obj = JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None });
            }
            catch { }

            return obj;
        }
    }
}
