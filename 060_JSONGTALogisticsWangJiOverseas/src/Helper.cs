using System.Web;

using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// Holds the client settings and the signed-in account shared by the whole add-on.
    /// </summary>
    public static class Helper
    {
        public const string Client_Id = "YOUR_CLIENT_ID";

        public const string Redirect_Uri = "http://client.example/Login/apilogin.aspx";

        /// <summary>
        /// Cached account; null means ValidationLogin will try the saved tokens and then the login
        /// window.
        /// </summary>
        public static Account Account = null;

        public static string SupplierId = null;


        public static string GetAccreditUrl()
        {
            return "http://wms.007ex.com/";
        }

        private static string GetServerUrl()
        {
            return "https://api.007ex.com/";
        }
        public static readonly string ServerUrl = GetServerUrl();

        public static string GetClientSecret()
        {
            if (LogisticsHelper.IsSandBox())
            {
                return "YOUR_SANDBOX_CLIENT_SECRET";
            }
            return "YOUR_CLIENT_SECRET";
        }
        public static readonly string Client_Secret = GetClientSecret();

        /// <summary>
        /// Builds the paging body nested under a "data" key, e.g.
        /// {"data":{"pageNo":1,"pageSize":20,"Count":0}}.
        /// </summary>
        public static string GetPageJsonStr(int pageNo, int pageSize, int Count)
        {
            var data = new
            {
                data = new
                {
                    pageNo,
                    pageSize,
                    Count
                }
            };

            return Newtonsoft.Json.JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// Saved tokens are read as [refresh, access]; anything other than exactly two entries
        /// counts as not signed in.
        /// </summary>
        public static Account GetAccount()
        {
            var tokens = LogisticsClientHelper.Read(LogisticsCompany.Wangji_Overseas);
            if (tokens != null && tokens.Length == 2)
            {
                return new Account(tokens[0], tokens[1]);
            }
            return null;
        }

        /// <summary>
        /// 验证是否还是已经登录
        /// </summary>
        /// <returns></returns>
        public static bool ValidationLogin()
        {
            // Checks the cached account, then the saved tokens, and only then asks the user to
            // sign in.
            if (Account != null)
            {
                return true;
            }

            Account = GetAccount();

            if (Account != null)
            {
                return true;
            }
            return Authorization.ShowWindow();
        }
    }
}
