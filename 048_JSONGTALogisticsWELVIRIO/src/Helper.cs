/*
 * Keeps the logistics company in a static property shared by the whole module and builds on it.
 * Stored credentials, the login dialog and the API endpoint address all depend on Company being
 * assigned first, as the WELVIRIOLogistics constructor does. Account saving and deletion go
 * straight to LogisticsClientHelper, and UserMd5 produces the ValidKey signature sent with API
 * requests.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Markup;

namespace JSON.GTA.Logistics.WELVIRIO
{
    public static class Helper
    {
        /// <summary>
        /// One value per process: each new WELVIRIOLogistics overwrites it, and the login view
        /// model, Order.GetBuildLable and GetUri all read it.
        /// </summary>
        public static LogisticsCompany Company { get; set; }

        public static string[] GetCusPas() {
            return LogisticsClientHelper.Read(Company);
        }

        /// <summary>
        /// 弹出登陆界面
        /// </summary>
        /// <returns></returns>
        public static bool ValidationLogin(ViewModels _viewModel)
        {
            // Skips the dialog only when the view model already holds an account; a null view
            // model still opens it.
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
            {
                return true;
            }
            return LoginWindow.ShowWindow(_viewModel);
        }

        /// <summary>
        /// 保存物流账户
        /// </summary>
        /// <param name="accounts">账户</param>
        /// <returns></returns>
        public static bool SaveLogistiAccountsClient(LogisticsAccount[] accounts)
        {
            return LogisticsClientHelper.SaveLogistiAccountsClient(accounts);
        }

        /// <summary>
        /// 用户验证
        /// </summary>
        /// <param name="reqBody">参数</param>
        /// <param name="token">Token</param>
        public static string UserMd5(string reqBody, string token)
        {
            var str = reqBody + "V2" + token;
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            // Of the 16-byte MD5 hash only bytes 4 to 11 are kept. BitConverter writes them as 23
            // characters like "0A-1B-...", and dropping the dashes and lowercasing leaves 16 hex
            // digits.
            return BitConverter.ToString(MD5.ComputeHash(Encoding.UTF8.GetBytes(str)), 4, 8).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 删除账户
        /// </summary>
        /// <param name="seqId"></param>
        /// <returns></returns>
        public static bool DeleteAccountClient(int seqId)
        {
            return LogisticsClientHelper.DeleteAccountClient(seqId);
        }

        /// <summary>
        /// Base64转码
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string Base64(string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// 根据物流公司返回域名地址 
        /// </summary>
        /// <param name="service">API</param>
        /// <returns></returns>
        public static string GetUri(string service)
        {
            // appSettings "WELVIRIO:<company>" (a site root ending in "/") points a company at another host.
            var root = System.Configuration.ConfigurationManager.AppSettings["WELVIRIO:" + Company];
            // A configured root replaces the built-in host; for service PackageTypeList the root
            // is followed by API/Pub/User_PackageTypeList_V2.aspx.
            if (!string.IsNullOrEmpty(root))
                return string.Format(root + "API/Pub/User_{0}_V2.aspx", service);
            switch (Company)
            {
                case LogisticsCompany.HWD: return string.Format("http://203.0.113.1:998/API/Pub/User_{0}_V2.aspx", service);
                case LogisticsCompany.HZLY: return string.Format("http://203.0.113.2:998/API/Pub/User_{0}_V2.aspx", service);
                // Other companies without a setting get an empty string instead of an address.
                default: return string.Empty;
            }
        }
    }
}
