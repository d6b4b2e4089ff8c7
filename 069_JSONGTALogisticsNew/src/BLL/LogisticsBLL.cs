/*
 * Builds requests for the logistics SDK's LogisticsService and turns its replies into label bytes
 * or forecast results, with helpers for the local CaiNiao print client. getPrintByte merges a
 * channel's print and logistics configuration into one ConfigInfo list and adds account
 * credentials, or for CaiNiao makes sure the print client is running. It then calls Print and
 * accepts whichever result form comes back: a URL fetched by GetPdfLabelByUrl, raw bytes, a
 * stream, or JSON print data sent to a printer through CaiNiaoPrintSocket. GetPrinters and that
 * JSON path both poll fields on a socket from CaiNiaoPrintSocket.Create, blocking the calling
 * thread while they wait. SubmitForecast maps an order and its declared products into a forecast
 * request and returns the success flag and error text.
 */
using Garnevex.Logistics.Sdk.Common.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity.CaiNiao;
using JSON.GTA.LogisticsNew.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Enums;
using WebUtility = JSON.GTA.Utilities.WebUtility;
using LogisticsConfig = JSON.GTA.LogisticsNew.Model.LogisticsConfig;

namespace JSON.GTA.LogisticsNew.BLL
{
    public partial class LogisticsBLL: INotifyPropertyChanged
    {
        /// <summary>
        /// Static instance of the class, created once when the type initialises.
        /// </summary>
        private static readonly LogisticsBLL _current = new LogisticsBLL();

        /// <summary>
        /// Gets the CAINIAO printbyte.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="channel">The channel.</param>
        /// <returns>System.Byte[][].</returns>
        /// <exception cref="System.Exception"></exception>
        private byte[] getPrintByte(PrintManagerModel order, LogisticsManager channel)
        {
            //云打印方式或者Json方式
            if (channel != null)
            {
                // The channel's numeric company value is cast straight to the enum; it decides
                // both the credential path below and which company the service targets.
                var company = (LogisticsCompanyEnum)channel.LogisticsCompany;
                // Print configuration entries are added first and channel logistics entries after
                // them, in that order; entries with the same code are not merged, so both stay in
                // the list.
                var configInfo = new List<ConfigInfo>();
                //打印ConfigInfo 注意请使用菜鸟的打印格式 JSON
                if (!string.IsNullOrWhiteSpace(channel.PrintConfiguration))
                {
                    // Each entry's Code becomes Identity and its Value becomes ConfigValue; a
                    // blank configuration string adds nothing.
                    var configInfos = JsonConvert.DeserializeObject<LogisticsConfig[]>(channel.PrintConfiguration);
                    foreach (var config in configInfos)
                    {
                        configInfo.Add(new ConfigInfo
                        {
                            Identity = config.Code,
                            ConfigValue = config.Value
                        });
                    }
                }

                //获取渠道的配置
                if (!string.IsNullOrWhiteSpace(channel.LogisticsConfiguration))
                {
                    var configInfos = JsonConvert.DeserializeObject<LogisticsConfig[]>(channel.LogisticsConfiguration);
                    foreach (var config in configInfos)
                    {
                        configInfo.Add(new ConfigInfo
                        {
                            Identity = config.Code,
                            ConfigValue = config.Value
                        });
                    }
                }

                // Stays empty for CaiNiao, which prints through the local client rather than with
                // account credentials.
                List<ConfigInfo> authInfo = new List<ConfigInfo>();

                if (company != LogisticsCompanyEnum.CaiNiao)
                {
                    //账户信息
                    var account = Accounts.FirstOrDefaultForThread(item => item.Id == order.AccountId);
                    // The account is found by the order's AccountId, and its AccountInfo JSON
                    // holds credentials in the same Code/Value shape as the channel configuration.
                    var accounts = JsonConvert.DeserializeObject<LogisticsConfig[]>(account.AccountInfo);
                    foreach (var config in accounts)
                    {
                        authInfo.Add(new ConfigInfo
                        {
                            Identity = config.Code,
                            ConfigValue = config.Value
                        });
                    }
                }
                else
                {
                    // Makes sure the local CNPrintClient process is running before the print
                    // request; this can wait on a dialog until the user makes a choice.
                    StartCNPrint();
                }

                var service = new LogisticsService(new LogisticsAuthInfo() { LogisticsCompany = company, AuthInfo = authInfo, FromGta = true });

                // One PrintModel is sent, carrying the order's single PrintNo, its shop identity
                // and the signed-in application account, so each call asks for one print number.
                var data = new RequestPrintData
                {
                    ChannelCode = channel.LogisticsChannelId,
                    CompanyCode = company,
                    ConfigInfos = configInfo,
                    PrintDatas = new List<PrintModel> {
                         new PrintModel{
                             ShopIdentity=order.Shop.ShopIdentity,
                             Account = AppContext.AccountName,
                             PassWord = AppContext.AccountPassword,
                             UserId = AppContext.AccountId,
                             PrintNos=new List<string>{order.PrintNo}
                         }
                    }
                };
                var printResult = service.Print(data);
                if (!printResult.IsSuccess)
                {
                    // A failed print surfaces the SDK's error text as the exception message.
                    throw new Exception(printResult.ErrorMessages);
                }
                else
                {
                    // Result forms are checked in a fixed order: URL, then byte buffer, then
                    // stream, then serialized JSON. Only the first one present is used, and if
                    // none is present the method falls through to return null.
                    if (!string.IsNullOrWhiteSpace(printResult.Url))
                    {
                        return GetPdfLabelByUrl(printResult.Url);
                    }
                    else if (printResult.ByteBuffer != null)
                    {
                        return printResult.ByteBuffer;
                    }
                    else if (printResult.Stream != null)
                    {
                        return printResult.Stream.ToArray();
                    }
                    else if (printResult.SerializationObj != null)
                    {
                        // SerializationObj is parsed as a JSON array; each element has an
                        // order_code and a cloud_print_data_list of objects with print_data and
                        // template_url_list, and each element becomes one CaiNiaoPrintData.
                        JArray caiNiaoPrintData = JArray.Parse(printResult.SerializationObj.ToString());
                        List<CaiNiaoPrintData> printDatas = new List<CaiNiaoPrintData>();
                        foreach (JToken item in caiNiaoPrintData)
                        {
                            JArray models = item.Value<JArray>("cloud_print_data_list");
                            List<PrintTemplate> printTemplates = new List<PrintTemplate>();
                            foreach (JToken model in models)
                            {
                                // template_url_list is kept as its raw JSON text rather than
                                // parsed into a list.
                                printTemplates.Add(new PrintTemplate() { PrintData = model.Value<string>("print_data"), TemplateUrl = model["template_url_list"].ToString() });
                            }
                            printDatas.Add(new CaiNiaoPrintData(item.Value<string>("order_code"), printTemplates.ToArray()));
                        }
                        if (printDatas.Any())
                        {
                            // Each call gets its own GUID-named folder under the executable path's
                            // _temp\PDF, and the target PDF gets a GUID name inside it.
                            var folder = Path.Combine(AppUtility.ExecPath, "_temp", "PDF", Guid.NewGuid().ToString());
                            Directory.CreateDirectory(folder);
                            var printSocket = CaiNiaoPrintSocket.Create();
                            // The instance id ties this request to its entry in the socket's
                            // PrintResult dictionary. The entry is added before the order is sent,
                            // and the polling loop below reads PrintByteData from that same entry.
                            var instanseid = Guid.NewGuid().ToString();
                            var filename = Path.Combine(folder, Guid.NewGuid() + ".pdf");
                            printSocket.PrintResult.Add(instanseid, new CaiNiaoPrintResult(new CaiNiaoPrintOrder(), filename));
                            if (GetPrinters().Any())
                            {
                                // The first printer reported is used; "true" is passed to
                                // PrintOrder as given.
                                var printer = GetPrinters().First();
                                printSocket.PrintOrder(printer, "true", instanseid, printDatas.ToArray());
                            }
                            else
                            {
                                // Thrown when no printer is listed; the message tells the user to
                                // check that the print component started properly.
                                throw new Exception("云打印获取打印机列表失败，请检查菜鸟打印组件是否启动正常！");
                            }
                            // This polls every 100 ms. It returns once the socket has filled
                            // PrintByteData for this instance id; after 300 checks (30 seconds)
                            // without it, no label is returned.
                            var checks = 0;
                            while (true)
                            {

                                if (printSocket.PrintResult[instanseid].PrintByteData != null)
                                {
                                    return printSocket.PrintResult[instanseid].PrintByteData;
                                }
                                else if (++checks > 300)
                                {
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(100);
                                }
                            }
                        }
                    }

                }
            }
            // Null is also the result when channel is null, or when the print succeeded but gave
            // no usable output or timed out.
            return null;
        }

        public List<string> GetPrinters()
        {
            //打印中心与打印测试界面打开时都会获取打印机 节省加载
            CaiNiaoPrintSocket printSocket = CaiNiaoPrintSocket.Create();
            // A non-empty Printers list already held by the socket is returned at once, with no
            // request sent.
            if (printSocket.Printers != null && printSocket.Printers.Any())
            {
                return printSocket.Printers;
            }
            else
            {
                // Otherwise a getPrinters request is sent, and the reply is awaited by the loop
                // below.
                printSocket.GetPrinters();
            }
            // This waits in 1-second steps until the socket reports that the getPrinters reply has
            // arrived, or for 30 checks, after which the socket's error is thrown.
            var checks = 0;
            while (true)
            {
                if (printSocket.getPrintersStatus || ++checks > 30)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
            var printerList = new List<string>();
            // getPrintersStatus being true means a reply arrived; its content is read from the
            // socket's result JObject.
            if (printSocket.getPrintersStatus)
            {
                var jResult = printSocket.result;
                // A reply for any other command gives null rather than an empty list.
                if (jResult.Value<string>("cmd") == "getPrinters")
                {
                    var msg = jResult.Value<string>("msg");
                    var jPrinters = jResult.Value<JArray>("printers");
                    foreach (JToken jPrinter in jPrinters)
                    {
                        var printerStatus = jPrinter.Value<string>("status");
                        var printerType = jPrinter.Value<string>("type");
                        var printerName = jPrinter.Value<string>("name");
                        // Every printer's name is added whatever its status or type.
                        printerList.Add(printerName);
                    }
                    return printerList;
                }
                return null;
            }
            else
            {
                // On timeout the socket's errorMessage becomes the exception text.
                throw new Exception(printSocket.errorMessage);
            }
        }

        /// <summary>
        /// The response is read in 2048-byte chunks into memory; a stream that ends short of its
        /// declared content length throws.
        /// </summary>
        public byte[] GetPdfLabelByUrl(string urlString)
        {
            var request = WebRequest.Create(urlString);
            using (var response = request.GetResponse())
            using (var ms = new MemoryStream())
            {
                // For example, a 5000-byte body is read as 2048, 2048 and 904 bytes; the next Read
                // returns 0, and since 5000 is at least ContentLength 5000 the loop ends.
                var buffer = new byte[2048];
                using (var stream = response.GetResponseStream())
                {
                    while (true)
                    {
                        // Read returns 0 only at end of stream, which is when the collected length
                        // is compared with the declared length.
                        var bytesRead = stream.Read(buffer, 0, buffer.Length);
                        if (bytesRead > 0)
                        {
                            ms.Write(buffer, 0, bytesRead);
                        }
                        else if (ms.Length >= response.ContentLength)
                        {
                            break;
                        }
                        else
                        {
                            throw new IOException("Response ended before the declared content length.");
                        }
                    }
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Starts the cn print.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public bool StartCNPrint()
        {
            // Loops so the user can retry from the dialog; each pass first checks whether a
            // CNPrintClient process is already running.
            while (true)
            {
                // If the client is already running, true is returned at once without touching the
                // registry.
                if (!Process.GetProcesses().Contains(p => p.ProcessName == "CNPrintClient"))
                {
                    try
                    {
                        var entry = string.Empty;
                        var RegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";
                        // The client's path is read from the default value of its App Paths key
                        // under HKLM; a missing key or value throws and lands in the catch below.
                        var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryPath + "CNPrintClient.exe");
                        var value = key.GetValue(entry);
                        if (key.GetValueKind(entry) == Microsoft.Win32.RegistryValueKind.String)
                        {
                            Process.Start(value.ToString());
                            // After launching, waits five seconds before reporting success, giving
                            // the client time to start.
                            Thread.Sleep(5000);
                            return true;
                        }
                    }
                    catch
                    {
                        // The dialog offers Download, retry (Tautology) and Cancel. Download opens
                        // the installer address and loops again, retry just re-checks, and any
                        // other answer leaves the loop.
                        var result = UserInterfaceFactory.Message.ShowDialogWindow("启动菜鸟打印组件", "未能启动菜鸟打印组件,若已安装请手动启动菜鸟打印组件，若未安装请点击下载，然后安装，请安装完成之后再重试打印", new string[] { Keywords.Download, Keywords.Tautology, Keywords.CancelButton }, Keywords.Download, Keywords.CancelButton);
                        if (result == Keywords.Download)
                        {
                            WebUtility.OpenUri(new Uri("http://cloudprint.cainiao.com/cloudprint/client/CNPrintSetup.exe"), false);
                            continue;
                        }
                        else if (result == Keywords.Tautology)
                        {
                            continue;
                        }
                    }
                    // Reached when the registry value is not a string or the user cancels, after
                    // which the method returns false.
                    break;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private Dictionary<string, ThirdChannel> GetChannelDic(string company)
        {
            Dictionary<string, ThirdChannel> dicStand = new Dictionary<string, ThirdChannel>();
            try
            {

                // Loads the channel list XML for the lower-cased company from the API base URI,
                // then maps each Channel node's SmtChannelCode to its third-party code and name.
                XmlDocument xml = WebUtility.LoadXml(string.Format(LogisticsChannelUrlFormat, WebUtility.GetApiUri(), company.ToLower()));
                List<LogisticsChannel> logisticsChannels = new List<LogisticsChannel>();
                foreach (XmlNode xn in xml.SelectNodes("Channels/Channel"))
                {
                    string smtChannelCode = xn.GetAttributeValue("SmtChannelCode");
                    string channelCode = xn.GetAttributeValue("ThirdChannelCode");
                    string channelName = xn.GetAttributeValue("ThirdChannelName");
                    // When a SmtChannelCode repeats, the first entry is kept and later ones are
                    // ignored.
                    if (!dicStand.ContainsKey(smtChannelCode))
                    {
                        dicStand.Add(smtChannelCode, new ThirdChannel()
                        {
                            ChannelCode = channelCode,
                            ChannelName = channelName
                        });
                    }
                }
                return dicStand;
            }
            catch (Exception ex)
            {
                // Any failure while loading or reading is thrown again as a plain Exception
                // carrying only the message.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 线上使用
        /// </summary>
        /// <param name="order"></param>
        /// <param name="channelCode"></param>
        /// <param name="logisticsCompany"></param>
        /// <param name="accountId"></param>
        public Dictionary<bool, string> SubmitForecast(LogisticsOrderInfo order, string channelCode, string logisticsCompany, int accountId)
        {
            // The order is marked as submitting and its message cleared before any mapping, so
            // these are set even if a later step throws.
            order.SubmitStatus = WarehouseSubmitStatus.Submiting;
            order.Message = string.Empty;
            // logisticsCompany must be an enum member name or number; Enum.Parse is case-sensitive
            // here and throws for anything else.
            LogisticsCompanyEnum company = (LogisticsCompanyEnum)Enum.Parse(typeof(LogisticsCompanyEnum), logisticsCompany);
            // Weights are turned from kilograms into thousandths, so a declared weight of 0.25
            // becomes 250, and Insurance is sent as the Price; ConfigInfo is sent empty.
            RequestSubData data = new RequestSubData
            {
                CompanyCode = company,
                ChannelCode = channelCode,
                ConfigInfo = new List<ConfigInfo>(),
                OrderInfo = new OrderInfo
                {
                    Address1 = order.Receiver.StreetAddress,
                    City = order.Receiver.City,
                    Contact = order.Receiver.Name,
                    CountryCode = order.Receiver.Country,
                    Province = order.Receiver.Province,
                    County = order.Receiver.County,
                    PostCode = order.Receiver.Postcode,
                    TrademanageId = order.Receiver.TrademanageId,
                    Tel = order.Receiver.Phone,
                    Phone = order.Receiver.Mobile,
                    Email = order.Receiver.Email,
                    DoorPlate = order.Receiver.HouseNumber,
                    Fax = order.Receiver.Fax,
                    OnlineOrderNo = order.TradeOrderId.ToString(),
                    OrderRemark = order.Remark,
                    PackageNumber = order.PackageId,
                    ShopIdentity = order.Shop.ShopIdentity,
                    TrackingNo = order.TrackingNo,
                    Price = (decimal)order.Insurance,
                    Weight = (decimal)order.DeclareWeigth * 1000,
                    TaxId = order.TaxId
                }
            };

            var Dic_Country = CountryCodeBll.EnsureInstance();
            // The receiver's country code must be a key in the country table, which supplies both
            // the Chinese and English country names.
            data.OrderInfo.CountryCn = Dic_Country[order.Receiver.Country].CnName;
            data.OrderInfo.CountryEn = Dic_Country[order.Receiver.Country].EnName;


            data.OrderInfo.OrderDetails = new List<OrderDetailInfo>();

            foreach (var item in order.DeclareProducts)
            {
                // Each declared product becomes one detail line carrying the order's currency and
                // tax id; ChildId is sent as null when it has no value.
                var orderDetail = new OrderDetailInfo
                {
                    Currency = order.CurrencyCode,
                    DeclareValue = (decimal)item.ProductDeclareAmount,
                    DeclareWeight = (decimal)item.ProductWeight * 1000, //GTA单位是kg
                    HsCode = item.HsCode,
                    ImageUrl = item.ImageUrl,
                    TradeNameCn = item.CategoryCnDesc,
                    TradeNameEn = item.CategoryEnDesc,
                    Quantity = item.ProductNum,
                    Uint = item.Uint,
                    SkuCode = item.StoreCode,
                    ProductId = item.ProductId.ToString(),
                    ChildId = item.ChildId == null ? null : item.ChildId.ToString(),
                    Title = item.Title,
                    Properties = item.Properties,
                    LinkUrl = item.LinkUrl,
                    Remark = item.Remark,
                    IsFragile = item.IsBreakable,
                    IsCosmetic = item.IsAneroidMarkup,
                    IsLithiumBattery = item.IsContainsBattery,
                    IsPureBattery = item.IsOnlyBattery,
                    TaxNumber = order.TaxId,
                    IsLiquid = item.IsLiquid,
                    IsPowder = item.IsPowder
                };
                data.OrderInfo.OrderDetails.Add(orderDetail);
            }





            //账户信息
            var account = Accounts.FirstOrDefaultForThread(item => item.Id == accountId);
            // Credentials come from the account chosen by accountId, in the same Code/Value form
            // used by getPrintByte.
            var accounts = JsonConvert.DeserializeObject<LogisticsConfig[]>(account.AccountInfo);
            List<ConfigInfo> authInfo = new List<ConfigInfo>();
            foreach (var config in accounts)
            {
                authInfo.Add(new ConfigInfo
                {
                    Identity = config.Code,
                    ConfigValue = config.Value
                });
            }
            var service = new LogisticsService(new LogisticsAuthInfo() { LogisticsCompany = company, AuthInfo = authInfo, FromGta = true });

            var result = service.LogisticsForecast(data);
            // The result is packed as a one-entry dictionary keyed by IsSuccess, with the SDK's
            // error text as its value; the order's submit status is left as set above.
            return new Dictionary<bool, string>() { { result.IsSuccess, result.ErrorMessages } };
        }


        public static string Md5(string strText)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Hashes the UTF-8 bytes of the text; each of the 16 hash bytes is then written as two
            // lowercase hex digits, giving a 32-character string.
            byte[] buffer = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strText)); //MD5 计算
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (byte b in buffer)
            {
                builder.Append(b.ToString("x2"));//X2  大写  x2小写  
            }
            return builder.ToString();
        }

        /// <summary>
        /// Logger for this class, created once when the type initialises.
        /// </summary>
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

    }
}
