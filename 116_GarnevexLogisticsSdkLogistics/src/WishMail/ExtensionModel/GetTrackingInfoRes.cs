/*
 * Tracking reply: a list of events, each with barcode, date, numeric status and description,
 * location and its own error message.
 */
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel
{
    public class GetTrackingInfoRes : ExtensionRes
    {
        public List<TrackingInfo> tracks { get; set; }
    }
    public class TrackingInfo
    {
        public string barcode { get; set; }
        public string error_message { get; set; }
        public string date { get; set; }
        public int status_number { get; set; }
        public string status_desc { get; set; }
        public string remark { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country_code { get; set; }
    }
}
