/*
 * Looks up one first-mile tracking number and continues from the given cursor string.
 */
namespace MS.Shopee.Sdk2.RequestModel.FirstMileTracking
{
    public class FirstMileDetailRequest
    {
        public string first_mile_tracking_number { get; set; }
        public string cursor { get; set; }
    }
}
