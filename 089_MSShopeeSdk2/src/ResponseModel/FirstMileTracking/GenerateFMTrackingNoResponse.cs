/*
 * Response carrying the list of generated first-mile tracking numbers as strings.
 */
namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    using System.Collections.Generic;
    public class GenerateFMTrackingNoResponse
    {
        public List<string> first_mile_tracking_number_list
        {
            get; set;
        }
    }
}
