/*
 * Response for listing media center images by path. The result adds an array of image info records
 * to the shared status fields.
 */
using MS.Miravia.SDK.Model.GlobalMediacenter;

namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	public class ImageListbypathResponse
	{
		public ImageListbypathResult result { get; set; }
	}

	public class ImageListbypathResult : GlobalMediacenterResult
	{
		/// <summary>
		/// 图片列表
		/// </summary>
		public GlobalImageInfo[] image_list { get; set; }
	}
}
