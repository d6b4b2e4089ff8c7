/*
 * Holds the logistics company chosen for this plug-in in a static property that the other calls
 * read, and passes account reads, saves and deletes to LogisticsClientHelper for that company.
 * Also provides a login check that falls back to the login window, an MD5 signature, Base64
 * encoding of text, and building request URLs from an optional configured host.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics.ZENMEREL;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;



namespace JSON.GTA.Logistics.ZENMEREL
{
    public static class Helper
    {
        /// <summary>
        /// Must be set before GetCusPas or GetAccountLDO is called, since both pass it on to pick
        /// the company's stored accounts.
        /// </summary>
        public static LogisticsCompany Company { get; set; }
        public static String[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Helper.Company);
        }

        /// <summary>
        /// 账户验证
        /// </summary>
        public static bool ValidationLogin(ViewModels _viewModel)
        {
            // Succeeds at once when at least one account is loaded. A null view model or an empty
            // account list opens the login window, and its result is returned.
            if (_viewModel!=null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
            {
                return true;
            }

            return LoginWindow.ShowWindow(_viewModel, null);
        }

        public static bool SaveLogistiAccountsClient(LogisticsAccount[] accounts)
        {
            return LogisticsClientHelper.SaveLogistiAccountsClient(accounts);
        }

        public static string UserMd5(string appId, string key, string date)
        {
            string trimmedAppId = appId.Trim();
            string trimmedKey = key.Trim();
            string text = "";
            // Hashes the UTF-8 bytes of trimmed appId, date, trimmed key and date again, in that
            // order. Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a
            // 32-character string.
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(trimmedAppId + date + trimmedKey + date));
            for (int i = 0; i < hash.Length; i++)
            {
                text += hash[i].ToString("x2");
            }
            return text;
        }

        public static bool DeleteAccountClient(int seqId)
        {
            return LogisticsClientHelper.DeleteAccountClient(seqId);
        }

        internal static System.Collections.ObjectModel.ObservableCollection<LogisticsAccount> GetAccountLDO()
        {
            var results = LogisticsClientHelper.GetAccountsClient(Helper.Company);
            // Wrapping the list in an ObservableCollection lets bound lists update when accounts
            // are added or removed.
            return new System.Collections.ObjectModel.ObservableCollection<LogisticsAccount>(results);
        }

        /// <summary>
        /// base64编码
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string Base64(string json)
        {

            string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
            return base64;
        }

        public static string GetUri(string service)
        {
            // appSettings "ZENMEREL:Host" (ending in "/") points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["ZENMEREL:Host"];
            // The service name is appended with no separator, for example GetUri("order") gives
            // the host followed directly by "order".
            return $"{(string.IsNullOrEmpty(host) ? "http://api.shipping-partner.example:8256/" : host)}{service}";
        }
    }
}
