namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	/// <summary>
	/// Shared success and error fields for the media center replies.
	/// </summary>
	public class GlobalMediacenterResult
	{
		/// <summary>
		/// true表示接口调用成功，false表示接口调用失败
		/// </summary>
		public bool success { get; set; }

		/// <summary>
		/// 接口异常的时候的，返回错误信息
		/// </summary>
		public string error_message { get; set; }

		/// <summary>
		/// 接口异常的时候的，返回错误code
		/// </summary>
		public string error_code { get; set; }
	}
}
