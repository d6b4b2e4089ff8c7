namespace MS.Shopee.Sdk2.ResponseModel.Logistics
{
    /// <summary>
    /// Tracking numbers of one order; the optional ones come only when asked for.
    /// </summary>
    public class GetTrackingNumberResponse
    {
        public string tracking_number { get; set; }
        public string plp_number { get; set; }
        public string first_mile_tracking_number { get; set; }
        public string last_mile_tracking_number { get; set; }
        public string hint { get; set; }
    }

    /// <summary>
    /// A branch the seller can drop parcels off at.
    /// </summary>
    public class BranchList
    {
        public long branch_id { get; set; }
        public string region { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        public string zipcode { get; set; }
        public string district { get; set; }
        public string town { get; set; }
    }

    public class Recipient_address
    {
        public string name { get; set; }
        public string phone { get; set; }
        public string town { get; set; }
        public string district { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string region { get; set; }
        public string zipcode { get; set; }
        public string full_address { get; set; }
    }
}
