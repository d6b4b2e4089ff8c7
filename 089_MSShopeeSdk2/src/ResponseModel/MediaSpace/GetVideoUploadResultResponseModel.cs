using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.MediaSpace {
	/// <summary>
	/// Reports the state of a video upload: a status string, a message and the video info with its
	/// URLs, thumbnails and duration. URL entries are split into a region part and an address part.
	/// </summary>
	public class GetVideoUploadResultResponseModel {
		public string status { get; set; }  // 视频上传状态
		public string message { get; set; }  // 错误原因
		public Video_info video_info { get; set; }  // 视频上传成功后的信息，init之前的状态也会返回
	}

	/// <summary>
	/// Both URL lists may be null or empty; duration is a plain int and is 0 when absent.
	/// </summary>
	public class Video_info {
		public List<Video_url_list> video_url_list { get; set; }
		public List<Thumbnail_url_list> thumbnail_url_list { get; set; }
		public int duration { get; set; }  // 视频长度
	}

	public class Video_url_list {
		public string video_url_region { get; set; }  // 视频域名
		public string video_url { get; set; }  // 视频地址
	}

	public class Thumbnail_url_list {
		public string image_url_region { get; set; }  // 图片域名
		public string image_url { get; set; }  // 图片地址
	}

}
