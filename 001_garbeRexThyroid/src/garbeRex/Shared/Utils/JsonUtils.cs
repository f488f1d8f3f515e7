/*
 * Thin Json.NET wrappers; the async forms run the same synchronous call on the thread pool through
 * Task.Run, moving the work off the calling thread.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace garbeRex.Shared.Utils
{
    public static class JsonUtils
    {
        public static T Deserialize<T>(string json) where T : class => JsonConvert.DeserializeObject<T>(json);

        public static Task<T> DeserializeAsync<T>(string json) where T : class => Task.Run(() => Deserialize<T>(json));

        public static string Serialize<T>(T obj) where T : class => JsonConvert.SerializeObject(obj);

        public static Task<string> SerializeAsync<T>(T obj) where T : class => Task.Run(() => Serialize(obj));
    }
}
