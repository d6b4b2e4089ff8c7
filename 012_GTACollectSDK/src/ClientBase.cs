/*
 * Holds the base URL, token and user name that every subclass passes to CollectHelper.Post,
 * appending routes such as /Collect/GetList to the URL.
 */
namespace GTA.Collect.SDK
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
