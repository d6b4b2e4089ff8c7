/*
 * Declares the storage contract for DHGate invoices: reading them by member marks, inserting,
 * deleting and saving them in batches, and updating their orders, order products, packages,
 * receiver, marks, remark and local status.
 */
namespace JSON.GTA.DHGate.DAL
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.DHGate.Entity;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Most per-invoice members take the invoice's int sequence id, and all but one of those return
    /// a DateTime.
    /// </summary>
    public interface IOrderDAL
    {
        DHInvoice[] GetInvoices(MemberMark[] marks);
        void Insert(DHInvoice invoice);
        void UpdateOrder(int invoiceSeqId, DHOrder order);
        /// <summary>
        /// Unlike the invoice setters, this locates the product by a long order id and reports its
        /// outcome as a bool.
        /// </summary>
        bool UpdateOrderProduct(DHOrderProduct orderProduct, long orderId);
        DateTime SetInvoiceUpdateTime(int invoiceSeqId);
        DateTime SetLocalStatus(int invoiceSeqId, DHOrderLocalStatus localStatus);
        DateTime SetMarks(int invoiceSeqId, MarkCollection marks);
        DateTime SetReceiver(int invoiceSeqId, DHReceiver receiver);
        DateTime UpdatePackageBasicInfo(int invoiceSeqId, long packageId, string trackingNumber, string shippingType, string logisitcsCompany, string shippingRemark, double? grossWeight, string localRemark, string postAccountId, string postAccountName, string postAccountAddress, string returnPostOffice);
        void Delete(DHInvoice invoice);
        /// <summary>
        /// New and old invoice arrays are passed together, so one call covers both sets.
        /// </summary>
        void SaveInvoices(DHInvoice[] newInvoices, DHInvoice[] oldInvoices);
        /// <summary>
        /// Packages to add and to remove for one invoice go in the same call.
        /// </summary>
        DateTime SavePackages(int invoiceSeqId, DHPackage[] addPackages, DHPackage[] removePackages);
        void UpdatePackageProductShipInfo(DHPackageProduct[] packageProducts, DHShippingStatus shippingStatus, string message);
        bool UpdatePackageDeliveryCount(long packageId, int deliveryCount, string message);
        DateTime SetRemark(int invoiceSeqId, string remark);
        DateTime CancelMergeMark(int invoiceSeqId, List<long> orderIds, MarkCollection marks);
    }
}
