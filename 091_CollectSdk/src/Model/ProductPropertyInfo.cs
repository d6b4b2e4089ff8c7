namespace CollectSdk.Model
{
	/// <summary>
	/// 商品属性
	/// </summary>
	public class ProductPropertyInfo
	{
		/// <summary>
		/// 属性Id
		/// </summary>
		public long? PropertyId { get; set; }
		/// <summary>
		/// 属性名称
		/// </summary>
		public string PropertyName { get; set; }
		/// <summary>
		/// 属性值Id
		/// </summary>
		public long? PropertyValueId { get; set; }
		/// <summary>
		/// 属性值
		/// </summary>
		public string PropertyValue { get; set; }

		/// <summary>
		/// 属性值的图片
		/// </summary>
		public string AttrValueImage { get; set; }
		/// <summary>
		/// 自定义时的属性名称
		/// </summary>
		public string CustomName { get; set; }
		/// <summary>
		/// 自定义时的属性值
		/// </summary>
		public string CustomValue { get; set; }
	}
}
