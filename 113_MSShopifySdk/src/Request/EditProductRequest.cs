using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
	/// <summary>
	/// Wraps the edited product under the key "product".
	/// </summary>
	public class EditProductRequest
	{
		public EditProduct product { get; set; }
	}

	/// <summary>
	/// A metafield is matched by namespace plus key: an existing pair is updated, a new pair is
	/// created. The property here is named namespace2, and it is serialized as "namespace".
	/// </summary>
	public class Metafields
    {
		/// <summary>
		/// metafield 的自定义key名称（最多包含 30 个字符）子字段
		/// </summary>
		public string key { get; set; }
		/// <summary>
		/// 元字段的自定义数据（value子字段中的）（最多 65,535 个字符）
		/// </summary>
		public string value { get; set; }
		/// <summary>
		/// 指定自定义值的数据类型。string number_integer/number_decimal/json/boolean/date_time/money/rating/product_reference/collection_reference/page_reference （可选）
		/// </summary>
		public string value_type { get; set; }
		/// <summary>
		/// 自定义属性的命名空间（最多包含 20 个字符）（根据namespace，key来替换，编辑，修改，新增）---专属子字段（可选）需保持唯一，存在的话则更新，不存在则创建
		/// </summary>
		[JsonProperty("namespace")]
		public string namespace2 { get; set; }
	}
}
