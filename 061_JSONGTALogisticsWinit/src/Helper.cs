using System;
using System.Configuration;
using System.Linq;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// The carrier's address (appSettings "Winit:Host"; the code names none), its account (app key,
    /// authorisation code, token) and the account check.
    /// </summary>
    public static class Helper
    {
        public static string GetUrl()
        {
            var host = ConfigurationManager.AppSettings["Winit:Host"];
            if (string.IsNullOrWhiteSpace(host))
                throw new Exception("未配置万邑通的服务地址(Winit:Host)");
            return host;
        }

        /// <summary>
        /// The saved app key, authorisation code and token (the token signs each request).
        /// </summary>
        public static string[] GetAccount()
        {
            return LogisticsClientHelper.Read(LogisticsCompany._wn_Conglomerate);
        }

        /// <summary>
        /// The Authorization header of the outbound-order query: the saved authorisation code.
        /// </summary>
        public static string GetAuthorization()
        {
            var account = GetAccount();
            if (account == null || account.Length < 3)
                throw new Exception("需填写授权信息");
            return account[1];
        }

        public static bool ValidationLogin()
        {
            var account = GetAccount();
            if (account != null && account.Length == 3 && !string.IsNullOrWhiteSpace(account[0]) && !string.IsNullOrWhiteSpace(account[2]))
                return true;
            return ShowLoginWindow();
        }

        /// <summary>
        /// The account window, opened apart so that a saved account is checked without loading the window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool ShowLoginWindow()
        {
            return LoginWindow.ShowWindow();
        }
    }
}
