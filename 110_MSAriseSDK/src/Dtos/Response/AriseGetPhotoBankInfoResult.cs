namespace MS.Arise.SDK.Dtos.Response
{
	/// <summary>
	/// 图片银行查询图片空间接口返回
	/// </summary>
	public class AriseGetPhotoBankInfoResult
	{
		/// <summary>
		/// Sizes and error fields are nested under result.
		/// </summary>
		public Info result { get; set; }
		public class Info
		{
			public string error_message { get; set; }
			/// <summary>
			/// 用户的图片银行已使用大小。单位B
			/// </summary>
			public long useage { get; set; }
			/// <summary>
			/// 用户的图片银行的总容量。单位B
			/// </summary>
			public long capicity { get; set; }
			/// <summary>
			/// Error code from the service.
			/// </summary>
			public long error_code { get; set; }
		}
	}
}
