/*
 * Base for SDK clients that fixes the server URL, token and user name at construction for
 * subclasses.
 */
namespace JSON.GTA.IM.SDK
{
    public abstract class ClientBase
    {
        protected readonly string _serverUrl;
        protected readonly string _token;
        protected readonly string _userName;


        public ClientBase(string serverUrl, string token, string userName)
        {
            _serverUrl = serverUrl;
            _token = token;
            _userName = userName;
        }
    }
}
