/*
 * Singleton client for the MelroDex translation and recharge services. CreateInstance builds one
 * instance that captures the account name and password from AppContext. Token() then builds the
 * ITranslateApi and IRechargeApi clients from HwApiHelper.loginApi, the token field and the app
 * version, and every later service call goes through those two fields. The title, translation,
 * diagnosis and image-translation calls catch any exception, call Token() to rebuild both clients
 * and jump back with goto for up to three attempts. The white-background, log-record and balance
 * calls allow only one repeat. Other members open the web platform login page with a token and
 * upload white-background images to object storage under a date and MD5 key.
 */
using GTA.Alitranslate.SDK;
using GTA.AliTranslate.Models;
using GTA.AliTranslate.Models.Enums;
using GTA.AliTranslate.SdkModel;
using JSON.GTA.BasicLibrary.MelroDex.Entity;
using JSON.GTA.Entity;
using JSON.GTA.MelroDex;
using JSON.GTA.QiMenOss;
using TranslateRequest = GTA.AliTranslate.SdkModel.TranslateRequest;
using JSON.GTA.Utilities;
using Ms.AliFangYi.Sdk;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;


namespace JSON.GTA.BasicLibrary
{
    public class MelroDexSDKApi
    {
        #region 对象字段


        /// <summary>
        /// Used only by GetToken for the login call.
        /// </summary>
        AliTranslateApi aliTranslateApi;

        /// <summary>
        /// Client for translation, title, diagnosis, image and white-background tasks; replaced on
        /// every Token() call.
        /// </summary>
        ITranslateApi translateModel;
        /// <summary>
        /// Client for balance and usage queries; replaced together with translateModel.
        /// </summary>
        IRechargeApi rechargeApi;
        /// <summary>
        /// The one shared instance, created on the first CreateInstance call.
        /// </summary>
        private static MelroDexSDKApi _melroDexSDK;
        /// <summary>
        /// Default redirect path that OpenAuthUrl uses when no redirect is given.
        /// </summary>
        static public string _redirectUrl = "/userCenter/agreement.html";
        /// <summary>
        /// Sent as the type parameter of the login URL.
        /// </summary>
        static public readonly string _erpType = "szjson";

        #endregion

        #region 对外接口



        /// <summary>
        /// Captured once in the constructor, so GetToken does not see later changes to the
        /// AppContext account values.
        /// </summary>
        private string UserName = "";
        private string password = "";
        /// <summary>
        /// Passed into both clients when Token() builds them; assigning a new value does not affect
        /// the existing clients until Token() runs again.
        /// </summary>
        public string token = "";

        /// <summary>
        /// Private, so instances come only from CreateInstance; both clients exist once the
        /// constructor's Token() call returns.
        /// </summary>
        private MelroDexSDKApi()
        {
            UserName = AppContext.AccountName;
            password = AppContext.AccountPassword;
            aliTranslateApi = new global::GTA.Alitranslate.SDK.AliTranslateApi();
            Token();
        }

        /// <summary>
        /// Returns the same instance on every call after the first.
        /// </summary>
        public static MelroDexSDKApi CreateInstance()
        {
            if (_melroDexSDK == null)
            {
                _melroDexSDK = new MelroDexSDKApi();
            }
            return _melroDexSDK;

        }

        /// <summary>
        /// Does not fetch a token: it only rebuilds both clients with the current token field, base
        /// URL and app version, which is why the retry loops call it before trying again.
        /// </summary>
        public void Token()
        {
            translateModel = new TranslateApi(HwApiHelper.loginApi, token, AppContext.Version.ToString());
            rechargeApi = new RechargeApi(HwApiHelper.loginApi, token, AppContext.Version.ToString());
        }


        /// <summary>
        /// Logs in with the stored credentials and returns the token string without storing it in
        /// the token field.
        /// </summary>
        public string GetToken()
        {
            return aliTranslateApi.LoginGetToken(UserName, password, HwApiHelper.loginApi);
        }

        /// <summary>
        /// AI标题生成
        /// </summary>
        /// <param name="titleGenerate"></param>
        public string AiTitleGenerate(TitleGenerate titleGenerate)
        {
            // Attempt counter starts at 1, so the catch allows two retries and three attempts in
            // all.
            int count = 1;
        Tag: try
            {
                GetTitleGenerateRequest getTitle = GetRequstData(titleGenerate);
                var getTotalResponse = translateModel.GetTitleGenerate(getTitle);
                if (getTotalResponse.error_response != null)
                {
                    // ErrorBase throws unless the code is exactly 200 and the message is blank;
                    // that exception is caught below and retried like any other failure.
                    HwApiHelper.ErrorBase(getTotalResponse.error_response.code?.ToString(), getTotalResponse.error_response.msg);
                }
                if (!string.IsNullOrWhiteSpace(getTotalResponse.Data?.Titles))
                {
                    // Titles holds JSON and only its first element is returned; for example,
                    // Titles of ["Red shoe","Blue shoe"] yields Red shoe.
                    return Newtonsoft.Json.Linq.JToken.Parse(getTotalResponse.Data?.Titles).First().ToString();
                }
                else
                {
                    // With no titles, an error message becomes an exception; otherwise the blank
                    // or null Titles value is returned unchanged.
                    if (!string.IsNullOrWhiteSpace(getTotalResponse.error_response?.msg)) throw new Exception(getTotalResponse.error_response.msg);
                    return getTotalResponse.Data?.Titles;
                }
            }
            catch (Exception x)
            {
                // Any exception, including API errors raised above, leads to Token() and another
                // attempt until three have failed; the last exception is then rethrown as it is.
                if (count < 3)
                {
                    count++;
                    Token();
                    goto Tag;
                }
                throw;
            }
        }
        /// <summary>
        /// Copies TitleGenerate into the SDK request. category_id becomes text, so the default -1
        /// is sent as "-1". Extra is JSON naming CNAccount as sub_identifier and Platform as
        /// sub_identify_type.
        /// </summary>
        GetTitleGenerateRequest GetRequstData(TitleGenerate titleGenerate)
        {
            GetTitleGenerateRequest request = new GetTitleGenerateRequest();
            request.Attributes = titleGenerate.attributes;
            request.CategoryId = titleGenerate.category_id.ToString();
            request.Language = titleGenerate.language;
            request.Platform = titleGenerate.Platform;
            request.Title = titleGenerate.title;
            request.Extra = JsonConvert.SerializeObject(new Ms.AliFangYi.Sdk.Extra() { sub_identifier = titleGenerate.CNAccount, sub_identify_type = titleGenerate.Platform });
            return request;
        }



        /// <summary>
        /// 通用定制标题翻译
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string TranslateGeneral(MelroDex.Entity.TranslateModel model, OnlineShop onlineShop, long? productid)
        {
            int count = 1;
        Tag:
            try
            {
                // The null-model exception is thrown inside the try, so it also goes through the
                // retry loop and surfaces only after three attempts.
                if (model == null) throw new Exception("翻译的定制数据不能为空!");//参数验证

                // Scene is fixed to general here. Underscores in the language enum names become
                // hyphens, so a member named ab_CD is sent as ab-CD.
                var request = new TranslateRequest
                {
                    FormatType = model.SourceFormat.ToString(),
                    Scene = "general",
                    SourceLanguage = model.SourceLang.ToString().Replace("_", "-"),
                    SourceText = model.SourceText,
                    TargetLanguage = model.TargetLang.ToString().Replace("_", "-"),
                };
                var response = translateModel.TranslateGeneral(request);
                if (response == null) throw new Exception("接口请求异常!");//参数验证

                if (response.error_response != null)
                {
                    // Any error_response ends in an exception: ErrorBase throws for a non-200 code
                    // or a non-blank message, and the next line throws in the remaining case.
                    HwApiHelper.ErrorBase(response.error_response.code.ToString(), response.error_response.msg);
                    throw new Exception(response.error_response.msg);
                }
                //返回结果
                return response.Data?.Translated;
            }
            catch (Exception ex)

            {
                // Three attempts in all; the final failure is rethrown as a plain Exception
                // carrying only the message.
                if (count < 3)
                {
                    count++;
                    Token();
                    goto Tag;
                }
                throw new Exception(ex.Message);

            }
        }

        /// <summary>
        /// 标题翻译任务
        /// </summary>
        /// <param name="model"></param>
        public string Translate(MelroDex.Entity.TranslateModel model, OnlineShop onlineShop, long? productid)
        {
            int count = 1;
        Tag: try
            {
                if (model == null) throw new Exception("翻译的定制数据不能为空!");//参数验证

                // Unlike TranslateGeneral, this request takes its scene from model.FieldType.
                var request = new TranslateRequest
                {
                    FormatType = model.SourceFormat.ToString(),
                    Scene = model.FieldType.ToString(),
                    SourceLanguage = model.SourceLang.ToString().Replace("_", "-"),
                    SourceText = model.SourceText,
                    TargetLanguage = model.TargetLang.ToString().Replace("_", "-"),
                };
                var response = translateModel.Translate(request);
                if (response == null) throw new Exception("接口请求异常!");//参数验证

                // A non-blank top-level Message counts as failure; code 10005 is reported with a
                // fixed unsupported-language-pair message and any other code with the service's
                // own message.
                if (!string.IsNullOrWhiteSpace(response.Message))//结果验证
                {
                    if (response.Code.HasValue && response.Code.Value == 10005)
                    {
                        throw new Exception("源语言转换到目标语言不支持");
                    }
                    throw new System.Exception(response.Message);
                }
                else
                {
                    // With no Message, an error_response message still fails the call; otherwise
                    // Data.Translated is returned, which may be null.
                    if (!string.IsNullOrWhiteSpace(response.error_response?.msg)) throw new System.Exception(response.error_response.msg);
                    return response.Data?.Translated;
                }
            }
            catch (Exception ex)
            {
                // Same three-attempt retry as TranslateGeneral; the final failure keeps only its
                // message.
                if (count < 3)
                {
                    count++;
                    Token();
                    goto Tag;
                }
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 标题诊断
        /// </summary>
        public DiagnosisTitle Diagnosistitle(string title, long categoryId, LanguagesEnum language, OnlineShop CurrentShop)
        {
            int count = 1;
        Tag: try
            {
                // A blank title also fails inside the retry loop, so it is raised only after three
                // attempts.
                if (string.IsNullOrWhiteSpace(title)) throw new Exception("标题为空");

                var taskResultList = new List<TaskResult>();
                string extra = "{}";
                // Extra stays {} unless the current shop in AppContext maps to a platform code;
                // the identity and code written into it come from the CurrentShop argument.
                if (!string.IsNullOrWhiteSpace(HwApiHelper.GetPlatfrom(AppContext.CurrentShop.ShopType)))
                {
                    extra = "{\"sub_identifier\":\"" + CurrentShop.ShopIdentity + "\",\"sub_identify_type\":\"" + HwApiHelper.GetPlatfrom(CurrentShop.ShopType) + "\"}";
                }
                var response = translateModel.GetTitleDiagnose(new GetTitleDiagnoseRequest
                {
                    Language = language.ToString(),
                    Title = title,
                    CategoryId = categoryId.ToString(),
                    Platform = HwApiHelper.GetPlatfrom(CurrentShop.ShopType),
                    Extra = extra
                });
                if(response == null) throw new Exception("接口请求异常!");

                // Any error_response throws, as in TranslateGeneral.
                if (response.error_response != null)
                {
                    HwApiHelper.ErrorBase(response.error_response.code?.ToString(), response.error_response.msg);
                    throw new Exception(response.error_response.msg);
                }

                // If Data is null, the property reads below throw and the attempt counts as failed
                // and is retried.
                var data = response.Data;
                var diagnosisTitle = new DiagnosisTitle
                {
                    TotalScore = data.TotalScore.ToInt32(0),
                    AllUppercaseWords = data.AllUppercaseWords,
                    ContainCoreClasses = data.ContainCoreClasses.ToBoolean(false),
                    DisableWordList = data.DisableWords,
                    DuplicateWordList = data.DuplicateWords,
                    LanguageQualityScore = data.LanguageQualityScore,
                    NoFirstUppercaseWordList = data.NoFirstUppercaseList,
                    OverLength_limit = data.OverLengthLimit.ToBoolean(false),
                    SpellErrorWordList = data.WordSpelledCorrectError
                };
                return diagnosisTitle;
            }
            catch (Exception ex)
            {
                if (count < 3)
                {
                    count++;
                    Token();
                    goto Tag;
                }
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 图片翻译任务
        /// </summary>
        /// <returns></returns>
        public string Imagetranslate(string Url, long identifier, LanguagesEnum SourceLang, LanguagesEnum TargetLang)
        {
            // Attempt counter for the same three-attempt retry pattern.
            int count = 1;
        Tag: try
            {
                if (string.IsNullOrWhiteSpace(Url)) throw new Exception("图片链接无效");
                var taskResultList = new List<TaskResult>();
                GetImageTranslateRequest mgTaskCreatemgTaskRequest = new GetImageTranslateRequest
                {
                    Url = Url,
                    TargetLanguage = TargetLang.ToString(),
                    SourceLanguage = SourceLang.ToString(),
                };
                // Extra is set only when the current shop maps to a platform code; otherwise the
                // request leaves it unset.
                if (!string.IsNullOrWhiteSpace(HwApiHelper.GetPlatfrom(AppContext.CurrentShop.ShopType)))
                {
                    mgTaskCreatemgTaskRequest.Extra = JsonConvert.SerializeObject(
                         new Ms.AliFangYi.Sdk.Extra()
                         {
                             sub_identifier = AppContext.CurrentShop.ShopIdentity,
                             sub_identify_type = HwApiHelper.GetPlatfrom(AppContext.CurrentShop.ShopType)
                         });
                }
                var response = translateModel.GetImageTranslate(mgTaskCreatemgTaskRequest);
                if(response == null) throw new Exception("接口请求异常!");

                if (response.error_response != null)
                {
                    // Throws unless the error code is 200 and the message is blank.
                    HwApiHelper.ErrorBase(response.error_response.code?.ToString(), response.error_response.msg);
                }

                var url = response.Data?.Url;
                // A missing URL fails the attempt even when no error was reported.
                if (string.IsNullOrWhiteSpace(url)) throw new Exception("接口异常，返回的链接为空");

                // Even a code-200 error_response that passed ErrorBase fails here once a URL came
                // back, so a URL is returned only from a response without error_response.
                if (response.error_response != null)
                {
                    throw new Exception(response.error_response.msg);
                }
                return url;
            }
            catch (Exception ex)
            {
                // Three attempts in all; the final failure keeps only its message.
                if (count < 3)
                {
                    count++;
                    Token();
                    goto Tag;
                }
                throw new Exception(ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// 访问海王Web平台
        /// </summary>
        /// <param name="url">要跳转的具体页面</param>

        public void OpenAuthUrl(string url)
        {
            // The token comes from the member shop lookup and is empty when the member has no shop
            // record.
            string token = HwApiHelper.GetHwToken();
            OpenAuthUrl(token, url);
        }
        /// <summary>
        /// 访问海王Web平台
        /// </summary>
        /// <param name="redirectUrl">要跳转的具体页面</param>

        public void OpenAuthUrl(string token, string redirectUrl)
        {
            // The login URL carries _erpType and the token. The default _redirectUrl is used
            // unless a non-blank redirectUrl is given, in which case that value replaces it.
            string url = "https://www.alifanyi.com/dologin?type=" + _erpType + "&token=" + token + "&redirect=" + _redirectUrl;
            if (!string.IsNullOrWhiteSpace(redirectUrl))
            {
                url = "https://www.alifanyi.com/dologin?type=" + _erpType + "&token=" + token + "&redirect=" + redirectUrl;
            }
            JSON.GTA.Utilities.WebUtility.OpenUrl(url);
        }

        /// <summary>
        /// 查询余额明细
        /// </summary>
        /// <returns></returns>
        public List<SummaryModel> SelectAllDetails()
        {
            // An empty list leads to one Token() rebuild and a repeated query; the second result
            // is returned even if it is still empty.
            int count = 0;
        Tag:
            var list = rechargeApi.SelectAllDetails();
            if (count < 1 && list.Count() == 0)
            {
                Token();
                count++;
                goto Tag;
            }
            return list;
        }


        /// <summary>
        /// 查询余额
        /// </summary>
        /// <returns></returns>
        public UserDepositModel SelectDeposit()
        {
            int count = 0;
        Tag:
            var TempData = rechargeApi.SelectDeposit();
            // If TempData is null, the lifted comparison null <= 0 is false, so null is returned
            // without a retry; a non-null result with UserId 0 or less gets one repeat.
            if (count < 1 && TempData?.UserId <= 0)
            {
                Token();
                count++;
                goto Tag;
            }
            return TempData;
        }




        #region 人工擦除白底

        /// <summary>
        /// 获取人工对白底图批次任务的处理进度
        /// </summary>
        /// <param name="batchNo"></param>
        /// <returns></returns>
        public List<PicturesOfWhiteTask> SelectPicturesOfWhites(long batchNo)
        {
            // No retry here; exceptions pass straight to the caller.
            return translateModel.SelectPicturesOfWhites(batchNo);
        }
        /// <summary>
        /// 获取翻译结果
        /// </summary>
        /// <param name="identification"></param>
        /// <returns></returns>
        public string GetImagesTranslateResult(string identification)
        {
            try
            {
                return translateModel.GetImagesTranslateResult(identification);
            }
            catch (Exception)
            {
                // Any failure is reported as an empty string instead of an exception.
                return string.Empty;
            }
        }
        /// <summary>
        /// 图片推送任务接口
        /// </summary>
        /// <param name="imageUrlDatas"></param>
        /// <returns></returns>
        public long PicturesOfWhite(string[] imageUrlDatas)
        {
            // Two attempts: the first failure rebuilds the clients and retries, and the second is
            // rethrown as it is.
            int count = 0;
            Tag:
            try
            {
                return translateModel.PicturesOfWhite(imageUrlDatas);
            }
            catch (Exception ex)
            {
                if (count >= 1) throw;
                Token();
                count++;
                goto Tag;
            }
        }



        #endregion




        /// <summary>
        /// 额度充值记录
        /// </summary>
        /// <returns></returns>
        public bool LogRecords(TranslateEnum translateEnum, int count)
        {

            // Same single retry as the array overload of PicturesOfWhite.
            int c = 0;
        Tag:
            try
            {
                return translateModel.LogRecords(translateEnum, count);
            }
            catch (Exception ex)
            {
                if (c >= 1) throw;
                Token();
                c++;
                goto Tag;
            }
        }

        /// <summary>
        /// 根据远程连接图片保存海王白底图
        /// </summary>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public string PicturesOfWhite(string imageUrl)
        {
            int count = 0;
        Tag:
            try
            {
               
                byte[] imageRserved = null;
                // new Uri needs an absolute URI; a relative or malformed imageUrl throws, gets one
                // retry and is then rethrown.
                Uri uri = new Uri(imageUrl);
                // Loopback URIs must point at an existing local file and go through
                // ApiHelper.ProcessImage; remote images are stored exactly as downloaded, without
                // that processing.
                if (uri.IsLoopback)
                {
                    if (File.Exists(uri.LocalPath))
                    {
                        imageRserved = ApiHelper.ProcessImage(ImageUtility.DownloadImage(imageUrl));//处理白底图
                    }
                    else
                    {
                        throw new Exception("水印图片不存在");
                    }

                }
                else
                {
                    using (WebClient mywebclient = new WebClient())
                    {
                        imageRserved = mywebclient.DownloadData(imageUrl);
                    }
                }

                // The object key is yyyyMMdd/<MD5 of the bytes> plus the extension, so photo.png
                // becomes today's-date/<hash>.png; the same bytes on the same day map to the same
                // key, and on another day to a new one.
                var md5 = ImageUtility.GetMD5HashFromFile(imageRserved);
                string dataString = DateTime.Now.ToString("yyyyMMdd");
                md5 = dataString + "/" + md5;
                string extName = Path.GetExtension(uri.AbsolutePath);
                // A missing extension, .tmp, or any extension containing .jpeg is stored as .jpg;
                // the check is case-sensitive, so .JPEG is kept.
                if (string.IsNullOrEmpty(extName) || extName == ".tmp" || extName.Contains(".jpeg"))
                {
                    extName = ".jpg";
                }
                var fileName = md5 + extName;//文件名
                //检查图片是否上传过
                if (!ApiHelper.GetOssImgeExist(OssBucketName.WhiteFigure, fileName, "http://oss-cn-shanghai.aliyuncs.com/"))
                {
                    if (!ApiHelper.UploadFileByGtaProduct(imageRserved, fileName, OssBucketName.WhiteFigure, "http://oss-cn-shanghai.aliyuncs.com/"))
                    {
                        throw new Exception("图片上传失败");
                    }
                }
                // Returns the object key, not a full URL.
                return fileName;
            }
            catch
            {
                // One retry, then the original exception is rethrown; Token() runs first even
                // though the download and upload do not use the clients.
                if (count >= 1) throw;
                Token();
                count++;
                goto Tag;
            }
        }
        /// <summary>
        /// 查询使用情况
        /// </summary>
        /// <returns></returns>
        public List<SummaryModel> SelectEveryDayDetails(TranslateEnum translateEnum, DateTime time)
        {
            int count = 0;
        Tag:
            var list = rechargeApi.SelectEveryDayDetails(translateEnum, time);
            // Same single repeat on an empty list as SelectAllDetails.
            if (count < 1 && list.Count() == 0)
            {
                Token();
                count++;
                goto Tag;
            }
            return list;
        }


    }

    public class TitleGenerate
    {
        /// <summary>
        /// Defaults are category_id -1 and Platform ae; they are sent unless the caller sets other
        /// values.
        /// </summary>
        public TitleGenerate()
        {
            category_id = -1;
            this.Platform = "ae";
        }
        /// <summary>
        /// 语言
        /// </summary>
        public string language { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 属性
        /// </summary>
        public string attributes { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        public long category_id { get; set; }
        /// <summary>
        /// 平台
        /// </summary>
        public string Platform { get; set; }
        /// <summary>
        /// 子账号
        /// </summary>
        public string CNAccount { get; set; }
    }



}
