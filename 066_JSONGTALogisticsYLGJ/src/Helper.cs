using System;
using System.Configuration;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// The carrier's company, its service address (appSettings "YLGJ:Host") and the account check.
    /// </summary>
    public static class Helper
    {
        public static LogisticsCompany Company
        {
            get { return LogisticsCompany.YLGJ; }
        }

        /// <summary>
        /// The service root the method names are added to, ending in "/"; the code names none, so unset a
        /// request fails saying so.
        /// </summary>
        public static string GetSubUri()
        {
            var host = ConfigurationManager.AppSettings["YLGJ:Host"];
            if (string.IsNullOrWhiteSpace(host))
                throw new Exception("未配置YLGJ的服务地址(YLGJ:Host)");
            return host;
        }

        /// <summary>
        /// True when the order window has an account with a token; otherwise the account window decides.
        /// </summary>
        public static bool ValidationLogin(ViewModels viewModels)
        {
            if (viewModels.Account != null && !string.IsNullOrWhiteSpace(viewModels.Account.AccountPassword))
                return true;
            return ShowLoginWindow(viewModels);
        }

        /// <summary>
        /// The account window, opened apart so that a chosen account is checked without loading the window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool ShowLoginWindow(ViewModels viewModels)
        {
            return LoginWindow.ShowWindow(viewModels);
        }
    }
}
