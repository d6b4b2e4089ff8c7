namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// Groups a product's images and videos. It is serialized as part of the product JSON, so a
	/// null array is sent however fastJSON writes nulls.
	/// </summary>
	public class AriseMultimediaInfo
	{
		/// <summary>
		/// å•†å“ä¸»å›¾æ•°ç»„ï¼Œurlä¸ºå•†å“å›¾ç‰‡zcmwè¿”å›žç»“æžœçš„relative_pathå­—æ®µ
		/// </summary>
		public string[] main_image_list { get; set; }
		/// <summary>
		/// å•†å“è§†é¢‘çš„system_Codeç¼–å·æ•°ç»„ï¼Œå•†å“è§†é¢‘ä¸Šä¼ æˆ–è€…å’Œä¸Šä¼ æœ¬åœ°ç•Œé¢çš„ä¸Šä¼ å•†å“è§†é¢‘ç¼–å·
		/// </summary>
		public AriseVideoInfo[] video_list { get; set; }
		/// <summary>
		/// æˆäº¤ä¸Žè¥é”€å›¾å¯¹è±¡
		/// </summary>
		public AriseMarketImageInfo[] market_image_list { get; set; }
	}
}
