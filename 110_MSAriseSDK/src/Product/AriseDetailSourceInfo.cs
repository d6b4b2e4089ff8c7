namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// One product detail entry, keyed by its locale.
	/// </summary>
	public class AriseDetailSourceInfo
	{
		/// <summary>
		/// äº§å“è¯¦æƒ…è¯­ç§
		/// </summary>
		public string locale { get; set; }
		/// <summary>
		/// H5äº§å“è¯¦æƒ…æè¿°
		/// </summary>
		public string web_detail { get; set; }
	}
}
