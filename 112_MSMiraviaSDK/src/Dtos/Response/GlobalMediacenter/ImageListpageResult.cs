using MS.Miravia.SDK.Model.GlobalMediacenter;

namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	/// <summary>
	/// Payload sits under "result".
	/// </summary>
	public class ImageListpageResponse
	{
		public ImageListpageResult result { get; set; }
	}

	/// <summary>
	/// Paging counters are longs except page_size. Absent values read as 0.
	/// </summary>
	public class ImageListpageResult : GlobalMediacenterResult
	{
		/// <summary>
		/// 图片列表
		/// </summary>
		public GlobalImageInfo[] image_list { get; set; }

		/// <summary>
		/// 该条件下媒体中心图片总页数
		/// </summary>
		public long total_page { get; set; }

		/// <summary>
		/// 每页图片数
		/// </summary>
		public int page_size { get; set; }

		/// <summary>
		/// 该条件下媒体中心图片数量总和
		/// </summary>
		public long total_count { get; set; }

		/// <summary>
		/// 当前页
		/// </summary>
		public long current_page { get; set; }
	}
}
