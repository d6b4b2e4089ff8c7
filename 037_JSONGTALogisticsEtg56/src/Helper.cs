/*
 * Gathers the carrier plug-in's static helpers. It stores the sender address as JSON beside the
 * executable and reads or deletes saved carrier credentials. In ValidationLogin it checks that
 * both an account and a sender address exist, opening the login and address dialogs when either is
 * missing. Create builds the SOAP client for the parcel web service and GetLabelUri builds the
 * label PDF address, each letting appSettings override the default host. The remaining methods
 * read, write and test a PrintSetup.config file under Logistics\Config and turn service error
 * codes into messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Logistics.Etg56.Service;
using System.ServiceModel;
using System.Xml;
using JSON.GTA.ControlLibrary;
using System.IO;
using JSON.GTA.Logistics.Etg56.Properties;

namespace JSON.GTA.Logistics.Etg56
{
    /// <summary>
    /// 助手类
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// 保存地址
        /// </summary>
        public static string SaveUrl = Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Setting", "Etg56SnderAddess.json");

        /// <summary>
        /// Gets the company.
        /// </summary>
        /// <value>The company.</value>
        public static LogisticsCompany Company
        {
            get
            {
                return LogisticsCompany.EUB_ETG56;
            }
        }

        /// <summary>
        /// 读取地址
        /// </summary>
        /// <returns></returns>
        public static SendAddressInfo ReadAddess()
        {
            // The file's existence is not checked here, so callers such as ValidationLogin test
            // File.Exists before calling.
            return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl, SerializeType.Json);
        }


        /// <summary>
        /// 写入地址数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool WriteAddess(SendAddressInfo info)
        {
            try
            {
                SerializeHelper.Serialize(info, SaveUrl, SerializeType.Json);
                return true;
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so the original exception type and stack trace
                // are lost, and the method never returns false.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 获取Etg56账号
        /// </summary>
        /// <returns></returns>
        public static string[] GetAccountPwd()
        {
            // ValidationLogin reads the returned array as the account id at index 0 and the
            // password at index 1.
            return JSON.GTA.Logistics.LogisticsClientHelper.Read(JSON.GTA.Logistics.LogisticsCompany.EUB_ETG56);
        }
        /// <summary>
        /// 删除登录Etg56账号密码记录
        /// </summary>
        /// <returns></returns>
        public static bool DeleteAccount()
        {
            return JSON.GTA.Logistics.LogisticsClientHelper.DeleteAccount(1);
        }


        /// <summary>
        /// Validations the login.
        /// </summary>
        public static bool ValidationLogin(ViewModels _viewModel)
        {
            #region 登录Etg56的账号密码

            SendAddressInfo add = null;
            if (File.Exists(Helper.SaveUrl))
                add = Helper.ReadAddess();
            // Fast path: at least one loaded account plus a saved sender address means nothing has
            // to be asked.
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0 && add != null)
            {
                return true;
            }
            else
            {
                if (_viewModel.Accounts == null || _viewModel.Accounts.Count <= 0)
                {
                    // Prefills the login dialog with stored credentials when any exist; otherwise
                    // the dialog opens with an empty account.
                    var acc = JSON.GTA.Logistics.LogisticsClientHelper.Read(JSON.GTA.Logistics.LogisticsCompany.EUB_ETG56);
                    var logAcc = new LogisticsAccount();
                    if (acc != null && acc.Any())
                    {
                        logAcc.AccountId = acc[0];
                        logAcc.AccountPassword = acc[1];
                    }

                    // The dialog's result is ignored. Success shows only through
                    // _viewModel.Accounts, which the login window reloads after a successful save.
                    LoginWindow.ShowWindow(_viewModel, logAcc);
                }
            }

            //如果地址信息为null
            if (add == null)
            {
                // The address file is re-read only when the dialog returns true. A cancelled
                // dialog leaves add null, and the method then returns false.
                var dict = JSON.GTA.Logistics.Etg56.AddressInfo.ShowDialog(null, "填写寄件人地址");
                if (dict == true)
                {
                    if (File.Exists(Helper.SaveUrl))
                        add = Helper.ReadAddess();
                }
            }
            // Both conditions are checked again after the dialogs, so true means an account and an
            // address are now both present.
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0 && add != null)
            {
                return true;
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns></returns>
        public static ParcelOprWebServiceClient Create()
        {
            // The binding is built in code, so no client endpoint entry is needed in the
            // application configuration.
            BasicHttpBinding httpBinding = new BasicHttpBinding();

            httpBinding.AllowCookies = false;
            httpBinding.BypassProxyOnLocal = false;
            httpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // With TransferMode.Buffered, WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize, so both are int.MaxValue.
            httpBinding.MaxBufferSize = int.MaxValue;
            httpBinding.MaxBufferPoolSize = System.Int32.MaxValue;
            httpBinding.MaxReceivedMessageSize = System.Int32.MaxValue;
            httpBinding.MessageEncoding = WSMessageEncoding.Text;   //文本传输

            httpBinding.TextEncoding = System.Text.Encoding.UTF8;   //编码
            httpBinding.TransferMode = TransferMode.Buffered;       //缓存传输
            httpBinding.UseDefaultWebProxy = true;

            //基本信息配置
            httpBinding.ReaderQuotas = new XmlDictionaryReaderQuotas
            {
                MaxDepth = 32,
                MaxStringContentLength = int.MaxValue,
                MaxArrayLength = 16384,
                MaxBytesPerRead = 4096,
                MaxNameTableCharCount = 16384
            };

            //安全配置
            httpBinding.Security.Mode = BasicHttpSecurityMode.None;
            // Mode None sends plain HTTP without credentials, and in that mode the transport and
            // message credential settings that follow are not applied.
            httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            httpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            httpBinding.Security.Transport.Realm = "";
            httpBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
            httpBinding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;

            //实例化API对象
            // appSettings "Etg56:ServiceUri" points the plug-in at another service address.
            string address = System.Configuration.ConfigurationManager.AppSettings["Etg56:ServiceUri"] ?? "http://sys.etg56.com:8880/wb_lc/cxf/ParcelOprWebService?wsdl";
            // The client is returned as built; the caller uses it and is responsible for closing
            // it.
            ParcelOprWebServiceClient webServiceClient = new ParcelOprWebServiceClient(httpBinding,
                new EndpointAddress(address));

            return webServiceClient;
        }

        /// <summary>
        /// The carrier's label page for the parcels' reference numbers, as a PDF on the given paper; appSettings
        /// "Etg56:LabelHost" (ending in "/") points it at another site.
        /// </summary>
        public static string GetLabelUri(string userId, string[] refNos, string paperType)
        {
            var host = System.Configuration.ConfigurationManager.AppSettings["Etg56:LabelHost"] ?? "http://sys.etg56.com/";
            // userId (null becomes empty) and the comma-joined reference numbers are URL-escaped,
            // but paperType is inserted as given. Example: refNos {"A1","B2"} become
            // apRefNo=A1%2CB2. A null refNos throws from string.Join.
            return string.Format("{0}apiLabelPrint/freemarkerPrint?&apUserId={1}&apRefNo={2}&abOrder=&abOrderType=&abColset=N&printNumber=6&sellerID=1&pageType={3}&buyerID=0&printPosition=0&consignor=1&prTime=0&itemTitle=0&bglabel=1&mergePrint=1&refNo=0&sysAccount=1&barcodePrint=0&printType=pdf&fontSize=8&peihuo=0&nlreturn=0",
                host, Uri.EscapeDataString(userId ?? ""), Uri.EscapeDataString(string.Join(",", refNos)), paperType);
        }

        public static string GetErrorMsg(int errorCode)
        {
            // Codes 0 to 5 map to fixed messages. Any other code, negative ones included, gives
            // the unknown-error text.
            switch (errorCode)
            {
                case 0:
                    return "执行成功";
                case 1:
                    return "验证失败";
                case 2:
                    return "操作失败";
                case 3:
                    return "当前帐号上传中";
                case 4:
                    return "数据不附合要求,如调整状态时,只能调整到已经确认";
                case 5:
                    return "客户参考号重复";
                default:
                    return "未知错误";
            }
        }


        /// <summary>
        /// Gets the accounts.
        /// </summary>
        /// <returns></returns>
        public static string[] GetAccounts()
        {
            // Reads PrintSetup.config line by line. Unlike GetConfigPath, this does not create the
            // folder, and a missing file throws.
            return File.ReadAllLines(Path.Combine(Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Config"), "PrintSetup.config"));
        }

        public static void WriteAccounts(params string[] datas)
        {
            // GetConfigPath creates the Config folder when it is missing, so the write below does
            // not fail on the directory.
            var path = GetConfigPath();
            if (File.Exists(path))
            {
                var lines = new List<string>();
                for (int i = 0; i < datas.Length; i++)
                {
                    lines.Add(datas[i]);
                }

                // Either branch overwrites the file with one line per argument, in order. Passing
                // no arguments leaves an empty file.
                File.WriteAllLines(path, lines);
            }
            else
            {
                File.WriteAllLines(path, datas);
            }
        }

        public static string GetConfigPath()
        {
            var dir = Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return Path.Combine(dir, "PrintSetup.config");
        }

        public static bool IsSandBox()
        {
            // Reports only whether the file exists, whatever its contents.
            return File.Exists(Path.Combine(Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Config"), "PrintSetup.config"));
        }
    }
}
