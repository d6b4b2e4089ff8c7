using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopify.Sdk.Request
{
	/// <summary>
	/// Wraps the image under the key "image".
	/// </summary>
	public class UpdateProductAndVariantImageRequest
	{
		public UpdateImage image { get; set; }
	}

	/// <summary>
	/// id selects the image to update; replacing variant_ids resets which variants use it.
	/// </summary>
	public class UpdateImage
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
		/// 图片文字
		/// </summary>
		public string alt { get; set; }
		/// <summary>
		/// 属性ID集合
		/// </summary>
		public List<long> variant_ids { get; set; }
	}
}
