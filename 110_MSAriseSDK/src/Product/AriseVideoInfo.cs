namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// A video reference inside the multimedia object.
	/// </summary>
	public class AriseVideoInfo
	{
		/// <summary>
		/// è§†é¢‘ç¼©ç•¥å›¾
		/// </summary>
		public string poster_url { get; set; }
		/// <summary>
		/// è§†é¢‘æ–‡ä»¶ç±»åž‹ã€‚ç›®å‰æœ‰3ä¸ªç±»åž‹ï¼šavi/wmv/mp4ã€‚éœ€è¦æŽ¥å£æŸ¥è¯¢çš„å±žæ€§ä½¿ç”¨åŽé¢å¸¦queryçš„APIæŸ¥è¯¢ã€‚
		/// </summary>
		public string media_type { get; set; }
		/// <summary>
		/// ZCMWè¿”å›žç»“æžœé‡Œçš„system_code
		/// </summary>
		public long media_id { get; set; }
	}
}
