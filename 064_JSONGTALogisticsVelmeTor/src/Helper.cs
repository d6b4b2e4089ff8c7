/*
 * Resolves carrier endpoint addresses, keeps an upload-mode flag in a text file, and manages the
 * logistics accounts stored through LogisticsClientHelper. GetUrl and getPriceUrl first look for
 * an appSettings override through GetHost, and otherwise pick a fixed address for each
 * LogisticsCompany. VerifyLogin lets callers skip the LoginWindow dialog when their view model
 * already holds accounts. GetAccountLDO folds a legacy ID/secret pair into the client account list
 * and saves that list. Only after the save succeeds does it remove the company's config file,
 * through DeleteFile and GetConfigPathNew.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.LogisticsDock;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
namespace JSON.GTA.Logistics.VelmeTor
{
    internal static class Helper
    {
        public static LogisticsCompany Company { get; set; }

        public static bool IsUpload { get; set; }

        /// <summary>
        /// Full path &lt;ExecPath&gt;\Logistics\IsUpload.txt. GetReadLine reads this file and
        /// Writes replaces it; both take the path as it is set here.
        /// </summary>
        public static string path = System.IO.Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "IsUpload.txt");

        /// <summary>
        /// 获取服务器地址
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static string GetUrl(LogisticsCompany company)
        {
            var host = GetHost(company);
            if (!string.IsNullOrEmpty(host))
            {
                // The trailing "?" lets callers append a query directly. PrintLabels adds
                // "action=getOrderPrintLabel" to this string.
                return host + "WebCOrder?";
            }
            switch (company)
            {
                case LogisticsCompany.VelmeTor:
                    {
                        return "http://carrier1.example/WebCOrder?";
                    }
                case LogisticsCompany.XiamenYuanboBusiness:
                    {
                        return "http://carrier2.example/WebCOrder?";
                    }
                case LogisticsCompany.ValtetixYundingBusiness:
                    {
                        return "http://carrier3.example/WebCOrder?";
                    }
                case LogisticsCompany.ShaoxingLaiyue:
                    {
                        return "http://203.0.113.10:8888/WebCOrder?";
                    }
                case LogisticsCompany.DGshaxiading:
                    {
                        return "http://carrier4.example:8180/WebCOrder?";
                    }
                case LogisticsCompany.Xiamenpunctual:
                    {
                        return "https://carrier5.example/WebCOrder?";
                    }
                case LogisticsCompany.HZEmail:
                    {
                        return "http://carrier6.example/WebCOrder?";
                    }
                case LogisticsCompany.HZCainiao:
                    {
                        return "http://carrier7.example/WebCOrder?";
                    }
                case LogisticsCompany.NBTaidawanbang:
                    {
                        return "http://203.0.113.20:8086/WebCOrder?";
                    }
                default:
                    {
                        // Only the companies listed above have an address. Any other value throws,
                        // and the message uses the company's display name.
                        throw new Exception(string.Format("未实现{0}的地址匹配", company.GetDisplayName()));
                    }
            }
        }

        /// <summary>
        /// appSettings "VelmeTor:&lt;company&gt;" (a site root ending in "/") points a carrier at another host.
        /// </summary>
        private static string GetHost(LogisticsCompany company)
        {
            // The key is built from the enum name, as in "VelmeTor:ShaoxingLaiyue". AppSettings
            // returns null for a missing key, and both callers treat null like an empty string,
            // meaning no override.
            return System.Configuration.ConfigurationManager.AppSettings["VelmeTor:" + company];
        }

        /// <summary>
        /// 获取预估费用接口订单地址
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static string getPriceUrl(LogisticsCompany company)
        {
            // Unlike GetUrl, an unmatched company does not throw here. It falls back to the
            // ValtetixYundingBusiness price address.
            var host = GetHost(company);
            if (!string.IsNullOrEmpty(host))
            {
                // The override root is shared with GetUrl. Only the path and query differ here.
                return host + "APIPrice?action=getPrice";
            }
            switch (company)
            {
                case LogisticsCompany.VelmeTor:
                    {
                        return "http://carrier1.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.XiamenYuanboBusiness:
                    {
                        return "http://carrier2.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.ValtetixYundingBusiness:
                    {
                        return "http://carrier3.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.ShaoxingLaiyue:
                    {
                        return "http://203.0.113.10:8888/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.DGshaxiading:
                    {
                        return "http://carrier4.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.Xiamenpunctual:
                    {
                        return "http://carrier5.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.HZEmail:
                    {
                        return "http://carrier6.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.HZCainiao:
                    {
                        return "http://carrier7.example/APIPrice?action=getPrice";
                    }
                case LogisticsCompany.NBTaidawanbang:
                    {
                        return "http://203.0.113.20:8086/APIPrice?action=getPrice";
                    }
                default:
                    {
                        return "http://carrier3.example/APIPrice?action=getPrice";
                    }
            }
        }

        /// <summary>
        /// 验证登录
        /// </summary>
        /// <param name="_viewModel"></param>
        /// <param name="company"></param>
        /// <returns></returns>
        public static bool VerifyLogin(CreateOrders.ViewModel _viewModel, LogisticsCompany company)
        {
            // Skips the dialog when the view model already holds at least one account. A null view
            // model or an empty list goes to the dialog instead.
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
            {
                return true;
            }

            // Returns true only when the user saves an account in the modal LoginWindow.
            // Cancelling or closing the window gives false.
            return LoginWindow.Login(_viewModel, company);
        }

        /// <summary>
        /// 请空登录信息，但是保留了用户名
        /// </summary>
        /// <param name="company"></param>
        internal static void ClearLogin(LogisticsCompany company)
        {
            var user = LogisticsClientHelper.Read(company);
            // A null result, or an array with fewer than two entries, is left untouched. Otherwise
            // exactly two entries are written back: the first entry and an empty second one. Any
            // extra entries are therefore dropped.
            if (user != null && user.Length >= 2)
            {
                LogisticsClientHelper.Save(company, new string[] { user[0], "" });
            }
        }

        /// <summary>
        /// 查看上传方式
        /// </summary>
        /// <returns></returns>
        public static string GetReadLine()
        {
            try
            {
                // The whole file text is returned, not just the first line. A missing file or a
                // read failure propagates to the caller as an exception.
                return File.ReadAllText(path);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 保存上传方式
        /// </summary>
        /// <returns></returns>
        public static void Writes(string content)
        {
            // The file is written before parsing. bool.Parse accepts "true" or "false" in any
            // letter case, with surrounding whitespace. Other text throws FormatException after
            // the file has already changed, so IsUpload keeps its old value in that case.
            File.WriteAllText(path, content);
            IsUpload = bool.Parse(content);
        }

        /// <summary>
        /// 修改或添加账户(客户端方法)
        /// </summary>
        /// <param name="accounts"></param>
        /// <returns></returns>
        public static bool SaveLogistiAccountsClient(LogisticsAccount[] accounts)
        {
            // Passes straight through to LogisticsClientHelper, as do DeleteAccountClient and
            // GetAccountsClient below.
            return JSON.GTA.Logistics.LogisticsClientHelper.SaveLogistiAccountsClient(accounts);
        }

        /// <summary>
        /// 删除客户端账户
        /// </summary>
        /// <param name="seqId"></param>
        public static bool DeleteAccountClient(int seqId)
        {
            return JSON.GTA.Logistics.LogisticsClientHelper.DeleteAccountClient(seqId);
        }

        /// <summary>
        /// 读取客户端账户
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static LogisticsAccount[] GetAccountsClient(LogisticsCompany company)
        {
             return JSON.GTA.Logistics.LogisticsClientHelper.GetAccountsClient(company);
        }

        /// <summary>
        /// 把旧账户信息移到新账户列表中显示
        /// </summary>
        /// <returns></returns>
        internal static ObservableCollection<LogisticsAccount> GetAccountLDO(LogisticsCompany company)
        {
            var allAccount = GetAccountsClient(company).ToList();
            LogisticsAccountLDO account = new LogisticsAccountLDO();
            string[] user = JSON.GTA.Logistics.LogisticsClientHelper.Read(company);
            // The legacy pair is used only when Read returns exactly two entries and neither one
            // is blank. In every other case account.Id stays null and nothing is merged.
            if (user != null && user.Length == 2 && !string.IsNullOrWhiteSpace(user[0]) && !string.IsNullOrWhiteSpace(user[1]))
            {
                account.Id = user[0];
                account.SecretKey = user[1];
            }
            // Duplicates are matched by exact, case-sensitive AccountId. For example, a legacy
            // "C100" is not added if "C100" already exists, but it would be added next to "c100".
            // A merged entry is marked IsDefault.
            if (account.Id != null && allAccount.FirstOrDefault(o => o.AccountId == account.Id)==null)
            {
                allAccount.Add(new LogisticsAccount
                {
                     AccountPassword = account.SecretKey,
                     AccountId = account.Id,
                     LogistCompany = (int)company ,
                     IsDefault = true
                });
            }

            //客户端存储
            LogisticsAccountLDO OldAccout = new LogisticsAccountLDO();
            // The config file is deleted only after the merged list has been saved. If
            // IsEmptyAndGreaterThanZero fails or the save returns false, the legacy file stays and
            // the unsaved in-memory list is returned.
            if (allAccount.IsEmptyAndGreaterThanZero() && SaveLogistiAccountsClient(allAccount.ToArray()) && account != null)
            {
                DeleteFile(company);
                // Reloads from storage so the caller sees the accounts as they were saved rather
                // than the local list.
                return new ObservableCollection<LogisticsAccount>(GetAccountsClient(company));
            }
            else
            {
                return new ObservableCollection<LogisticsAccount>(allAccount);
            }
        }

        /// <summary>
        /// 删除旧账号
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static bool DeleteFile(LogisticsCompany company)
        {
            try
            {
                // File.Delete does not throw for a missing file, so this also returns true when
                // there was nothing to delete. Any other failure yields false. GetConfigPathNew
                // creates the Config folder even on this path.
                File.Delete(GetConfigPathNew(company));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Creates the Config folder as a side effect. For example, LogisticsCompany.VelmeTor gives
        /// &lt;ExecPath&gt;\Logistics\Config\VelmeTor.config, because the enum name is used as the
        /// file name.
        /// </summary>
        public static string GetConfigPathNew(LogisticsCompany company)
        {
            var path = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            return Path.Combine(path, company.ToString() + ".config");
        }
    }
}
