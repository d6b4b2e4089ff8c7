namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// One product attribute. The id and the free text value travel together.
	/// </summary>
	public class AriseProductPropertyInfo
	{
		/// <summary>
		/// å•†å“å±žæ€§å€¼IDnumberç±»åž‹ï¼Œå½“ä¸ºè‡ªå®šä¹‰æ—¶ä¸º0
		/// </summary>
		public long attr_value_id { get; set; }
		/// <summary>
		/// å•†å“å±žæ€§å€¼
		/// </summary>
		public string attr_value { get; set; }
		/// <summary>
		/// å•†å“å±žæ€§åå­—
		/// </summary>
		public string attr_name { get; set; }
		/// <summary>
		/// å•†å“å±žæ€§ID
		/// </summary>
		public long attr_name_id { get; set; }
	}
}
