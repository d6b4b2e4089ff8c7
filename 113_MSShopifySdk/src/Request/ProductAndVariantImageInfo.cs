using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopify.Sdk.Request
{
	/// <summary>
	/// position is nullable so it can be left out; variant_ids links the image to those variants.
	/// </summary>
	public class ProductAndVariantImageInfo
	{
		/// <summary>
		/// 图片附件
		/// </summary>
		public string attachment { get; set; }
		/// <summary>
		/// 图片URL
		/// </summary>
		public string src { get; set; }
		/// <summary>
		/// 图片名
		/// </summary>
		public string filename { get; set; }
		/// <summary>
		/// 图片位置
		/// </summary>
		public int? position { get; set; }
		/// <summary>
		/// 属性ID集合
		/// </summary>
		public List<long> variant_ids { get; set; }
	}
}
