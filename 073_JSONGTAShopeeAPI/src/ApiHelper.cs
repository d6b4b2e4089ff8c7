/*
 * Shared helpers for the Shopee integration: per-shop Shopee SDK client factories, token recovery
 * after auth errors, image size checks, uploads to Tencent COS object storage, and SHA1 signing.
 * Each client getter first makes sure the shop has an access token, raising a login when it is
 * blank, and only then builds a client or reuses one cached by ShopIdentity. HandAuth is the path
 * taken after a Shopee auth error. It calls RefreshAccessToken, which either adopts a token the
 * GTA login client already holds or renews one through saveAccessInfo and writes the new pair
 * back. Images can be shrunk by ValidationImageSize, and UpdateImageTengCententOss maps each
 * source path to the URL it ends up under.
 */
using MS.Shopee.Sdk2;
using MS.Shopee.Sdk2.ERP;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using JSON.GTA;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Utilities;
using System.Net;
using System.Text;
using COSXML;
using COSXML.Auth;
using System.Configuration;
using System.Drawing;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopee.Entity;
using MS.Shopee.Sdk2.API;
using ShopeeDiscount = MS.Shopee.Sdk2.ERP.ShopeeDiscount;
using ShopeeGlobalProduct = MS.Shopee.Sdk2.ERP.ShopeeGlobalProduct;
using ShopeeMediaSpace = MS.Shopee.Sdk2.ERP.ShopeeMediaSpace;
using ShopeeMerchant = MS.Shopee.Sdk2.ERP.ShopeeMerchant;
using ShopeeProduct = MS.Shopee.Sdk2.ERP.ShopeeProduct;
using ShopeeLogistics = MS.Shopee.Sdk2.API.ShopeeLogistics;

namespace JSON.GTA.Shopee.API
{
    /// <summary>
    /// 工具类
    /// </summary>
    internal static class ApiHelper
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Lazily filled per-shop caches keyed by OnlineShop.ShopIdentity; only the getters below
        /// add to them, and they do so inside a lock, so Dictionary.Add is not raced for the same
        /// key.
        /// </summary>
        private static readonly Dictionary<string, string> _shopeeDic = new Dictionary<string, string>();
        private static readonly Dictionary<string, ShopeeProduct> _shopeeProDic2 = new Dictionary<string, ShopeeProduct>();
        private static readonly Dictionary<string, ShopeeDiscount> _shopeeMarkDic = new Dictionary<string, ShopeeDiscount>();
        private static readonly Dictionary<string, ShopeeTools> _shopee2Dic = new Dictionary<string, ShopeeTools>();
        private static readonly Dictionary<string, ShopeeGlobalProduct> _shopeeProDic = new Dictionary<string, ShopeeGlobalProduct>();
        private static readonly Dictionary<string, ShopeeMerchant> _shopeeMerchantDic = new Dictionary<string, ShopeeMerchant>();
        private static readonly Dictionary<string, ShopeeLogistics> _shopeeLogDic = new Dictionary<string, ShopeeLogistics>();
        private static readonly Dictionary<string, ShopeeMediaSpace> _shopeeMediaDic = new Dictionary<string, ShopeeMediaSpace>();

        public static string ApiUrl
        {
            get
            {
                // AppSettings is read on every access, so a blank or missing "TengOss" entry falls
                // back to the built-in host each time.
                var tengOssApiUrl = ConfigurationManager.AppSettings["TengOss"];

                return string.IsNullOrWhiteSpace(tengOssApiUrl)
                    ? "https://images.example"
                    : tengOssApiUrl;
            }
        }

        /// <summary>
        /// Storage account settings shared by UpdateImageTengCententOss (client config and
        /// credentials) and GetImgeUrlNew (request signing).
        /// </summary>
        private const string TBucketName = "YOUR_BUCKET_NAME";
        private const string TSecretId = "YOUR_SECRET_ID";
        private const string TSecretKey = "YOUR_SECRET_KEY";
        private const string TAppid = "YOUR_APP_ID";
        private const string TRegion = "ap-guangzhou";

        /// <summary>
        /// Evaluated once when the class is first initialised, so a later change to the "TengOss"
        /// setting does not reach this prefix; uploaded keys are appended directly after
        /// "imgeIdentity=".
        /// </summary>
        public static string ImageUrl = ApiUrl + "/api/Values/Image?imgeIdentity=";
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="apiName"></param>
        /// <param name="dictParam"></param>
        /// <param name="reponse"></param>
        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            // The response object is formatted through its ToString, so one line holds the API
            // name, the request parameters and the result, separated by " => " and " ---> ".
            Logger.Info(string.Format("Shopee请求参数：{0} => {1} ---> Shopee返回结果：{2}", apiName, dictParam, reponse));
        }

        /// <summary>
        /// string 转换为 枚举
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static T ToEnum<T>(this string value, bool ignoreCase = false)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentNullException("value");
            }
            // Every "MODEL_" occurrence is removed before parsing, e.g. "MODEL_NORMAL" parses as
            // the member NORMAL; a text that names no member makes Enum.Parse throw.
            return (T)Enum.Parse(typeof(T), (value.Replace("MODEL_", "")), ignoreCase);
        }
        public static ShopeeProduct GetShopeeProApi2(OnlineShop currentShop)
        {
            lock (_shopeeProDic2)
            {
                // A blank token triggers a login first; if the login fails, UnauthorizedException
                // stops the call before any client is built.
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                }
                ShopeeProduct shopeeProduct = null;
                // On a cache hit a fresh ShopeeProduct is built from the shop's current token and
                // returned, while the dictionary keeps the first instance; ShopIdentity must parse
                // as a long or long.Parse throws.
                if (_shopeeProDic2.TryGetValue(currentShop.ShopIdentity, out shopeeProduct))
                {
                    shopeeProduct = new ShopeeProduct(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                    return shopeeProduct;
                }
                shopeeProduct = new ShopeeProduct(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                _shopeeProDic2.Add(currentShop.ShopIdentity, shopeeProduct);
                return shopeeProduct;
            }
        }

        /// <summary>
        /// Same token check and per-shop caching as GetShopeeProApi2, here for the discount client.
        /// </summary>
        public static ShopeeDiscount GetShopeeMarketing(OnlineShop currentShop)
        {
            lock (_shopeeMarkDic)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                }
                ShopeeDiscount shopeeDiscount = null;
                if (_shopeeMarkDic.TryGetValue(currentShop.ShopIdentity, out shopeeDiscount))
                {
                    shopeeDiscount = new ShopeeDiscount(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                    return shopeeDiscount;
                }
                shopeeDiscount = new ShopeeDiscount(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                _shopeeMarkDic.Add(currentShop.ShopIdentity, shopeeDiscount);
                return shopeeDiscount;
            }
        }

        /// <summary>
        /// Same token check and per-shop caching as GetShopeeProApi2, here for the media space
        /// client.
        /// </summary>
        public static ShopeeMediaSpace GetShopeeMediaApi2(OnlineShop currentShop)
        {
            lock (_shopeeMediaDic)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                }
                ShopeeMediaSpace shopeeMedia = null;
                if (_shopeeMediaDic.TryGetValue(currentShop.ShopIdentity, out shopeeMedia))
                {
                    shopeeMedia = new ShopeeMediaSpace(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                    return shopeeMedia;
                }
                shopeeMedia = new ShopeeMediaSpace(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                _shopeeMediaDic.Add(currentShop.ShopIdentity, shopeeMedia);
                return shopeeMedia;
            }
        }

        /// <summary>
        /// Same token check and per-shop caching as GetShopeeProApi2, here for the logistics
        /// client.
        /// </summary>
        public static ShopeeLogistics GetShopeeLogistics2(OnlineShop currentShop)
        {
            lock (_shopeeLogDic)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                }
                ShopeeLogistics shopeeLog = null;
                if (_shopeeLogDic.TryGetValue(currentShop.ShopIdentity, out shopeeLog))
                {
                    shopeeLog = new ShopeeLogistics(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                    return shopeeLog;
                }
                shopeeLog = new ShopeeLogistics(long.Parse(currentShop.ShopIdentity), currentShop.AccessToken);
                _shopeeLogDic.Add(currentShop.ShopIdentity, shopeeLog);
                return shopeeLog;
            }
        }

        public static ShopeeGlobalProduct GetShopeeCnscApi(OnlineShop currentShop)
        {
            lock (_shopee2Dic)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                }
                ShopeeGlobalProduct shopee = null;
                if (_shopeeProDic.TryGetValue(currentShop.ShopIdentity, out shopee))
                {
                    // Unlike ShopeeProduct, this client takes 0 first and the parsed shop id last,
                    // with the access token in between.
                    shopee = new ShopeeGlobalProduct(0, currentShop.AccessToken, long.Parse(currentShop.ShopIdentity));
                    return shopee;
                }
                shopee = new ShopeeGlobalProduct(0, currentShop.AccessToken, long.Parse(currentShop.ShopIdentity));
                _shopeeProDic.Add(currentShop.ShopIdentity, shopee);
                return shopee;
            }
        }

        public static ShopeeMerchant GetShopeeMerchantApi(OnlineShop currentShop)
        {
            lock (_shopeeMerchantDic)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
                {
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                }
                ShopeeMerchant shopee = null;
                if (_shopeeMerchantDic.TryGetValue(currentShop.ShopIdentity, out shopee))
                {
                    // A cached merchant client is rebuilt with the current token only when
                    // ExpirationDate is set; otherwise the cached instance is returned with the
                    // token it was built with.
                    if (currentShop.ExpirationDate != null)
                    {
                        shopee = new ShopeeMerchant(0, currentShop.AccessToken, long.Parse(currentShop.ShopIdentity));
                    }
                    // On this cached path a login is raised only when the token is still missing,
                    // and a failed login throws.
                    if (string.IsNullOrWhiteSpace(currentShop.AccessToken) && !currentShop.RaiseLoginEvent(false))
                    {
                        throw new UnauthorizedException();
                    }
                    return shopee;
                }
                shopee = new ShopeeMerchant(0, currentShop.AccessToken, long.Parse(currentShop.ShopIdentity));
                _shopeeMerchantDic.Add(currentShop.ShopIdentity, shopee);
                return shopee;
            }
        }

        private static readonly object lockObject = new object();

        /// <summary>
        /// Returns true when the error was an auth error and the token was renewed or a login
        /// succeeded, so the caller can retry; returns false for any other error code or message,
        /// including a null error code. If both renewal and login fail, it throws.
        /// </summary>
        public static bool HandAuth(OnlineShop shop, string errorCode, string message)
        {
            lock (lockObject)
            {
                message = message?.ToLower();
                if (errorCode?.ToLower() == "error_auth")
                {
                    // The message has already been lowercased, so these five texts match
                    // regardless of the casing Shopee sends.
                    if (message == "invalid access_token." || message == "your access to shop has expired." || message == "your refresh_token expired." || message == "invalid refresh_token." || message == "partner and shop has no linked.")
                    {
                        lock (lockObject)
                        {
                            try
                            {
                                RefreshAccessToken(shop);
                                return true;
                            }
                            catch
                            {
                                // Any failure inside RefreshAccessToken, including the
                                // ApiException from saveAccessInfo, falls back to an interactive
                                // login.
                                if (shop.RaiseLoginEvent(false))
                                    return true;
                                else throw new Exception("店铺授权信息无效，请重新授权店铺！");
                            }
                        }
                    }
                }
                return false;
            }
        }

        public static void RefreshAccessToken(OnlineShop online)
        {
            // The GTA login client is asked first, because another client may already have renewed
            // this shop's token there.
            var shop = ApiClient.GtaLoginClient(ApiClient.GetMemberInfo()).GetShopById(online.ShopId);
            if (shop != null && !string.IsNullOrWhiteSpace(shop.ShopAccessToken))
            {
                // The server's refresh token is copied before renewing, so saveAccessInfo uses the
                // latest refresh token the server knows.
                online.RefreshToken = shop.ShopRefreshToken;
                // Same token on both sides means nobody has renewed it yet, so it is renewed
                // through Shopee; a different server token is simply adopted without a Shopee
                // call.
                if (shop.ShopAccessToken == online.AccessToken)
                {
                    saveAccessInfo(online);
                }
                else
                {
                    online.AccessToken = shop.ShopAccessToken;
                }
            }
            else
            {
                // No server record, or an empty token on it, also leads to a renewal from the
                // shop's own refresh token.
                saveAccessInfo(online);
            }
        }

        public static void saveAccessInfo(OnlineShop online)
        {
            var loginAPI = new LoginAPIV2();
            // A null result or a blank access token is treated as a failed renewal and ends in
            // ApiException, leaving the shop's tokens unchanged.
            var result = loginAPI.RefreshAccessToken(online);
            if (result != null && !string.IsNullOrWhiteSpace(result.AccessToken))
            {
                // The renewed pair is sent to the GTA login client as a Renew update, so other
                // clients pick it up through RefreshAccessToken.
                var success = ApiClient.GtaLoginClient(ApiClient.GetMemberInfo()).UpdateToken(new GtaUpdateTokenReq()
                {
                    AccessToken = result.AccessToken,
                    RefreshToken = result.RefreshToken,
                    ShopId = online.ShopId,
                    UpdateType = TokenUpdateType.Renew //续期
                });
                // The shop keeps the renewed tokens even when the server does not accept the
                // update, because the previous refresh token is no longer valid.
                online.RefreshToken = result.RefreshToken;
                online.AccessToken = result.AccessToken;
                if (!success)
                {
                    Logger.Info(string.Format("Shopee token update not accepted by server for shop {0}", online.ShopId));
                }
            }
            else
            {
                throw new ApiException("刷新授权失败！");
            }
        }

        private static byte[] ConverterImage(byte[] datas, out FileType fileType)
        {
            // Only GIF, PNG and JPEG pass through untouched; any other detected type is re-encoded
            // to JPEG, and fileType is reset to match the returned bytes.
            fileType = FileUtility.GetFileType(datas);
            if (fileType != FileType.Gif && fileType != FileType.Png && fileType != FileType.Jpeg)
            {
                datas = ImageUtility.ConvertImageFormatTo(datas, FileType.Jpeg, false);
                fileType = FileType.Jpeg;
            }
            return datas;
        }
        /// <summary>
        /// Returns the path or URL of a reduced copy when the image is over 2048 KB or wider than
        /// 1024 pixels; otherwise, or when the reduction reports failure or the input is not an
        /// absolute URI, the original string is returned.
        /// </summary>
        public static string ValidationImageSize(string img)
        {
            Uri urlX;
            if (Uri.TryCreate(StringUtility.CompletionUri(img), UriKind.Absolute, out urlX))
            {
                double length = 0;
                byte[] data;

                if (urlX.IsFile)
                {
                    if (!System.IO.File.Exists(urlX.LocalPath))
                    {
                        // A local path that no longer exists stops the call with a message naming
                        // the path, rather than returning the original string.
                        throw new Exception("图片缺失,请检查红框图片 " + urlX.LocalPath);
                    }
                    data = File.ReadAllBytes(urlX.LocalPath);
                    // The size is taken in kilobytes before any format conversion, e.g. 3,145,728
                    // bytes gives 3072, which is over the 2048 limit.
                    length = data.Length / 1024d;
                }
                else
                {
                    using (var WebClient = new WebClient())
                    {
                        data = WebClient.DownloadData(urlX);
                        length = data.Length / 1024d;
                    }
                }
                FileType type;
                data = ConverterImage(data, out type);
                using (MemoryStream dataStream = new MemoryStream(data))
                {
                    var url = "";
                    // The image is opened only to read its width and height and is disposed before
                    // the same stream is handed to ImageUtility.
                    var image = Image.FromStream(dataStream);
                    int imageWidth = image.Width;
                    int imageHeight = image.Height;
                    image.Dispose();

                    if (length > 2048 || imageWidth > 1024)
                    {
                        // Example: 3072 KB at 800 pixels wide goes to GetThumImage with a 2048 KB
                        // target, while any width over 1024, e.g. 1500, goes to ZoomImage with a
                        // 1024 by 1024 bound whatever the size.
                        if (imageWidth <= 1024)
                        {
                            if (ImageUtility.GetThumImage(dataStream, 90, 1, 2048, ref url))
                                return url;
                        }
                        else
                        {
                            if (ImageUtility.ZoomImage(dataStream, 1024, 1024, ref url))
                                return url;
                        }
                    }
                }
            }
            return img;
        }

        /// <summary>
        /// Maps each source path to the URL to use: local files are uploaded under
        /// "shopId-guid.jpg" and mapped to ImageUrl plus that key, and remote URLs map to
        /// themselves. Sources that are not absolute URIs, or whose upload returns a code other
        /// than 200, get no entry. For duplicate sources the first mapping is kept.
        /// </summary>
        public static Dictionary<string, string> UpdateImageTengCententOss(string shopId, List<string> imgs)
        {
            CosXmlConfig config = new CosXmlConfig.Builder()
           .SetConnectionTimeoutMs(60000)  //设置连接超时时间，单位毫秒
           .SetReadWriteTimeoutMs(40000)  //设置读写超时时间，单位毫秒
           .SetAppid(TAppid)  //设置腾讯云账户的账户标识 APPID
           .SetRegion(TRegion)  //设置一个默认的存储桶地域
           .IsHttps(true)  //设置默认 HTTPS 请求
           .Build();  //创建 CosXmlConfig 对象
            string secretId = TSecretId;     //永久密钥 SecretId
            string secretKey = TSecretKey; //永久密钥 SecretKey
            long durationSecond = 600;          //临时密钥有效时长，单位是秒
            QCloudCredentialProvider cosCredentialProvider =
              new DefaultQCloudCredentialProvider(secretId, secretKey, durationSecond);

            // One client and one credential provider are shared by every upload in this call.
            CosXml cosXml = new CosXmlServer(config, cosCredentialProvider);
            var lst = new Dictionary<string, string>();
            imgs.ForEach(m =>
            {
                var count = 0;
                while (true)
                {
                    try
                    {
                        if (Uri.TryCreate(StringUtility.CompletionUri(m), UriKind.Absolute, out Uri uri))
                        {
                            if (uri.IsFile)
                            {
                                // A new GUID per attempt keeps keys unique, even when the same
                                // file is uploaded again on a retry or appears twice in the list.
                                var imgKey = shopId + "-" + Guid.NewGuid().ToString().Trim() + ".jpg";
                                byte[] content = File.ReadAllBytes(m);
                                COSXML.Model.Object.PutObjectRequest putObjectRequest = new COSXML.Model.Object.PutObjectRequest(TBucketName, imgKey, content);

                                var cosResult = cosXml.PutObject(putObjectRequest);
                                if (cosResult.httpCode == 200)
                                {
                                    var v = ImageUrl + imgKey;
                                    if (!lst.ContainsKey(m))
                                    {
                                        lst.Add(m, v);
                                    }
                                }
                            }
                            else
                            {
                                if (!lst.ContainsKey(m))
                                {
                                    lst.Add(m, m);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A 451 server error aborts the whole batch, and the exception leaves
                        // ForEach, so mappings already made are not returned.
                        if (ex.Message.Contains("server exception: 451"))
                        {
                            throw new Exception("运营商服务异常,请联系客服调整!");
                        }
                        // Other errors are retried: count runs 1, 2, 3 with a new attempt each
                        // time, and the fourth failure gives up and maps the source to itself.
                        ++count;
                        if (count <= 3)
                            continue;
                        if (!lst.ContainsKey(m))
                        {
                            lst.Add(m, m);
                        }
                    }
                    // Reached after a success, a non-file source, a non-200 upload or the final
                    // failed retry, all of which end the loop for this source.
                    break;
                }
                return;
            });
            return lst;
        }

        /// <summary>
        /// Builds a signed GET URL for an object key, valid from now until three days ahead, using
        /// the same secret pair as the uploads.
        /// </summary>
        private static string GetImgeUrlNew(string key)
        {
            long TimeStagUnix = Common.GetDateTimeStampUnix(DateTime.Now);

            long TimeStampUnixEnd = Common.GetDateTimeStampUnix(DateTime.Now.AddDays(3));

            // The validity window is "start;end" from the two Common.GetDateTimeStampUnix values
            // and is used as both the sign time and the key time.
            string timeStag = TimeStagUnix.ToString() + ";" + TimeStampUnixEnd.ToString();

            // Signing takes two steps: the window is signed with the secret key to derive signKey,
            // and signKey then signs the string "sha1", window and SHA1 of the request text,
            // joined by newlines.
            string signKey = SignHMACSHA1(timeStag, TSecretKey);
            // Lowercase method, the key path, and empty parameter and header sections; the header
            // and parameter lists in the query are empty to match.
            string requestText = "get\n/" + key + "\n\n\n";
            string sign = SignHMACSHA1("sha1\n" + timeStag + "\n" + SignSHA1(requestText, Encoding.UTF8) + "\n", signKey);
            var Q = string.Format("q-sign-algorithm=sha1&q-ak={0}&q-sign-time={1}&q-key-time={1}&q-header-list=&q-url-param-list=&q-signature={2}", TSecretId, timeStag, sign);
            return string.Format("https://bucket.example/{0}?{1}", key, Q);
        }
        /// <summary>
        /// HMACSHA1加密
        /// </summary>
        /// <param name="keyMsg">加密原字符串</param>
        /// <param name="key">密钥</param>
        /// <returns></returns>
        private static string SignHMACSHA1(string keyMsg, string key)
        {
            //HMACSHA1 加密为16进制小写字符串
            StringBuilder sBuilder = new StringBuilder();

            using (HMACSHA1 sha1 = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
            {
                byte[] output = sha1.ComputeHash(Encoding.UTF8.GetBytes(keyMsg));
                //字节转化为小写的16进制
                for (var i = 0; i < output.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, so a 20-byte HMAC-SHA1 gives a
                    // 40-character string.
                    sBuilder.Append(output[i].ToString("x2"));
                }
            }
            return sBuilder.ToString();
        }

        public static string SignSHA1(string content, Encoding encode)
        {
            try
            {
                SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                byte[] bytes_in = encode.GetBytes(content);
                byte[] bytes_out = sha1.ComputeHash(bytes_in);
                sha1.Dispose();
                // BitConverter gives "AB-CD-..." form; dashes are removed and the text lowercased,
                // so the output has the same 40-character lowercase hex format as SignHMACSHA1.
                string result = BitConverter.ToString(bytes_out);
                result = result.Replace("-", "");
                result = result.ToLower();
                return result;
            }
            catch (Exception ex)
            {
                // Any hashing or encoding failure is rethrown as a plain Exception carrying only
                // the original message.
                throw new Exception("SHA1加密出错：" + ex.Message);
            }
        }
    }
}
