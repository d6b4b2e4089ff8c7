using JSON.GTA.IM.Model;
using JSON.GTA.IM.SDK;

namespace JSON.GTA.IM.SDK
{
    /// <summary>
    /// Use this client to query messages from the web api
    /// </summary>
    public class MessageClient : ClientBase
    {
        /// <summary>
        /// Constructs a new MessageClient using the given server url and credentials.
        /// </summary>
        /// <param name="serverUrl">Server url(use to call web api).</param>
        /// <param name="token">Token to access web api.</param>
        /// <param name="userName">User name to access web api.</param>
        public MessageClient(string serverUrl, string token, string userName)
            : base(serverUrl, token, userName)
        {

        }

        /// <summary>
        /// Get a page of messages
        /// </summary>
        /// <param name="queryInfo"></param>
        /// <returns></returns>
        public PageList<LazadaMessage> GetMessageList(QueryInfo queryInfo)
        {
            // The route is appended straight to the server url, so the url should carry no
            // trailing slash; a base ending in "/api" gives "/api/Data/GetMessageList".
            string result = SDKHelper.Post<QueryInfo>(queryInfo, string.Format("{0}{1}", _serverUrl, "/Data/GetMessageList"), _token, _userName);

            // The reply is read as a single page of messages, not the full list.
            return JsonToObject.FromJSON<PageList<LazadaMessage>>(result);
        }
    }


}
