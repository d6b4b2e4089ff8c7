/*
 * Stores, reads and checks the account token through LogisticsClientHelper, hashes text to MD5
 * hex, and picks the ELTENIA service base address. When no company is passed, reads fall back to
 * MainWindow's company. SetAccount saves under that same company, so a token saved at login is
 * what the no-argument reads return.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace JSON.GTA.Logistics.ELTENIA
{
    class Common
    {
        /// <summary>
        /// Any exception from the read is swallowed and returns null, so a failed read looks the
        /// same as a missing account.
        /// </summary>
        public static string[] GetAccount(LogisticsCompany company = default(LogisticsCompany))
        {
            try
            {
                if (company == default(LogisticsCompany))
                {
                    return LogisticsClientHelper.Read(WindowCompany());
                }
                return LogisticsClientHelper.Read(company);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The order window's company, read apart so that reading a given company's account does not load the window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static LogisticsCompany WindowCompany()
        {
            return MainWindow.Company;
        }

        public void SetAccount(string token)
        {
            if (String.IsNullOrWhiteSpace(token))
                throw new ArgumentNullException("token");

            // Saved as a one-element array because readers take the token from index 0.
            LogisticsClientHelper.Save(MainWindow.Company, new[] { token });
        }
        public static bool CheckAccount(LogisticsCompany company = default(LogisticsCompany))
        {
            string[] parameters = null;
            if (company != default(LogisticsCompany))
            {
                parameters = GetAccount(company);
            }
            else
            {
                parameters = GetAccount();
            }
            // True only for a non-null result with at least one entry; the text of that entry is
            // not checked.
            if (parameters != null && parameters.Length >= 1)
                return true;
            else
                return false;
        }

        public static string Md5(string strText)
        {
            var md5 = new MD5CryptoServiceProvider();
            var result = md5.ComputeHash(Encoding.UTF8.GetBytes(strText));
            var strResult = new StringBuilder();
            for (var i = 0; i < result.Length; i++)
            {
                // x2 gives two lowercase digits per byte (10 becomes 0a), so the 16-byte hash
                // always gives 32 characters.
                strResult.Append(result[i].ToString("x2"));
            }
            return strResult.ToString();
        }

        public static string GetSubUri(LogisticsCompany Company)
        {
            if (Company == LogisticsCompany.ELTENIA)
            {
                // appSettings "ELTENIA:Host" (ending in "/") points the plug-in at another host.
                var host = System.Configuration.ConfigurationManager.AppSettings["ELTENIA:Host"];
                if (!string.IsNullOrEmpty(host))
                {
                    return host;
                }
                if (LogisticsHelper.IsSandBox())
                {
                    return "http://127.0.0.1:8089/";
                }
                else
                {
                    return "http://203.0.113.10:8089/";
                }
            }
            // Other companies get an empty base, so appending an endpoint name yields only that
            // relative name.
            return string.Empty;
        }
    }
}
