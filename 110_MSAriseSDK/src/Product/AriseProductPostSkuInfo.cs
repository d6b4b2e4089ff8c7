namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// SKU fields sent when posting a product. The JSON key names must stay as they are.
	/// </summary>
	public class AriseProductPostSkuInfo
	{
		/// <summary>
		/// å•†å“skuå·
		/// </summary>
		public string sku_code { get; set; }
		/// <summary>
		/// å•†å“sku
		/// </summary>
		public double sku_price { get; set; }
		/// <summary>
		/// å•†å“skuä¼˜æƒ ä»·æ ¼ã€‚ç¼ºçœæ—¶é»˜è®¤æŒ‰åŸºç¡€ä»·æ ¼è®¡ç®—
		/// </summary>
		public double? sku_discount_price { get; set; }
		/// <summary>
		/// å•†å“stockæ•°é‡
		/// </summary>
		public int sku_stock { get; set; }
		/// <summary>
		/// å•†å“å®½åº¦
		/// </summary>
		public double package_width { get; set; }
		/// <summary>
		/// å•†å“æ¯›é‡
		/// </summary>
		public double package_weight { get; set; }
		/// <summary>
		/// å•†å“é«˜åº¦
		/// </summary>
		public double package_height { get; set; }
		/// <summary>
		/// å•†å“é•¿åº¦
		/// </summary>
		public double package_length { get; set; }
		/// <summary>
		/// å–å®¶è‡ªè¡Œç¼–å†™çš„æ¡å½¢ç ï¼Œç”¨æˆ·å¿…é¡»éµå®ˆæ¡ç è§„åˆ™è§„èŒƒç¼–å†™ï¼Œä¾‹å¦‚EAN-13 & EAN-14ç¼–å†™
		/// </summary>
		public string ean_code { get; set; }
		/// <summary>
		/// å•†å“skuå›¾ç‰‡urlã€‚è¯¥urlä½¿ç”¨å‰éœ€è¦è°ƒç”¨å•†å“å›¾ç‰‡ä¸‹è½½æŽ¥å£
		/// </summary>
		public string[] sku_image_list { get; set; }
		/// <summary>
		/// å•†å“skuå±žæ€§
		/// </summary>
		public AriseSkuPropertyInfo[] sku_property_list { get; set; }
	}
}
