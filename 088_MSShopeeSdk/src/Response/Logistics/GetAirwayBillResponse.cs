using System;

namespace MS.Shopee.Sdk.Response.Logistics
{
    /// <summary>
    /// Batch airway-bill reply; each string in airway_bills is base64 PDF content.
    /// </summary>
    public class GetAirwayBillResponse : BaseResponseDto
    {
        public Batch_Result batch_result { set; get; }

        public class Batch_Result
        {
            /// <summary>
            /// The total number of orders in a batch.
            /// </summary>
            public Int32 total_count { set; get; }

            /// <summary>
            /// Error entries are left untyped as plain objects.
            /// </summary>
            public Object[] errors { set; get; }

            /// <summary>
            /// The base64-encoded airwaybill content strings. Decode it back to pdf file for print
            /// </summary>
            public String[] airway_bills { set; get; }
        }
    }
    /// <summary>
    /// Single-order variant; BuuferBase64 holds one decoded-to-PDF candidate, and the name is spelt
    /// as it stands.
    /// </summary>
    public class GetAirwayBillSingleResponse : GetAirwayBillResponse
    {
        /// <summary>
        /// The base64-encoded airwaybill content strings. Decode it back to pdf file for print
        /// </summary>
        public string BuuferBase64 { get; set; }
    }
}
