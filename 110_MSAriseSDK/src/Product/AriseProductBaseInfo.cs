namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// Product fields shared by the create payload and the query response. The names map one to one
	/// onto JSON keys, so keep the snake_case spelling.
	/// </summary>
	public class AriseProductBaseInfo
	{
		/// <summary>
		/// å•†å“å¤šè¯­è¨€æ ‡é¢˜å¯¹è±¡åˆ—è¡¨
		/// </summary>
		public AriseSubjectInfo[] subject_list { get; set; }
		/// <summary>
		/// The element type is the response SKU, so SKUs read back can be posted again in an update
		/// without copying.
		/// </summary>
		public AriseProductSkuInfo[] product_sku_list { get; set; }
		/// <summary>
		/// å•†å“å›¾ç‰‡ï¼Œè§†é¢‘å¯¹è±¡
		/// </summary>
		public AriseMultimediaInfo multimedia { get; set; }
		/// <summary>
		/// Customs code object for the product.
		/// </summary>
		public AriseProductHsCodeInfo hs_code_do { get; set; }
		/// <summary>
		/// æ˜¯å¦æ˜¯å–å®¶è‡ªå»ºç‰©æµ 1ï¼šå–å®¶è‡ªå»ºç‰©æµï¼Œ0ï¼šéžå–å®¶è‡ªå»ºç‰©æµ
		/// </summary>
		public int delivery_self { get; set; }
		/// <summary>
		/// å•†å“è¯¦æƒ…é¡µè¯­è¨€ï¼Œä¾‹å¦‚ï¼š-en_usã€ru_ruã€es_esç­‰å…·ä½“å€¼è¯·ç‚¹å‡»æ­¤å¤„æŸ¥çœ‹å€¼åˆ—è¡¨
		/// </summary>
		public string locale { get; set; }
		/// <summary>
		/// Per-locale detail entries that go alongside the single locale field above.
		/// </summary>
		public AriseDetailSourceInfo[] detail_source_list { get; set; }
		/// <summary>
		/// å•†å“å±žæ€§ï¼ˆç±»ç›®ä¸‹å¤šé€‰å±žæ€§å¯¹è±¡ï¼Œæžšä¸¾å±žæ€§å¯¹è±¡ï¼Œç±»ç›®ååå±žæ€§å¯¹è±¡ï¼‰
		/// </summary>
		public AriseProductPropertyInfo[] product_property_list { get; set; }
		/// <summary>
		/// å•†å“å‘å¸ƒç±»ç›®id
		/// </summary>
		public long category_id { get; set; }
		/// <summary>
		/// è´§å¸å•ä½ã€‚é»˜è®¤ä½¿ç”¨ç›®æ ‡å¸‚åœºçš„è´§å¸å•ä½
		/// </summary>
		public string currency_code { get; set; }
	}
}
