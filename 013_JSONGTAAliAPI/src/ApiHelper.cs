/*
 * Gives the rest of the program one static entry point for talking to the remote shop platform.
 * Per-shop Qimen, CaiNiao and batch tool instances are created once, after purchase and
 * authorization checks, and kept in locked dictionaries. Qimen responses and raw HTTP JSON replies
 * are turned into typed exceptions, and expired sessions go through a re-login. Images are
 * normalised before they are pushed to Aliyun OSS, either directly or through an upload server.
 * The OSS endpoint and bucket are static fields that GetOssUrl can overwrite, so every upload
 * after that call uses the new values. Callers fetch a tool with GetQmApi, GetCNApi or GetBQmApi,
 * make the call, then pass the response to HandleError.
 */
using Aliyun.OSS;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Utilities;
using MS.Qm.Sdk;
using MS.Qm.SDK.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QimenCloud.Api;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using WebUtility = JSON.GTA.Utilities.WebUtility;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// Every member is static, so the caches, logger and OSS settings below are shared process-wide
    /// by all callers and threads.
    /// </summary>
    public static class ApiHelper
    {
        /// <summary>
        /// Public and writable. LoggerInfo and the upload failure paths write through it, so
        /// replacing it redirects all of their output.
        /// </summary>
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Maps ShopId to its Qimen tool. Only GetQmApi writes it, under a lock, and nothing in
        /// this class removes entries, so a cached tool lives as long as the process.
        /// </summary>
        private static readonly Dictionary<long, QimenTools> dictQm = new Dictionary<long, QimenTools>();

        /// <summary>
        /// Same per-shop cache as dictQm, but holding CaiNiaoTool instances filled by GetCNApi.
        /// </summary>
        private static readonly Dictionary<long, CaiNiaoTool> dictCN = new Dictionary<long, CaiNiaoTool>();

        /// <summary>
        /// Same per-shop cache, holding BatchQimenTool instances filled by GetBQmApi.
        /// </summary>
        private static readonly Dictionary<long, BatchQimenTool> dictBQm = new Dictionary<long, BatchQimenTool>();

        /// <summary>
        /// Lazy match from the http or https scheme, through a host ending in the alicdn.com text
        /// (the dots are unescaped, so they match any character), to the first jpg, jpeg or gif
        /// after a "/kf/" segment.
        /// </summary>
        public const string ProductImagePattern = @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)";

        private static string OcsUrl = "http://oss-cn-zhangjiakou.aliyuncs.com";

        /// <summary>
        /// Key id passed to every OssClient constructor, together with the secret below.
        /// </summary>
        private static string OcsAccessKeyId = "YOUR_ACCESS_KEY_ID";

        private static string OcsAccessKeySecret = "YOUR_ACCESS_KEY_SECRET";

        /// <summary>
        /// OSS桶名称
        /// </summary>
        private static string OssbucketName = "gta-zhangjiakou";

        /// <summary>
        /// Upload server address; the {0} is filled with the OSS key by string.Format in
        /// UploadFile's fallback route.
        /// </summary>
        private static string ServerOssUrl = "http://img-upload.example/ImageUpload?key={0}";

        /// <summary>
        /// Bucket name that UploadFileByVideo always writes to, separate from OssbucketName.
        /// </summary>
        private static string VideoFile = "ae-video";

        /// <summary>
        /// Used only by ConverToBeijingTime for exact parsing.
        /// </summary>
        private static readonly CultureInfo currentCulture = new CultureInfo("zh-CN", true);

        /// <summary>
        /// Seventeen digits of local time followed by a "zzz" offset such as "+08:00". Parsing with
        /// this format converts the value to the machine's local time.
        /// </summary>
        private const string DateTimeFormatForBeijing = "yyyyMMddHHmmssfffzzz";

        /// <summary>
        /// 4+2+2+2+2+2+3 = 17 characters, which is why ConvertToDateTime cuts its input to 17
        /// characters before parsing.
        /// </summary>
        private const string DateTimeFormat = "yyyyMMddHHmmssfff";

        /// <summary>
        /// Unix epoch with DateTimeKind.Unspecified; ConverToDateTime adds milliseconds to it
        /// without any time-zone shift.
        /// </summary>
        private static readonly DateTime startDate = new DateTime(1970, 1, 1);
        #region 奇门相关公共方法
        /// <summary>
        /// 获取奇门接口工具实例。
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static QimenTools GetQmApi(OnlineShop currentShop)
        {
            // Locking the dictionary means two threads asking for the same shop build only one
            // tool. Creation, including a possible login, runs inside the lock, so callers for
            // other shops wait until it finishes.
            lock (dictQm)
            {
                if (!dictQm.TryGetValue(currentShop.ShopId, out QimenTools _qitoolsInstance))
                {
                    // If creation throws, nothing is stored, and the next call for this shop tries
                    // again from scratch.
                    _qitoolsInstance = CreateQmApi(currentShop);
                    dictQm[currentShop.ShopId] = _qitoolsInstance;
                }
                return _qitoolsInstance;
            }
        }

        /// <summary>
        /// retryCount defaults to 1 here, so GetQmApi allows at most one login attempt before
        /// giving up. The CaiNiao and batch variants are called with 3.
        /// </summary>
        private static QimenTools CreateQmApi(OnlineShop currentShop, int retryCount = 1)
        {
            if (AppContext.ApiVersion == ApiVersion.TOP_Api)
            {
                // Static flag on the base class, set whenever the TOP API version is active and
                // never cleared here; it is shared by all tool instances.
                QimenToolsBase.IsQiMen = true;
            }
            // The local purchase check runs first; the remote shop client is queried only when the
            // local check returns false.
            if (AppContext.CheckUpShopIsPurchase(currentShop.ShopIdentity) || ApiClient.GetShopClient().GetPurchase(currentShop.ShopIdentity))
            {
                if (currentShop.Authrized)
                {
                    // The tool is bound to the shop identity and to the account id, name and
                    // password currently held in AppContext.
                    return new QimenTools(currentShop.ShopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false);
                }
                // Login is tried only while retries remain. A successful login recurses so that
                // the purchase and Authrized checks run again. If login succeeds but Authrized
                // stays false, the count reaches 0 and UnauthorizedException is thrown.
                if (retryCount > 0 && AliShopBLL.Current.Login(currentShop))
                {
                    return CreateQmApi(currentShop, retryCount - 1);
                }
                throw new UnauthorizedException();
            }
            // A shop that fails both purchase checks gets a plain Exception whose message contains
            // its nickname, not an UnauthorizedException.
            throw new Exception("当前店铺(" + currentShop.Nickname + ")未购买，请先购买！");
        }

        /// <summary>
        /// 获取菜鸟接口工具实例
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static CaiNiaoTool GetCNApi(OnlineShop currentShop)
        {
            lock (dictCN)
            {
                if (!dictCN.TryGetValue(currentShop.ShopId, out CaiNiaoTool _qitoolsInstance))
                {
                    // Three login attempts are allowed here, compared with one for the Qimen tool.
                    _qitoolsInstance = CreateCNApi(currentShop, 3);
                    dictCN[currentShop.ShopId] = _qitoolsInstance;
                }
                return _qitoolsInstance;
            }
        }

        /// <summary>
        /// Same check chain as CreateQmApi, with a default of three login retries; only the
        /// constructed tool type differs.
        /// </summary>
        private static CaiNiaoTool CreateCNApi(OnlineShop currentShop, int retryCount = 3)
        {
            if (AppContext.ApiVersion == ApiVersion.TOP_Api)
            {
                QimenToolsBase.IsQiMen = true;
            }
            if (AppContext.CheckUpShopIsPurchase(currentShop.ShopIdentity) || ApiClient.GetShopClient().GetPurchase(currentShop.ShopIdentity))
            {
                if (currentShop.Authrized)
                {
                    return new CaiNiaoTool(currentShop.ShopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false);
                }
                if (retryCount > 0 && AliShopBLL.Current.Login(currentShop))
                {
                    return CreateCNApi(currentShop, retryCount - 1);
                }
                throw new UnauthorizedException();
            }
            throw new Exception("当前店铺(" + currentShop.Nickname + ")未购买，请先购买！");
        }

        /// <summary>
        /// 获取批量修改产品易快递奇门接口工具实例
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static BatchQimenTool GetBQmApi(OnlineShop currentShop)
        {
            lock (dictBQm)
            {
                if (!dictBQm.TryGetValue(currentShop.ShopId, out BatchQimenTool _qitoolsInstance))
                {
                    // Also created with three login retries; failures leave the cache untouched.
                    _qitoolsInstance = CreateBQmApi(currentShop, 3);
                    dictBQm[currentShop.ShopId] = _qitoolsInstance;
                }
                return _qitoolsInstance;
            }
        }

        /// <summary>
        /// Same logic as the two creators above, producing a BatchQimenTool.
        /// </summary>
        private static BatchQimenTool CreateBQmApi(OnlineShop currentShop, int retryCount = 3)
        {
            if (AppContext.ApiVersion == ApiVersion.TOP_Api)
            {
                QimenToolsBase.IsQiMen = true;
            }
            if (AppContext.CheckUpShopIsPurchase(currentShop.ShopIdentity) || ApiClient.GetShopClient().GetPurchase(currentShop.ShopIdentity))
            {
                if (currentShop.Authrized)
                {
                    return new BatchQimenTool(currentShop.ShopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false);
                }
                if (retryCount > 0 && AliShopBLL.Current.Login(currentShop))
                {
                    return CreateBQmApi(currentShop, retryCount - 1);
                }
                throw new UnauthorizedException();
            }
            throw new Exception("当前店铺(" + currentShop.Nickname + ")未购买，请先购买！");
        }

        /// <summary>
        /// 处理调用奇门接口时的错误。
        /// </summary>
        /// <param name="response"></param>
        /// <exception cref="Exception"></exception>
        public static void HandleError(QimenCloudResponse response)
        {
            // A null response or empty body is treated as a failed request, whatever its Flag
            // says.
            if (response == null || string.IsNullOrEmpty(response.Body))
            {
                throw new Exception("请求失败，请重试！");
            }
            // Any non-empty Message or SubMessage counts as an error, even when Flag is not
            // "failure".
            if (response.Flag == "failure" || !string.IsNullOrEmpty(response.SubMessage) || !string.IsNullOrEmpty(response.Message))
            {
                // Sub-level details take priority: if either SubMessage or SubCode is present, the
                // error is reported from them rather than from Code and Message.
                if (!string.IsNullOrEmpty(response.SubMessage) || !string.IsNullOrEmpty(response.SubCode))
                {
                    // These three sub-codes are treated as transient. The calling thread blocks
                    // for 10 seconds before the exception is thrown, so an immediate retry by the
                    // caller is spaced out.
                    if (response.SubCode == "isp.http-service-unavailable" || response.SubCode == "isp.http-read-timeout" || response.SubCode == "isp.http-connection-refuse")
                    {
                        Thread.Sleep(10000);
                        throw new AliApiException("QiMenApiResultError", response.SubCode, "服务请求超时，请稍等两到三分钟之后再试！");
                    }
                    throw new AliApiException("QiMenApiResultError", response.SubCode, response.SubMessage);
                }
                // Only top-level Code and Message are present, so those are wrapped unchanged.
                throw new AliApiException("QiMenApiResultError", response.Code, response.Message);
            }
        }

        /// <summary>
        /// 处理调用奇门接口时的错误。
        /// </summary>
        /// <param name="response"></param>
        /// <param name="currentShop">创建Service时的参数</param>
        /// <exception cref="Exception"></exception>
        public static void HandleError(QimenCloudResponse response, OnlineShop currentShop)
        {
            // Shop-aware variant. It adds three more transient sub-codes, including an
            // access-count limit, and can trigger a re-login or a purchase prompt before deciding
            // whether to throw.
            if (response == null || string.IsNullOrEmpty(response.Body))
            {
                throw new Exception("请求失败，请重试！");
            }
            if (response.Flag == "failure" || !string.IsNullOrEmpty(response.SubMessage) || !string.IsNullOrEmpty(response.Message))
            {
                if (!string.IsNullOrEmpty(response.SubMessage) || !string.IsNullOrEmpty(response.SubCode))
                {
                    if (response.SubCode == "isp.http-service-unavailable" || response.SubCode == "isp.http-read-timeout" || response.SubCode == "isp.http-connection-refuse" || response.SubCode == "isp.top-remote-connection-timeout" || response.SubCode == "accesscontrol.limited-by-api-access-count" || response.SubCode == "isp.50001")
                    {
                        Thread.Sleep(10000);
                        string message = "服务请求超时，请稍等两到三分钟之后再试！";
                        // The platform's own SubMessage replaces the fixed wait text when one is
                        // supplied; both are prefixed the same way.
                        if (!string.IsNullOrEmpty(response.SubMessage))
                        {
                            message = response.SubMessage;
                        }
                        throw new AliApiException("QiMenApiResultError", response.SubCode, string.Format("速卖通报错:{0}", message));
                    }
                    // After a successful re-login the method does not return. Control continues to
                    // the checks below, which normally still throw, so the caller has to repeat
                    // the request with the new session.
                    if (response.SubCode == "invalid-sessionkey" || response.SubMessage.Contains("授权过期"))
                    {
                        if (!currentShop.RaiseLoginEvent())
                        {
                            throw new UnauthorizedException();
                        }
                    }
                    // Exact text comparison against a message built from the shop identity. When
                    // it matches, the user gets a dialog. Both choices leave the method without an
                    // exception: "buy" opens the page and returns, and cancel falls through to the
                    // end of the method.
                    if (response?.SubMessage == "店铺“" + currentShop.ShopIdentity + "”刊登新产品频率太高，请联系客服。")
                    {
                        string purchaseUrl = "https://marketplace.aliexpress.com/web/detail.html?articleCode=FW_GOODS-1000527472";//购买链接
                        //弹出提示框
                        string closeVersion = UserInterfaceFactory.Message.ShowDialogWindow("提示", "您的账号已无可用产品发布数量，请购买授权后使用！<a href='" + purchaseUrl + "'>立即购买</a>", new string[] { "立即购买", "取消" }, "立即购买", "取消");
                        if (closeVersion == "立即购买")
                        {
                            WebUtility.OpenUrl(purchaseUrl);//打开链接
                            return;
                        }
                    }
                    else
                    {
                        // Every other sub-level error is thrown with the platform message
                        // prefixed.
                        throw new AliApiException("QiMenApiResultError", response.SubCode, string.Format("速卖通报错:{0}", response.SubMessage));
                    }
                }
                else
                {
                    // Top-level token errors also raise the login event. The exception on the next
                    // line is thrown even when re-login succeeds.
                    if (response.Code == "IllegalAccessToken" || response.Message.Contains("The specified access token is invalid or expired"))
                    {
                        if (!currentShop.RaiseLoginEvent())
                        {
                            throw new UnauthorizedException();
                        }
                    }
                    throw new AliApiException("QiMenApiResultError", response.Code, string.Format("速卖通报错:{0}", response.Message));
                }
            }
        }

        /// <summary>
        /// 输出指定云接口调用的入参和返回值日志。
        /// </summary>
        /// <param name="apiName">方法名称。</param>
        /// <param name="dictParam">入参。</param>
        /// <param name="reponse">返回值。</param>
        public static void LoggerInfo(string apiName, IDictionary<string, string> dictParam, QimenCloudResponse reponse)
        {
            // Reads reponse.Body directly, so the response passed in must not be null; the
            // parameters are flattened by ParamToString.
            Logger.Info("奇门请求参数：" + apiName + " => " + ParamToString(dictParam) + " ---> 奇门返回结果：" + reponse.Body);
        }

        /// <summary>
        /// 输出指定请求调用的入参和返回值日志。
        /// </summary>
        /// <param name="apiName">方法名称。</param>
        /// <param name="dictParam">入参。</param>
        /// <param name="reponse">返回值。</param>
        public static void LoggerInfo(string apiName, string dictParam, string reponse)
        {
            // String-only overload for non-Qimen calls; the texts are written as given.
            Logger.Info("请求参数：" + apiName + " => " + dictParam + " ---> 返回结果：" + reponse);
        }

        /// <summary>
        /// 实体类转字符串
        /// </summary>
        /// <param name="parDict"></param>
        /// <returns></returns>
        private static string ParamToString(this IDictionary<string, string> parDict)
        {
            // Each pair becomes "key:value, ", trailing separator included. For example, {a:1,
            // b:2} gives "a:1, b:2, ", and an empty dictionary gives "".
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> par in parDict)
            {
                stringBuilder.Append($"{par.Key}:{par.Value}, ");
            }
            return stringBuilder.ToString();
        }
        #endregion
        #region 上传图片至OSS
        /// <summary>
        /// 上传URI资源至OSS
        /// </summary>
        /// <param name="key">上传至OSS的名称</param>
        /// <param name="imageUri">原始文件完整地址或文件相对地址</param>
        /// <returns>是否上传成功</returns>
        public static bool UploadImageToOss(string key, string imageUri)
        {
            // CompletionUri is used only to decide whether the source is a local file. For a file
            // URI the local path is uploaded; otherwise the original imageUri string is passed on
            // unchanged.
            Uri uri = new Uri(StringUtility.CompletionUri(imageUri));

            string fileToUpload = imageUri;

            if (uri.IsFile)
            {
                fileToUpload = uri.LocalPath;
            }

            // Uses the default bucket argument and hostIndex 0, so mirror-host retries start from
            // the original address.
            return UploadFile(key, fileToUpload);
        }

        /// <summary>
        /// 上传文件流至OSS
        /// </summary>
        /// <param name="file">文件流</param>
        /// <param name="key">原始文件完整地址或文件相对地址</param>
        /// <param name="bucketName">桶名称</param>
        /// <returns>是否上传成功</returns>
        public static bool UploadFileByGtaProduct(byte[] file, string key, OssBucketName bucketName)
        {
            // Two attempts in total. The first exception is swallowed and the loop retries; the
            // second is logged at debug level and rethrown as a plain Exception that carries the
            // key and bucket.
            int failures = 0;
            bool uploaded;
            while (true)
            {
                try
                {
                    ClientConfiguration clientConfiguration = new ClientConfiguration();
                    clientConfiguration.ConnectionTimeout = 30000;
                    // A fresh client and a fresh stream are built on every attempt, so a retry
                    // re-reads the same byte array from the start.
                    OssClient ossClient = new OssClient(new Uri(OcsUrl), OcsAccessKeyId, OcsAccessKeySecret, clientConfiguration);
                    MemoryStream input = new MemoryStream(file);
                    // A response other than HTTP 200 returns false without a retry; only
                    // exceptions trigger the second attempt.
                    uploaded = (ossClient.PutObject(bucketName.GetDisplayName(), key, input).HttpStatusCode == System.Net.HttpStatusCode.OK);
                }
                catch (Exception ex)
                {
                    failures++;
                    if (failures < 2)
                    {
                        continue;
                    }
                    string text = string.Format("上传至OSS失败：{0},{1},{2}", key, bucketName.GetDisplayName(), ex);
                    Logger.Debug(text);
                    throw new Exception(text);
                }
                break;
            }

            // Reached only through the break after a successful PutObject, so uploaded is always
            // assigned.
            return uploaded;
        }
        /// <summary>
        /// 上传文件流至OSS
        /// </summary>
        /// <param name="file">文件流</param>
        /// <param name="key">文件名加后缀</param>
        /// <returns>是否上传成功</returns>
        public static bool UploadFileByVideo(byte[] file, string key)
        {
            // Same two-attempt loop as UploadFileByGtaProduct, but with a 600000 ms (10 minute)
            // connection timeout and the fixed video bucket.
            int failures = 0;
            bool uploaded;
            while (true)
            {
                try
                {
                    ClientConfiguration clientConfiguration = new ClientConfiguration();
                    clientConfiguration.ConnectionTimeout = 600000;
                    OssClient ossClient = new OssClient(new Uri(OcsUrl), OcsAccessKeyId, OcsAccessKeySecret, clientConfiguration);
                    MemoryStream input = new MemoryStream(file);
                    uploaded = (ossClient.PutObject(VideoFile, key, input).HttpStatusCode == System.Net.HttpStatusCode.OK);
                }
                catch (Exception ex)
                {
                    failures++;
                    if (failures < 2)
                    {
                        continue;
                    }
                    string text = string.Format("上传至OSS失败：{0},{1},{2}", key, VideoFile, ex);
                    Logger.Debug(text);
                    throw new Exception(text);
                }
                break;
            }

            return uploaded;
        }

        /// <summary>
        /// 上传至OSS
        /// </summary>
        /// <param name="key">上传至OSS的名称</param>
        /// <param name="fileToUpload">原始文件完整地址或文件相对地址</param>
        /// <returns>是否成功</returns>
        private static bool UploadFile(string key, string fileToUpload, string bucketName = "gta-zhangjiakou", int hostIndex = 0, bool isOssServer = false)
        {
            // The failure counter is local, so each recursive mirror attempt gets its own two
            // tries.
            int failures = 0;
            Uri uri = new Uri(fileToUpload);
            string host = uri.Host;
            // Hosts matching the numbered pattern are swapped for a mirror. For example, hostIndex
            // 3 rewrites the host to "ae03.alicdn.com". Index 0 never rewrites, and hosts that do
            // not match are left as they are.
            if (hostIndex > 0 && Regex.IsMatch(host, "ae[\\d]+.alicdn.com"))
            {
                fileToUpload = fileToUpload.Replace(host, string.Format("ae0{0}.alicdn.com", hostIndex));
            }

            bool uploaded;
            while (true)
            {
                try
                {
                    if (isOssServer)
                    {
                        // Fallback route: the processed image bytes are posted to the upload
                        // server, and success means the reply body is "true", compared
                        // case-insensitively.
                        using (WebClient wc = new WebClient())
                        {
                            uploaded = (Encoding.UTF8.GetString(wc.UploadData(string.Format(ServerOssUrl, key), ProcessImage(ImageUtility.DownloadImage(fileToUpload)))).Equals("true", StringComparison.CurrentCultureIgnoreCase));

                        } 
                    }
                    else
                    {
                        ClientConfiguration clientConfiguration = new ClientConfiguration();
                        clientConfiguration.ConnectionTimeout = 30000;
                        OssClient ossClient = new OssClient(new Uri(OcsUrl), OcsAccessKeyId, OcsAccessKeySecret, clientConfiguration);
                        // Direct route: the image is downloaded, normalised by ProcessImage, then
                        // written to OssbucketName. The bucketName parameter is not used for this.
                        MemoryStream input = new MemoryStream(ProcessImage(ImageUtility.DownloadImage(fileToUpload)));
                        uploaded = (ossClient.PutObject(OssbucketName, key, input).HttpStatusCode == System.Net.HttpStatusCode.OK);
                    }
                }
                catch (ImageDownloadException)
                {
                    // A download failure walks the mirrors in order 2, 3, 4 (index 1 is skipped)
                    // by recursion. Once index 4 also fails, the exception is rethrown.
                    if (hostIndex >= 4)
                    {
                        throw;
                    }
                    if (hostIndex == 0)
                    {
                        // The recursive call starts with isOssServer false again, so each mirror
                        // first tries the direct route.
                        uploaded = UploadFile(key, fileToUpload, OssbucketName, 2);
                    }
                    else
                    {
                        uploaded = UploadFile(key, fileToUpload, OssbucketName, hostIndex + 1);
                    }
                }
                catch (Exception ex)
                {
                    failures++;
                    if (failures < 2)
                    {
                        // The first non-download failure switches to the upload-server route for
                        // the single remaining attempt. The second failure is logged and thrown.
                        isOssServer = true;
                        continue;
                    }
                    string text = string.Format("图片上传至OSS失败：{0},{1},{2},{3}", key, fileToUpload, OssbucketName, ex);
                    Logger.Debug(text);
                    throw new Exception(text);
                }
                break;
            }

            return uploaded;
        }

        /// <summary>
        /// 根据上传图片比例转换为速卖通格式
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static byte[] ProcessImage(byte[] datas)
        {
            // An empty array is rejected here. A non-empty one is normalised by ConverterImage, so
            // fileType below is always Gif, Png or Jpg.
            if (datas != null && datas.Length == 0)
            {
                throw new Exception("图片异常，大小为0KB");
            }

            FileType fileType;
            datas = ConverterImage(datas, out fileType);
            if (fileType == FileType.Gif)
            {
                // GIFs are returned as they are, never resized or re-encoded.
                return datas;
            }
            // Only images over 1 MB (1048576 bytes) are redrawn; smaller ones are returned after
            // format conversion.
            if (datas.Length > 1024 * 1024)
            {
                using (MemoryStream ms = new MemoryStream(datas))
                {
                    using (Image currentImage = Image.FromStream(ms))
                    {
                        int maxWidth = 1024;
                        int width, height;
                        // Width is capped at 1024 and height scaled to keep the aspect ratio, with
                        // integer division truncating. For example, 2048×1536 becomes 1024×768,
                        // and 3000×1999 becomes 1024×682. An image already 1024 or narrower is
                        // redrawn at its own size and only re-encoded.
                        if (currentImage.Width > maxWidth)
                        {
                            width = maxWidth;
                            height = currentImage.Height * width / currentImage.Width;
                        }
                        else
                        {
                            width = currentImage.Width;
                            height = currentImage.Height;
                        }
                        Size newSize = new Size(width, height);
                        Bitmap image = new Bitmap(newSize.Width, newSize.Height);
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                            // The canvas starts fully transparent, so a PNG keeps transparency
                            // wherever the drawn image is transparent.
                            g.FillRectangle(Brushes.Transparent, 0, 0, newSize.Width, newSize.Height);
                            g.DrawImage(currentImage, 0, 0, newSize.Width, newSize.Height);

                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // Encodes in the same format the bytes were detected as, so a PNG
                                // stays PNG and a JPG stays JPG after resizing.
                                image.Save(memoryStream, ImageUtility.GetFormate(fileType));
                                return memoryStream.ToArray();
                            }
                        }
                    }
                }

            }
            return datas;
        }

        /// <summary>
        /// 判断是否CMYK图片
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static bool IsCMYK(Image image)
        {
            // Compares the string form of the PixelFormat value with a fixed literal; every other
            // format returns false.
            if (image.PixelFormat.ToString() == "8207")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 转换图片编码为速卖通支持的图片编码
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        static byte[] ConverterImage(byte[] datas, out FileType fileType)
        {
            // Any type other than GIF, PNG or JPG is converted to JPG. fileType is then reported
            // as Jpg, so the caller encodes any resize as JPG.
            fileType = FileUtility.GetFileType(datas);
            if (fileType != FileType.Gif && fileType != FileType.Png && fileType != FileType.Jpg)
            {
                datas = ImageUtility.ConvertImageFormatTo(datas, FileType.Jpg, false);
                fileType = FileType.Jpg;
            }
            return datas;
        }
        #endregion
        #region Http请求相关公共方法

        /// <summary>
        /// 异常处理
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="exErrorCode"></param>
        /// <returns></returns>
        public static bool ShopAgainAuthorize(OnlineShop currentShop, string exErrorCode)
        {
            // Only this exact error code triggers re-authorization. The shop is marked
            // unauthorized, then logged in again. A true result tells the caller to repeat its
            // request, a false result means the code was not recognised, and a failed login
            // throws.
            if (exErrorCode == "invalid-ShopIdentity-Over-Authrize")
            {
                currentShop.Authrized = false;
                if (!AliShopBLL.Current.Login(currentShop))
                {
                    throw new UnauthorizedException();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过Http请求下载字符串。
        /// </summary>
        /// <param name="url">请求Uri。</param>
        /// <returns>返回结果。</returns>
        static string DownloadString(string url, int retryCount = 3)
        {
            // One counter covers both failure kinds. HijackedException allows up to 3 attempts,
            // other exceptions up to retryCount. For example, with retryCount 3, one hijack and
            // two timeouts make the third failure, and it is thrown.
            int failures = 0;
            string text;
            while (true)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    // Redirects are not followed, so a redirect response is handed to
                    // GetResponseContent as it is.
                    request.AllowAutoRedirect = false;
                    request.ReadWriteTimeout = 5000;
                    request.Timeout = 15000;
                    text = GetResponseContent(request);
                }
                catch (UnauthorizedException)
                {
                    // Authorization failures skip the retries and go straight to the caller, which
                    // can log in again.
                    throw;
                }
                catch (HijackedException)
                {
                    failures++;
                    if (failures < 3)
                    {
                        continue;
                    }
                    throw;
                }
                catch (Exception ex)
                {
                    failures++;
                    if (failures < retryCount)
                    {
                        continue;
                    }
                    throw ex;
                }
                break;
            }
            return text;
        }

        /// <summary>
        /// 通过Http请求下载字符串。
        /// </summary>
        /// <param name="currentShop">当前店铺的请求授权证书。</param>
        /// <param name="methodName">请求方法名。</param>
        /// <param name="parameters">请求附加参数。</param>
        /// <returns>返回结果。</returns>
        public static string DownloadString(OnlineShop currentShop, string methodName, Dictionary<string, string> parameters, int retryCount = 3)
        {
            // Login is attempted only when no token is held; it is expected to store a fresh
            // AccessToken on the shop.
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken) && !AliShopBLL.Current.Login(currentShop))
            {
                throw new UnauthorizedException();
            }
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }
            // Writes into the caller's dictionary when one was passed, so it still contains
            // access_token afterwards.
            parameters["access_token"] = currentShop.AccessToken;
            try
            {
                return DownloadString(SmtApiHelper.GenApiUri(methodName, parameters), retryCount);
            }
            catch (UnauthorizedException)
            {
                currentShop.AccessToken = string.Empty;
                if (!AliShopBLL.Current.Login(currentShop))
                {
                    throw new UnauthorizedException();
                }
                parameters["access_token"] = currentShop.AccessToken;
                return DownloadString(SmtApiHelper.GenApiUri(methodName, parameters), retryCount);
            }
        }

        /// <summary>
        /// 通过Http请求上传数据。
        /// </summary>
        /// <param name="currentShop">当前店铺的请求授权证书。</param>
        /// <param name="methodName">请求方法名。</param>
        /// <param name="parameters">请求附加参数。</param>
        /// <returns>返回结果。</returns>
        public static string UploadData(OnlineShop currentShop, string methodName, Dictionary<string, string> parameters, int retryCount)
        {
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken) && !AliShopBLL.Current.Login(currentShop))
            {
                throw new UnauthorizedException();
            }
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }
            parameters["access_token"] = currentShop.AccessToken;
            try
            {
                // Form variant: the URI is built without parameters and the form-encoded
                // parameters, including the token, go in the POST body.
                return UploadData(SmtApiHelper.GenApiUri(methodName), Encoding.UTF8.GetBytes(SmtApiHelper.GenParameters(methodName, parameters)), "application/x-www-form-urlencoded", retryCount);
            }
            catch (UnauthorizedException)
            {
                currentShop.AccessToken = string.Empty;
                if (!AliShopBLL.Current.Login(currentShop))
                {
                    throw new UnauthorizedException();
                }
                parameters["access_token"] = currentShop.AccessToken;
                return UploadData(SmtApiHelper.GenApiUri(methodName), Encoding.UTF8.GetBytes(SmtApiHelper.GenParameters(methodName, parameters)), "application/x-www-form-urlencoded", retryCount);
            }
        }

        /// <summary>
        /// 通过Http请求上传数据。
        /// </summary>
        /// <param name="currentShop">当前店铺的请求授权证书。</param>
        /// <param name="methodName">请求方法名。</param>
        /// <param name="parameters">请求附加参数。</param>
        /// <param name="datas">请求附加字节数组参数</param>
        /// <returns>返回结果。</returns>
        public static string UploadData(OnlineShop currentShop, string methodName, Dictionary<string, string> parameters, byte[] datas, int retryCount)
        {
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken) && !AliShopBLL.Current.Login(currentShop))
            {
                throw new UnauthorizedException();
            }
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }
            parameters["access_token"] = currentShop.AccessToken;
            try
            {
                // Binary variant: the parameters, including the token, go into the query string
                // and the raw bytes form the body.
                return UploadData(SmtApiHelper.GenApiUri(methodName, parameters), datas, "application/octet-stream", retryCount);
            }
            catch (UnauthorizedException)
            {
                currentShop.AccessToken = string.Empty;
                if (!AliShopBLL.Current.Login(currentShop))
                {
                    throw new UnauthorizedException();
                }
                parameters["access_token"] = currentShop.AccessToken;
                return UploadData(SmtApiHelper.GenApiUri(methodName, parameters), datas, "application/octet-stream", retryCount);
            }
        }

        /// <summary>
        /// 通过Http请求上传数据。
        /// </summary>
        /// <param name="url">上传的服务器地址。</param>
        /// <param name="datas">二进制数据。</param>
        /// <param name="contentType">数据类型。</param>
        /// <returns>返回结果。</returns>
        static string UploadData(string url, byte[] datas, string contentType, int retryCount)
        {
            // Same retry rules as DownloadString: UnauthorizedException is rethrown at once,
            // hijacks get 3 attempts and other errors get retryCount attempts.
            int failures = 0;
            string responseContent;
            while (true)
            {
                try
                {
                    // Thrown inside the try, so an empty URL is caught by the general handler and
                    // retried like any other error before finally surfacing.
                    if (string.IsNullOrEmpty(url))
                    {
                        throw new ArgumentNullException("url");
                    }
                    HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    httpWebRequest.AllowAutoRedirect = false;
                    httpWebRequest.Method = "POST";
                    httpWebRequest.Accept = "*/*";
                    httpWebRequest.KeepAlive = true;
                    httpWebRequest.ContentType = contentType;
                    httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                    // The whole body is written and the stream closed before the response is
                    // requested.
                    using (Stream stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(datas, 0, datas.Length);
                        stream.Close();
                        responseContent = GetResponseContent(httpWebRequest);
                    }
                    break;
                }
                catch (UnauthorizedException)
                {
                    throw;
                }
                catch (HijackedException)
                {
                    failures++;
                    if (failures < 3)
                    {
                        continue;
                    }
                    throw;
                }
                catch (Exception ex)
                {
                    failures++;
                    if (failures < retryCount)
                    {
                        continue;
                    }
                    throw ex;
                }
            }
            return responseContent;
        }

        /// <summary>
        /// 从Http的请求中获取响应内容。
        /// </summary>
        /// <param name="request">请求对象。</param>
        /// <returns>返回内容。</returns>
        static string GetResponseContent(HttpWebRequest request)
        {
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // The hijack check runs before the body is read, so a HijackedException
                    // reaches the retry loops in DownloadString and UploadData.
                    AppUtility.CheckIsHijacked(response);
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        string result = sr.ReadToEnd();
                        // Even a 2xx reply is checked for an error payload, so a successful HTTP
                        // status can still throw an AliApiException or an UnauthorizedException.
                        HandleException(result);
                        return result;
                    }
                }
            }
            catch (WebException ex)
            {
                // Error statuses with a body are parsed so that a recognised code (for example 401
                // becoming UnauthorizedException) surfaces. Otherwise the raw body is wrapped.
                // Errors without a response, such as timeouts, are rethrown as they are.
                if (ex.Response != null)
                {
                    using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        string result = sr.ReadToEnd();
                        if (string.IsNullOrWhiteSpace(result))
                        {
                            throw ex;
                        }
                        HandleException(result);
                        throw new AliApiException(string.Empty, result, ShopType.AliExpress);
                    }
                }
                throw ex;
            }
        }

        /// <summary>
        /// 处理API异常信息。
        /// </summary>
        /// <param name="result">接口返回信息。</param>
        static void HandleException(string result)
        {
            // An empty or whitespace reply is itself an error. A reply containing "success":true
            // or "isSuccess":true, with no space after the colon, passes.
            if (!string.IsNullOrWhiteSpace(result))
            {
                if (!Regex.IsMatch(result, "\"(success|isSuccess)\":true"))
                {
                    // The code may be a quoted string or bare digits. Because the digit branch may
                    // be empty, a body such as "errorCode":null still matches, with an empty code.
                    // A body with no code field at all returns normally.
                    Match match = Regex.Match(result, "\"(errorCode|error_code)\":(\"[^\"]*\"|[0-9]*)");
                    if (match.Success)
                    {
                        string errorCode = match.Groups[2].Value.Trim('"');
                        string errorMessage = null;
                        // Code 401 becomes UnauthorizedException so that the shop-level wrappers
                        // log in again and retry.
                        if (errorCode == "401")
                        {
                            throw new UnauthorizedException();
                        }
                        Match messageMatch = Regex.Match(result, "\"(error_message|memo)\":\"([^\"]*)\"");
                        if (match.Success)
                        {
                            // When no error_message or memo field is present, the group is empty
                            // and the whole body is used as the message further down.
                            errorMessage = HttpUtility.HtmlDecode(messageMatch.Groups[2].Value).Trim();
                            if (errorCode == "500" && !string.IsNullOrWhiteSpace(errorMessage))
                            {
                                // API_EXCEPTION: %s| %s (%s)
                                int colonIndex = errorMessage.IndexOf(':');
                                int pipeIndex = errorMessage.IndexOf('|');
                                // Unpacks messages of the form "API_EXCEPTION:X|Y", with the
                                // prefix compared case-insensitively, into code X and message Y.
                                // For example, "API_EXCEPTION:BadParam| wrong size" gives code
                                // "BadParam" and message " wrong size", keeping the leading space.
                                if (colonIndex > 0 && pipeIndex > colonIndex && string.Compare(errorMessage.Substring(0, colonIndex), "API_EXCEPTION", true) == 0)
                                {
                                    colonIndex++;
                                    errorCode = errorMessage.Substring(colonIndex, pipeIndex - colonIndex);
                                    errorMessage = errorMessage.Substring(pipeIndex + 1);
                                }
                            }
                        }
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = result;
                        }
                        throw new AliApiException("QiMenApiResultError", errorCode, errorMessage);
                    }
                }
                return;
            }
            // Reached only for an empty or whitespace reply.
            throw new AliApiException(string.Empty, string.Empty, ShopType.AliExpress);
        }

        #endregion

        #region 基础方法

        /// <summary>
        /// 将当前对象转换成字符串类型。
        /// </summary>
        /// <param name="param">对象实例。</param>
        /// <param name="defaultValue">如何对象实例为null,返回的默认值。</param>
        /// <returns></returns>
        public static string ToValue(this object param, string defaultValue = null)
        {
            // Non-null values are converted with ToString and trimmed. For null the result is
            // defaultValue, which may itself be null.
            if (param != null)
            {
                return param.ToString().Trim();
            }
            if (defaultValue != null)
            {
                return defaultValue;
            }
            return null;
        }

        internal static DateTime? ConverToBeijingTime(string dateString)
        {
            // Malformed or blank input returns null instead of throwing; the parsed value is
            // shifted from its embedded offset to local time.
            if (!string.IsNullOrWhiteSpace(dateString) && DateTime.TryParseExact(dateString, DateTimeFormatForBeijing, currentCulture, DateTimeStyles.None, out DateTime time))
            {
                return time;
            }
            return null;
        }

        internal static DateTime? ConvertToDateTime(string dateString)
        {
            if (!string.IsNullOrWhiteSpace(dateString))
            {
                // Anything after the first 17 characters, such as an offset, is ignored. Input
                // shorter than 17 characters throws ArgumentOutOfRangeException, bad digits throw
                // FormatException, and a null provider means the current culture is used.
                return DateTime.ParseExact(dateString.Substring(0, 17), DateTimeFormat, null);
            }
            return null;
        }

        internal static DateTime ConverToDateTime(long value)
        {
            // The value is read as milliseconds since startDate; for example, 1500 gives 1.5
            // seconds after the epoch, with Unspecified kind.
            return startDate.AddMilliseconds(value);
        }
        #endregion

        /// <summary>
        /// Reads an "OssUrl" array from a remote JSON file and selects the entry whose
        /// comma-separated "IP" list contains this machine's resolved address, then overwrites
        /// OcsUrl and OssbucketName for all later uploads.
        /// </summary>
        private static void GetOssUrl()
        {
            var failures = 0;
            while (true)
            {
                try
                {
                    string url = Path.Combine(WebUtility.GetOpenUri(), "Data", "OssUrlConfig.json");
                    using (WebClient wc = new WebClient())
                    {
                        var count = 0;
                        // The download repeats only while OcsUrl has an empty host part, for
                        // example after a blank DomainUrl was applied. The count limit allows at
                        // most two downloads per outer attempt.
                        do
                        {
                            var result = JObject.Parse(Encoding.UTF8.GetString(wc.DownloadData(url)))["OssUrl"] as JArray;
                            if (result == null)
                            {
                                // When the JSON has no "OssUrl" array, the settings are left
                                // unchanged.
                                break;
                            }
                            var serverIp = GetServerIP();
                            foreach (var item in result)
                            {
                                var ips = item.Value<string>("IP");
                                if (!string.IsNullOrWhiteSpace((ips)))
                                {
                                    if (ips.Split(',').Contains(t => t == serverIp))
                                    {
                                        OcsUrl = "http://" + item.Value<string>("DomainUrl");
                                        OssbucketName = item.Value<string>("Name");
                                        // Leaves only the foreach, so the first matching entry
                                        // wins.
                                        break;
                                    }
                                }
                            }
                            count++;
                        } while (string.IsNullOrWhiteSpace(OcsUrl.Replace("http://", "")) && count <= 1);
                    }
                }
                catch (Exception ex)
                {
                    // Up to three outer attempts. After that only the original exception's message
                    // is kept in the new Exception.
                    failures++;
                    if (failures < 3)
                    {
                        continue;
                    }

                    throw new Exception(ex.Message);
                }
                break;
            }

        }

        private static string GetServerIP()
        {
            // Resolves a fixed host name and returns its first address as a string; an empty
            // address list makes the indexer throw.
            var hostEntry = Dns.GetHostEntry("qm-image.example");
            IPEndPoint endPoint = new IPEndPoint(hostEntry.AddressList[0], 0);
            return endPoint.Address.ToString();
        }
    }
}
