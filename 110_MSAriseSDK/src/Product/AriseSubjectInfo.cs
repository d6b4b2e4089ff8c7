namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// Title text for one locale.
	/// </summary>
	public class AriseSubjectInfo
	{
		/// <summary>
		/// äº§å“æ ‡é¢˜è¯­ç§
		/// </summary>
		public string locale { get; set; }
		/// <summary>
		/// äº§å“æ ‡é¢˜å¯¹åº”å€¼
		/// </summary>
		public string value { get; set; }
	}
}
