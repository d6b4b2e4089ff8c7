/*
 * Supplies the shared static helpers for the China Postal plug-in: reading a channel spreadsheet
 * next to the assembly, building and signing form posts to the remote order, label and
 * business-data endpoints, and managing accounts. Service addresses come from GetSubUri, which
 * depends on the static Company set by ChinaPostalNewLogistics, so Company must be assigned first.
 * Each signed post uses GetStrMd5 over the payload plus the account key. GetAccounts moves
 * accounts kept in the older string store into SettingBLL, deletes the old config file once that
 * save succeeds, then returns what SettingBLL holds or an empty list.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using JSON.GTA;
using JSON.GTA.BLL;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    public static class Helper
    {
        /// <summary>
        /// Holds the assembly directory; it is rewritten on each GetdataExcel call.
        /// </summary>
        static string dir = string.Empty;

        public static string GetdataExcel()
        {
            dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(dir, "ChinaPostalNew.xls");
        }

        /// <summary>
        /// Reads the first sheet of ChinaPostalNew.xls, skipping row 0 as a header, and builds one
        /// Channel from the first four text cells of each later row. A missing file yields an empty
        /// list. Every data row is expected to exist and to hold text in cells 0 to 3.
        /// </summary>
        public static List<Channel> GetCountries()
        {
            List<Channel> list = new List<Channel>();
            if (File.Exists(GetdataExcel()))
            {
                // Opened for reading only; the spreadsheet must not be open for writing elsewhere
                // while this runs.
                using (Stream stream = new FileStream(GetdataExcel(), FileMode.Open, FileAccess.Read))
                {
                    var workBook = new HSSFWorkbook(stream);

                    var sheet = workBook.GetSheetAt(0);
                    // LastRowNum is zero-based and inclusive, so a sheet with a header and three
                    // data rows gives LastRowNum 3 and rows 1 to 3 are read.
                    for (int rowIndex = 1; rowIndex <= sheet.LastRowNum; rowIndex++)
                    {
                        var row = sheet.GetRow(rowIndex);
                        var channel = new Channel(row.GetCell(0).StringCellValue,
                        row.GetCell(1).StringCellValue, row.GetCell(2).StringCellValue, row.GetCell(3).StringCellValue);
                        list.Add(channel);
                    }
                }

            }
            return list;
        }

        public static LogisticsCompany Company { get; set; }

        /// <summary>
        /// Counts a login as valid whenever an account is selected on the view model; the account's
        /// fields are not checked.
        /// </summary>
        public static bool ValidationLogin(ViewModels viewModels)
        {
            if (viewModels.Account != null)
            {
                return true;
            }
            return false;
        }

        private static void CreateXmlElement(XmlWriter writer, string name, string value)
        {
            writer.WriteElementString(name, value);
        }

        /// <summary>
        /// Posts with no body to the business-type query endpoint and returns the raw response
        /// text; unlike the signed posts it waits up to 60 seconds.
        /// </summary>
        public static string GetPostData()
        {
            var request = WebRequest.Create(GetSubUri() + "pcp/businessDataService/getBusinessData?queryType=queryBusinessType") as HttpWebRequest;
            RequestHelper.CreateSecurityProtocol();
            request.Method = "post";
            request.ProtocolVersion = HttpVersion.Version10;
            request.KeepAlive = true;
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.ReadWriteTimeout = 60000;
            request.Timeout = 60000;

            using (var respons = (HttpWebResponse)request.GetResponse())
            {
                using (var streamReader = new StreamReader(respons.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Sends an order: the JSON is signed with the account key, then the JSON and signature are
        /// URL-encoded into a form body with the account name as ecCompanyId and the product
        /// number. Timeouts are 10 seconds and the response body is returned unparsed.
        /// </summary>
        public static string GetPostData(string json, Account account, string productno)
        {
            var request = WebRequest.Create(GetSubUri() + "pcp/orderService/OrderReceiveBack") as HttpWebRequest;
            RequestHelper.CreateSecurityProtocol();
            string sign = GetStrMd5(json, account.Key);
            string postDataStr = string.Format("logistics_interface={0}&data_digest={1}&msg_type=B2C_TRADE&ecCompanyId={2}&data_type=JSON&biz_product_no={3}",
                                           HttpUtility.UrlEncode(json, Encoding.UTF8), HttpUtility.UrlEncode(sign, Encoding.UTF8), account.Name, productno);
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            request.Method = "post";
            request.ProtocolVersion = HttpVersion.Version10;
            request.KeepAlive = true;
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.ReadWriteTimeout = 10000;
            request.Timeout = 10000;
            byte[] _postData = Encoding.UTF8.GetBytes(postDataStr);
            using (var req = request.GetRequestStream())
            {
                req.Write(_postData, 0, _postData.Length);
                req.Close();
            }
            using (var respons = (HttpWebResponse)request.GetResponse())
            {
                using (var streamReader = new StreamReader(respons.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
        /// <summary>
        /// Returns true when the selected account has a pickup code; otherwise it shows a message
        /// asking the user to edit the account and returns false. The view model's Account must not
        /// be null.
        /// </summary>
        public static bool IsGetFileString(ViewModels _viewModels)
        {
            if (!string.IsNullOrWhiteSpace(_viewModels.Account.WhCode))
            {
                return true;
            }
            MessageBoxHelper.ShowDialogMessage("当前账号揽收编号为空,请编辑当前账号填写");
            return false;
        }
        public static string GetAddressFileName()
        {
            return Path.Combine(JSON.GTA.AppUtility.DataPath, "ChinaPostalSharingInformation.xml");
        }
        /// <summary>
        /// Reads pairs of hex digits into bytes, so "0A1B" has length 4, gives a 2-byte buffer and
        /// yields 0x0A, 0x1B. Runs of three spaces are collapsed to one first. The rest must be hex
        /// digits of even length; with an odd length the last Substring has only one character left
        /// and throws.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            s = s.Replace("   ", " ");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }
        /// <summary>
        /// Reads the whole file as UTF-8 while letting other readers share it. If the first attempt
        /// fails with the Chinese message for a file held by another process, it waits 5 seconds
        /// and tries once more with isOne false. Any other failure, or a second failure, is
        /// rethrown as a generic submission-failed exception that does not carry the original.
        /// </summary>
        public static string GetFileString(string path, bool isOne = true)
        {
            try
            {
                using (FileStream File = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (StreamReader Reader = new StreamReader(File, Encoding.UTF8))
                {
                    return Reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("正由另一进程使用") & isOne)
                {
                    Thread.Sleep(5000);
                    return GetFileString(path, false);
                }
                throw new Exception("提交订单失败,接口异常请重试或者稍后再试!");
            }

        }
        /// <summary>
        /// Downloads a label for the account marked IsSelected, throwing when there is none. The
        /// json argument is the bar code: it is both signed and sent as barCode, while Code goes
        /// out unencoded as pageType.
        /// </summary>
        public static string GetPostData(string json, string Code)
        {
            var account = GetAccounts()?.FirstOrDefault(o => o.IsSelected);
            if (account == null) throw new Exception("账号不能为空");
            var request = WebRequest.Create(GetSubUri() + "pcp/surface/download") as HttpWebRequest;
            RequestHelper.CreateSecurityProtocol();
            string sign = GetStrMd5(json, account.Key);

            // The placeholders are numbered out of order: {2} is the encoded json and {3} the
            // encoded version "2.0".
            string postDataStr = string.Format("ecCompanyId={0}&dataDigest={1}&version={3}&barCode={2}&pageType={4}",
                                           HttpUtility.UrlEncode(account.Name, Encoding.UTF8),
                                           HttpUtility.UrlEncode(sign, Encoding.UTF8),
                                           HttpUtility.UrlEncode(json, Encoding.UTF8),
                                           HttpUtility.UrlEncode("2.0", Encoding.UTF8),
                                           Code);

            request.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
            request.Method = "post";
            request.ProtocolVersion = HttpVersion.Version10;
            request.KeepAlive = true;
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.ReadWriteTimeout = 10000;
            request.Timeout = 10000;

            byte[] _postData = Encoding.UTF8.GetBytes(postDataStr);
            using (var req = request.GetRequestStream())
            {
                req.Write(_postData, 0, _postData.Length);
                req.Close();
            }
            using (var respons = (HttpWebResponse)request.GetResponse())
            {
                using (var streamReader = new StreamReader(respons.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the payload followed directly by the key, so the same payload
        /// under another key gives another digest; the 16-byte MD5 result comes back as a
        /// 24-character Base64 string.
        /// </summary>
        public static string GetStrMd5(string json, string key)
        {

            var md5 = new MD5CryptoServiceProvider();

            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(json + key));

            return Convert.ToBase64String(hash, 0, hash.Length);
        }
        /// <summary>
        /// Returns the raw strings stored for the current Company, the same source GetAccounts
        /// migrates from.
        /// </summary>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Helper.Company);
        }
        /// <summary>
        /// Picks the service root only for ChinaPostalNew: a non-empty ChinaPostalNew:Host setting
        /// wins, otherwise the sandbox flag chooses between two fixed roots. For any other Company
        /// value it returns an empty string.
        /// </summary>
        public static string GetSubUri()
        {
            if (Company==LogisticsCompany.ChinaPostalNew)
            {
                // appSettings "ChinaPostalNew:Host" (ending in "/") points the plug-in at another host.
                var host = System.Configuration.ConfigurationManager.AppSettings["ChinaPostalNew:Host"];
                if (!string.IsNullOrEmpty(host))
                {
                    return host;
                }
                if (LogisticsHelper.IsSandBox())
                {
                    return "https://211.156.197.248/pcpErp-web/a/";
                }
                else
                {
                    return "https://my.ems.com.cn/pcpErp-web/a/";
                }
            }
            return string.Empty;
        }


        public static List<Account> GetAccounts()
        {
            var logistics = LogisticsClientHelper.Read(Helper.Company);
            string whcode = "";
            // The pickup code for three-field entries comes from the shared information file,
            // whose content is parsed as JSON into Information.
            if (File.Exists(GetAddressFileName()))
            {
                whcode = Newtonsoft.Json.JsonConvert.DeserializeObject<Information>(GetFileString(GetAddressFileName())).WhCode;
            }
            List<Account> accounts = new List<Account>();
            // The stored array is flat: groups of three are name, key and selected flag; groups of
            // four are name, key, pickup code and selected flag. Six entries give two three-field
            // accounts and eight give two four-field ones; twelve pass both checks, so both loops
            // run. A flag that bool.Parse rejects silently stops that loop, keeping the accounts
            // it already added.
            if (logistics != null && logistics.Length >= 2)
            {
                try
                {
                    if (logistics.Length % 3 == 0)
                    {
                        for (int index = 0; index < logistics.Length / 3; index++)
                        {
                            accounts.Add(new Account(logistics[index * 3], logistics[index * 3 + 1], whcode, bool.Parse(logistics[index * 3 + 2])));
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    if (logistics.Length % 4 == 0)
                    {
                        for (int index = 0; index < logistics.Length / 4; index++)
                        {
                            accounts.Add(new Account(logistics[index * 4], logistics[index * 4 + 1], logistics[index * 4 + 2], bool.Parse(logistics[index * 4 + 3])));
                        }
                    }
                }
                catch { }
            }
            // Drops later entries whose Name and Key match an earlier one, keeping the first.
            var newAccounts = new List<Account>(); foreach (var item in accounts)
            {
                if (newAccounts == null || newAccounts.Count == 0) { newAccounts.Add(item); continue; }
                if (newAccounts.FirstOrDefault(t => t.Name == item.Name && t.Key == item.Key) == null)
                    newAccounts.Add(item);
            }

            if (newAccounts != null && newAccounts.Any())
            {
                var accountsToSave = newAccounts.Select(s => new LogisticsAccount() { AccountId = s.Name, AccountPassword = s.Key, LogistCompany = (int)LogisticsCompany.ChinaPostalNew, Extend1 = s.WhCode, Extend2 = s.CustomName, IsDefault = s.IsSelected });
                // The old config file is removed only after SettingBLL reports the save, so a
                // failed save leaves it to be migrated on a later call.
                var saved = SettingBLL.CreateInstance().SaveLogistiAccount(accountsToSave.ToArray());
                if (saved)
                {
                    File.Delete(Helper.GetConfigPath(Helper.Company));
                }
            }
            var logisticsAccounts = SettingBLL.CreateInstance().GetAccounts((int)LogisticsCompany.ChinaPostalNew);
            if (logisticsAccounts != null && logisticsAccounts.Any())
            {
                // Maps stored fields back: Extend1 is the pickup code, Extend2 the custom name and
                // SeqId the Id.
                return logisticsAccounts.Select(s => new Account(s.AccountId, s.AccountPassword, s.Extend1, s.IsDefault) { CustomName = s.Extend2, Id = s.SeqId }).ToList();
            }
            else
            {
                return new List<Account>();
            }
        }

        /// <summary>
        /// Saves one account, sending its Id as SeqId, and returns the SeqId on the config after
        /// the save, or 0 when the save reports failure.
        /// </summary>
        public static int SaveAccounts(LogisticsCompany company, Account datas)
        {
            var config = new LogisticsAccount()
            {
                AccountId = datas.Name,
                AccountPassword = datas.Key,
                LogistCompany = (int)company,
                Extend1 = datas.WhCode,
                Extend2 = datas.CustomName,
                IsDefault = datas.IsSelected,
                SeqId = datas.Id
            };
            var result = SettingBLL.CreateInstance().SaveLogistiAccount(config);
            if (result)
            {
                return config.SeqId;
            }
            return 0;
        }

        /// <summary>
        /// Any exception from the delete is reported as false.
        /// </summary>
        public static bool Delete(int id)
        {
            try
            {
                return SettingBLL.CreateInstance().DeleteAccount(id);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the Logistics\Config folder under the executable path if needed and returns the
        /// company's file inside it, for example ChinaPostalNew.config.
        /// </summary>
        public static string GetConfigPath(LogisticsCompany company)
        {
            var configDir = Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(configDir))
            {
                Directory.CreateDirectory(configDir);
            }
            return Path.Combine(configDir, string.Format("{0}.config", company.ToString()));
        }
        /// <summary>
        /// Returns true only for an exact, case-sensitive match against the 15 two-letter codes
        /// listed; null gives false.
        /// </summary>
        public static bool GetCountCode(string countCode)
        {
            var codes = new string[] { "FR", "DE", "NZ", "NO", "AM", "MA", "AU", "BY", "EE", "MY", "TH", "SG", "GE", "KR", "GB" };
            if (codes.Contains(countCode))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
