namespace MS.Shopee.Sdk2.ResponseModel.MediaSpace {
	/// <summary>
	/// Carries only the video_upload_id that later upload-status calls refer to.
	/// </summary>
	public class InitVideoUploadResponseModel {
		public string video_upload_id { get; set; }  // 媒体ID
	}
}
