/*
 * Opens links and loads remote XML, builds the marketplace page links the application shows, and
 * chooses which API host the rest of the code talks to. Links with the jsongta scheme are handed
 * to an in-app command handler. Any other link is started with the browser named in the
 * DefaultBrowser.txt setting, or with the shell's default handler, and Internet Explorer is tried
 * if that fails. OptimalRoute fills the shared _apiUri, _openUri and _networkKind fields, either
 * from app settings or by timing two candidate hosts through GetResult. GetApiUri and GetOpenUri
 * return null until it has run, so it has to be called first.
 */
using JSON.GTA.IM.SDK;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Xml;

namespace JSON.GTA.Utilities
{
    public static class WebUtility
    {
        /// <summary>
        /// Sets the process-wide limit on concurrent HTTP connections to each host before any
        /// member of this class runs. The .NET Framework default for client applications is 2,
        /// which would make parallel requests wait on each other.
        /// </summary>
        static WebUtility()
        {
            ServicePointManager.DefaultConnectionLimit = 256;
        }

        public static void OpenUrl(Uri uri)
        {
            // Passing true means a failure to open the link is swallowed, so this overload never
            // throws because of the browser.
            OpenUri(uri, true);
        }

        public static void OpenUrl(string uriString)
        {
            // An empty or whitespace string is rejected up front, although an unparseable string
            // is not (see below).
            if (string.IsNullOrWhiteSpace(uriString))
            {
                throw new ArgumentNullException("uriString");
            }
            if (uriString.IndexOf("//") == 0)
            {
                uriString = "http:" + uriString;
            }
            Uri uri;
            // A string that still isn't an absolute URI is dropped silently, and nothing is opened
            // or thrown.
            if (Uri.TryCreate(uriString, UriKind.Absolute, out uri))
            {
                OpenUrl(uri);
            }
            return;
        }

        public static void OpenUri(Uri uri, bool ignoreException)
        {
            try
            {
                // The scheme is compared case-insensitively. The host part (Buy for links made by
                // GetBuyUri) and the raw query string, including its leading '?', are passed to
                // ExceMethod instead of any browser.
                if (string.Compare(uri.Scheme, "jsongta", true) == 0)
                {
                    UserInterfaceFactory.Common.ExceMethod(uri.Host, uri.Query);
                }
                //如果用户有选择默认浏览器 那就调用默认浏览器  否则使用系统默认浏览器
                else
                {
                    ProcessStartInfo startInfo;

                    // With no browser set, the URL itself is the file to start and the shell picks
                    // its handler. Otherwise the named program is started with the URL as its
                    // argument.
                    string browserName = AppUtility.ReadForSetting("DefaultBrowser.txt");
                    if (string.IsNullOrWhiteSpace(browserName))
                        startInfo = new ProcessStartInfo(uri.AbsoluteUri);
                    else
                        startInfo = new ProcessStartInfo(browserName, uri.AbsoluteUri);

                    startInfo.Verb = "open";
                    startInfo.CreateNoWindow = true;
                    Process.Start(startInfo);
                }
            }
            catch
            {
                // Any exception from the first attempt lands here, including one thrown by the
                // jsongta command handler, and a second attempt is made with Internet Explorer.
                try
                {
                    Process openProcess = new Process()
                    {
                        StartInfo =
                        {
                            FileName = "iexplore.exe",
                            Arguments = uri.LocalPath,
                            Verb = "open",
                            CreateNoWindow = true
                        }
                    };
                    openProcess.Start();
                    // Close only releases this Process object's handle. The started browser keeps
                    // running.
                    openProcess.Close();
                }
                catch
                {
                    // When the caller asked for errors, the exception rethrown is the one from the
                    // Internet Explorer attempt, and the first failure is lost.
                    if (!ignoreException)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Makes up to three download attempts with one WebClient. It returns the first document
        /// that parses and null after three failures. A download or parse exception, or a response
        /// with no byte 60 in it, uses up one attempt.
        /// </summary>
        public static XmlDocument LoadXml(string uriString)
        {
            using(WebClient webClient=new WebClient())
            {
                for(int i = 0; i < 3; i++)
                {
                    try
                    {
                        webClient.Headers[HttpRequestHeader.ContentType] = "text/plain";
                        byte[] buffer = webClient.DownloadData(uriString);
                        // Parsing starts at the first byte with value 60, so any bytes before it
                        // are skipped. An index of -1 means there is no such byte, and the loop
                        // moves on to the next attempt.
                        int startIndex = buffer.IndexOf<byte>(60);
                        if (startIndex != -1)
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            // The bytes are always decoded as UTF-8, whatever charset the server
                            // reports.
                            xmlDocument.LoadXml(Encoding.UTF8.GetString(buffer, startIndex, buffer.Length - startIndex));
                            return xmlDocument;
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Turns one value into a page link for the chosen format. For most formats an empty or
        /// null value gives null. For example, AliEditProduct with "123" gives the product publish
        /// page with productId=123 in its query. Formats not listed here, including the Shopee edit
        /// and product formats that need two values, also give null.
        /// </summary>
        public static string GetHref(HrefFormats hrefFormat, string hrefValue)
        {
            string result = null;
            switch (hrefFormat)
            {
                case HrefFormats.None:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = hrefValue;
                        }
                        break;
                    }
                case HrefFormats.AliOrderDetail:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("http://trade.aliexpress.com/order_detail.htm?orderId={0}", hrefValue);
                        }
                        break;
                    }
                case HrefFormats.AliEditDetailModuleInfo:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://gsp.aliexpress.com/apps/wsproduct/detailmodule/editSelfModule?spm=5261.24489826.0.0.7b8c4edfS3cecV&moduleId={0}", (object)hrefValue);
                   
                        }
                        break;
                    }
                case HrefFormats.AliEditDetailModuleInfotwo:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://gsp.aliexpress.com/apps/wsproduct/detailmodule/editRelationProductModule?spm=5261.24489826.0.0.7b8c4edfS3cecV&moduleId={0}", (object)hrefValue);

                        }
                        break;
                    }
                case HrefFormats.AliAddDetailModuleInfoForRelation:
                    {
                            // This format and the next one return a fixed link and ignore
                            // hrefValue, even when it is empty.
                            result = "https://gsp.aliexpress.com/apps/wsproduct/detailmodule/editRelationProductModule?spm=5261.24489826";
                        break;
                    }
                case HrefFormats.AliAddDetailModuleInfoForCostom:
                    {
                        result = "https://gsp.aliexpress.com/apps/wsproduct/detailmodule/editSelfModule?spm=5261.24489826";
                        break;
                    }
                case HrefFormats.AliProductDetail:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://csp.aliexpress.com/apps/product/list?spm=5261.newworkbench.0.0.701d4edf429nhQ&channelId=36375&tab=online_product", (object)hrefValue);
                        }
                        break;
                    }
                case HrefFormats.AliEditProduct:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://gsp.aliexpress.com/apps/product/publish?productId={0}", hrefValue);
                        }
                        break;
                    }
                case HrefFormats.AliProduct:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("http://www.aliexpress.com/item/Info/{0}.html", hrefValue);
                        }
                        break;
                    }

                case HrefFormats.ShopeeProductDetail:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://seller.shopee.cn/portal/product/list/all?cnsc_shop_id={0}", hrefValue);
                        }
                        break;
                    }
                case HrefFormats.ShopeeGlobalProductDetail:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://seller.shopee.cn/portal/product/mtsku/list?cnsc_shop_id={0}", hrefValue);
                        }
                        break;
                    }

                case HrefFormats.AriseEditProduct:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            // The value is placed after the '?' as the whole query string, so the
                            // caller must pass ready-made key=value pairs.
                            result = string.Format("https://csp.aliexpress.com/m_apps/product/publish?{0}", hrefValue);
                        }
                        break;
                    }
                case HrefFormats.AriseProductDetail:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://csp.aliexpress.com/m_apps/product/list?channelId={0}", hrefValue);
                        }
                        break;
                    }
                default:
                    break;
            }
            return result;
        }

        public static string GetHref(HrefFormats hrefFormat, string hrefValue,string hrefValue2,string site= "my")
        {
            string result = null;
            switch (hrefFormat)
            {
                case HrefFormats.None:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = hrefValue;
                        }
                        break;
                    }
                case HrefFormats.ShopeeEditProduct:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://seller.shopee.cn/portal/product/{0}/?cnsc_shop_id={1}", hrefValue, hrefValue2);
                        }
                        break;
                    }
                case HrefFormats.ShopeeProduct:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://{2}.xiapibuy.com/product/{0}/{1}/", hrefValue, hrefValue2, site);
                        }
                        break;
                    }
                case HrefFormats.ShopeeGlobalEditProduct:
                    {
                        if (!string.IsNullOrEmpty(hrefValue))
                        {
                            result = string.Format("https://seller.shopee.cn/portal/product/mtsku/{0}?cnsc_shop_id={1}", hrefValue, hrefValue2);
                        }
                        break;
                    }
                default:
                    break;
            }
            return result;
        }


        /// <summary>
        /// Builds a jsongta-scheme link with the module id as the moduleId query value, which
        /// OpenUri routes to the in-app handler with host Buy. Guid.Empty is rejected with
        /// ArgumentNullException even though it isn't null.
        /// </summary>
        public static Uri GetBuyUri(Guid moduleId)
        {
            if (moduleId == Guid.Empty)
            {
                throw new ArgumentNullException("moduleId");
            }
            return new Uri(string.Format("JSONGTA://Buy?{0}={1}", "moduleId", (object)moduleId));
        }

        //购买商城的URI
        public static string BuyShopUri
        {
            get
            {
                // A new Uri is built from the fixed module id on every read.
                return WebUtility.GetBuyUri(new Guid("602369CE-71CF-43DF-93D6-4764259FEBC8")).AbsoluteUri;
            }
        }

        //Api回调
        public static string ApiCallbackUri
        {
            get
            {
                return "http://www.vendor.example/Login/apilogin.aspx";
            }
        }

        public static void OpenOfficialSite()
        {
            // Goes through the string overload, so a failure to open the site is swallowed.
            WebUtility.OpenUrl("https://erp2.vendor.example/portal/");
        }

        /// <summary>
        /// Set only by OptimalRoute. It stays null until that runs.
        /// </summary>
        private static string _apiUri;

        //打开网址的网址
        private static string _openUri;

        //获取open网址
        public static string GetOpenUri()
        {
            // Returns null before OptimalRoute runs, or when the openUri setting is absent while
            // apiUri is set.
            return _openUri;
        }

        //获取Api地址
        public static string GetApiUri()
        {
            return _apiUri;
        }

        //获取物流路径
        public static string GetLogisticsTrack()
        {
            return "https://settings-data.vendor.example/Settings/";
        }

        /// <summary>
        /// Changed by OptimalRoute only when it probes hosts. When app settings supply the URIs, it
        /// keeps its default or whatever a caller assigned.
        /// </summary>
        public static NetworkKinds NetworkKind
        {
            get { return _networkKind; }
            set { _networkKind = value; }
        }

        private static NetworkKinds _networkKind;

        /// <summary>
        /// 选择最佳路线
        /// </summary>
        public static void OptimalRoute()
        {
            // App settings win. Probing happens only when both settings are missing or whitespace.
            // If just one is set, both values are kept as read, and the other may be null.
            _apiUri = ConfigurationManager.AppSettings["apiUri"];
            _openUri = ConfigurationManager.AppSettings["openUri"];

            if (string.IsNullOrWhiteSpace(_apiUri) && string.IsNullOrWhiteSpace(_openUri))
            {
                const string prefix = "https://";
                const string suffix = "/";
                const string telecomHost = "api-t01.vendor.example";
                const string unicomHost = "api-u01.vendor.example";

                try
                {
                    // Each probe may wait up to 3000 ms, so the worst case is about 6 seconds when
                    // both hosts time out.
                    int timeout = 3000;
                    RequestResult telecom = GetResult(telecomHost,timeout);
                    // A telecom response under 1000 ms is accepted without probing unicom. For
                    // example, telecom at 1500 ms and unicom at 800 ms picks unicom. If both fail,
                    // telecom is used.
                    if (telecom.IsSuccess && telecom.UseTime < 1000)
                    {
                        _apiUri = prefix + telecomHost + suffix;
                        _networkKind = NetworkKinds.ChinaTelecom;
                    }
                    else
                    {
                        RequestResult unicom = GetResult(unicomHost, timeout);
                        if (unicom.IsSuccess && telecom.IsSuccess)
                        {
                            if (unicom.UseTime < telecom.UseTime)
                            {
                                _apiUri = prefix + unicomHost + suffix;
                                _networkKind = NetworkKinds.ChinaUnicom;
                            }
                            else
                            {
                                _apiUri = prefix + telecomHost + suffix;
                                _networkKind = NetworkKinds.ChinaTelecom;
                            }
                        }
                        else if (unicom.IsSuccess)
                        {
                            _apiUri = prefix + unicomHost + suffix;
                            _networkKind = NetworkKinds.ChinaUnicom;
                        }
                        else
                        {
                            _apiUri = prefix + telecomHost + suffix;
                            _networkKind = NetworkKinds.ChinaTelecom;
                        }
                    }
                    if (string.IsNullOrWhiteSpace(_apiUri))
                    {
                        _openUri = prefix + telecomHost + suffix;
                        _apiUri = prefix + telecomHost + suffix; 
                    }
                    else
                    {
                        // The open URI always mirrors the chosen API host when probing ran.
                        _openUri = _apiUri;
                    }
                }
                catch
                {
                    // Both fields are set to the telecom host before the exception is rethrown, so
                    // the caller still sees the error but later calls get a usable address.
                    _apiUri = prefix + telecomHost + suffix;
                    _openUri = prefix + telecomHost + suffix;
                    throw;
                }
            }
        }

        /// <summary>
        /// A failed probe keeps UseTime at long.MaxValue, so it compares as slower than any
        /// measured time.
        /// </summary>
        private class RequestResult
        {
            public bool IsSuccess { get; private set; }
            public long UseTime { get; private set; }
            public RequestResult(bool isSuccess, long useTime = long.MaxValue)
            {
                IsSuccess = isSuccess;
                UseTime = useTime;
            }
        }

        /// <summary>
        /// Requests speed.html from the host over plain HTTP. A probe succeeds only when the
        /// response body exactly equals the fixed key, and the time is measured from before the
        /// request is created until after the body is read. A timeout, any exception or a different
        /// body gives a failed result.
        /// </summary>
        private static RequestResult GetResult(string hostNameOrAddress,int timeout = 3000)
        {
            try
            {
                const string url = "speed.html";
                const string key = "cHIT2oSXf7rko2rfbJOoVshBCtmKRyDUa7MnvZOs1Up0YFpNKWKdkxjjZ6G9275htMAgg4j1uWm13hdx4OzveakdNcDpIEpuP76C58gGnIiEAigsTJ5d7A3JbWI4qtig";
                var start = DateTime.Now;
                var request = (HttpWebRequest) WebRequest.Create("http://" + hostNameOrAddress + "/" + url);
                // Bounds the wait for GetResponse to the given milliseconds.
                request.Timeout = timeout;

                using (var response =(HttpWebResponse) request.GetResponse())
                {
                    if (response.GetResponseString() == key)
                    {
                        var isSuccess = true;
                        var useTime = (long)(DateTime.Now - start).TotalMilliseconds;
                        return new RequestResult(isSuccess, useTime);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return new RequestResult(false);
        }
    }
}
