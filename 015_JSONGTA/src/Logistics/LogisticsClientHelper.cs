using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using iTextSharp.text;
using iTextSharp.text.pdf;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// What carrier plug-ins ask of the program: their saved credentials, the sender address,
    /// and opening or joining label files.
    /// </summary>
    public static class LogisticsClientHelper
    {
        /// <summary>
        /// A carrier's single-account credentials: the lines of Logistics\Config\&lt;Company&gt;.config.
        /// </summary>
        public static string[] Read(LogisticsCompany company)
        {
            var file = GetConfigPath(company);
            return File.Exists(file) ? File.ReadAllLines(file) : null;
        }

        public static void Save(LogisticsCompany company, string[] values)
        {
            File.WriteAllLines(GetConfigPath(company), values);
        }

        private static string GetConfigPath(LogisticsCompany company)
        {
            var dir = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, company + ".config");
        }

        public static LogisticsAccount[] GetAccounts(LogisticsCompany company)
        {
            return SettingBLL.CreateInstance().GetAccounts((int)company);
        }

        public static bool SaveLogistiAccount(LogisticsAccount account)
        {
            return SettingBLL.CreateInstance().SaveLogistiAccount(account);
        }

        public static bool SaveLogistiAccount(LogisticsAccount[] accounts)
        {
            return SettingBLL.CreateInstance().SaveLogistiAccount(accounts);
        }

        public static bool DeleteAccount(int seqId)
        {
            return SettingBLL.CreateInstance().DeleteAccount(seqId);
        }

        public static LogisticsAccount[] GetAccountsClient(LogisticsCompany company)
        {
            return GetAccounts(company);
        }

        public static bool SaveLogistiAccountClient(LogisticsAccount account)
        {
            return SaveLogistiAccount(account);
        }

        public static bool SaveLogistiAccountsClient(LogisticsAccount[] accounts)
        {
            return SaveLogistiAccount(accounts);
        }

        public static bool DeleteAccountClient(int seqId)
        {
            return DeleteAccount(seqId);
        }

        /// <summary>
        /// The current shop's sender address.
        /// </summary>
        public static Addresser GetDefaultAddresser()
        {
            return AddresserBLL.EnsureInstance().GetShopDefaultAddress(AppContext.CurrentShop);
        }

        public static void OpenUri(string uri)
        {
            Process.Start(uri);
        }

        public static void OpenFile(string fileName)
        {
            Process.Start(fileName);
        }

        public static byte[] getBety(string url)
        {
            using (var wc = new WebClient())
            {
                return wc.DownloadData(url);
            }
        }

        /// <summary>
        /// Joins the PDFs found at the URLs, in list order, into one file.
        /// </summary>
        public static void JointPdfs(List<string> urls, string fileName)
        {
            JointBytes(urls.Select(getBety).ToList(), fileName);
        }

        /// <summary>
        /// Joins PDF documents, in list order, into one file.
        /// </summary>
        public static void JointBytes(List<byte[]> pdfs, string fileName)
        {
            using (var doc = new Document())
            using (var fs = new FileStream(fileName, FileMode.Create))
            using (var copy = new PdfCopy(doc, fs))
            {
                doc.Open();
                foreach (var pdf in pdfs)
                {
                    var reader = new PdfReader(pdf);
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                        copy.AddPage(copy.GetImportedPage(reader, i));
                }
                doc.Close();
            }
        }
    }
}
