/*
 * Holds one pickup order record as settable properties, from the order number, shop and contact
 * details through estimated and actual pickup figures to driver and store fields. The constructor
 * stamps both timestamps, and every other property starts at its type default.
 */
using System;




namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoicePickUpOrderEntity
    {
        /// <summary>
        /// CreateTime and UpdateTime come from two separate reads of local time, so they can differ
        /// by a few ticks, and nothing here refreshes UpdateTime when other properties change
        /// later.
        /// </summary>
        public ChoicePickUpOrderEntity()
        {
            CreateTime = DateTime.Now;
            UpdateTime = DateTime.Now;
        }

        #region 属性

        #region 实体属性

        public int LocalId { get; set; }

        public string PickupOrderNumber { get; set; }

        public int AccountId { get; set; }
        public long ShopId { get; set; }

        /// <summary>
        /// OrderType is a non-nullable enum, so an unset value reads as the enum's zero value,
        /// while CarType, ShippingMethod and GoodsType stay null until assigned.
        /// </summary>
        public Choice.Entity.PickupOrderType OrderType { get; set; }

        public string PickupData { get; set; }

        public DateTime? EstimatedPickupDate { get; set; }

        public Choice.Entity.PickupCarType? CarType { get; set; }

        public int BizType { get; set; }

        public double EstimatedWeight { get; set; }

        public Choice.Entity.PickupShippingMethod? ShippingMethod { get; set; }

        public int EstimatedBoxNumber { get; set; }

        public double EstimatedVolume { get; set; }

        public string OrderNoList { get; set; }

        public Choice.Entity.PickupGoodsType? GoodsType { get; set; }

        public string ContactArea { get; set; }

        public string ContactAddress { get; set; }

        public long ContactAreaId { get; set; }

        public string ContactPhone { get; set; }

        public string ContactName { get; set; }

        public string ContactAddressContext { get; set; }

        public DateTime? PreArriveTime { get; set; }

        public string PickupFailedReason { get; set; }

        /// <summary>
        /// ActualBoxNumber is a plain int that defaults to 0, so an unset count looks the same as
        /// zero, unlike the nullable actual weight, volume and fee.
        /// </summary>
        public int ActualBoxNumber { get; set; }

        public DateTime? ActualPickupTime { get; set; }

        public DateTime? ActualReceivedTime { get; set; }

        public double? ActualWeight { get; set; }

        public string CarNo { get; set; }

        public double? ActualVolume { get; set; }

        public string WhcOrderNoList { get; set; }

        public string CancelReason { get; set; }

        public double? ActualFee { get; set; }

        public double? EstimatedFee { get; set; }

        public DateTime? EstimatedPickupTime { get; set; }

        public string StatusDesc { get; set; }

        public string DriverName { get; set; }

        public string DriverPhone { get; set; }

        public string StoreCode { get; set; }
        #endregion

        #endregion
        
        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
