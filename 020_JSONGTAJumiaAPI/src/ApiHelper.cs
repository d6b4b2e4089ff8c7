/*
 * Builds Jumia product API clients for a shop, uploads local images to Aliyun OSS and turns known
 * Jumia error texts into Chinese messages. The static constructor runs once before first use and
 * may swap the OSS endpoint and bucket for ones picked by this server's IP from a remote JSON
 * file. UploadImageOss then uses those values, so a failed lookup leaves the defaults in place.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Aliyun.OSS;
using MS.Cdiscount.Sdk.Enum;
using MS.Jumia.Api;
using MS.Jumia.Sdk.Api;
using MS.Jumia.Sdk.Response;

namespace JSON.GTA.Jumia.API
{
    internal static class ApiHelper
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            // Writes one info line holding the API name, the request parameters and the response
            // or error text.
            Logger.Info($"Jumia请求参数：{apiName} => {dictParam} ---> Jumia返回结果：{reponse}");
        }

        /// <summary>
        /// Held while a shop's login is checked.
        /// </summary>
        private static readonly object _loginLock = new object();

        /// <summary>
        /// Stays empty until the first GetErrorMsg call fills it.
        /// </summary>
        private static Dictionary<string, string> _errormsg = new Dictionary<string, string>();

        public static ProductApi GetJumiaApi(JSON.GTA.Entity.OnlineShop currentShop)
        {
            // The login check happens under one lock, so two callers for the same shop do not
            // both raise a login.
            lock (_loginLock)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    // A blank token raises the shop's login event; only a false result ends in
                    // UnauthorizedException.
                    if (!currentShop.RaiseLoginEvent(false))
                        throw new JSON.GTA.Exceptions.UnauthorizedException();
                }


                // The client is built from the shop's current AccessToken.
                // A site name that does not parse falls back to CountryCodeEnum.Unknown.
                return new ProductApi(currentShop.ShopAccount, currentShop.AccessToken,
                    currentShop.ShopSite.ToString().ToEmun(CountryCodeEnum.Unknown));
            }




        }


        static string OcsUrl =
                    "http://oss-cn-zhangjiakou.aliyuncs.com";
        static string OcsAccessKeyId = "YOUR_OSS_ACCESS_KEY_ID";
        static string OcsAccessKeySecret = "YOUR_OSS_ACCESS_KEY_SECRET";
        static string OssbucketName = "gta-jumia"; //设置存储空间名称


        /// <summary>
        /// 获取动态ossurl配置
        /// </summary>
        static ApiHelper()
        {
            // A failed download, parse or DNS lookup is only logged, so the type still loads and
            // keeps the default OSS endpoint and bucket.
            try
            {
                GetOssUrl();
            }
            catch (Exception ex)
            {
                Logger.Info($"OssUrl配置获取失败：{ex.Message}");
            }
        }

        static void GetOssUrl()
        {
            #region 动态获取oss 配置
            string ossUrlPath = System.IO.Path.Combine(JSON.GTA.Utilities.WebUtility.GetOpenUri(), "Data", "OssUrlConfig.json");
            using (WebClient client = new WebClient())
            {
                var temptimes = 0;
                do
                {
                    // Reads the "OssUrl" array; each entry carries "IP", "DomainUrl" and "Name".
                    var arrResult = JObject.Parse(System.Text.Encoding.UTF8.GetString(client.DownloadData(ossUrlPath)))["OssUrl"].Value<JArray>();
                    if (arrResult == null) break;
                    string sip = GetServerIP();

                    foreach (var item in arrResult)
                    {
                        var ip = item.Value<string>("IP");
                        if (!string.IsNullOrWhiteSpace(ip))
                        {
                            // The "IP" field may list several addresses separated by commas; the
                            // first entry with one equal to this server's address wins.
                            if (ip.Split(new char[] { ',' }).Contains(new System.Predicate<string>((x) => x == sip)))
                            {
                                OcsUrl = "http://" + item.Value<string>("DomainUrl");
                                OssbucketName = item.Value<string>("Name");
                                break;

                            }
                        }

                    }
                    temptimes = temptimes + 1;
                } while (string.IsNullOrWhiteSpace(OcsUrl.Replace("http://", "")) && temptimes <= 1);
            }
            #endregion
        }

        public static List<string> UploadImageOss(List<string> imgs)
        {
            try
            {
                List<string> imgList = new List<string>();
                // 创建OssClient实例。
                var client = new Aliyun.OSS.OssClient(new Uri(OcsUrl), OcsAccessKeyId, OcsAccessKeySecret);
                // Output keeps input order, but a string that does not form an absolute URI after
                // CompletionUri is dropped.
                imgs.ForEach(x =>
                {
                    Uri tempuri;
                    if (Uri.TryCreate(JSON.GTA.Utilities.StringUtility.CompletionUri(x), UriKind.Absolute, out tempuri))
                    {
                        // Only file URIs are uploaded; web addresses are passed through unchanged.
                        if (tempuri.IsFile) //判断是否本地照片
                        {
                            var id = Guid.NewGuid().ToString().Trim();
                            // The returned link carries the same GUID that becomes the OSS object
                            // key, so each uploaded image is reachable by that id.
                            imgList.Add("http://img.imagehost.example/Image/JumiaIndex?id=" + id);

                            using (System.Net.WebClient web = new System.Net.WebClient())
                            {
                                // The bytes are read from the original string, not from the
                                // completed URI.
                                System.IO.Stream stream = new System.IO.MemoryStream(web.DownloadData(x)); //将图片转流
                                // 上传文件。
                                client.PutObject(OssbucketName, id, stream);
                            }

                        }
                        else
                        {
                            imgList.Add(x);
                        }
                    }
                });


                return imgList;



            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(ex.Message);
            }
        }



        #region 错误翻译

        /// <summary>
        /// 获取解析后的错误信息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string GetErrorMsg(string msg)
        {
            if (string.IsNullOrWhiteSpace(msg)) return msg;
            // The table is built on the first call with a non-blank message and reused afterwards.
            if (!_errormsg.Any()) _errormsg = new Dictionary<string, string>() {
                {"Price must be positive with a \".\" as decimal separator (eg. 120.00) Or exceeds maximum non decimal digits of 8","价格小于8位数小数点后2位"},

                {"Categories, BrowseNodes is/are not applicable to Other","【Categories】【BrowseNodes】 不允许自定义填写!"},

                {"Price cannot be less than or equal to special price","销售价必须高于折扣价!"},
                {"The formatted (rounded/stripped) sale price must be lower than the standard price.","销售价必须高于折扣价!"},
                {"Sale End Date must be higher than Sale Start Date.","折扣价开始时间必须在结束时间之前!"},
                {"Price is lower than category min price: 300","价格低于类别最低价格:300"},
                 {"Variation value is wrong","该类目产品不支持自定义规格,请下拉选择后重新填写发布"},

                {"1000:Could not save product: The api payload has been submitted already and is getting processed","产品正在处理中,稍等2分钟后选中产品同步,查询具体详情。"}

            };
            string errorMsg = string.Empty;
            foreach (var item in _errormsg)
            {
                // Matching is by substring, and the first key in enumeration order wins; for
                // example "Error: Price cannot be less than or equal to special price" returns the
                // text paired with that key.
                if (msg.Contains(item.Key))
                {
                    errorMsg = item.Value;
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(errorMsg)) return errorMsg;
            // Text that matches no key comes back unchanged.
            return msg;
        }
        #endregion

        #region  获取服务器公网IP
        static string GetServerIP()
        {
            // Resolves the host name and takes its first address; an empty address list throws,
            // which the static constructor's catch logs.
            IPEndPoint ip = new IPEndPoint(Dns.GetHostEntry("img.imagehost.example").AddressList[0], 0);
            return ip.Address.ToString();
        }
        #endregion

    }   
}
