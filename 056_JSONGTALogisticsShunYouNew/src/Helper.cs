using JSON.GTA.Logistics;

namespace JSON.GTA.Logistics.ShunYouNew
{
    public static class Helper
    {
        public static LogisticsCompany Company;

        /// <summary>
        /// Credentials are accepted only as exactly two non-blank entries: customer name, then
        /// customer code. Otherwise the login dialog decides the result.
        /// </summary>
        public static bool ValidationLogin()
        {
            string[] inf = LogisticsClientHelper.Read(Company);
            if (inf != null && inf.Length == 2 && !(string.IsNullOrWhiteSpace(inf[0]) || string.IsNullOrWhiteSpace(inf[1])))
            {
                return true;
            }
            else
            {
                return LoginWindow.ShowWindow();
            }
        }

        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        public static string GetSendFileName()
        {
            if (Helper.Company == LogisticsCompany.新顺友)
            {
                return System.IO.Path.Combine(JSON.GTA.AppUtility.DataPath, "ShunYouNewSendAddress.xml");
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a format string with "{0}" for the API operation. For any company other than 新顺友
        /// it returns an empty string, so requests would have no valid address.
        /// </summary>
        public static string CreadOrderUri()
        {
            if (Helper.Company == LogisticsCompany.新顺友)
            {
                if (LogisticsHelper.IsSandBox())
                {
                    return "https://api.sandbox.sypost.com/logistics/{0}";
                }
                return "https://api.sypost.com/logistics/{0}";
            }
            return string.Empty;
        }
    }
}
