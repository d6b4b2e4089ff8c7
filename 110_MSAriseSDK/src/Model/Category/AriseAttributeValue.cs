namespace MS.Arise.SDK.Model.Category
{
	/// <summary>
	/// A candidate value for an attribute, matched by id.
	/// </summary>
	public class AriseAttributeValue
	{
		/// <summary>
		/// å±žæ€§å€¼åç§°
		/// </summary>
		public string name { get; set; }
		/// <summary>
		/// å±žæ€§å€¼Id
		/// </summary>
		public long id { get; set; }
	}
}
