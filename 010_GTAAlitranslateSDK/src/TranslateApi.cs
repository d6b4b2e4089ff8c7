/*
 * Wraps the service's translation, language-detection, document, image, listing-title and
 * picture-refinement endpoints behind ITranslateApi. Every method posts its input through
 * AliTranslateApi.Translate to the base URL plus a fixed path, using the token and version held
 * since construction, and then turns the reply text into the declared type with FromJSON. FromJSON
 * swallows parse failures, so a reply that does not fit yields null, 0 or false instead of an
 * exception, while HTTP failures still throw. The two picture-refinement methods probe for an
 * error envelope first and throw when one is found. GetImagesTranslateResult hands back the reply
 * text unparsed.
 */
using GTA.AliTranslate.Models.Enums;
using GTA.AliTranslate.SdkModel;
using System;
using System.Collections.Generic;

namespace GTA.Alitranslate.SDK
{
    public interface ITranslateApi
    {
        /// <summary>
        /// 创建文档翻译任务(支持的语言较少，不推荐使用)
        /// </summary>
        CreateDocTranslateTaskResponse CreateDocTranslateTask(CreateDocTranslateTaskRequest request);

        /// <summary>
        /// 语种检测
        /// </summary>
        GetDetectLanguageResponse GetDetectLanguage(GetDetectLanguageRequest request);

        /// <summary>
        /// 获取文档翻译任务结果
        /// </summary>
        GetDocTranslateTaskResponse GetDocTranslateTask(GetDocTranslateTaskRequest request);

        /// <summary>
        /// 图片翻译
        /// </summary>
        GetImageTranslateResponse GetImageTranslate(GetImageTranslateRequest request);

        /// <summary>
        /// ListingOptimization诊断listing标题
        /// </summary>
        GetTitleDiagnoseResponse GetTitleDiagnose(GetTitleDiagnoseRequest request);

        /// <summary>
        /// 生成listing标题
        /// </summary>
        GetTitleGenerateResponse GetTitleGenerate(GetTitleGenerateRequest request);

        /// <summary>
        /// 证书翻译,text数据不能超过6000字符
        /// </summary>
        TranslateCertificateResponse TranslateCertificate(TranslateCertificateRequest request);

        /// <summary>
        /// 跨境电商翻译,text数据不能超过5000字符
        /// </summary>
        TranslateECommerceResponse TranslateECommerce(TranslateECommerceRequest request);

        /// <summary>
        /// 通用翻译(支持40种语言,质量较低,不推荐使用)
        /// </summary>
        TranslateGeneralResponse TranslateGeneral(TranslateRequest request);

        /// <summary>
        /// 机械翻译
        /// </summary>
        TranslateResponse Translate(TranslateRequest request);

        /// <summary>
        /// 创建批量图片精修任务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        long PicturesOfWhite(string[] request);
        /// <summary>
        /// 获取批量图片精修任务
        /// </summary>
        /// <param name="batchNo"></param>
        /// <returns></returns>
        List<PicturesOfWhiteTask> SelectPicturesOfWhites(long batchNo);

        /// <summary>
        /// 记录统计翻译记录
        /// </summary>
        /// <param name="translateEnum">类型</param>
        /// <param name="count">类型总量</param>
        /// <returns></returns>
        bool LogRecords(TranslateEnum translateEnum,int count);

        /// <summary>
        /// 拉取翻译图片结果
        /// </summary>
        /// <param name="Identification">文案标识</param>
        /// <returns></returns>
        string GetImagesTranslateResult(string Identification);
    }

    /// <summary>
    /// 文案翻译API
    /// </summary>
    public class TranslateApi : ITranslateApi
    {
        private AliTranslateApi aliTranslateApi;
        private string urlByIpAndPort = "";
        private string tokendata = "";
        private string versionApi = "";
        /// <summary>
        /// The URL, token and version are set only here, so switching to a new token means creating
        /// a new instance.
        /// </summary>
        public TranslateApi(string url,string token,string version)
        {
            aliTranslateApi = new AliTranslateApi();
            urlByIpAndPort = url;
            tokendata = token;
            versionApi = version;
        }
        #region 文案翻译
        #region RestfulApi
        public CreateDocTranslateTaskResponse CreateDocTranslateTask(CreateDocTranslateTaskRequest request)
        {
            // These paths have no leading slash, so url must end with "/" here, as it must for
            // PicturesOfWhite and SelectPicturesOfWhites too.
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/CreateDocTranslateTask", tokendata, versionApi);
            // FromJSON returns the type's default (null for a class) instead of throwing when the
            // reply cannot be read as this response type, so callers must check the result before
            // using it.
            return result.FromJSON<CreateDocTranslateTaskResponse>();
        }

        public GetDetectLanguageResponse GetDetectLanguage(GetDetectLanguageRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/GetDetectLanguage", tokendata, versionApi);
            return result.FromJSON<GetDetectLanguageResponse>();
        }

        public GetDocTranslateTaskResponse GetDocTranslateTask(GetDocTranslateTaskRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/GetDocTranslateTask", tokendata, versionApi);
            return result.FromJSON<GetDocTranslateTaskResponse>();
        }
        /// <summary>
        /// 用来拉取ecommerceImage的结果以及状态
        /// </summary>
        /// <param name="Identification">文案表示</param>
        /// <returns></returns>
        public string GetImagesTranslateResult(string Identification)
        {
            // Identification is serialized on its own, so the body is a quoted JSON string such as
            // "abc". This is the only call under api/ErpTranslate, and its reply is returned as
            // raw text for the caller to parse.
            return aliTranslateApi.Translate(Identification, urlByIpAndPort + "api/ErpTranslate/GetImagesTranslateResult", tokendata, versionApi);
        }
        public GetImageTranslateResponse GetImageTranslate(GetImageTranslateRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/GetImageTranslate", tokendata, versionApi);
            return result.FromJSON<GetImageTranslateResponse>();
        }

        public GetTitleDiagnoseResponse GetTitleDiagnose(GetTitleDiagnoseRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/GetTitleDiagnose", tokendata, versionApi);
            return result.FromJSON<GetTitleDiagnoseResponse>();
        }

        public GetTitleGenerateResponse GetTitleGenerate(GetTitleGenerateRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/GetTitleGenerate", tokendata, versionApi);
            return result.FromJSON<GetTitleGenerateResponse>();
        }

        /// <summary>
        /// The request goes out without any length check, so the caller has to keep the
        /// 6000-character limit given in the interface summary.
        /// </summary>
        public TranslateCertificateResponse TranslateCertificate(TranslateCertificateRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/TranslateCertificate", tokendata, versionApi);
            return result.FromJSON<TranslateCertificateResponse>();
        }

        public TranslateECommerceResponse TranslateECommerce(TranslateECommerceRequest request)
        {
            // Likewise, nothing here checks the 5000-character limit.
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/TranslateECommerce", tokendata, versionApi);
            return result.FromJSON<TranslateECommerceResponse>();
        }

        public TranslateGeneralResponse TranslateGeneral(TranslateRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/TranslateGeneral", tokendata, versionApi);
            return result.FromJSON<TranslateGeneralResponse>();
        }

        /// <summary>
        /// Uses the same TranslateRequest type as TranslateGeneral; the two differ only in endpoint
        /// path and response type.
        /// </summary>
        public TranslateResponse Translate(TranslateRequest request)
        {
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/Translate", tokendata, versionApi);
            return result.FromJSON<TranslateResponse>();
        }
        #endregion

        #endregion

        #region 创建主图精修任务
        /// <summary>
        /// 创建批量主图精修任务
        /// </summary>
        /// <returns></returns>
        public long PicturesOfWhite(string[] request)
        {
            // The string array is sent as a JSON array of strings, so two entries a and b become
            // ["a","b"].
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/PicturesOfWhite", tokendata, versionApi);
            // A success reply is read as a bare number such as 12345, which Newtonsoft cannot turn
            // into an ErrorBase object, so FromJSON yields null and nothing is thrown; a JSON
            // object reply deserializes into a non-null ErrorBase and is reported as code:msg.
            var error = result.FromJSON<ErrorBase>();
            if (error!=null)
            {
                throw new Exception(string.Format("{0}:{1}", error.error_response.code, error.error_response.msg));
            }
            // If the reply is not a number, FromJSON gives 0, so a returned 0 also covers an
            // unreadable reply.
            return result.FromJSON<long>();
        }
        /// <summary>
        /// 获取批量图片精修任务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<PicturesOfWhiteTask> SelectPicturesOfWhites(long request)
        {
            // The batch number is sent as a bare JSON number body such as 12345, not wrapped in an
            // object.
            string result = aliTranslateApi.Translate(request, urlByIpAndPort + "api/NewTranslate/SelectPicturesOfWhites", tokendata, versionApi);
            // Uses the same probe as PicturesOfWhite: a success reply is a JSON array, which
            // cannot become an ErrorBase, so only an object reply leads to the exception.
            var error = result.FromJSON<ErrorBase>();
            if (error != null)
            {
                throw new Exception(string.Format("{0}:{1}", error.error_response.code, error.error_response.msg));
            }
            return result.FromJSON<List<PicturesOfWhiteTask>>();
        }
        #endregion


        /// <summary>
        /// 记录统计翻译记录
        /// </summary>
        /// <param name="translateEnum">类型</param>
        /// <param name="count">类型总量</param>
        /// <returns></returns>
        public bool LogRecords(TranslateEnum translateEnum, int count) 
        {
            // An anonymous object carries both values, so the body is
            // {"translateEnum":…,"count":…}, with the keys spelled as written here.
            string result = aliTranslateApi.Translate(new {
                translateEnum=translateEnum,
                count=count
            }, urlByIpAndPort + "api/NewTranslate/LogRecords", tokendata, versionApi);
            // false comes back both when the service answers false and when the reply cannot be
            // read as a boolean.
            return result.FromJSON<bool>();
        }

    }
}
