/*
 * Holds hs_code and its text; AriseProductBaseInfo carries one as hs_code_do.
 */
namespace MS.Arise.SDK.Product
{
	public class AriseProductHsCodeInfo
	{
		/// <summary>
		/// å•†å“HSç¼–ç 
		/// </summary>
		public string hs_code { get; set; }
		public string text { get; set; }
	}
}
