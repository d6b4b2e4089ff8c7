/*
 * Lists first-mile logistics channels. Each Logistics_channel_listItem gives the channel's int id,
 * its name and a shipment_method string.
 */
namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    using System.Collections.Generic;

    public class GetChannelListResponse
    {
        public List<Logistics_channel_listItem> logistics_channel_list
        {
            get;set;
        }
    }
    public class Logistics_channel_listItem
    {
        public string shipment_method
        {
            get;set;
        }
        public int logistics_channel_id
        {
            get;set;
        }
        public string logistics_channel_name
        {
            get;set;
        }
    }
}
