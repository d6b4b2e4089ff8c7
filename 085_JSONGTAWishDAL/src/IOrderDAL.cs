/*
 * Declares the storage contract for Wish invoices and their orders. It covers saving and listing
 * invoices filtered by shops, member marks and a start date, and updating parts of a stored
 * invoice by its long sequence id. It also covers setting local status one invoice at a time or in
 * a batch, and splitting or merging invoices. Several update methods return a DateTime, and the
 * delivery-retry update returns a bool.
 */
#region Using Directives

using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Wish.Entity;
using System;
using System.Collections.Generic;

#endregion

namespace JSON.GTA.Wish.DAL
{
    public interface IOrderDAL
    {
        void SaveInvoice(WishInvoice invoice);
        /// <summary>
        /// Takes the shops and marks to filter on plus a start date, and returns the matching
        /// invoices as an array.
        /// </summary>
        WishInvoice[] GetAllInvoice(WishShop[] wishShops,MemberMark[] marks,DateTime startDate);
        /// <summary>
        /// 获取所有处理中和已完成的订单
        /// </summary>
        /// <param name="wishShops"></param>
        /// <returns></returns>
        WishInvoice[] GetSendOffOrFinish(WishShop[] wishShops,MemberMark[] marks, DateTime startDate);
        DateTime UpdateLocalTime(long invoiceSeqID);
        DateTime UpdateOrder(long invoiceSeqID, WishOrder order);


        /// <summary>
        /// 更新备注
        /// </summary>
        /// <param name="invoiceSeqID"></param>
        /// <param name="marks"></param>
        DateTime UpdateMarks(long invoiceSeqID, MarkCollection marks);
        /// <summary>
        /// These two overloads set one local status on either a batch of invoices or a single
        /// invoice.
        /// </summary>
        void UpdateLocalState(WishInvoice[] invoice, WishOrderLocalStatus localState);
        void UpdateLocalState(WishInvoice invoice, WishOrderLocalStatus localState);
        /// <summary>
        /// isUpdateOrder defaults to false, so a call that omits it passes false; UpdateInvoices
        /// below has the same default.
        /// </summary>
        DateTime UpdateInvoice(WishInvoice invoice, bool isUpdateOrder = false);
        /// <summary>
        /// Takes each shipping and post-account field as its own argument, keyed by the invoice
        /// seqID, instead of a whole invoice object.
        /// </summary>
        DateTime UpdatePackage(long seqID, AddressIsConsistentEunm ShippingIsConsistent, string ShippingProvider,
            string TrackingNumber, string ShipNote, double Weight, string ShippingError, string PostAccountId, string PostAccountName, string PostAccountAddress
            , string ReturnPostOffice, string LogisticsCompany);
        /// <summary>
        /// 拆分合并订单
        /// </summary>
        /// <param name="oldInvoice"></param>
        /// <param name="newInvoice"></param>
        void SplitAndMergeOrder(WishInvoice[] oldInvoice, WishInvoice[] newInvoice);
        /// <summary>
        /// 删除订单发票,供内部使用
        /// </summary>
        /// <param name="invoices"></param>
        void DeleteInvoice(WishInvoice[] invoices);

        /// <summary>
        /// 更新发票及订单,供内部使用
        /// </summary>
        /// <param name="invoices"></param>
        void UpdateInvoices(WishInvoice[] invoices, bool isUpdateOrder = false);

		/// <summary>
		/// 更新包裹重量
		/// </summary>
		/// <param name="InvoiceSeqID"></param>
		/// <param name="packageWeight"></param>
		void UpdatePackageWeight(long InvoiceSeqID, double packageWeight);
		/// <summary>
		/// 更新包裹追踪号
		/// </summary>
		/// <param name="InvoiceSeqID"></param>
		/// <param name="packageCode"></param>
		void UpdatePackageCode(long InvoiceSeqID, string packageCode, Dictionary<string, long> orderReferencenNos);
        #region 处理推送失败
        /// <summary>
        /// 更新订单发货重试次数，更新LastMessage消息
        /// </summary>
        /// <param name="invoiceSeqID"></param>
        bool UpdateDeliveryCount(long invoiceSeqID,int deliveryCount,string message);
        #endregion
    }
}
