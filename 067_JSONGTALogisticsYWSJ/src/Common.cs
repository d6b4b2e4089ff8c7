/*
 * Keeps process-wide carrier settings in one shared instance, Current, whose account fields come
 * from LogisticsClientHelper storage. GetAccount reloads those fields when the company's .config
 * file exists, and SetAccount checks and saves new values. ReadAddess and WriteAddess keep the
 * sender address as a per-company JSON file under SaveUrl, and GetSubmitUri picks the service
 * endpoint. All of these read Current.Company, so it must be set before they are called.
 */
using System;
using System.IO;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.YWSJ
{
    /// <summary>
    /// 存储Rtb56的账号和密码等
    /// </summary>
    public class Common
    {
        public static Common Current { get; private set; }

        static Common()
        {
            SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");
            ConfigUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            Current = new Common();
        }

        Common()
        {
            // Runs before anything can assign Company, so it reads under the default enum value.
            // Any exception is swallowed, so Current is still created, with null account fields.
            try
            {
                var result = LogisticsClientHelper.Read(Company);
                // Stored order is account ID, password, then an optional label token, the same
                // order SetAccount saves.
                if (result.Length >= 2)
                {
                    AccountId = result[0];
                    AccountPassword = result[1];
                    if (result.Length >= 3)
                    {
                        this.LableToken = result[2];
                    }
                }
            }
            catch { }
        }

        public bool GetAccount(LogisticsCompany company)
        {
            // A missing <company>.config counts as no account: the three fields are cleared to
            // empty strings and false is returned.
            if (!File.Exists(Path.Combine(ConfigUrl, company + ".config")))
            {
                Current.AccountId = string.Empty;
                Current.AccountPassword = string.Empty;
                Current.LableToken = string.Empty;
                return false;
            }
            else
            {
                // Returns true even if fewer than two entries come back, leaving the earlier
                // values in place. A two-entry result keeps the previous LableToken.
                var result = LogisticsClientHelper.Read(company);
                if (result.Length >= 2)
                {
                    AccountId = result[0];
                    AccountPassword = result[1];
                    if (result.Length >= 3)
                    {
                        this.LableToken = result[2];
                    }
                }
                return true;
            }
        }

        public LogisticsCompany Company { get; set; }
        /// <summary>
        /// 当前登陆的账户
        /// </summary>
        public string AccountId { get; private set; }
        /// <summary>
        /// 当前登录密码
        /// </summary>
        public string AccountPassword { get; private set; }
        /// <summary>
        /// 当前登录打单验证玛
        /// </summary>
        public string LableToken { get; private set; }
        /// <summary>
        /// Throws ArgumentNullException before changing anything when the ID or password is blank.
        /// The token may be null or blank.
        /// </summary>
        public void SetAccount(string accountId, string password, string token)
        {
            if (string.IsNullOrWhiteSpace(accountId))
                throw new ArgumentNullException("accountId");

            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentNullException("password");

            AccountId = accountId;
            AccountPassword = password;
            LableToken = token;
            LogisticsClientHelper.Save(Company, new string[] { AccountId, AccountPassword, LableToken });
        }

        public static string SaveUrl;
        public static string ConfigUrl;
        /// <summary>
        /// 读取发件人地址
        /// </summary>
        /// <returns></returns>
        public static SendAddressInfo ReadAddess()
        {
            return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" + Common.Current.Company.ToString() + "ShipperAddess.json", SerializeType.Json);
        }


        /// <summary>
        /// 写发件人地址到文件 
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool WriteAddess(SendAddressInfo info)
        {
            try
            {
                // Any failure is rethrown as a plain Exception that carries only the message,
                // which AddressInfo shows to the user.
                SerializeHelper.Serialize(info, SaveUrl + "\\" + Common.Current.Company.ToString() + "ShipperAddess.json", SerializeType.Json);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region 方法
        /// <summary>
        /// 判断账号和密码是否为空
        /// </summary>
        /// <returns></returns>
        public bool CheckAccount()
        {
            return !string.IsNullOrWhiteSpace(AccountId) && !string.IsNullOrWhiteSpace(AccountPassword);
        }
 

        /// <summary>
        /// 获取提交URI
        /// </summary>
        /// <returns></returns>
        public static string GetSubmitUri()
        {

            // Depends on Common.Current.Company, which the YWSJLogistics constructor sets.
            // appSettings "YWSJ:<company>" points that carrier at another address.
            var host = System.Configuration.ConfigurationManager.AppSettings["YWSJ:" + Common.Current.Company];
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            // A company with no configured host and no case below gets an empty string.
            switch (Common.Current.Company)
            {
                case LogisticsCompany.河南邮政: return "http://114.55.173.251:8080/webservice/PublicService.asmx";
                case LogisticsCompany.巴林专线: return "http://ykyx.rtb56.com/webservice/PublicService.asmx";
                case LogisticsCompany.贵州邮政: return "http://edi.ux-exp.com/OrderHandler.ashx";
                case LogisticsCompany.联邦出口: return "http://lnthwl.rtb56.com/webservice/PublicService.asmx";
                case LogisticsCompany.优速宅配: return "http://customer.ydhex.com/webservice/PublicService.asmx";
                case LogisticsCompany.E邮宝: return "http://ehd.rtb56.com/webservice/PublicService.asmx";
                case LogisticsCompany.深圳邮政: return "http://server.faquna.com/webservice/PublicService.asmx";
                case LogisticsCompany.上海联投: return "http://shlt.rtb56.com/webservice/PublicService.asmx";

                default: return string.Empty;
            }
             
        }
        #endregion
    }
}
