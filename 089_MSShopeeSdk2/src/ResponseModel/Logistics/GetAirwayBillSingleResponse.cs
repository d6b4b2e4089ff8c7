/*
 * Holds a single airway bill as one Base64 string, stored in BuuferBase64.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Logistics {
	public class GetAirwayBillSingleResponse {
		public string BuuferBase64 { get; set; }
	}
}
