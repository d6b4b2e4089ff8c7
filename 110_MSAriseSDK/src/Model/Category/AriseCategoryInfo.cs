namespace MS.Arise.SDK.Model.Category
{
	/// <summary>
	/// A node of the category tree. Use leaf to know whether to query its children again.
	/// </summary>
	public class AriseCategoryInfo
	{
		/// <summary>
		/// å±‚çº§
		/// </summary>
		public int level { get; set; }
		/// <summary>
		/// å¶å­
		/// </summary>
		public bool leaf { get; set; }
		/// <summary>
		/// ç±»ç›®åç§°
		/// </summary>
		public string category_name { get; set; }
		/// <summary>
		/// ç±»ç›®id
		/// </summary>
		public long category_id { get; set; }
	}
}
