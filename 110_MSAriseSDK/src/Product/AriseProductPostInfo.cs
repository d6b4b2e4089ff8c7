namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// å•†å“å‘å¸ƒå¯¹è±¡
	/// </summary>
	public class AriseProductPostInfo
	{
		/// <summary>
		/// Only this object is JSON-encoded into the "product" parameter. The two fields below are
		/// sent as separate parameters.
		/// </summary>
		public AriseProductBaseInfo product { get; set; }
		/// <summary>
		/// åº—é“ºid
		/// </summary>
		public long  channel_seller_id { get; set; }
		/// <summary>
		/// å•†è¶Šæ¸ é“idã€‚å•†è¶Šæ¸ é“idç›®å‰æ”¯æŒåº—é“ºçº§ï¼Œå•†å®¶çº§ï¼Œæ‰€æœ‰é¡¹å•†å®¶apiå¿…é¡»ä¼ æ­¤å­—æ®µ productPostInfo.channel = â€œglobal_marketâ€;
		/// </summary>
		public string channel { get; set; }
	}
}
