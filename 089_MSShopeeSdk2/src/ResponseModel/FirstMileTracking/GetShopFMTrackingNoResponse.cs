/*
 * One page of a shop's first-mile tracking numbers, with more and a string next_cursor for paging.
 * Each entry holds the number, a status typed as FMStatusEnum and a nullable declare_date, which
 * stays null when the entry has no date.
 */
namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    using MS.Shopee.Sdk2.Enum;
    using System.Collections.Generic;

    public class GetShopFMTrackingNoResponse
    {
        public bool more
        {
            get;set;
        }
        public string next_cursor
        {
            get;set;
        }
        public List<FMTrackingNo> first_mile_tracking_number_list
        {
            get; set;
        }
        public class FMTrackingNo
        {
            public System.DateTime? declare_date
            {
                get;set;
            }
            public FMStatusEnum status
            {
                get;set;
            }
            public string first_mile_tracking_number
            {
                get;set;
            }
        }
    }
}
