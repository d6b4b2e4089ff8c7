/*
 * Declares twelve operations of a translation client, each taking a request type from
 * Ms.AliFangYi.Sdk and returning its matching response type. TranslateApi implements it by posting
 * each request to its own server path.
 */
using Ms.AliFangYi.Sdk;

namespace GTA.Alitranslate.Http.SDK
{
	public interface ITranslateApi
	{
		AiTitleGenerateResponse AiTitleGenerate(AiTitleGenerateRequest request);
		AuthMachineapiResponse AuthMachineapi(AuthMachineapiRequest request);
		DiagnosistitleResponse Diagnosistitle(DiagnosistitleRequest request);
		FeedbackResponse Feedback(FeedbackRequest request);
		ImagerecognizeResponse Imagerecognize(ImagerecognizeRequest request);
		ImagetranslateResponse Imagetranslate(ImagetranslateRequest request);
		ImagetranslateResultResponse ImagetranslateResult(ImagetranslateResultRequest request);
		ImagetranslateSubmitResponse ImagetranslateSubmit(ImagetranslateSubmitRequest request);
		TaskReportResponse TaskReport(TaskReportRequest request);
		TitlerewriteResultResponse TitlerewriteResult(TitlerewriteResultRequest request);
		TitleRewriteSubmitResponse TitleRewriteSubmit(TitleRewriteSubmitRequest request);
		TranslateResponse Translate(TranslateRequest request);
	}
}
