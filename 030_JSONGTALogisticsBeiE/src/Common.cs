/*
 * Shared helpers for the carrier plugin. They read and save the login entries for each company
 * through LogisticsClientHelper, and read and write the default sender address as a JSON file
 * under the executable's directory. They also map each company to its interface URL template.
 * Calls that omit the company fall back to the static MainWindow.Company, so that field must be
 * set before the Login dialog or a parameterless lookup runs.
 */
using System;
using System.IO;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.BeiE
{
    class Common
    {
        public static Common Current { get; private set; }

        /// <summary>
        /// 获取登录账号和密码
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static string[] GetAccount(LogisticsCompany company = default(LogisticsCompany))
        {
            try
            {
                // A default value means no company was passed, so the one held by MainWindow is
                // used. Any read error gives null instead of an exception.
                if (company == default(LogisticsCompany))
                    return LogisticsClientHelper.Read(MainWindow.Company);
                else
                    return LogisticsClientHelper.Read(company);
            }
            catch {
                return null;
            }
        }

        public void SetAccount(string accountId, string password, string token)
        {
            // The token is stored as the third entry; Login passes an empty string for it.
            if (string.IsNullOrWhiteSpace(accountId)) { throw new ArgumentNullException("accountId"); }
            if (string.IsNullOrWhiteSpace(password)) { throw new ArgumentNullException("password"); }
            LogisticsClientHelper.Save(MainWindow.Company, new string[] { accountId, password, token });
        }

        /// <summary>
        /// 检测账号是否已保存
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static bool CheckAccount(LogisticsCompany company = default(LogisticsCompany))
        {
            string[] account = null;
            // Uses the same fallback as GetAccount. Any array of two or more entries counts as
            // saved, even if the entries are blank.
            if (company != default(LogisticsCompany))
            {
                account = GetAccount(company);
            }
            else
            {
                account = GetAccount();
            }
            if (account != null && account.Length >= 2)
            {
                return true;
            }
            return false;
        }

        #region 读取保存发件人地址

        /// <summary>
        /// Resolved once from the executable path and shared by ReadAddess and WriteAddess.
        /// </summary>
        public static string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting", "BeiESnderAddess.json");

        /// <summary>
        /// 读取默认发件人地址
        /// </summary>
        /// <returns></returns>
        public static SendAddressInfo ReadAddess()
        {
            return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl, SerializeType.Json);
        }
        
        /// <summary>
        /// 保存发件人地址
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool WriteAddess(SendAddressInfo info)
        {
            try
            {
                SerializeHelper.Serialize(info, SaveUrl, SerializeType.Json);
                return true;
            }
            catch (Exception ex)
            {
                // Rewrapped with the same message; AddressInfo shows that message to the user.
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Url

        public static string GetSubmitUri(LogisticsCompany companyName)
        {
            // appSettings "BeiE:<company>" (the site root, ending in "/") points a company at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["BeiE:" + companyName];
            // An empty or missing setting falls through to the built-in table below.
            if (!string.IsNullOrEmpty(host))
            {
                return host + "PostInterfaceService?method={0}";
            }
            switch (companyName)
            {
                case LogisticsCompany.宜邮UEP:
                    return "http://carrier1.example/PostInterfaceService?method={0}";
                case LogisticsCompany.碧雅BEE:
                    return "http://203.0.113.10:8888/PostInterfaceService?method={0}";
                case LogisticsCompany.EIK:
                    return "http://carrier2.example/PostInterfaceService?method={0}";
                case LogisticsCompany.绿狐Green:
                    return "http://203.0.113.11:8180/PostInterfaceService?method={0}";
                case LogisticsCompany.恒翔HX:
                    return "http://carrier3.example/PostInterfaceService?method={0}";
                case LogisticsCompany.凌绰LC:
                    return "http://carrier4.example/PostInterfaceService?method={0}";
                case LogisticsCompany.KT:
                    return "http://carrier5.example/PostInterfaceService?method={0}";
                case LogisticsCompany.Pony:
                    return "http://carrier6.example/PostInterfaceService?method={0}";
                case LogisticsCompany.通达ISY:
                    return "http://carrier7.example/PostInterfaceService?method={0}";
                default:
                    // A company without an entry gets an empty template, so formatting it leaves
                    // an empty address.
                    return "";
            }
        }

        #endregion
    }
}
