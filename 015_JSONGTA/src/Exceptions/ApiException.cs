using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Resources;
using System.Reflection;
using System.IO;
using JSON.GTA.API.Contract;
using System.Text.RegularExpressions;

namespace JSON.GTA.Exceptions
{

    public class AliApiException : Exception
    {
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public string MethodName { get; private set; }
        ShopType ShopType { get; set; }
        List<ErrorHelp> errorHelps { get; set; }
        bool helpApplied;

        public AliApiException(string errorCode, string errorMessage, ShopType shopType = ShopType.Alliexpress)
        {
            ShopType = shopType;
            if (!string.IsNullOrEmpty(errorCode))
            {
                ErrorCode = errorCode.Trim();
            }
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                this.ErrorMessage = DisplayHelper.GetDisplayName(this.ShopType) + "API接口出错，导致出现未知异常，请联系QQ客服：123456789";
            }
            else
            {
                this.ErrorMessage = errorMessage.Trim();
            }

        }

        public AliApiException(string methodName, string errorCode, string errorMessage, ShopType shopType)
            : this(errorCode, errorMessage, shopType)
        {
            MethodName = methodName;
            if (!string.IsNullOrWhiteSpace(ErrorCode) && !string.IsNullOrWhiteSpace(MethodName))
            {
                errorHelps = ApiClient.GetGTAErrorHelpClient().GetPlatformErrorHelp(MethodName, ErrorCode);
            }
        }

        /// <summary>
        /// 默认速卖通Api 异常
        /// </summary>
        public AliApiException(string methodName, string errorCode, string errorMessage)
            : this(methodName, errorCode, errorMessage, ShopType.Alliexpress)
        {
        }


        /// <summary>
        /// 不同Api 异常
        /// </summary>
        public AliApiException(ShopType shoptype, string methodName, string errorCode, string errorMessage)
            : this(methodName, errorCode, errorMessage, shoptype)
        {
        }

        public override string Message
        {
            get
            {
                List<string> messages = new List<string>();
                if (!string.IsNullOrWhiteSpace(ErrorCode) && !helpApplied)
                {
                    helpApplied = true;
                    try
                    {
                        if (errorHelps != null)
                        {
                            errorHelps = errorHelps.Where((s) => s.ShopType == ShopType).ToList();
                        if (errorHelps != null && errorHelps.Any())
                        {
                            if (errorHelps.Count == 1 && errorHelps[0].PlatformErrors != null && errorHelps[0].PlatformErrors.Count() == 1 && string.IsNullOrWhiteSpace(errorHelps[0].PlatformErrors[0].VerifyRule))
                            {
                                if (!string.IsNullOrWhiteSpace(errorHelps[0].ErrorMessage))
                                {
                                    ErrorMessage = errorHelps[0].ErrorMessage;
                                }
                                if (!string.IsNullOrWhiteSpace(errorHelps[0].HelpUrl))
                                {
                                    ErrorMessage = DisplayHelper.GetDisplayName(this.ShopType) + "错误：" + ErrorMessage + " <a href=\"" + errorHelps[0].HelpUrl + "\">解决方法</a>";
                                }
                            }
                            else
                            {
                                foreach (var errorHelp in errorHelps)
                                {
                                    foreach (var platformError in errorHelp.PlatformErrors)
                                    {
                                        if (!string.IsNullOrWhiteSpace(platformError.VerifyRule))
                                        {
                                            if (ErrorMessage == platformError.VerifyRule || Regex.IsMatch(ErrorMessage, platformError.VerifyRule, RegexOptions.IgnoreCase))
                                            {
                                                if (!string.IsNullOrWhiteSpace(errorHelp.ErrorMessage))
                                                {
                                                    ErrorMessage = Regex.Replace(ErrorMessage, platformError.VerifyRule, errorHelp.ErrorMessage, RegexOptions.IgnoreCase);
                                                }
                                                if (!string.IsNullOrWhiteSpace(errorHelp.HelpUrl))
                                                {
                                                    ErrorMessage = DisplayHelper.GetDisplayName(this.ShopType) + "错误：" + ErrorMessage + " <a href=\"" + errorHelp.HelpUrl + "\">解决方法</a>";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrWhiteSpace(errorHelp.ErrorMessage))
                                            {
                                                ErrorMessage = errorHelp.ErrorMessage;
                                            }
                                            if (!string.IsNullOrWhiteSpace(errorHelp.HelpUrl))
                                            {
                                                ErrorMessage = DisplayHelper.GetDisplayName(this.ShopType) + "错误：" + ErrorMessage + " <a href=\"" + errorHelp.HelpUrl + "\">解决方法</a>";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        }
                    }
                    catch (Exception) { }
                }
                messages.Add(ErrorMessage);
                if (!messageVali(ErrorMessage))
                {
                    messages.Add("请求数据出错,请检查数据重新提交或稍后重试;");
                    messages.Add("有问题可联系QQ客服：123456789");
                }
                if (!string.IsNullOrWhiteSpace(ErrorCode))
                {
                    messages.Add("错误代码：" + ErrorCode + (string.IsNullOrEmpty(MethodName) ? "" : " API方法：" + MethodName));
                }
                return string.Join(Environment.NewLine, messages);
            }

        }

        /// <summary>
        /// 校验HTML中有文字,若有文字,直接用
        /// </summary>
        private bool messageVali(string message)
        {
            if (Regex.IsMatch(message.ToString(), @"[\u4e00-\u9fbb]+"))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }


    public class ApiException : NORSALIOException
    {
        private Action<ApiException, string> handErrorMessage;

        public ApiException(string message) : this(null, null, message)
        {

        }
        public ApiException(string message, Exception innerException, Action<ApiException, string> handErrorMessage, string apiSource = null, string parameters = null) : base(message, innerException)
        {
            APISource = apiSource;
            Parameters = parameters;
            this.handErrorMessage = handErrorMessage;
            if (handErrorMessage != null)
            {
                handErrorMessage(this, base.Message);
            }
        }
        public ApiException(string errorCode, string parameters, string message) : base(message, true, true)
        {
            ErrorCode = errorCode;
            Parameters = parameters;
            this.InnertMessage = message;
        }
        /// <summary>
        /// Api 错误方法名称
        /// </summary>
        public string APISource { get; private set; }
        /// <summary>
        /// API 错误吗
        /// </summary>
        public string ErrorCode { get; set; }
        /// <summary>
        /// 方法参数
        /// </summary>
        public string Parameters { get; private set; }
        public override bool ShouldRecord
        {
            get
            {
                return true;
            }
        }
        public string InnertMessage { get; set; }

        bool hasGetErrorMessage = false;
        public override string Message
        {
            get
            {
                string exceptionMessage = GetMessage();
                if (string.IsNullOrWhiteSpace(exceptionMessage))
                {
                    if (this.InnerException != null && !string.IsNullOrEmpty(InnerException.Message))
                    {
                        return this.InnerException.Message;
                    }
                    else
                    {
                        return "未知错误";
                    }
                }
                else
                {
                    return exceptionMessage;
                }

            }
        }

        /// <summary>
        /// 兼容Api模式下的错误消息处理
        /// </summary>
        private string GetMessage()
        {
            if (!hasGetErrorMessage && handErrorMessage != null)
            {
                handErrorMessage(this, base.Message);
                hasGetErrorMessage = true;
            }
            else if (handErrorMessage == null)
            {
                return base.Message;
            }
            return InnertMessage;
        }

    }

    public class AutoLoginSettingException : NORSALIOException
    {
        public override string Message
        {
            get
            {
                return string.Format(ErrorMessage.AutoLoginSettingException);
            }
        }

        public override bool ShouldRecord
        {
            get
            {
                return true;
            }
        }
    }


    public class BaseException : Exception
    {
        public BaseException() { }
        public BaseException(string message) : base(message) { }
        public BaseException(string message, Exception innerException) : base(message, innerException) { }
    }



    public class CreateLoginProviderError : NORSALIOException
    {
        public CreateLoginProviderError(string providerName)
        {
            ProviderName = providerName;
        }
        public string ProviderName { get; set; }

        public override bool ShouldRecord
        {
            get
            {
                return true;
            }
        }

        public override string Message
        {
            get
            {
                return string.Format(ErrorMessage.CreateLoginProviderError, this.ProviderName);
            }
        }
    }

    public class DownloadFileException : NORSALIOException
    {
        public DownloadFileException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute(), System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorMessage
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorMessage()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Exceptions.ErrorMessage", typeof(ErrorMessage).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AutoLoginSettingException
        {
            get
            {
                return ResourceManager.GetString("AutoLoginSettingException", resourceCulture);
            }
        }

        internal static string CreateLoginProviderError
        {
            get
            {
                return ResourceManager.GetString("CreateLoginProviderError", resourceCulture);
            }
        }

        internal static string ErrorReportTemplateExceptionMessage
        {
            get
            {
                return ResourceManager.GetString("ErrorReportTemplateExceptionMessage", resourceCulture);
            }
        }

        internal static string ExceedMaxShopCountErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ExceedMaxShopCountErrorMessage", resourceCulture);
            }
        }

        internal static string InitializingFailedExceptionMessage
        {
            get
            {
                return ResourceManager.GetString("InitializingFailedExceptionMessage", resourceCulture);
            }
        }

        internal static string InvalidSite
        {
            get
            {
                return ResourceManager.GetString("InvalidSite", resourceCulture);
            }
        }

        internal static string InvalidSiteUrl
        {
            get
            {
                return ResourceManager.GetString("InvalidSiteUrl", resourceCulture);
            }
        }

        internal static string LoginCoreNoValidate
        {
            get
            {
                return ResourceManager.GetString("LoginCoreNoValidate", resourceCulture);
            }
        }

        internal static string NotFoundUpdatedDataMessage
        {
            get
            {
                return ResourceManager.GetString("NotFoundUpdatedDataMessage", resourceCulture);
            }
        }

        internal static string NoTheLogistics
        {
            get
            {
                return ResourceManager.GetString("NoTheLogistics", resourceCulture);
            }
        }

        internal static string NoThePlatformException
        {
            get
            {
                return ResourceManager.GetString("NoThePlatformException", resourceCulture);
            }
        }

        internal static string NotSuportThePlatformError
        {
            get
            {
                return ResourceManager.GetString("NotSuportThePlatformError", resourceCulture);
            }
        }

        internal static string PluginExpiredEx
        {
            get
            {
                return ResourceManager.GetString("PluginExpiredEx", resourceCulture);
            }
        }

        internal static string ShopLoginFailErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ShopLoginFailErrorMessage", resourceCulture);
            }
        }

        internal static string TranslateFailMessage
        {
            get
            {
                return ResourceManager.GetString("TranslateFailMessage", resourceCulture);
            }
        }

        internal static string UnauthorizedExceptionMessage
        {
            get
            {
                return ResourceManager.GetString("UnauthorizedExceptionMessage", resourceCulture);
            }
        }

        internal static string WebException
        {
            get
            {
                return ResourceManager.GetString("WebException", resourceCulture);
            }
        }
    }
    public class ErrorReportTemplateException : NORSALIOException
    {
        public ErrorReportTemplateException() : base(ErrorMessage.ErrorReportTemplateExceptionMessage, null)
        {
        }
    }

    public class ExceedMaxShopCountException : Exception
    {
        public ExceedMaxShopCountException() : base(ErrorMessage.ExceedMaxShopCountErrorMessage)
        {
        }
    }

    public class NORSALIOException : Exception
    {
        public NORSALIOException() : this(null, null)
        {

        }
        public NORSALIOException(string message, Exception innerException) : base(message, innerException)
        {
            ErrorMessage.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;//获得当前语言环境
        }
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return ErrorMessage.Culture;
            }
        }
        public NORSALIOException(bool shouldRecord)
            : this()
        {
            ShouldRecord = shouldRecord;
        }

        public NORSALIOException(string message, bool shouldRecord, bool showErrorWindow) : base(message)
        {
            ShouldRecord = shouldRecord;
            ShowErrorWindow = showErrorWindow;
        }

        public NORSALIOException(string message) : this(message, false, false)
        {

        }

        public virtual bool ShouldRecord { get; set; }

        public virtual bool ShowErrorWindow { get; set; }

        public virtual string Description { get; set; }
        public static string Version { get; set; }
    }
    public class InitializingFailedException : Exception
    {
        public InitializingFailedException()
            : base(ErrorMessage.InitializingFailedExceptionMessage)
        {
        }
    }
    public class InvalidSiteException : Exception
    {
        public InvalidSiteException() { }

        public override string Message
        {
            get
            {
                return ErrorMessage.InvalidSite;
            }
        }
    }
    public class InvalidSiteUrlException : Exception
    {
        public InvalidSiteUrlException() { }
        public override string Message
        {
            get
            {
                return ErrorMessage.InvalidSiteUrl;
            }
        }
    }
    public class LoginCoreNoValidate : NORSALIOException
    {
        string Expected { get; set; }
        string Reality { get; set; }
        public LoginCoreNoValidate(string expected, string reality)
        {
            Expected = expected;
            Reality = reality;
        }
        public override bool ShouldRecord
        {
            get
            {
                return true;
            }
        }

        public override string Message
        {
            get
            {
                return string.Format(ErrorMessage.LoginCoreNoValidate, this.Expected, this.Reality);
            }
        }
    }
    public class NoSupportFileException : NORSALIOException
    {
        public string FileExt { get; set; }
        public NoSupportFileException(string fileExt)
        {
            this.FileExt = fileExt.Replace(".", "");
        }
        public override string Message
        {
            get
            {
                return string.Format("错误的文件格式{0},必须为xls文件", this.FileExt);
            }
        }
    }

    public class NotFoundUpdatedDataException : Exception
    {
        public NotFoundUpdatedDataException() : base(ErrorMessage.NotFoundUpdatedDataMessage) { }
    }
    public class NoTheLogisticsException : NORSALIOException
    {
        public NoTheLogisticsException(string logisticsName)
        {
            LogisticsName = logisticsName;
        }
        public string LogisticsName { get; private set; }

        public override string Message
        {
            get
            {
                return string.Format(ErrorMessage.NoTheLogistics, this.LogisticsName);
            }
        }
    }
    public class NoThePlatformException : Exception
    {
        public NoThePlatformException(string platformName)
        {
            PlatformName = platformName;
        }
        public string PlatformName { get; set; }
        public override string Message
        {
            get
            {
                return string.Format(ErrorMessage.NoThePlatformException, this.PlatformName);
            }
        }
    }
    public class NotSignedShippingFeeAgreementException : Exception
    {
        public NotSignedShippingFeeAgreementException() : base("使用线上发货功能，必须完成运费协议签署") { }
    }

    public class NotSignedRookieDeliveryAgreementException : Exception
    {
        public NotSignedRookieDeliveryAgreementException() : base("亲爱的商家，您还没有开通菜鸟线上发货服务业务。速卖通平台那边 为了规范使用服务和更好地保护您的权益，请打开后面的链接到您的速卖通店铺那边 及时完成入驻开通菜鸟发货服务。") { }
    }
    public class NotSuportThePlatformException : NORSALIOException
    {
        public NotSuportThePlatformException(string platformName, string platformPath)
        {
            this.PlatformName = platformName;
            this.PlatformPath = platformPath;

        }
        public string PlatformName { get; set; }
        public string PlatformPath { get; set; }
        public override string Message
        {
            get
            {
                return string.Format(ErrorMessage.NotSuportThePlatformError, PlatformName, PlatformPath);
            }
        }
    }
    public class PluginExpiredException : Exception
    {
        public PluginExpiredException() : base(ErrorMessage.PluginExpiredEx) { }
    }
    public class RequestWebException : NORSALIOException
    {
        private string innerMessage;
        public RequestWebException(WebException webEx)
        {
            InnerWebException = webEx;
            if (webEx != null && webEx.Response != null)
            {
                try
                {
                    Description = Utility.GetResponseString(webEx.Response, Encoding.UTF8);
                    ShouldRecord = true;
                }
                catch { }
            }
        }

        public RequestWebException(WebException webEx, string requestUrl)
        {
            this.InnerWebException = webEx;
            this.Url = requestUrl;
        }

        public RequestWebException(WebException webEx, string requestUrl, string message) : this(webEx, requestUrl)
        {
            this.innerMessage = message;
        }



        public string Url { get; set; }
        public override string Message
        {
            get
            {
                if (string.IsNullOrEmpty(innerMessage))
                {
                    return ErrorMessage.WebException;
                }
                else
                {
                    return this.innerMessage;
                }
            }
        }

        public override bool ShouldRecord
        {
            get
            {
                return false;
            }
        }

        public override bool ShowErrorWindow
        {
            get
            {
                return false;
            }
        }

        public WebException InnerWebException { get; set; }
    }
    public class ResourceHelper
    {
        ResourceManager rm;
        static ResourceHelper ResourceHelperInstance;
        private ResourceHelper()
        {
            rm = ErrorMessage.ResourceManager;
        }
        public static ResourceHelper CreateResourceHelperInstance()
        {
            if (ResourceHelperInstance == null)
            {
                ResourceHelperInstance = new ResourceHelper();
            }
            return ResourceHelperInstance;
        }


        public string GetResourceStringByName(string resourceName)
        {
            return rm.GetString(resourceName);
        }
    }
    public class SaveProductImagesErrorException : NORSALIOException
    {
        string message;

        public SaveProductImagesErrorException(object crossPlatformData, string message)
        {
            SaveProduct = crossPlatformData;
            this.message = message;
        }
        public override string Message
        {
            get
            {
                return message;
            }
        }
        public object SaveProduct { get; set; }
    }

    public class SettingValueEventArgs<T, S> : EventArgs
    {
        public SettingValueEventArgs(S value)
        {
            SetValue = value;
        }
        public S SetValue { get; set; }
        public T ReturnValue { get; set; }
    }

    public class ShopLoginFailException : Exception
    {
        public ShopLoginFailException() : base(ErrorMessage.ShopLoginFailErrorMessage)
        {
        }
    }

    public class TranslateFailException : Exception
    {
        public TranslateFailException() : base(ErrorMessage.TranslateFailMessage) { }
    }

    public class UnauthorizedException : NORSALIOException
    {
        public UnauthorizedException(WebException webex) : base(ErrorMessage.UnauthorizedExceptionMessage, webex)
        {
            if (webex != null && webex.Response != null)
            {
                try
                {
                    Description = Utility.GetResponseString(webex.Response, Encoding.UTF8);
                    ShouldRecord = true;
                }
                catch { }
            }
        }
        public UnauthorizedException() : base(ErrorMessage.UnauthorizedExceptionMessage, null) { }

    }

    public class UniqueException : Exception
    {
        public UniqueException() : base("添加的标记重复，请仔细核对") { }
    }
    public class UploadImageException : Exception
    {
        public UploadImageException(string imageUri, string title, Exception innerException) : base(string.Format("上传{0}时出现错误，请稍后重试;如重试无法解决请联系在线客服：123456789 原因：{2}\r\n图片地址：{1}", title, imageUri, innerException.Message), innerException)
        {
        }
    }

    public class Utility
    {
        public static string GetResponseString(WebResponse response, Encoding encode)
        {
            if (response != null)
            {
                try
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), encode))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (IOException)//应该是body不能读了
                {
                    throw new RequestWebException(null, response.ResponseUri.ToString());
                }
            }
            return "";
        }
    }

    public class VerifyFailException : Exception
    {
        public VerifyFailException(string message) : base(message) { }
    }

}
