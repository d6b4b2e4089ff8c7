/*
 * Models an order-detail reply. GetOrderDetailsResponse holds a list of orders and a list of
 * warning strings. Package_listItem describes one package, with its number, logistics status,
 * carrier and the item/model pairs it contains. Package_Item_listItem is that item/model pair.
 * Only the constructor has behaviour: it starts order_list empty so that reading an unset instance
 * gives zero orders rather than null.
 */
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// Identifies one product line in a package by the item id plus model id pair; neither id is
    /// checked here.
    /// </summary>
    public class Package_Item_listItem
    {
        public long item_id { get; set; }  // 商品ID
        public long model_id { get; set; } // 商品型号ID
    }
    public class Package_listItem
    {
        public string package_number { get; set; }  // (字符串)包裹号。
        /// <summary>
        /// The status is kept as a plain string rather than an enum, so any status value is stored
        /// unchanged, including one not in the list.
        /// </summary>
        public string logistics_status { get; set; }  // (字符串)物流状态: LOGISTICS_NOT_STARTED/LOGISTICS_PICKUP_PENDING/LOGISTICS_PICKUP_FAILED/LOGISTICS_PICKUP_RETRY/LOGISTICS_PICKUP_DONE/LOGISTICS_DELIVERY_FAILED/LOGISTICS_DELIVERY_DONE/LOGISTICS_DELIVERY_PENDING/LOGISTICS_DELIVERY_RETRY/LOGISTICS_REQUEST_CANCELED/LOGISTICS_COD_REJECTED/LOGISTICS_READY/LOGISTICS_PENDING_ARRANGE/LOGISTICS_READY_DOCUMENT/LOGISTICS_APPLYING_RTS/LOGISTICS_RTS_RETRY/LOGISTICS_LOST/LOGISTICS_DAMAGED/LOGISTICS_READY_TO_DISPOSE/LOGISTICS_REQUEST_TO_RTS/LOGISTICS_REQUEST_RTS_RETRY/LOGISTICS_INIT_FTSR/LOGISTICS_DRIVER_ON_THE_WAY_TO_PICKUP/LOGISTICS_PICKUP_INDICATE_UNSUCCESSFUL/LOGISTICS_PICKUP_REQUESTED/LOGISTICS_DELIVERY_REQUESTED/LOGISTICS_PICKUP_ACCEPTED/LOGISTICS_PICKUP_CHEAT_CANCELED/LOGISTICS_TT_ATTEMPT_DELIVERY_FAILED/LOGISTICS_TT_READY_TO_PICKUP_APP/LOGISTICS_TT_READY_TO_PICKUP_POST/LOGISTICS_TT_PARCEL_PICKED_UP/LOGISTICS_TT_PARCEL_IN_RETURN/LOGISTICS_TT_PARCEL_RETURNED/LOGISTICS_TT_PARCEL_IN_SAFE_KEEPING/LOGISTICS_TT_PARCEL_PICKED_UP_RETURNED/LOGISTICS_TT_CANCEL_SUCCESS/LOGISTICS_TT_CANCEL_FAILED/LOGISTICS_TT_PARCEL_DELIVERED/LOGISTICS_SN_OUT_FOR_DELIVERY/LOGISTICS_SN_ATTEMPT_DELIVERY_FAILED/LOGISTICS_SN_READY_FOR_PICK_UP/LOGISTICS_SN_PICKUP_TO_DELIVER_IN_OTHER_BRANCH/LOGISTICS_SN_PARCEL_PICK_UP/LOGISTICS_SN_PARCEL_REJECT/LOGISTICS_SN_PARCEL_RETURN/LOGISTICS_SN_RETURN_REFUSED/LOGISTICS_SN_RETURNED/LOGISTICS_SN_OUT_FOR_DELIVERY_RETURN/LOGISTICS_SN_ATTEMPT_DELIVERY_FAILED_RETURN/LOGISTICS_SN_READY_FOR_PICK_UP_POST_RETURN/LOGISTICS_GF_PICK_UP_SUCCESS/LOGISTICS_GF_TRANSPORT_SUCCESS/LOGISTICS_GF_SIGN_SUCCESS/LOGISTICS_NHHQ_EXPORTING/LOGISTICS_NHHQ_EXPORT_SUCCESS/LOGISTICS_NHHQ_DELIVERY_WAREHOUSE/LOGISTICS_NHHQ_ENTRY_DECLARATION/LOGISTICS_NHHQ_CLEARED/LOGISTICS_NHHQ_CLEARANCE_RETURNED/LOGISTICS_NHHQ_ENTRY_RESERVATION_SUCCESS/LOGISTICS_NHHQ_ENTRY_RESERVATION_FAILURE/LOGISTICS_NHHQ_EXPORT_CLEARANCE_RETURNED/LOGISTICS_PICKUP_EXPIRED/LOGISTICS_RETURN_LABEL_READY/LOGISTICS_RECEIVED_BY_LM
        public string shipping_carrier { get; set; }  // (字符串)物流服务名称。
        /// <summary>
        /// May be null or empty; nothing here enforces that a package has at least one item.
        /// </summary>
        public List<Package_Item_listItem> item_list { get; set; }
    }
    public class GetOrderDetailsResponse
    {
        /// <summary>
        /// Creating the list here means a caller can enumerate order_list on a fresh instance
        /// without a null check; assigning through the setter can still replace it with null.
        /// </summary>
        public GetOrderDetailsResponse()
        {
            order_list = new List<Order_listItem>();
        }
        public List<Order_listItem> order_list { get; set; }
        /// <summary>
        /// Unlike order_list, warning is not initialised, so it stays null unless something sets
        /// it.
        /// </summary>
        public List<String> warning { get; set; }
    }
}
