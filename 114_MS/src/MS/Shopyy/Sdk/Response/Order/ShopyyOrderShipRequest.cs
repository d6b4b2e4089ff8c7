/*
 * Order-ship input; Conver sends shipno_res as given, so callers supply the JSON text themselves.
 */
using MS.Shopyy.Sdk.Model;

namespace MS.Shopyy.Sdk.Response.Order
{
    public class ShopyyOrderShipRequest: ShopModel
    {
        /// <summary>
        /// shipno_res[{itemno:订单号,shipno:物流单号}]	必填
        /// </summary>
        public string shipno_res { get; set; }
    }
}
