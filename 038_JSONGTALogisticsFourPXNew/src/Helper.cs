using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// The 4PX open platform as this plug-in uses it: the app's keys and addresses, the accounts (each an access
    /// token as AccountId and a refresh token as AccountPassword, named by Extend1), the code and refresh-token
    /// exchanges, the signed API call, the saved order options and the option lists.
    /// </summary>
    public static class Helper
    {
        public static LogisticsCompany Company { get; private set; } = LogisticsCompany.FOUR_PX_NEW;

        public static string AppKey;

        public static string AppSecret;

        /// <summary>
        /// The address the platform sends the seller back to with the code.
        /// </summary>
        public static string GTAUrl = "https://www.portal.example/Login/apilogin.aspx";

        /// <summary>
        /// The platform's site root; appSettings "FourPXNew:Host" gives another one.
        /// </summary>
        public static string LogisticsUrl;

        /// <summary>
        /// The saved order options (JSON), as last read or saved.
        /// </summary>
        public static string Content;

        static Helper()
        {
            if (LogisticsHelper.IsSandBox())
            {
                LogisticsUrl = "https://open.sandbox.4px.com";
                AppKey = "YOUR_SANDBOX_APP_KEY";
                AppSecret = "YOUR_SANDBOX_APP_SECRET";
            }
            else
            {
                LogisticsUrl = "https://open.4px.com";
                AppKey = "YOUR_APP_KEY";
                AppSecret = "YOUR_APP_SECRET";
            }
            LogisticsUrl = ConfigurationManager.AppSettings["FourPXNew:Host"] ?? LogisticsUrl;
        }

        public static void initialize(LogisticsCompany company)
        {
            Company = company;
        }

        public static string ConfigPath
        {
            get { return Path.Combine(AppUtility.ExecPath, "Logistics", "Config"); }
        }

        private static string SettingFile
        {
            get { return Path.Combine(LogisticsHelper.SettingPath, Company + "Setting.json"); }
        }

        public static List<Channel> IncludeBatterys { get; } = new List<Channel> { new Channel("Y", "带电"), new Channel("N", "不带电") };

        public static List<Channel> IsReturnOnDomestics { get; } = new List<Channel> { new Channel("Y", "是"), new Channel("N", "否") };

        public static List<Channel> DeliverTypes { get; } = new List<Channel> { new Channel("1", "1") };

        public static List<Channel> DutyTypes { get; } = new List<Channel> { new Channel("U", "U") };

        public static List<Channel> Currencys { get; } = new List<Channel> { new Channel("USD", "USD") };

        public static ObservableCollection<LogisticsAccount> GetAccounts()
        {
            return new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccountsClient(Company) ?? new LogisticsAccount[0]);
        }

        public static bool SaveLogistiAccountClient(LogisticsAccount account)
        {
            return LogisticsClientHelper.SaveLogistiAccountClient(account);
        }

        public static bool SaveLogistiAccountsClient(LogisticsAccount[] accounts)
        {
            return LogisticsClientHelper.SaveLogistiAccountsClient(accounts);
        }

        public static bool DeleteAccountClient(int seqId)
        {
            return LogisticsClientHelper.DeleteAccountClient(seqId);
        }

        /// <summary>
        /// True when the window has an account, else when the seller authorises one.
        /// </summary>
        public static bool VerifyLogin(ViewModel viewModel)
        {
            if (viewModel.Account != null)
                return true;
            if (!Authorization.ShowWindow(viewModel))
                return false;
            viewModel.GetAccount();
            return viewModel.Account != null;
        }

        /// <summary>
        /// The seller's code exchanged for tokens: [access token, refresh token, the account's name].
        /// </summary>
        public static string[] GetToken(string code, string name)
        {
            var tokens = TokenRequest("grant_type=authorization_code&code=" + Uri.EscapeDataString(code));
            return new[] { tokens.Value<string>("access_token"), tokens.Value<string>("refresh_token"), name };
        }

        /// <summary>
        /// Takes new tokens for the account's refresh token and keeps them in the account.
        /// </summary>
        public static void RefreshTokenAccount(LogisticsAccount account, IEnumerable<LogisticsAccount> accounts)
        {
            var tokens = TokenRequest("grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(account.AccountPassword ?? string.Empty));
            account.AccountId = tokens.Value<string>("access_token");
            account.AccountPassword = tokens.Value<string>("refresh_token");
            SaveLogistiAccountClient(account);
        }

        private static JObject TokenRequest(string grant)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                var data = string.Format("client_id={0}&client_secret={1}&{2}&redirect_uri={3}", AppKey, AppSecret, grant, GTAUrl);
                var reply = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(LogisticsUrl + "/accessToken/get", Encoding.UTF8.GetBytes(data))));
                var error = reply.Value<string>("error_description");
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
                return reply;
            }
        }

        /// <summary>
        /// Calls an API method with the account's access token: the query app_key, format, method, timestamp
        /// and v, signed with the MD5 of that query without '&amp;' and '=', the body and the app secret.
        /// </summary>
        public static string GetPostData(string method, string accountId, string body)
        {
            var timestamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            var query = string.Format("app_key={0}&format=json&method={1}&timestamp={2}&v=1.0", AppKey, method, timestamp);
            var signed = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(query.Replace("&", "").Replace("=", "") + body + AppSecret));
            var sign = string.Concat(signed.Select(b => b.ToString("x2")));
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var uri = string.Format("{0}/router/api/service?{1}&sign={2}&access_token={3}", LogisticsUrl, query, sign, accountId);
                return Encoding.UTF8.GetString(client.UploadData(uri, Encoding.UTF8.GetBytes(body)));
            }
        }

        /// <summary>
        /// The message an order shows for a failed submit.
        /// </summary>
        public static string GerError(string message, Order order)
        {
            return message;
        }

        public static string GetSettingClient()
        {
            if (Content == null && File.Exists(SettingFile))
                Content = File.ReadAllText(SettingFile);
            return Content;
        }

        public static bool SaveSettingClient(string json)
        {
            File.WriteAllText(SettingFile, json);
            return true;
        }
    }
}
