/*
 * Airway-bill result. Print returns the first URL in batch_result.airway_bills, and when that
 * array is empty it uses the first entry of errors as the failure text.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Response
{
    internal class GetAirwayBillResponse
    {
        public Batch_Result batch_result { get; set; }
        public string request_id { get; set; }

        public class Batch_Result
        {
            public int total_count { get; set; }
            public object[] errors { get; set; }
            public string[] airway_bills { get; set; }
        }
    }
}
