/*
 * Logs in by posting the user name and password with no GtaToken header, then reads the Token
 * property from the returned Data object. The result can be passed as the clients' token argument.
 */
using Newtonsoft.Json.Linq;

namespace GTA.Collect.SDK
{
    public class TokenClient
    {
        private readonly string _serverUrl;

        public TokenClient(string serverUrl)
        {
            _serverUrl = serverUrl;
        }

        public string GetToken(string username, string password)
        {
            string json = CollectHelper.Post(new { UserName = username, Password = password }, _serverUrl + "/Account/Login");
            JObject jObject = JObject.Parse(json);
            return jObject.Value<string>("Token");
        }
    }
}
