namespace MS.Shopee.Sdk2.ResponseModel {
	/// <summary>
	/// Whether a category supports a size chart; it is false when the key is absent.
	/// </summary>
	public class SupportSizeChartRes {
		public bool support_size_chart { get; set; }
	}
}
