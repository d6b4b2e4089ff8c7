/*
 * Sets SIP prices per model for one item; model_id is an int here, while the other request types
 * use long ids.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class UpdateSIPItemPriceRequestModel
    {
        public long item_id { get; set; }
        public List<Sip_item_price> sip_item_price { get; set; }
    }

    public class Sip_item_price
    {
        public int model_id { get; set; }
        public double sip_item_price { get; set; }
    }
}
