namespace MS.Arise.SDK.Model.Category
{
	/// <summary>
	/// One category attribute from the attribute list query. The flags below drive what a product
	/// post must supply.
	/// </summary>
	public class AriseAttribute
	{
		/// <summary>
		/// å±žæ€§å¯¹åº”çš„å€™é€‰å€¼
		/// </summary>
		public AriseAttributeValue[] values { get; set; }
		/// <summary>
		/// å±žæ€§æ˜¯å¦æ˜¯é”€å”®å±žæ€§
		/// </summary>
		public bool is_sale_prop { get; set; }
		/// <summary>
		/// å±žæ€§å±•ç¤ºç±»åž‹
		/// </summary>
		public string attribute_show_type_value { get; set; }
		/// <summary>
		/// è¯¥å±žæ€§æ˜¯å¦æ”¯æŒå›¾ç‰‡
		/// </summary>
		public bool customized_pic { get; set; }
		/// <summary>
		/// è¯¥å±žæ€§æ˜¯å¦æ˜¯å…³é”®å±žæ€§
		/// </summary>
		public bool is_key_attribute { get; set; }
		/// <summary>
		/// è¯¥å±žæ€§æ˜¯å¦å¿…å¡«
		/// </summary>
		public bool required { get; set; }
		/// <summary>
		/// è¯¥å±žæ€§æ˜¯å¦æ˜¯å“ç‰Œå±žæ€§
		/// </summary>
		public bool is_brand_property { get; set; }
		/// <summary>
		/// å±žæ€§åç§°
		/// </summary>
		public string name { get; set; }
		/// <summary>
		/// å±žæ€§Id
		/// </summary>
		public long id { get; set; }
	}
}
