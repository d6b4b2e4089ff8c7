/*
 * Result of binding orders to a first-mile tracking code, built on BaseResponseModel with
 * FirstBindOrderResponse as its type argument. That nested type holds the tracking number and an
 * order_list of ShippingFailOrder entries. warning lists ShippingOrderInfo items.
 */
namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    using MS.Shopee.Sdk2.Model;
    using System.Collections.Generic;

    public class FirstMileCodeBindOrderResponse : BaseResponseModel<FirstMileCodeBindOrderResponse.FirstBindOrderResponse>
    {
        public List<ShippingOrderInfo> warning
        {
            get; set;
        }
        public class FirstBindOrderResponse
        {
            public List<ShippingFailOrder> order_list
            {
                get; set;
            }
            public string first_mile_tracking_number
            {
                get;
                set;
            }
        }
    }
}
