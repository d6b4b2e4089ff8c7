/*
 * Wraps order endpoints of the Shopee v2 API. Each public method hands an endpoint path and a
 * parameter object to the inherited Get, passing false as its last argument. GetOrderDetails is
 * the only method that reshapes its request before sending it.
 */
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Order;
using MS.Shopee.Sdk2.ResponseModel;
using System.Linq;
using System.Reflection;

namespace MS.Shopee.Sdk2.API
{
    public class ShopeeOrder : ShopeeBase
    {
        public ShopeeOrder(long shopId,string accessToken):base(shopId,accessToken,false)
        {

        }

        public BaseResponseModel<GetOrderListResponse> GetOrderList(GetOrderListRequest req)
        {
            return Get<GetOrderListResponse> ("/api/v2/order/get_order_list", req, false);
        }

        public BaseResponseModel<GetShipmentListResponse> GetShipmentList(GetShipmentListRequest req)
        {
            return Get<GetShipmentListResponse>("/api/v2/order/get_shipment_list", req, false);
        }

        public BaseResponseModel<GetOrderDetailsResponse> GetOrderDetails(GetOrderDetailsRequest req) { 
           // When the caller names no optional fields, the name of every public instance property
           // of Order_listItem is requested instead.
           var caheFileds= req.response_optional_fields ?? typeof(Order_listItem)
               .GetProperties(BindingFlags.Instance | BindingFlags.Public).Select(prop => prop.Name).ToArray();

            // Order numbers are deduplicated and comma-joined, so [A, B, A] becomes "A,B". A null
            // list stays null rather than becoming an empty string.
            var p = new
            {
                order_sn_list = req.order_sn_list == null ? null : string.Join(",", req.order_sn_list.Distinct()),
                response_optional_fields = string.Join(",", caheFileds)
            };
            return Get<GetOrderDetailsResponse>("/api/v2/order/get_order_detail", p, false);
        }

    }
}
