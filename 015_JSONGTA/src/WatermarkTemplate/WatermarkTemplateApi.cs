/*
 * Client for a remote watermark-template web service that lists, adds, updates, deletes and
 * migrates templates, and reads and writes per-shop default settings. Each public method builds an
 * anonymous object and serializes it with Json.NET. It sends the result through
 * WatermarkTemplateApiHelper.Post, which signs every request with the online account's
 * credentials, and CheckIsSuccess then parses the envelope and throws when IsSuccess is false.
 * Before adding, updating or migrating, ImagesConvert copies a watermark image into the OSS
 * watermark bucket under a per-account, hash-based key, so the payload carries that key instead of
 * the caller's path. WatermarlTemplat merges common templates and marketing watermarks into one
 * list, numbered newest first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Security;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.QiMenOss;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Linq;
using JSON.GTA.Utilities;
using System.Drawing;
using System.Data.SQLite;

namespace JSON.GTA.WatermarkTemplate
{
    /// <summary>
    /// Holds no state of its own; every write method either returns true or throws, so callers must
    /// treat an exception, not a false result, as failure.
    /// </summary>
    public class WatermarkTemplateApi
    {

        /// <summary>
        /// Bucket constant kept on the class; ImagesConvert names OssBucketName.Watermark directly
        /// when it checks and uploads images.
        /// </summary>
        public const OssBucketName _ossBucketName = OssBucketName.Watermark;
        public WatermarkTemplateApi()
        {
            
        }

        /// <summary>
        /// 获取当前账号下的水印模板列表
        /// </summary>
        /// <returns></returns>
        public List<WatermarkSetting> GetWatermarkSettings()
        {
            // A GET with an empty body. Post still signs the empty string, so the sign covers only
            // the account fields, a fresh client GUID and the password.
            var json=  WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.GetList, "", "GET");
            List<WatermarkSetting> watermarkSettings = new List<WatermarkSetting>();
            JObject jObject;
            // CheckIsSuccess either returns true or throws, so this block runs whenever it is
            // reached. An empty Data array leaves the list empty rather than null.
            if (WatermarkTemplateApiHelper.CheckIsSuccess(json,out jObject))
            {
                var jArray = jObject["Data"].Value<JArray>();
                if (jArray != null && jArray.Any())
                {
                    foreach (var jToken in jArray)
                    {
                        // Maps each JSON object field by field. Position and RotateFlip go through
                        // Enum.Parse, which accepts an enum name or its numeric string and throws
                        // on anything else, so one unreadable record fails the whole call.
                        WatermarkSetting watermarkSetting = new WatermarkSetting()
                        {
                            Id = jToken.Value<int>("Id"),
                            TemplateName = jToken.Value<string>("TemplateName"),
                            FontFamily = jToken.Value<string>("FontFamily"),
                            FontSize = jToken.Value<float>("FontSize"),
                            Bold = jToken.Value<bool>("Bold"),
                            Italic = jToken.Value<bool>("Italic"),
                            Strikeout = jToken.Value<bool>("Strikeout"),
                            Underline = jToken.Value<bool>("Underline"),
                            Position = (WatermarkPosition)Enum.Parse(typeof(WatermarkPosition), jToken["Position"].Value<string>()),
                            Opacity = jToken.Value<float>("Opacity"),
                            RotateFlip = (RotateFlipType)Enum.Parse(typeof(RotateFlipType), jToken["RotateFlip"].Value<string>()),
                            ScaleRatio = jToken.Value<float>("ScaleRatio"),
                            FontColor = jToken.Value<string>("FontColor"),
                            DrawText = jToken.Value<string>("DrawText"),
                            DrawImageFile = jToken.Value<string>("DrawImageFile"),
                            IsDrawImage = jToken.Value<bool>("IsDrawImage"),
                            Left = jToken.Value<int>("Left"),
                            Right = jToken.Value<int>("Right"),
                            Top = jToken.Value<int>("Top"),
                            Bottom = jToken.Value<int>("Bottom"),
                            CreateTime = jToken.Value<DateTime>("CreateTime"),
                            ReproductionHeight = jToken.Value<int>("ReproductionHeight"),
                            ReproductionWidth = jToken.Value<int>("ReproductionWidth"),
                        };
                        watermarkSettings.Add(watermarkSetting);
                    }
                }
            }
            // Keeps the order the server returned.
            return watermarkSettings;
        }

        /// <summary>
        /// 水印自动迁移模板
        /// </summary>
        /// <param name="WatermarkTemplate"></param>
        /// <returns></returns>
        public bool MigrationSetting(WatermarkSetting WatermarkTemplate, WatermarkSettingDefault settingDefault)
        {
            //图片迁移OSS服务器
            string drawImageFile = ImagesConvert(WatermarkTemplate);
            // The image is moved first so DrawImageFile holds the OSS key from ImagesConvert.
            // CreateTime is stamped with local time at the moment of the call, and Trim throws if
            // TemplateName is null.
            var parameterDefault = new
            {
                CreateTime = DateTime.Now,
                TemplateName = WatermarkTemplate.TemplateName.Trim(),
                WatermarkTemplate.FontFamily,
                WatermarkTemplate.FontSize,
                WatermarkTemplate.Bold,
                WatermarkTemplate.Italic,
                WatermarkTemplate.Strikeout,
                WatermarkTemplate.Underline,
                WatermarkTemplate.Position,
                WatermarkTemplate.Opacity,
                WatermarkTemplate.RotateFlip,
                WatermarkTemplate.ScaleRatio,
                WatermarkTemplate.FontColor,
                WatermarkTemplate.DrawText,
                WatermarkTemplate.ReproductionWidth,
                WatermarkTemplate.ReproductionHeight,
                DrawImageFile = drawImageFile,
                WatermarkTemplate.IsDrawImage,
                WatermarkTemplate.Left,
                WatermarkTemplate.Right,
                WatermarkTemplate.Top,
                WatermarkTemplate.Bottom
            };

            // Sends the template and the shop default in one request. The nested default names the
            // template id WatermarkTemplatesId, the same key GetDefaultWatermarkSetting reads
            // back, and it carries no WatermarkType, unlike DefaultWatermarkSetting.
            var parameter = new
            {
                Watermark = parameterDefault,
                Default = new
                {
                       AutoWatermark=settingDefault.AutoWatermark,
                       WatermarkTemplatesId=settingDefault.WatermarkTemplateId,
                       ShopId=settingDefault.ShopId,
                       SKUWatermark=settingDefault.SKUWatermark,
                       MainFigureWatermark=settingDefault.MainFigureWatermark,
                       DescribeWatermark=settingDefault.DescribeWatermark
                }
            };      

            string json = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.MigrationSettingUrl,JsonConvert.SerializeObject(parameter), "POST");
            JObject jObject;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(json, out jObject))
            {
                // A successful envelope can still report Data as false. That becomes an exception
                // carrying the server's ErrorMessage, or the fixed fallback text when the message
                // is blank.
                if (!jObject["Data"].Value<bool>())
                {
                    string errorMessage = jObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = "迁移水印模版失败！";
                    }
                    throw new Exception(errorMessage);
                }
            }
            // Reached only when nothing threw, so the result is always true.
            return true;
        }

        /// <summary>
        /// 删除水印实例
        /// </summary>
        /// <param name="WatermarkTemplateId"></param>
        /// <returns></returns>
        public bool DeleteWatermarkSettings(WatermarlTemplat[] WatermarkTemplateId)
        {
            // Each entry sends only its WatermarkType and Id. Ids in WatermarlTemplat come from
            // two separate source lists, so the type travels with every id. An empty array still
            // posts an empty JSON array.
            var parameter = WatermarkTemplateId.Select(o=> new {
                WatermarkType = o.WatermarkType,
                Id=o.Id
            });
            string json = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.DeleteUrl + "1",JsonConvert.SerializeObject(parameter), "POST");
            JObject jObject;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(json, out jObject))
            {
                // Same Data check as the other write calls, with a delete-specific fallback
                // message.
                if (!jObject["Data"].Value<bool>())
                {
                    string errorMessage = jObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = "删除水印配置失败！";
                    }
                    throw new Exception(errorMessage);
                }
            }
            return true;
        }

        /// <summary>
        /// 添加水印实例
        /// </summary>
        /// <param name="WatermarkTemplate"></param>
        /// <returns></returns>
        public bool AddWatermarkSettings(WatermarkSetting WatermarkTemplate)
        {
            //图片迁移OSS服务器
            string drawImageFile= ImagesConvert(WatermarkTemplate);
            // Same fields as the update payload but without Id. Enum members such as Position and
            // RotateFlip are written by Json.NET's default enum handling.
            var parameter = new
            {
                CreateTime = DateTime.Now,
                TemplateName = WatermarkTemplate.TemplateName.Trim(),
                WatermarkTemplate.FontFamily,
                WatermarkTemplate.FontSize,
                WatermarkTemplate.Bold,
                WatermarkTemplate.Italic,
                WatermarkTemplate.Strikeout,
                WatermarkTemplate.Underline,
                WatermarkTemplate.Position,
                WatermarkTemplate.Opacity,
                WatermarkTemplate.RotateFlip,
                WatermarkTemplate.ScaleRatio,
                WatermarkTemplate.FontColor,
                WatermarkTemplate.DrawText,
                DrawImageFile= drawImageFile,
                WatermarkTemplate.IsDrawImage,
                WatermarkTemplate.ReproductionWidth,
                WatermarkTemplate.ReproductionHeight,
                WatermarkTemplate.Left,
                WatermarkTemplate.Right,
                WatermarkTemplate.Top,
                WatermarkTemplate.Bottom
            };
            string json = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.AddUrl, JsonConvert.SerializeObject(parameter), "POST");
            JObject jObject;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(json, out jObject))
            {
                // A false Data value turns into an exception, so the method never returns false.
                if (!jObject["Data"].Value<bool>())
                {
                    string errorMessage = jObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = "添加水印配置失败！";
                    }
                    throw new Exception(errorMessage);
                }
            }
            return true;
        } 

        /// <summary>
        /// 图片转换 返回转换后的地址
        /// </summary>
        /// <param name="watermarkSetting"></param>
        /// <returns></returns>
        private string ImagesConvert(WatermarkSetting watermarkSetting)
        {
            // Text-only templates skip all image work, and DrawImageFile is returned unchanged
            // whatever it holds.
            if (watermarkSetting.IsDrawImage)
            {
                // Per-account key prefix; for account 42 it is WatermarkTemplate/42. Any
                // DrawImageFile that already contains it is treated as a key that is already in
                // the bucket.
                string tempfile = string.Format("WatermarkTemplate/{0}",AppContext.AccountId);
                // A path without the prefix is a local file or remote URL whose bytes must be
                // copied into the bucket before the server sees it.
                if (!watermarkSetting.DrawImageFile.Contains(tempfile))
                {
                    byte[] fileBytes = null;
                    
                    //拉取原图 下载到本地
                    if (!string.IsNullOrWhiteSpace(watermarkSetting.DrawImageFile))
                    {
                        // A local path such as C:\img\logo.png parses as a file Uri whose
                        // IsLoopback is true, so it is read from disk and passed through
                        // ApiHelper.ProcessImage. Any other host is fetched raw with WebClient,
                        // and download errors propagate. A relative path makes the Uri constructor
                        // throw.
                        Uri uri = new Uri(watermarkSetting.DrawImageFile);
                        if (uri.IsLoopback)
                        {
                            if (File.Exists(watermarkSetting.DrawImageFile))
                            {
                                fileBytes = ApiHelper.ProcessImage(ImageUtility.DownloadImage(watermarkSetting.DrawImageFile));
                            }
                            else {
                                throw new Exception("水印图片不存在");
                            }
                        }else
                        {
                            using (WebClient webClient = new WebClient())
                            {
                                fileBytes = webClient.DownloadData(watermarkSetting.DrawImageFile);
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("图片路径为空");
                    }

                    //上传水印服务器

                    String ImageKey = tempfile + "/" + ImageUtility.GetMD5HashFromFile(fileBytes);
                    string exe = Path.GetExtension(new Uri(watermarkSetting.DrawImageFile).AbsolutePath);
                    if (string.IsNullOrEmpty(exe)) exe = ".jpg";
                    ImageKey = ImageKey + exe;

                    // Uploads only when the key is not yet in the bucket; an object already stored
                    // under that key is reused and its key returned.
                    if (!ApiHelper.GetOssImgeExist(OssBucketName.Watermark, ImageKey, null))
                    {
                        if(ApiHelper.UploadFileByGtaProduct(fileBytes, ImageKey,OssBucketName.Watermark, null))
                        {                     
                            return ImageKey;
                        }
                        // A false upload result becomes an exception, so no unuploaded key reaches
                        // the template service.
                        throw new Exception("图片上传失败");
                    }
                    return ImageKey;
                }
                else
                {
                    // Keys that already carry the prefix are not uploaded again. They are only
                    // checked for existence and then returned unchanged by the final return.
                    if(!ApiHelper.GetOssImgeExist(OssBucketName.Watermark, watermarkSetting.DrawImageFile, null))
                    {
                        throw new Exception("水印图片不存在");
                    }
                        
                }
            }
            return watermarkSetting.DrawImageFile;
        }


        /// <summary>
        /// 更新水印设置
        /// </summary>
        /// <param name="WatermarkTemplate"></param>
        /// <returns></returns>
        public bool UpdateWatermarkSettings(WatermarkSetting WatermarkTemplate)
        {

            //图片迁移OSS服务器
            string drawImageFile = ImagesConvert(WatermarkTemplate);
            // Same payload as AddWatermarkSettings plus Id. CreateTime is stamped with the current
            // time on every update as well.
            var parameter = new
            {
                CreateTime = DateTime.Now,
                TemplateName = WatermarkTemplate.TemplateName.Trim(),
                WatermarkTemplate.FontFamily,
                WatermarkTemplate.FontSize,
                WatermarkTemplate.Bold,
                WatermarkTemplate.Italic,
                WatermarkTemplate.Strikeout,
                WatermarkTemplate.Underline,
                WatermarkTemplate.Position,
                WatermarkTemplate.Opacity,
                WatermarkTemplate.RotateFlip,
                WatermarkTemplate.ScaleRatio,
                WatermarkTemplate.FontColor,
                WatermarkTemplate.DrawText,
                DrawImageFile= drawImageFile,
                WatermarkTemplate.IsDrawImage,                
                WatermarkTemplate.Left,
                WatermarkTemplate.Right,
                WatermarkTemplate.Top,
                WatermarkTemplate.Bottom,
                WatermarkTemplate.ReproductionWidth,
                WatermarkTemplate.ReproductionHeight,
                WatermarkTemplate.Id
            };
            string json = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.UpdateUrl, JsonConvert.SerializeObject(parameter), "POST");
            JObject jObject;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(json, out jObject))
            {
                // The server can refuse the update while the envelope still succeeds; that case
                // throws with the server's message or the fallback.
                if (!jObject["Data"].Value<bool>())
                {
                    string errorMessage = jObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = "更新水印配置失败！";
                    }
                    throw new Exception(errorMessage);
                }
            }
            return true;
        }

        /// <summary>
        /// 设置默认水印模版
        /// </summary>
        /// <param name="settingDefault"></param>
        /// <returns></returns>
        public bool DefaultWatermarkSetting(WatermarkSettingDefault settingDefault)
        {
            // Unlike the migration payload, this one includes WatermarkType, the field that tells
            // common and marketing entries apart in WatermarlTemplat, and sends the id under the
            // name WatermarkTemplateId.
            var parameter = new
            {
                settingDefault.AutoWatermark,
                settingDefault.WatermarkTemplateId,
                settingDefault.WatermarkType,
                settingDefault.ShopId,
                settingDefault.SKUWatermark,
                settingDefault.MainFigureWatermark,
                settingDefault.DescribeWatermark
            };

            string json = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.DefaultUrl, JsonConvert.SerializeObject(parameter), "POST");
            JObject jObject;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(json, out jObject))
            {
                // A false Data value throws, so a true return means the server accepted the
                // default.
                if (!jObject["Data"].Value<bool>())
                {
                    string errorMessage = jObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = "设置水印默认配置失败！";
                    }
                    throw new Exception(errorMessage);
                }
            }
            return true;
        }

        /// <summary>
        /// 获取默认水印模版
        /// </summary>
        /// <param name="ShopId"></param>
        /// <returns></returns>
        public WatermarkSettingDefault GetDefaultWatermarkSetting(int ShopId)
        {
            // shopId goes in the query string and the body stays empty. For shop 7 the URL ends in
            // ?shopId=7, and the sign covers an empty parameter string.
            string url = string.Format("{0}?shopId={1}", WatermarkTemplateApiHelper.GetDefaultUrl, ShopId);
            string json = WatermarkTemplateApiHelper.Post(url, "", "GET");
            JObject jObject;

            if (WatermarkTemplateApiHelper.CheckIsSuccess(json, out jObject))
            {
                JToken jToken = jObject["Data"];
                // An empty object or a scalar such as null in Data has no values, so the method
                // returns null instead of a partly filled default.
                if (jToken.HasValues)
                {
                    // JObject lookups are case-sensitive, so these keys must match the response
                    // spelling exactly. The template id is read from WatermarkTemplatesId into
                    // WatermarkTemplateId.
                    WatermarkSettingDefault settingDefault = new WatermarkSettingDefault
                    {
                        AutoWatermark = jToken.Value<bool>("AutoWatermark"),
                        WatermarkTemplateId = jToken.Value<int>("WatermarkTemplatesId"),
                        WatermarkType = jToken.Value<string>("WatermarkType").ToEmun(WatermarkType.common),
                        ShopId = jToken.Value<int>("ShopId"),
                        SKUWatermark = jToken.Value<bool>("SKUWatermark"),
                        MainFigureWatermark = jToken.Value<bool>("MainFigureWatermark"),
                        DescribeWatermark = jToken.Value<bool>("DescribeWatermark"),
                        UpdateTime= jToken.Value<DateTime>("UpdateTime")
                    };
                    return settingDefault;
                }
            }
            // Null means no default came back, not an error, because failed envelopes throw in
            // CheckIsSuccess.
            return null;
        }



    }

    /// <summary>
    /// Holds the endpoint URLs and the signed HTTP transport used by every call in
    /// WatermarkTemplateApi.
    /// </summary>
    internal static class WatermarkTemplateApiHelper
    {

        /// <summary>
        /// Reads the watermarkTemplateApi appSetting on each access, with a built-in fallback when
        /// the setting is blank or absent.
        /// </summary>
        public static string ApiUrl
        {
            get {
                string apiUrl = ConfigurationManager.AppSettings["watermarkTemplateApi"];
                if (String.IsNullOrWhiteSpace(apiUrl))
                {
                     return "https://watermark-api.example";
                }
                return apiUrl;
            }
        }

        /// <summary>
        /// These static fields are built once when the class initializes, so a config change after
        /// first use does not move them. Paths are appended to ApiUrl as they are, so a base ending
        /// in a slash yields a double slash.
        /// </summary>
        public static string GetList = ApiUrl + "/api/WatermarkTemplate/GetList";

        public static string DeleteUrl = ApiUrl + "/api/WatermarkTemplate/Delete";

        public static string AddUrl = ApiUrl + "/api/WatermarkTemplate/Add";

        public static string UpdateUrl = ApiUrl + "/api/WatermarkTemplate/Update";

        public static string DefaultUrl = ApiUrl + "/api/WatermarkTemplate/DefaultSetting";

        public static string GetDefaultUrl = ApiUrl + "/api/WatermarkTemplate/GetDefaultSetting";

        public static string MigrationSettingUrl = ApiUrl + "/api/WatermarkTemplate/MigrationSetting";

        /// <summary>
        /// The timed-watermark and trending-search endpoints use the same base URL as the template
        /// endpoints.
        /// </summary>
        public static string TimeWatermarkAddUrl = ApiUrl + "/api/TimeWatermark/Add";


        public static string TimeWatermarkDeleteUrl = ApiUrl + "/api/TimeWatermark/Delete";

        public static string TimeWatermarkCancelUrl = ApiUrl + "/api/TimeWatermark/Cancel";

        public static string TimeWatermarkUpdateUrl = ApiUrl + "/api/TimeWatermark/Update";

        public static string TimeWatermarkGetTaskInfoUrl = ApiUrl + "/api/TimeWatermark/GetTaskInfo";

        public static string TimeWatermarkGetTaskDetailsUrl = ApiUrl + "/api/TimeWatermark/GetTaskDetails";

        public static string TimeWatermarkAddProductUrl = ApiUrl + "/api/TimeWatermark/AddProduct";

        public static string GetTimingTaskUrl = ApiUrl + "/api/TimeWatermark/GetTimingTask";

        public static string RetryPublishErrorUrl = ApiUrl + "/api/TimeWatermark/RetryPublishError";

        public static string RetryRestoreErroreUrl = ApiUrl + "/api/TimeWatermark/RetryRestoreError";

        public static string ImmediatelyRestoreUrl = ApiUrl + "/api/TimeWatermark/ImmediatelyRestore";

        public static string GetWatermarkUrl = ApiUrl + "/api/TimeWatermark/GetWatermark";
        //飙升词
        public static string GetSoarWords = ApiUrl + "/api/TrendingSearch/GetSoarWords";
        //热门词
        public static string GetHotWords = ApiUrl + "/api/TrendingSearch/GetHotWords";




        /// <summary>
        /// 通讯
        /// </summary>
        /// <param name="postUrl">地址</param>
        /// <param name="paramStr">参数</param>
        /// <param name="method">方式</param>
        /// <returns></returns>
        public static string Post(string postUrl, string paramStr, string method = "POST")
        {
            // Credentials are read from AppContext.OnlineAccount at call time, so Post needs a
            // logged-in account and picks up a switched account on the next call.
            int memberId = AppContext.OnlineAccount.Id;
            string clientPassword = AppContext.OnlineAccount.Password;
            // A new uppercase GUID for every request becomes clientId and feeds the sign, so two
            // identical bodies still carry different signatures.
            string clientId = Guid.NewGuid().ToString().ToUpper();
            string account = AppContext.OnlineAccount.Account;

            byte[] data = Encoding.UTF8.GetBytes(paramStr);

            HttpWebRequest request = WebRequest.Create(new Uri(postUrl)) as HttpWebRequest;
            request.Method = method;
            request.Accept = "application/json";
            request.ContentType = "application/json";
            // The sign is the hash of memberId, raw account, clientId, password and body joined
            // with no separators, e.g. 5 + alice + <guid> + pw + {...}. It uses the unencoded
            // account, while the account header is URL-encoded.
            request.Headers.Add("sign",MD5(string.Format("{0}{1}{2}{3}{4}",memberId,account,clientId,clientPassword,paramStr)));
            request.Headers.Add("memberId", memberId.ToString());
            request.Headers.Add("account", HttpUtility.UrlEncode(account,Encoding.UTF8));
            request.Headers.Add("clientId", clientId);
            request.Headers.Add("password", clientPassword);
          
            // Only POST writes a body, with its exact UTF-8 byte length. GET sends none, which is
            // why GET callers pass an empty paramStr that still enters the sign.
            if (method == "POST")
            {
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // GetResponse throws WebException on error status codes, so a failed HTTP call
            // surfaces before any JSON parsing. The body is decoded as UTF-8 and returned
            // unparsed.
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                string json = reader.ReadToEnd();
                return json;
            }
        }

        /// <summary>
        /// Hashes through FormsAuthentication's config-file helper, which returns the digest as
        /// uppercase hexadecimal text.
        /// </summary>
        private static string MD5(string str)
        {
            return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5");
        }

        /// <summary>
        /// 检查结果是否成功
        /// </summary>
        /// <param name="result"></param>
        /// <param name="jObject"></param>
        /// <returns></returns>
        public static bool CheckIsSuccess(string result,out JObject jObject)
        {
            // Parses the whole response and throws with the server's ErrorMessage when IsSuccess
            // is false. Invalid JSON makes JObject.Parse throw, so this never returns false.
            jObject = JObject.Parse(result);
            if (!jObject["IsSuccess"].Value<bool>())
            {
                 throw new Exception(jObject["ErrorMessage"].Value<string>());  
            }
            return true;
        }
    }

    /// <summary>
    /// Row for a list that mixes common templates and marketing watermarks. Index is a 1-based
    /// position, and Id comes from either source list, so WatermarkType travels with it, as
    /// DeleteWatermarkSettings sends both.
    /// </summary>
    public class WatermarlTemplat
    {
        public int Id { get; set; }

        public int Index { get; set; }

        public WatermarkType WatermarkType { get; set; }

        public DateTime CreateTime { get; set; }

        public string TemplateName { get; set; }

        /// <summary>
        /// Merges both sources into one list, labels the marketing names, sorts newest first and
        /// numbers the rows from 1.
        /// </summary>
        public static List<WatermarlTemplat> CreateDatas(List<WatermarkSetting> _datas, List<WatermarkPromotion> _watermarkDatas)
        {
            List<WatermarlTemplat> watermarlTemplates = new List<WatermarlTemplat>();
            // A source list contributes rows only when IsEmptyAndGreaterThanZero holds for it.
            if (_datas.IsEmptyAndGreaterThanZero())
            {
                foreach (var o in _datas)
                {
                    watermarlTemplates.Add(new WatermarlTemplat
                    {
                        Id = o.Id,
                        TemplateName = o.TemplateName,
                        WatermarkType = WatermarkType.common,
                        CreateTime = o.CreateTime
                    });
                }
            }
            if (_watermarkDatas.IsEmptyAndGreaterThanZero())
            {
                foreach (var o in _watermarkDatas)
                {
                    // Marketing entries get the suffix appended, e.g. TempName Spring becomes
                    // Spring(营销水印). Their Updatetime stands in for CreateTime when sorting.
                    watermarlTemplates.Add(new WatermarlTemplat
                    {
                        Id = o.Id,
                        TemplateName = string.Format("{0}(营销水印)", o.TempName),
                        WatermarkType = WatermarkType.marketing,
                        CreateTime = o.Updatetime
                    });
                }
            }
            if (watermarlTemplates.IsEmptyAndGreaterThanZero())
            {
                // OrderByDescending is stable, so rows with equal times keep insertion order,
                // common before marketing. A template created on day 2 and a promotion updated on
                // day 3 get Index 2 and 1.
                watermarlTemplates = watermarlTemplates.OrderByDescending(o => o.CreateTime).ToList();
                for (int i = 0; i < watermarlTemplates.Count; i++)
                {
                    watermarlTemplates[i].Index = (i + 1);
                }
            }
            // Returns an empty list, never null, when neither source contributes rows.
            return watermarlTemplates;
        }
    }
}
