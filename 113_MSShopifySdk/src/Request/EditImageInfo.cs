using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
	/// <summary>
	/// id selects the image to edit; position is an int, so an unset value goes out as 0.
	/// </summary>
	public class EditImageInfo
	{
		/// <summary>
		/// 产品图片ID
		/// </summary>
		public long id { get; set; }
		/// <summary>
		/// 图片位置
		/// </summary>
		public int position { get; set; }
		/// <summary>
		/// 图片URL
		/// </summary>
		public string src { get; set; }
	}
}
