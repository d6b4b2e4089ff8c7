using System;

namespace MS.Jumia.Sdk.Request
{
    /// <summary>
    /// Base query parameters shared by every call. The key is private and is not read as a
    /// property, so it never goes into the query string.
    /// </summary>
    public class QueryStringRequest
    {
        /// <summary>
        /// The client's secret API Key
        /// </summary>
        private string _apikey;

        public QueryStringRequest(string action, string userID, string apikey)
        {
            _apikey = apikey;
            UserID = userID;
            Action = action;
            Version = "1.0";
            // UTC second precision. Building the request far ahead of sending it ages the
            // timestamp.
            Timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
            // JSON so the replies fit the JsonConvert parsing in the clients.
            Format = Format.JSON;
        }

        /// <summary>
        /// The type of API request
        /// </summary>
        public string Action { get; set; }
        /// <summary>
        /// Response format (XML, JSON)
        /// </summary>
        public Format Format { get; set; }
        /// <summary>
        /// Current date in yyyy-MM-ddTHH:mm:ss format
        /// </summary>
        public string Timestamp { get; set; }

        public string UserID { get; set; }

        /// <summary>
        /// API version, only "1.0" is supported
        /// </summary>
        public string Version { get; set; }
    }
}
