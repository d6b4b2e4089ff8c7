namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// One entry in a product's market image list. The property names must match the wire fields.
	/// </summary>
	public class AriseMarketImageInfo
	{
		/// <summary>
		/// å¾ªçŽ¯æ’­æ”¾åˆ—è¡¨
		/// </summary>
		public int image_type { get; set; }
		/// <summary>
		/// å›¾ç‰‡urlã€‚è¯¥urlä½¿ç”¨å‰éœ€è¦è°ƒç”¨å•†å“å›¾ç‰‡ä¸‹è½½æŽ¥å£
		/// </summary>
		public string url { get; set; }
	}
}
