/*
 * Client for the remote translation and listing services. Each public method copies fields of a
 * request object into the para map of a matching AliConfig entry, adds ToolBase._erpType as the
 * caller type, hands the config to ToolBase.GetRequestData and deserializes the returned JSON text
 * into the typed response with Newtonsoft.Json. Nested lists and Extra objects travel as JSON
 * strings inside one parameter. Title rewrite and image translation each take two calls: the
 * Submit method returns a task_id that the matching Result method sends later with a token.
 * OpenAuthUrl makes no request itself and only opens a login link through Process.Start.
 */
namespace Ms.AliFangYi.Sdk
{
    using Ms.AliFangYi.Sdk.Config;
    using Newtonsoft.Json;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// 快ai翻译
    /// </summary>
    public class AliTranslate
    {
        /// <summary>
        /// Holds no state; every call reads its settings from ToolBase and AliConfig.
        /// </summary>
        public AliTranslate()
        {
        }

        /// <summary>
        /// 打开授权地址，如果有设置跳转地址则跳转。没有设置跳转地址调用RedirectUrl 属性
        /// </summary>
        /// <param name="token"></param>
        public void OpenAuthUrl(string token, string redirectUrl)
        {
            // Default login link: the caller type, the token and ToolBase._redirectUrl are placed
            // into the query string as given.
            string openUrl = string.Format("https://www.alifanyi.com/dologin?type={0}&token={1}&redirect={2}", ToolBase._erpType, token, ToolBase._redirectUrl);
            // A null, empty or whitespace-only redirectUrl keeps the default; any other value
            // replaces only the redirect part of the link.
            if (!string.IsNullOrWhiteSpace(redirectUrl))
            {
                openUrl = string.Format("https://www.alifanyi.com/dologin?type={0}&token={1}&redirect={2}", ToolBase._erpType, token, redirectUrl);
            }
            // Process.Start receives the URL itself, so whatever the operating system associates
            // with the link opens it; nothing comes back to this method.
            Process.Start(openUrl);
        }

        #region 公共接口

        /// <summary>
        /// 获取用户套餐包
        /// </summary>
        /// <returns></returns>
        public ServicepackResponse Servicepack(int userId)
        {
            // Looks up the service packages for a user. The caller type goes under identify_type
            // here, unlike the identifier_type key used by Translate and the other single calls.
            AliConfig aliConfigModel = AliConfig.Servicepack;
            aliConfigModel.para["identify_type"] = ToolBase._erpType;
            aliConfigModel.para["identifier"] = userId;
            // A reply holding only error_response deserializes with
            // alibaba_seaking_servicepack_response left null, so callers check error_response
            // first.
            return JsonConvert.DeserializeObject<ServicepackResponse>(ToolBase.GetRequestData(aliConfigModel));
        }
        #endregion

        #region 标题改写
        /// <summary>
        /// 标题改写提交服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public TitleRewriteSubmitResponse TitleRewriteSubmit(TitleRewriteSubmitRequest request)
        {
            AliConfig aliConfigModel = AliConfig.TitleRewriteSubmit;
            // The whole item list becomes one JSON string parameter; a null list is sent as the
            // text null and an empty one as [].
            aliConfigModel.para["title_rewrite_detail_list"] = JsonConvert.SerializeObject(request.title_rewrite_detail_list);
            aliConfigModel.para["token_from"] = ToolBase._erpType;
            // Token is read from the capitalised property of this request type, unlike token on
            // the other request types.
            aliConfigModel.para["token"] = request.Token;
            return JsonConvert.DeserializeObject<TitleRewriteSubmitResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        /// <summary>
        /// 标题改写结果服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public TitlerewriteResultResponse TitlerewriteResult(TitlerewriteResultRequest request)
        {
            AliConfig aliConfigModel = AliConfig.TitlerewriteResult;
            aliConfigModel.para["token_from"] = ToolBase._erpType;
            // task_id comes from the alibaba_seaking_titlerewrite_submit_response of an earlier
            // TitleRewriteSubmit call.
            aliConfigModel.para["task_id"] = request.task_id;
            aliConfigModel.para["token"] = request.token;
            return JsonConvert.DeserializeObject<TitlerewriteResultResponse>(ToolBase.GetRequestData(aliConfigModel));
        }
        #endregion

        #region 图片翻译
        /// <summary>
        /// 图片翻译提交接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ImagetranslateSubmitResponse ImagetranslateSubmit(ImagetranslateSubmitRequest request)
        {
            AliConfig aliConfigModel = AliConfig.ImagetranslateSubmit;
            aliConfigModel.para["token_from"] = ToolBase._erpType;
            // Serialized like the title rewrite list, one JSON string for all items; each item's
            // idx marks its position in the batch.
            aliConfigModel.para["image_translate_detail_list"] = JsonConvert.SerializeObject(request.image_translate_detail_list);
            aliConfigModel.para["token"] = request.token;
            return JsonConvert.DeserializeObject<ImagetranslateSubmitResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        /// <summary>
        /// 图片翻译结果服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ImagetranslateResultResponse ImagetranslateResult(ImagetranslateResultRequest request)
        {
            AliConfig aliConfigModel = AliConfig.ImagetranslateResult;
            aliConfigModel.para["token_from"] = ToolBase._erpType;
            // Pass the task_id from an earlier ImagetranslateSubmit; the reply carries
            // finished_count and total for tracking progress.
            aliConfigModel.para["task_id"] = request.task_id;
            aliConfigModel.para["token"] = request.token;
            return JsonConvert.DeserializeObject<ImagetranslateResultResponse>(ToolBase.GetRequestData(aliConfigModel));
        }
        #endregion

        #region 任务上报
        /// <summary>
        /// 任务上报服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public TaskReportResponse TaskReport(TaskReportRequest request)
        {
            AliConfig aliConfigModel = AliConfig.TaskReport;
            // report_detail is built by GetReportDetailSerialize rather than JsonConvert, so a
            // null or empty list is sent as an empty string instead of a JSON array.
            aliConfigModel.para["report_detail"] = request.GetReportDetailSerialize();
            aliConfigModel.para["task_type"] = request.task_type;
            aliConfigModel.para["token"] = request.token;
            aliConfigModel.para["token_from"] = ToolBase._erpType;
            return JsonConvert.DeserializeObject<TaskReportResponse>(ToolBase.GetRequestData(aliConfigModel));
        }
        #endregion

        #region 翻译接口
        /// <summary>
        /// 翻译服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public TranslateResponse Translate(TranslateRequest request)
        {
            AliConfig aliConfigModel = AliConfig.Translate;
            // Plain text translation. Scalars go in as their own parameters; identifier is the
            // request's long value and identifier_type the caller type from ToolBase.
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["target_lang"] = request.target_lang;
            aliConfigModel.para["source_lang"] = request.source_lang;
            aliConfigModel.para["source_text"] = request.source_text;
            aliConfigModel.para["source_format"] = request.source_format;
            aliConfigModel.para["identifier_type"] = ToolBase._erpType;
            aliConfigModel.para["field_type"] = request.field_type;
            // extra is added only when set; a request without it adds no extra key in this method.
            if (request.extra != null)
            {
                aliConfigModel.para["extra"] = JsonConvert.SerializeObject(request.extra); ;
            }
            return JsonConvert.DeserializeObject<TranslateResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        /// <summary>
        /// 接入鉴权服务 (阿里、eBay 鉴权服务)
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AuthMachineapiResponse AuthMachineapi(AuthMachineapiRequest request)
        {
            // Authorization check for a sub account; like Servicepack it uses identify_type rather
            // than identifier_type.
            AliConfig aliConfigModel = AliConfig.AuthMachineapi;
            aliConfigModel.para["identify_type"] = ToolBase._erpType;
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["sub_identify_type"] = request.sub_identify_type;
            aliConfigModel.para["sub_identifier"] = request.sub_identifier;
            return JsonConvert.DeserializeObject<AuthMachineapiResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        /// <summary>
        /// 图片翻译服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ImagetranslateResponse Imagetranslate(ImagetranslateRequest request)
        {
            // Translates a single image in one call, unlike the two-step ImagetranslateSubmit and
            // ImagetranslateResult pair.
            AliConfig aliConfigModel = AliConfig.Imagetranslate;
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["target_lang"] = request.target_lang;
            aliConfigModel.para["source_lang"] = request.source_lang;
            aliConfigModel.para["identifier_type"] = ToolBase._erpType;
            aliConfigModel.para["url"] = request.url;
            if (request.extra != null)
            {
                aliConfigModel.para["extra"] = JsonConvert.SerializeObject(request.extra);
            }
            return JsonConvert.DeserializeObject<ImagetranslateResponse>(ToolBase.GetRequestData(aliConfigModel));
        }


        /// <summary>
        /// AI 标题生成服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AiTitleGenerateResponse AiTitleGenerate(AiTitleGenerateRequest request)
        {
            AliConfig aliConfigModel = AliConfig.AiTitleGenerate;
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["identifier_type"] = ToolBase._erpType;
            aliConfigModel.para["language"] = request.language;
            aliConfigModel.para["attributes"] = request.attributes;
            aliConfigModel.para["title"] = request.title;
            aliConfigModel.para["platform"] = request.platform;
            // category_id is -1 unless the caller set it, because the request constructor starts
            // it there.
            aliConfigModel.para["category_id"] = request.category_id;
            if (request.extra != null)
            {
                aliConfigModel.para["extra"] = JsonConvert.SerializeObject(request.extra);
            }
            // A failed call fills error_response and leaves the generated title list null.
            return JsonConvert.DeserializeObject<AiTitleGenerateResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        /// <summary>
        /// 标题诊断服务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DiagnosistitleResponse Diagnosistitle(DiagnosistitleRequest request)
        {
            // category_id likewise starts at -1 from the DiagnosistitleRequest constructor.
            AliConfig aliConfigModel = AliConfig.Diagnosistitle;
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["identifier_type"] = ToolBase._erpType;
            aliConfigModel.para["language"] = request.language;
            aliConfigModel.para["title"] = request.title;
            aliConfigModel.para["platform"] = request.platform;
            aliConfigModel.para["category_id"] = request.category_id;
            if (request.extra != null)
            {
                // extra is a plain string on this request and is passed through unchanged, not
                // serialized again.
                aliConfigModel.para["extra"] = request.extra;
            }
            var resultStr = ToolBase.GetRequestData(aliConfigModel);
            // Keys named exactly "string" in the raw reply are renamed to "_string" so the
            // word-list arrays bind to the _string properties. A null reply stays null.
            resultStr = resultStr?.Replace("\"string\":", "\"_string\":");
            return JsonConvert.DeserializeObject<DiagnosistitleResponse>(resultStr);
        }

        /// <summary>
        /// 图片识别
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ImagerecognizeResponse Imagerecognize(ImagerecognizeRequest request)
        {
            // Image recognition sends only the identifier, caller type, image url and optional
            // extra.
            AliConfig aliConfigModel = AliConfig.Imagerecognize;
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["identifier_type"] = ToolBase._erpType;
            aliConfigModel.para["url"] = request.url;
            if (request.extra != null)
            {
                aliConfigModel.para["extra"] = JsonConvert.SerializeObject(request.extra);
            }
            return JsonConvert.DeserializeObject<ImagerecognizeResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        /// <summary>
        /// 翻译接口反馈
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public FeedbackResponse Feedback(FeedbackRequest request)
        {
            // Feedback takes no Extra object: platform, product_id and sub identifiers are flat
            // parameters here, and the key is sub_identifier_type, unlike the sub_identify_type
            // key of AuthMachineapi.
            AliConfig aliConfigModel = AliConfig.Feedback;
            aliConfigModel.para["invoke_api_name"] = request.invoke_api_name;
            aliConfigModel.para["platform"] = request.platform;
            aliConfigModel.para["product_id"] = request.product_id;
            aliConfigModel.para["sub_identifier"] = request.sub_identifier;
            aliConfigModel.para["sub_identifier_type"] = request.sub_identifier_type;
            aliConfigModel.para["identifier"] = request.identifier;
            aliConfigModel.para["identifier_type"] = ToolBase._erpType;
            return JsonConvert.DeserializeObject<FeedbackResponse>(ToolBase.GetRequestData(aliConfigModel));
        }

        #endregion
    }
}
