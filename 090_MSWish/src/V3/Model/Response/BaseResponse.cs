using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response
{
    /// <summary>
    /// Envelope of every v3 answer: code 0 with data, or an error code with its message.
    /// </summary>
    public class BaseResponse<T>
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
