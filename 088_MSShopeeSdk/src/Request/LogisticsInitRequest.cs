using MS.Shopee.Sdk.Model;
using System;

namespace MS.Shopee.Sdk.Request
{
    /// <summary>
    /// Shipment setup for one order. Only one of the three mode objects should be filled, since a
    /// seller uses a single handover mode.
    /// </summary>
    public class LogisticsInitRequest : ShopModel
    {
/// <summary>
/// The original order sn
/// </summary>
        public string ordersn { get; set; }

/// <summary>
/// pickup mode 
/// </summary>     
        public Pickup PickupModle { set; get; }

/// <summary>
/// dropoff mode
/// </summary>  
        public Dropoff DropoffModle { set; get; }

/// <summary>
/// NON_INTEGRATED  mode
/// </summary>  
        public NonIntegrated NonIntegratedModle { set; get; }
    }

    /// <summary>
    /// 一个卖家只能选择一种揽收方式，不能同时选择自寄和上门取货
    /// Pickup mode 
    /// </summary>    
    public class Pickup
    {
/// <summary>
/// NOT NULL and valid address_id generated file API get_address_list
/// </summary>
        public UInt32 address_id { set; get; }
/// <summary>
/// pick_up_time retuened by API get_time_slot_list
/// </summary>
        public string pickup_time_id { set; get; }

/// <summary>
/// not mandatory, seller To manually fill in the tracking number
/// </summary>
        public string tracking_no { get; set; }

    }

    /// <summary>
    /// 一个卖家只能选择一种揽收方式，不能同时选择自寄和上门取货
    /// dropoff mode
    /// </summary>  

    public class Dropoff
    {
/// <summary>
/// Transfer branch id from get_branch_list
/// </summary>

        public UInt32 branch_id { get; set; }
/// <summary>
/// 自寄 发货人的实名
/// </summary>                 
        public string sender_real_name { get; set; }

/// <summary>
/// not mandatory, seller To manually fill in the tracking number
/// </summary>
        public string tracking_no { get; set; }
    }
    /// <summary>
    /// 一个卖家只能选择一种揽收方式，不能同时选择自寄和上门取货
    /// NON_INTEGRATED 
    /// </summary> 
    public class NonIntegrated
    {
/// <summary>
/// The tracking number of shipping label .
/// </summary>
        public string tracking_no { get; set; }
    }
}
