/*
 * Extension methods that copy fields between three order shapes: a MergeSplitRecordDto becomes an
 * OrderInfoNewDto or a legacy OrderMergeRecordDto, and an OrderInfoNewDto becomes a
 * MergeSplitRecordDto with a merge/split status the caller supplies. Each method builds a new
 * object by assigning properties one by one and keeps no state, so the methods can be called in
 * any order. None of them copies the record's own Id, its OrderStatusRecord or any of its
 * Original, Taxed or PreTax amount fields. A round trip from record to order and back therefore
 * loses those values.
 */
namespace JSON.GTA.ERP.Entity
{
    using System;
    using JSON.GTA.ERP.Entity;
    using JSON.GTA.ERP.Enum;

    /// <summary>
    /// 合并拆分批次号扩展
    /// </summary>
    public static class MergeSplitRecordExtend
    {
        /// <summary>
        /// 合并拆分批次转订单
        /// </summary>
        /// <param name="mergeSplitRecord">合并拆分批次</param>
        /// <returns>订单</returns>
        public static OrderInfoNewDto ToOrder(this MergeSplitRecordDto mergeSplitRecord)
        {
            // The record's OrderId becomes the order's Id, and IsCod fills the differently cased
            // IsCoD. Order properties not listed here keep their defaults. A null mergeSplitRecord
            // throws a NullReferenceException on the first property read.
            return new OrderInfoNewDto
            {
                Amount = mergeSplitRecord.Amount,
                BuyerFreightAmount = mergeSplitRecord.BuyerFreightAmount,
                MergeSplitStatus = mergeSplitRecord.MergeSplitStatus,
                BuyerLoginId = mergeSplitRecord.BuyerLoginId,
                CreationTime = mergeSplitRecord.CreationTime,
                Currency = mergeSplitRecord.Currency,
                EnterpriseId = mergeSplitRecord.EnterpriseId,
                ExpiredTime = mergeSplitRecord.ExpiredTime,
                IsCoD = mergeSplitRecord.IsCod,
                IsWishAdvancedLogistics = mergeSplitRecord.IsWishAdvancedLogistics,
                ModifiedTime = mergeSplitRecord.ModifiedTime,
                OnlineCreateTime = mergeSplitRecord.OnlineCreateTime,
                OnlineModifiedTime = mergeSplitRecord.OnlineModifiedTime,
                OnlineOrderNo = mergeSplitRecord.OnlineOrderNo,
                OnlineOrderStatus = mergeSplitRecord.OnlineOrderStatus,
                OnlineRemark = mergeSplitRecord.OnlineRemark,
                Id = mergeSplitRecord.OrderId,
                OrderStatus = mergeSplitRecord.OrderStatus,
                OrderType = mergeSplitRecord.OrderType,
                PaymentAmount = mergeSplitRecord.PaymentAmount,
                PaymentMethod = mergeSplitRecord.PaymentMethod,
                PaymentTime = mergeSplitRecord.PaymentTime,
                PlatformType = mergeSplitRecord.PlatformType,
                ShopId = mergeSplitRecord.ShopId,
                SubmitOnlineOrderNo = mergeSplitRecord.SubmitOnlineOrderNo
            };
        }

        /// <summary>
        /// 订单转合并拆分
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="mergeSplitStatus">合并拆分状态</param>
        /// <returns>合并拆分</returns>
        public static MergeSplitRecordDto ToMergeSplitRecord(this OrderInfoNewDto order, MergeSplitStatus mergeSplitStatus)
        {
            // MergeSplitStatus is taken from the argument, not from the order, and order.Id goes
            // into OrderId while the new record's Id stays 0. A CreationTime or ModifiedTime that
            // is a default DateTime, whose Year is 1, is replaced with the local DateTime.Now. For
            // example, an order whose ModifiedTime was never set yields a record stamped with the
            // moment of conversion, while a set value is copied as it is.
            return new MergeSplitRecordDto
            {
                Amount = order.Amount,
                BuyerFreightAmount = order.BuyerFreightAmount,
                MergeSplitStatus = mergeSplitStatus,
                BuyerLoginId = order.BuyerLoginId,
                CreationTime = order.CreationTime.Year == 1 ? DateTime.Now : order.CreationTime,
                Currency = order.Currency,
                EnterpriseId = order.EnterpriseId,
                ExpiredTime = order.ExpiredTime,
                IsCod = order.IsCoD,
                IsWishAdvancedLogistics = order.IsWishAdvancedLogistics,
                ModifiedTime = order.ModifiedTime.Year == 1 ? DateTime.Now : order.ModifiedTime,
                OnlineCreateTime = order.OnlineCreateTime,
                OnlineModifiedTime = order.OnlineModifiedTime,
                OnlineOrderNo = order.OnlineOrderNo,
                OnlineOrderStatus = order.OnlineOrderStatus,
                OnlineRemark = order.OnlineRemark,
                OrderId = order.Id,
                OrderStatus = order.OrderStatus,
                OrderType = order.OrderType,
                PaymentAmount = order.PaymentAmount,
                PaymentMethod = order.PaymentMethod,
                PaymentTime = order.PaymentTime,
                PlatformType = order.PlatformType,
                ShopId = order.ShopId,
                SubmitOnlineOrderNo = order.SubmitOnlineOrderNo
            };
        }

        /// <summary>
        /// 合并拆分转老合并拆分
        /// </summary>
        /// <param name="mergeSplitRecord">新合并拆分</param>
        /// <returns>老合并拆分</returns>
        public static OrderMergeRecordDto ToOldMergeSplitRecord(this MergeSplitRecordDto mergeSplitRecord)
        {
            // Fields are renamed onto the legacy shape: OrderId to SiOrderId, ExpiredTime to
            // OnlineExpiriedTime, Amount to OnlineOrderAmount, BuyerFreightAmount to
            // OnlineLogisticsAmount, PaymentAmount to OnlinePayAmount, Currency to
            // OnlinePayAmoutCurrency, OnlineRemark to OnlineRemak and PaymentMethod to
            // PaymentType. Status, platform, buyer and local time stamps are not carried over.
            return new OrderMergeRecordDto()
            {
                SiOrderId = mergeSplitRecord.OrderId,
                OnlineOrderNo = mergeSplitRecord.OnlineOrderNo,
                ShopId = mergeSplitRecord.ShopId,
                OnlineCreateTime = mergeSplitRecord.OnlineCreateTime,
                OnlineExpiriedTime = mergeSplitRecord.ExpiredTime,
                OnlineModifiedTime = mergeSplitRecord.OnlineModifiedTime,
                OnlineOrderAmount = mergeSplitRecord.Amount,
                OnlineLogisticsAmount = mergeSplitRecord.BuyerFreightAmount,
                OnlinePayAmount = mergeSplitRecord.PaymentAmount,
                OnlinePayAmoutCurrency = mergeSplitRecord.Currency,
                OnlineRemak = mergeSplitRecord.OnlineRemark,
                PaymentType = mergeSplitRecord.PaymentMethod
            };
        }
    }
}
