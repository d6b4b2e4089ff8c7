/*
 * Calls the Password endpoints. GeneratePassword posts product ids and returns the server's Data
 * text unparsed, and CopyByPassword posts that text and reports the outcome as a bool.
 */
namespace GTA.Collect.SDK
{
    public class PasswordClient : ClientBase
    {
        public PasswordClient(string serverUrl, string token, string userName) : base(serverUrl, token, userName)
        {
        }

        /// <summary>
        /// 根据产品Id
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public string GeneratePassword(int[] productIds)
        {
            // The array itself is the body, so ids 3 and 7 post [3,7] rather than an object.
            return CollectHelper.Post(productIds, _serverUrl + "/Password/GeneratePassword", _token, _userName);
        }

        /// <summary>
        /// 根据口令拷贝
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool CopyByPassword(string password)
        {
            string json = CollectHelper.Post(new { Password = password }, _serverUrl + "/Password/CopyByPassword", _token, _userName);
            return bool.Parse(json);
        }
    }
}
