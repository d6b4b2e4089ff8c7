using Ms.AliFangYi.Sdk;
using Newtonsoft.Json.Linq;

namespace GTA.Alitranslate.Http.SDK
{
	/// <summary>
	/// Each method makes one POST and returns null when the reply is not valid JSON for its type;
	/// network and HTTP errors are thrown, not caught.
	/// </summary>
	public class TranslateApi:ITranslateApi
	{
		/// <summary>
		/// Base address and token are fixed at construction; using a new token needs a new
		/// instance.
		/// </summary>
		private AliTranslateApi aliTranslateApi;
		private string urlByIpAndPort = "";
		private string tokendata = "";

		/// <summary>
		/// Pass the base address without a trailing slash, since each endpoint path already starts
		/// with "/".
		/// </summary>
		public TranslateApi(string url,string token)
		{
			aliTranslateApi = new AliTranslateApi();
			urlByIpAndPort = url;
			this.tokendata = token;
		}

		public AiTitleGenerateResponse AiTitleGenerate(AiTitleGenerateRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/AiTitleGenerate", tokendata);
			// A null result means the reply could not be parsed; check it before use.
			var temp=JsonToObject.FromJSON<AiTitleGenerateResponse>(result);
			return temp;

		}

		public AuthMachineapiResponse AuthMachineapi(AuthMachineapiRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort+ "/api/AliTransltate/AuthMachineapi", tokendata);
			var temp = JsonToObject.FromJSON<AuthMachineapiResponse>(result);
			return temp;
		}

		public DiagnosistitleResponse Diagnosistitle(DiagnosistitleRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Diagnosistitle", tokendata);
			var temp = JsonToObject.FromJSON<DiagnosistitleResponse>(result);
			return temp;
		}

		public FeedbackResponse Feedback(FeedbackRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Feedback", tokendata);
			var temp = JsonToObject.FromJSON<FeedbackResponse>(result);
			return temp;
		}

		public ImagerecognizeResponse Imagerecognize(ImagerecognizeRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Imagerecognize", tokendata);
			var temp = JsonToObject.FromJSON<ImagerecognizeResponse>(result);
			return temp;
		}

		public ImagetranslateResponse Imagetranslate(ImagetranslateRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Imagetranslate", tokendata);
			var temp = JsonToObject.FromJSON<ImagetranslateResponse>(result);
			return temp;
		}

		public ImagetranslateResultResponse ImagetranslateResult(ImagetranslateResultRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/ImagetranslateResult", tokendata);
			var temp = JsonToObject.FromJSON<ImagetranslateResultResponse>(result);
			return temp;
		}

		public ImagetranslateSubmitResponse ImagetranslateSubmit(ImagetranslateSubmitRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/ImagetranslateSubmit", tokendata);
			var temp = JsonToObject.FromJSON<ImagetranslateSubmitResponse>(result);
			return temp;
		}

		public TaskReportResponse TaskReport(TaskReportRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/TaskReport", tokendata);
			var temp = JsonToObject.FromJSON<TaskReportResponse>(result);
			return temp;
		}

		public TitlerewriteResultResponse TitlerewriteResult(TitlerewriteResultRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/TitlerewriteResult", tokendata);
			var temp = JsonToObject.FromJSON<TitlerewriteResultResponse>(result);
			return temp;
		}

		public TitleRewriteSubmitResponse TitleRewriteSubmit(TitleRewriteSubmitRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/TitleRewriteSubmit", tokendata);
			var temp = JsonToObject.FromJSON<TitleRewriteSubmitResponse>(result);
			return temp;
		}

		public TranslateResponse Translate(TranslateRequest request)
		{
			// Calls the generic helper on aliTranslateApi, not this method, so there is no
			// recursion.
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Translate", tokendata);
			var temp = JsonToObject.FromJSON<TranslateResponse>(result);
			return temp;
		}
	}
}
