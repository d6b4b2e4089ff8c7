/*
 * Manages logistics account credentials and the Excel lookup data used when building orders.
 * Account lists come from LogisticsClientHelper; GetAccountLDO merges an id/secret pair read
 * locally into that list and saves it. When the save succeeds, it deletes the per-company config
 * file and reloads the list. ValidationLogin passes when the orders view model already holds
 * accounts, and otherwise opens AccountView. The remaining methods read workbooks through NPOI: a
 * unit list, and a postcode-to-zone table for one company, loaded once into the shared static
 * PostAreaDic and then queried by GetPostArea.
 */
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using JSON.GTA;
using JSON.LogisticsDock;
using JSON.GTA.BLL;
using System.Collections.ObjectModel;
using System.Reflection;
using JSON.GTA.Logistics.SyveDor.Properties;
using JSON.GTA.API.Contract.Entity;
using NPOI.HSSF.UserModel;

namespace JSON.GTA.Logistics.SyveDor
{
    public static class AccountHelper
    {
        public static LogisticsCompany Company;

        /// <summary>
        /// Shared across the whole program; GetClientAccount overwrites its Id and SecretKey
        /// whenever a valid stored pair is found.
        /// </summary>
        public static LogisticsAccountLDO Account = new LogisticsAccountLDO();

        /// <summary>
        /// Accepts the stored pair only when Read returns exactly two non-blank strings; otherwise
        /// returns null and leaves the shared Account untouched.
        /// </summary>
        internal static string[] GetClientAccount(LogisticsCompany company)
        {
            var tempAccount = LogisticsClientHelper.Read(company);
            if (tempAccount != null && tempAccount.Length == 2 && !string.IsNullOrWhiteSpace(tempAccount[0]) && !string.IsNullOrWhiteSpace(tempAccount[1]))
            {
                Account.Id = tempAccount[0];
                Account.SecretKey = tempAccount[1];
                return tempAccount;
            }
            return null;
        }

        public static JSON.GTA.API.Contract.Entity.LogisticsAccount[] GetAccountsClient(LogisticsCompany company)
        {
            return LogisticsClientHelper.GetAccountsClient(company);
        }

        /// <summary>
        /// Builds the account list shown to the user, folding in any locally stored pair,
        /// persisting the result and returning either the reloaded or the in-memory list.
        /// </summary>
        internal static ObservableCollection<JSON.GTA.API.Contract.Entity.LogisticsAccount> GetAccountLDO(LogisticsCompany company)
        {
            var accounts = GetAccountsClient(company).ToList();

            LogisticsAccountLDO account = new LogisticsAccountLDO();
            var tempAccount = LogisticsClientHelper.Read(company);
            if (tempAccount != null && tempAccount.Length == 2 && !string.IsNullOrWhiteSpace(tempAccount[0]) && !string.IsNullOrWhiteSpace(tempAccount[1]))
            {
                account.Id = tempAccount[0];
                account.SecretKey = tempAccount[1];
            }
            // Id stays null when the stored pair was rejected above, so nothing is merged.
            if (account.Id != null)
            {
                var existing = accounts.FirstOrDefault(o => o.AccountPassword == account.Id);
                if (existing == null)
                {
                    // The merged entry is marked default and tagged with the company enum cast to
                    // int, as every entry carries its company code.
                    var paccount = new JSON.GTA.API.Contract.Entity.LogisticsAccount();
                    paccount.AccountPassword = account.SecretKey;
                    paccount.AccountId = account.Id;
                    paccount.LogistCompany = (int)company;
                    paccount.IsDefault = true;
                    accounts.Add(paccount);
                }
            }

            // On a successful save the local file is deleted so the same pair is not merged again
            // next time, and the list is re-read so the caller sees the saved state; otherwise the
            // merged in-memory list is returned.
            if (accounts.IsEmptyAndGreaterThanZero() && LogisticsClientHelper.SaveLogistiAccountsClient(accounts.ToArray()) && account != null)
            {
                DeleteFile(company);
                return new ObservableCollection<JSON.GTA.API.Contract.Entity.LogisticsAccount>(GetAccountsClient(company));
            }
            return new ObservableCollection<JSON.GTA.API.Contract.Entity.LogisticsAccount>(accounts);
        }

        /// <summary>
        /// 删除文档
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static bool DeleteFile(LogisticsCompany company)
        {
            // Any exception becomes false; File.Delete does not throw for a file that does not
            // exist, so a missing file still yields true.
            try
            {
                File.Delete(GetConfigPathNew(company));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the Config directory as a side effect; the file name is the enum name plus
        /// ".config", for example ExecPath\Logistics\Config\&lt;company&gt;.config.
        /// </summary>
        public static string GetConfigPathNew(LogisticsCompany company)
        {
            string path = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, company + ".config");
        }

        public static bool DeleteAccountClient(int seqId)
        {
            return LogisticsClientHelper.DeleteAccountClient(seqId);
        }

        /// <summary>
        /// True straight away when accounts are already loaded; otherwise the result is whether the
        /// account dialog closed after a successful save.
        /// </summary>
        internal static bool ValidationLogin(LogisticsOrdersViewModel _viewModel, LogisticsCompany company)
        {
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
            {
                return true;
            }
            else
            {
                return AccountView.ShowWindow(_viewModel, company);
            }
        }

        /// <summary>
        /// Holds the directory from the most recent GetPostAreaExcel call; it is rewritten on every
        /// call.
        /// </summary>
        private static string dir = string.Empty;

        /// <summary>
        /// The postcode workbook is looked up beside the executing assembly, not under
        /// AppUtility.ExecPath like the other files.
        /// </summary>
        public static string GetPostAreaExcel()
        {
            dir = GetDirectoryName();
            return Path.Combine(dir, "Post_Area.xls");
        }

        /// <summary>
        /// 获取计量单位列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetConfigPath()
        {
            // A missing workbook shows a message and returns null, which callers such as
            // ToProductLDO check before using the list.
            var filePath = Path.Combine(AppUtility.ExecPath, "Logistics", "计量单位.xls");
            if (!File.Exists(filePath))
            {
                MessageBoxHelper.ShowMessage(string.Format("{0}文件缺失", filePath));
                return null;
            }
            var list = new List<string>();
            using (Stream input = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var hssfworkbook = new HSSFWorkbook(input);
                var sheet = hssfworkbook.GetSheetAt(0);

                // Row 0 is treated as a header; each later row contributes its first cell,
                // trimmed.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    var row = sheet.GetRow(i);
                    list.Add(row.GetCell(0).StringCellValue.Trim());
                }
            }
            return list;
        }

        private static string GetDirectoryName()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        //邮编分区字典
        public static Dictionary<double, int> PostAreaDic = new Dictionary<double, int>();

        /// <summary>
        /// 获取分区
        /// </summary>
        /// <param name="company"></param>
        public static void GetPostAreaDic(LogisticsCompany company)
        {
            // Loads only while the dictionary is empty and only for this one company; for any
            // other company the dictionary is left as it is.
            if (PostAreaDic.Count < 1 && company == LogisticsCompany.宁波旭日EUB专线)
            {
                var path = GetPostAreaExcel();
                if (File.Exists(path))
                {
                    using (Stream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var hssfworkbook = new HSSFWorkbook(input);
                        // The first four sheets are read, and sheet index k becomes zone k + 1, so
                        // a postcode listed on the third sheet maps to zone 3.
                        for (int k = 0; k < 4; k++)
                        {
                            var sheet = hssfworkbook.GetSheetAt(k);
                            for (int i = 1; i <= sheet.LastRowNum; i++)
                            {
                                var row = sheet.GetRow(i);
                                // Errors from a missing row or an unreadable cell are swallowed,
                                // so that row is skipped.
                                try
                                {
                                    var postcode = row.GetCell(1).NumericCellValue;
                                    // A value below 100000 stops reading the rest of this sheet,
                                    // and the loop moves on to the next sheet.
                                    if (postcode < 100000)
                                    {
                                        break;
                                    }
                                    // When a postcode appears on several sheets, the first sheet
                                    // that lists it keeps it.
                                    if (postcode > 0 && !PostAreaDic.ContainsKey(postcode))
                                    {
                                        PostAreaDic.Add(postcode, k + 1);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取分区
        /// </summary>
        /// <param name="postcode"></param>
        /// <returns></returns>
        public static string GetPostArea(string postcode, LogisticsCompany company)
        {
            // Ensures the table is loaded, then parses the postcode as a double to match the keys:
            // "315000" finds its zone and returns, for example, "2区". A leading zero is lost in
            // parsing, so "012345" becomes 12345, which the loader never stores. Unparsable or
            // unknown postcodes, and other companies, all give "无分区".
            GetPostAreaDic(company);
            if (company == LogisticsCompany.宁波旭日EUB专线)
            {
                double q = 0;
                if (double.TryParse(postcode, out q))
                {
                    if (PostAreaDic.ContainsKey(q))
                    {
                        return string.Format("{0}区", PostAreaDic[q]);
                    }
                }
            }
            return "无分区";
        }
    }
}
