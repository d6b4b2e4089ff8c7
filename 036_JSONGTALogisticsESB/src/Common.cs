using System;
using System.Configuration;
using System.IO;
using System.Text;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.ESB
{
    /// <summary>
    /// The ESB account (account id and token, kept under LogisticsCompany.ESB), the sender address file and
    /// the service address.
    /// </summary>
    public class Common
    {
        public static Common Current { get; } = new Common();

        public static readonly string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting", "ESBSnderAddess.json");

        public string AccountId { get; private set; }

        private string Token;

        /// <summary>
        /// Reads the saved account; false when there is none.
        /// </summary>
        public bool GetAccount()
        {
            var account = LogisticsClientHelper.Read(LogisticsCompany.ESB);
            if (account == null || account.Length < 2 || string.IsNullOrWhiteSpace(account[0]) || string.IsNullOrWhiteSpace(account[1]))
                return false;
            AccountId = account[0];
            Token = account[1];
            return true;
        }

        public bool CheckAccount()
        {
            return GetAccount();
        }

        public void SetAccount(string accountId, string token)
        {
            LogisticsClientHelper.Save(LogisticsCompany.ESB, new[] { accountId, token });
            GetAccount();
        }

        /// <summary>
        /// The token as the service takes it, Base64 of its UTF-8 bytes.
        /// </summary>
        public string GetBase64Token()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Token ?? string.Empty));
        }

        public static SendAddressInfo ReadAddess()
        {
            return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl, SerializeType.Json);
        }

        public static void WriteAddess(SendAddressInfo info)
        {
            SerializeHelper.Serialize(info, SaveUrl, SerializeType.Json);
        }

        /// <summary>
        /// The service address with a {0} for the method; appSettings "ESB:Host" (ending in "/") gives it. The
        /// code names no address, so unset a request fails with a message saying so.
        /// </summary>
        public static string GetSubmitUri()
        {
            var host = ConfigurationManager.AppSettings["ESB:Host"];
            if (string.IsNullOrEmpty(host))
                throw new Exception("E速宝服务地址未设置(appSettings ESB:Host)");
            return host + "{0}";
        }
    }
}
