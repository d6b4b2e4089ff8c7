using Newtonsoft.Json;

namespace JSON.GTA.Logistics.ELTENIA
{
    /// <summary>
    /// The request body that carries one value as "data".
    /// </summary>
    public class Package<T>
    {
        public Package(T data)
        {
            Data = data;
        }

        [JsonProperty("data")]
        public T Data { get; private set; }
    }
}
