/*
 * Implements ITranslateApi as a thin client. Each method posts its request through
 * AliTranslateApi.Translate to a fixed path under the base URL, sends the stored token in the auth
 * header, and deserializes the reply into the matching response type. The base URL and token are
 * set once in the constructor and never change afterwards, so using another token needs a new
 * instance. Network errors propagate from Translate, while a body that fails to deserialize comes
 * back as the default value.
 */
using Ms.AliFangYi.Sdk;
using Newtonsoft.Json.Linq;

namespace GTA.Alitranslate.Http.SDK
{
	public class TranslateApi:ITranslateApi
	{
		private AliTranslateApi aliTranslateApi;
		/// <summary>
		/// Base address without a trailing slash: each method appends a path beginning with a
		/// slash, so a base ending in one yields two slashes in a row.
		/// </summary>
		private string urlByIpAndPort = "";
		/// <summary>
		/// Sent unchanged as the auth header on every call.
		/// </summary>
		private string tokendata = "";

		/// <summary>
		/// Stores both values without checking them; a single AliTranslateApi instance serves all
		/// calls.
		/// </summary>
		public TranslateApi(string url,string token)
		{
			aliTranslateApi = new AliTranslateApi();
			urlByIpAndPort = url;
			this.tokendata = token;
		}

		/// <summary>
		/// With base URL B this posts to B/api/AliTransltate/AiTitleGenerate; every method below
		/// follows the same pattern, with its own name as the last path segment.
		/// </summary>
		public AiTitleGenerateResponse AiTitleGenerate(AiTitleGenerateRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/AiTitleGenerate", tokendata);
			// Yields null instead of throwing if the body does not deserialize into the response
			// class.
			return JsonToObject.FromJSON<AiTitleGenerateResponse>(result);

		}

		public AuthMachineapiResponse AuthMachineapi(AuthMachineapiRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort+ "/api/AliTransltate/AuthMachineapi", tokendata);
			return JsonToObject.FromJSON<AuthMachineapiResponse>(result);
		}

		public DiagnosistitleResponse Diagnosistitle(DiagnosistitleRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Diagnosistitle", tokendata);
			return JsonToObject.FromJSON<DiagnosistitleResponse>(result);
		}

		public FeedbackResponse Feedback(FeedbackRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Feedback", tokendata);
			return JsonToObject.FromJSON<FeedbackResponse>(result);
		}

		public ImagerecognizeResponse Imagerecognize(ImagerecognizeRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Imagerecognize", tokendata);
			return JsonToObject.FromJSON<ImagerecognizeResponse>(result);
		}

		public ImagetranslateResponse Imagetranslate(ImagetranslateRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Imagetranslate", tokendata);
			return JsonToObject.FromJSON<ImagetranslateResponse>(result);
		}

		/// <summary>
		/// This class keeps no state between ImagetranslateSubmit and this call, so the caller must
		/// carry whatever links the two requests.
		/// </summary>
		public ImagetranslateResultResponse ImagetranslateResult(ImagetranslateResultRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/ImagetranslateResult", tokendata);
			return JsonToObject.FromJSON<ImagetranslateResultResponse>(result);
		}

		public ImagetranslateSubmitResponse ImagetranslateSubmit(ImagetranslateSubmitRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/ImagetranslateSubmit", tokendata);
			return JsonToObject.FromJSON<ImagetranslateSubmitResponse>(result);
		}

		public TaskReportResponse TaskReport(TaskReportRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/TaskReport", tokendata);
			return JsonToObject.FromJSON<TaskReportResponse>(result);
		}

		public TitlerewriteResultResponse TitlerewriteResult(TitlerewriteResultRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/TitlerewriteResult", tokendata);
			return JsonToObject.FromJSON<TitlerewriteResultResponse>(result);
		}

		public TitleRewriteSubmitResponse TitleRewriteSubmit(TitleRewriteSubmitRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/TitleRewriteSubmit", tokendata);
			return JsonToObject.FromJSON<TitleRewriteSubmitResponse>(result);
		}

		/// <summary>
		/// Shares its name with AliTranslateApi.Translate but takes a TranslateRequest and returns
		/// a parsed response rather than raw text.
		/// </summary>
		public TranslateResponse Translate(TranslateRequest request)
		{
			var result = aliTranslateApi.Translate(request, urlByIpAndPort + "/api/AliTransltate/Translate", tokendata);
			return JsonToObject.FromJSON<TranslateResponse>(result);
		}
	}
}
