// Stand-in for the fastJSON library: the JSON calls the code makes, handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace FastJSON
{
    public static class JSON
    {
        public static string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
