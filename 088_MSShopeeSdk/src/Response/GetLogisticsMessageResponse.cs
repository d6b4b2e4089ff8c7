using System;

namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// Tracking history of one order, as a list of dated status events.
    /// </summary>
    public class GetLogisticsMessageResponse:BaseResponseDto
    {
/// <summary>
/// Unique number,This is the order's ordersn.
/// </summary>         
        public string ordersn { set; get; }
/// <summary>
/// shopee tracking_number
/// </summary>
        public string tracking_number { set; get; }
        /// <summary>
        /// One entry per logistics event; ctime is in Unix seconds.
        /// </summary>
        public GetLogisticsMessageResponse_TrackingInfo[] tracking_info { set; get; }
    }

    public class GetLogisticsMessageResponse_TrackingInfo
    {
        /// <summary>
        /// Logistic Status
        /// </summary>
        public string status { set; get; }

        /// <summary>
        /// event's time.  unix_timestamp
        /// </summary>
        public Int64 ctime { set; get; }

        /// <summary>
        /// Details
        /// </summary>
        public string description { set; get; }
    }
}
