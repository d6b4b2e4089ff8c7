/*
 * Stores Wish invoices and their order lines in SQLite through Dapper, with one row per invoice
 * and one row per order. Every public method reaches the database through Run, which opens a
 * connection from Helper, does its work in one transaction and commits. A multi-step change such
 * as split-and-merge is therefore written entirely or not at all. Row flattens an invoice into
 * parameters, and Load reverses that, reattaching the shop, the orders and the mark stubs. Most
 * partial updates go through Stamp, which also writes LocalUpdateTime and returns the time it
 * wrote.
 */
using Dapper;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Wish.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JSON.GTA.Wish.DAL.Sqlite
{
    /// <summary>
    /// Invoices (table WishInvoice) and their orders (table WishOrderInfo) in the shop's main database.
    /// Marks are kept as the comma-separated SeqIds of the invoice's marks.
    /// </summary>
    public class OrderDAL : IOrderDAL
    {
        /// <summary>
        /// These names drive both the insert and the update SQL through Values and Sets. They must
        /// match the property names Row produces, because Dapper binds parameters by name.
        /// InvoiceSeqID is left out because SQLite assigns it.
        /// </summary>
        private const string InvoiceColumns = "ShopSeqID,LocalState,MarkIds,LocalUpdateTime,OrderTime,ShippingIsConsistent,ShippingProvider,TrackingNumber,ShipNote,Weight,"
            + "ShippingError,PostAccountId,PostAccountName,PostAccountAddress,ReturnPostOffice,LogisticsCompany,DeliveryCount,LastMessage";
        private const string OrderColumns = "InvoiceSeqID,OrderID,SKU,ProductName,Quantity,Price,State,OrderReferenceNo";

        public OrderDAL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            // Creates the invoice and order tables in the shop's main database when they are
            // missing, on every construction.
            WishSchema.Ensure(currentShop.Databases[DatabaseType.main].ConnectionString, WishSchema.MainSql);
        }

        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Adds the two stored columns Load needs to rebuild Shop and Marks, so Dapper can map a
        /// WishInvoice row onto this type.
        /// </summary>
        private class InvoiceRow : WishInvoice
        {
            public int ShopSeqID { get; set; }

            public string MarkIds { get; set; }
        }

        /// <summary>
        /// Enums become ints. A missing Shop becomes ShopSeqID 0 and null Marks become an empty
        /// string; marks with SeqIds 3 and 7 give MarkIds "3,7". InvoiceSeqID serves the update's
        /// where clause and is not among the insert's values.
        /// </summary>
        private static object Row(WishInvoice invoice)
        {
            return new
            {
                invoice.InvoiceSeqID, ShopSeqID = invoice.Shop?.ShopSeqID ?? 0, LocalState = (int)invoice.LocalState,
                MarkIds = string.Join(",", (invoice.Marks ?? new MarkCollection()).Select(m => m.SeqId)), invoice.LocalUpdateTime, invoice.OrderTime,
                ShippingIsConsistent = (int)invoice.ShippingIsConsistent, invoice.ShippingProvider, invoice.TrackingNumber, invoice.ShipNote, invoice.Weight,
                invoice.ShippingError, invoice.PostAccountId, invoice.PostAccountName, invoice.PostAccountAddress, invoice.ReturnPostOffice, invoice.LogisticsCompany,
                invoice.DeliveryCount, invoice.LastMessage
            };
        }

        private static string Values(string columns)
        {
            return "@" + columns.Replace(",", ",@");
        }

        private static string Sets(string columns)
        {
            return string.Join(",", columns.Split(',').Select(c => c + "=@" + c));
        }

        /// <summary>
        /// Opens a fresh connection per call and commits only after work returns. An exception
        /// skips Commit, and disposing the uncommitted transaction rolls it back.
        /// </summary>
        private T Run<T>(Func<IDbConnection, IDbTransaction, T> work)
        {
            using (var connection = Helper.CreateConnection(CurrentShop))
            {
                connection.Open();
                using (var tran = connection.BeginTransaction())
                {
                    var result = work(connection, tran);
                    tran.Commit();
                    return result;
                }
            }
        }

        private static void InsertInvoice(IDbConnection connection, IDbTransaction tran, WishInvoice invoice)
        {
            // The insert and last_insert_rowid() run in one command on the same connection, so the
            // id returned is this invoice's new key. It is stored on the invoice before
            // SaveOrders, which needs it.
            invoice.InvoiceSeqID = connection.ExecuteScalar<long>("insert into WishInvoice(" + InvoiceColumns + ") values(" + Values(InvoiceColumns) + "); select last_insert_rowid();", Row(invoice), tran);
            SaveOrders(connection, tran, invoice);
        }

        private static void SaveOrders(IDbConnection connection, IDbTransaction tran, WishInvoice invoice)
        {
            // Replaces the invoice's orders wholesale: the existing rows are deleted first, so
            // saving again does not duplicate lines. Orders must not be null.
            connection.Execute("delete from WishOrderInfo where InvoiceSeqID=@InvoiceSeqID", new { invoice.InvoiceSeqID }, tran);
            foreach (var order in invoice.Orders)
            {
                // The new OrderSeqID is written back to the order; UpdateOrder later uses it to
                // find the row.
                order.OrderSeqID = connection.ExecuteScalar<long>("insert into WishOrderInfo(" + OrderColumns + ") values(" + Values(OrderColumns) + "); select last_insert_rowid();",
                    new { invoice.InvoiceSeqID, order.OrderID, order.SKU, order.ProductName, order.Quantity, order.Price, order.State, order.OrderReferenceNo }, tran);
            }
        }

        private static void WriteInvoice(IDbConnection connection, IDbTransaction tran, WishInvoice invoice, bool isUpdateOrder)
        {
            // The time is set on the object before Row reads it, so the stored value and the value
            // UpdateInvoice returns are the same.
            invoice.LocalUpdateTime = DateTime.Now;
            connection.Execute("update WishInvoice set " + Sets(InvoiceColumns) + " where InvoiceSeqID=@InvoiceSeqID", Row(invoice), tran);
            if (isUpdateOrder)
                SaveOrders(connection, tran, invoice);
        }

        private static void RemoveInvoice(IDbConnection connection, IDbTransaction tran, WishInvoice invoice)
        {
            // Orders are deleted before their invoice, and both statements share the caller's
            // transaction.
            connection.Execute("delete from WishOrderInfo where InvoiceSeqID=@InvoiceSeqID; delete from WishInvoice where InvoiceSeqID=@InvoiceSeqID", new { invoice.InvoiceSeqID }, tran);
        }

        private DateTime Stamp(long invoiceSeqID, string sets, object values)
        {
            var now = DateTime.Now;
            var parameters = new DynamicParameters(values);
            parameters.Add("InvoiceSeqID", invoiceSeqID);
            parameters.Add("LocalUpdateTime", now);
            Run((c, t) => c.Execute("update WishInvoice set " + (sets == null ? "" : sets + ",") + "LocalUpdateTime=@LocalUpdateTime where InvoiceSeqID=@InvoiceSeqID", parameters, t));
            return now;
        }

        /// <summary>
        /// where is appended as given after the shop and date filters, so it must begin with " and
        /// ". Marks are filtered in memory: with no marks every row passes; otherwise a row passes
        /// when any stored SeqId equals a requested one, so a stored "3,7" matches a requested 7.
        /// All order rows are read, whatever the filter.
        /// </summary>
        private WishInvoice[] Load(WishShop[] wishShops, MemberMark[] marks, DateTime startDate, string where)
        {
            return Run((c, t) =>
            {
                var rows = c.Query<InvoiceRow>("select * from WishInvoice where ShopSeqID in @ShopSeqIDs and OrderTime>=@startDate" + where,
                    new { ShopSeqIDs = wishShops.Select(s => s.ShopSeqID).ToArray(), startDate }, t).ToList();
                // Aliasing InvoiceSeqID as Id and splitting on it lets Dapper map the leading
                // columns to WishOrder and the alias to the lookup key.
                var orders = c.Query<WishOrder, long, Tuple<long, WishOrder>>("select *, InvoiceSeqID as Id from WishOrderInfo",
                    (o, id) => Tuple.Create(id, o), transaction: t, splitOn: "Id").ToLookup(p => p.Item1, p => p.Item2);
                var markIds = (marks ?? new MemberMark[0]).Select(m => m.SeqId.ToString()).ToArray();
                return rows.Where(r => markIds.Length == 0 || (r.MarkIds ?? "").Split(',').Intersect(markIds).Any()).Select(r =>
                {
                    r.Shop = wishShops.FirstOrDefault(s => s.ShopSeqID == r.ShopSeqID);
                    // The lookup yields an empty array for an invoice without orders.
                    r.Orders = orders[r.InvoiceSeqID].ToArray();
                    var ids = (r.MarkIds ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Marks are rebuilt as stubs that carry only SeqId. RemoveEmptyEntries makes
                    // an empty MarkIds give no marks.
                    r.Marks = new MarkCollection(ids.Select(id => new MemberMark { SeqId = int.Parse(id) }));
                    return (WishInvoice)r;
                }).ToArray();
            });
        }

        public void SaveInvoice(WishInvoice invoice)
        {
            Run((c, t) => { InsertInvoice(c, t, invoice); return true; });
        }

        public WishInvoice[] GetAllInvoice(WishShop[] wishShops, MemberMark[] marks, DateTime startDate)
        {
            return Load(wishShops, marks, startDate, "");
        }

        public WishInvoice[] GetSendOffOrFinish(WishShop[] wishShops, MemberMark[] marks, DateTime startDate)
        {
            return Load(wishShops, marks, startDate, " and LocalState in (" + (int)WishOrderLocalStatus.SendOff + "," + (int)WishOrderLocalStatus.Finish + ")");
        }

        public DateTime UpdateLocalTime(long invoiceSeqID)
        {
            return Stamp(invoiceSeqID, null, null);
        }

        public DateTime UpdateOrder(long invoiceSeqID, WishOrder order)
        {
            // Finds the order by OrderSeqID, then stamps the invoice in a second, separate
            // transaction.
            Run((c, t) => c.Execute("update WishOrderInfo set OrderID=@OrderID,SKU=@SKU,ProductName=@ProductName,Quantity=@Quantity,Price=@Price,State=@State,OrderReferenceNo=@OrderReferenceNo where OrderSeqID=@OrderSeqID", order, t));
            return UpdateLocalTime(invoiceSeqID);
        }

        public DateTime UpdateMarks(long invoiceSeqID, MarkCollection marks)
        {
            // Uses the same comma-joined SeqId format that Row writes and Load parses.
            return Stamp(invoiceSeqID, "MarkIds=@MarkIds", new { MarkIds = string.Join(",", marks.Select(m => m.SeqId)) });
        }

        public void UpdateLocalState(WishInvoice[] invoice, WishOrderLocalStatus localState)
        {
            // Each invoice is stamped in its own transaction, so a failure partway through leaves
            // the earlier invoices updated.
            foreach (var item in invoice)
                UpdateLocalState(item, localState);
        }

        public void UpdateLocalState(WishInvoice invoice, WishOrderLocalStatus localState)
        {
            invoice.LocalState = localState;
            // The object receives the same time that was written to the database.
            invoice.LocalUpdateTime = Stamp(invoice.InvoiceSeqID, "LocalState=@LocalState", new { LocalState = (int)localState });
        }

        public DateTime UpdateInvoice(WishInvoice invoice, bool isUpdateOrder = false)
        {
            Run((c, t) => { WriteInvoice(c, t, invoice, isUpdateOrder); return true; });
            return invoice.LocalUpdateTime;
        }

        public DateTime UpdatePackage(long seqID, AddressIsConsistentEunm ShippingIsConsistent, string ShippingProvider, string TrackingNumber, string ShipNote, double Weight,
            string ShippingError, string PostAccountId, string PostAccountName, string PostAccountAddress, string ReturnPostOffice, string LogisticsCompany)
        {
            return Stamp(seqID, Sets("ShippingIsConsistent,ShippingProvider,TrackingNumber,ShipNote,Weight,ShippingError,PostAccountId,PostAccountName,PostAccountAddress,ReturnPostOffice,LogisticsCompany"),
                new { ShippingIsConsistent = (int)ShippingIsConsistent, ShippingProvider, TrackingNumber, ShipNote, Weight, ShippingError, PostAccountId, PostAccountName, PostAccountAddress, ReturnPostOffice, LogisticsCompany });
        }

        public void SplitAndMergeOrder(WishInvoice[] oldInvoice, WishInvoice[] newInvoice)
        {
            // Old invoices and their orders are removed and the new ones inserted in one
            // transaction, so a failure leaves the originals in place. New invoices get fresh
            // InvoiceSeqIDs.
            Run((c, t) =>
            {
                foreach (var invoice in oldInvoice)
                    RemoveInvoice(c, t, invoice);
                foreach (var invoice in newInvoice)
                    InsertInvoice(c, t, invoice);
                return true;
            });
        }

        public void DeleteInvoice(WishInvoice[] invoices)
        {
            Run((c, t) => { foreach (var invoice in invoices) RemoveInvoice(c, t, invoice); return true; });
        }

        public void UpdateInvoices(WishInvoice[] invoices, bool isUpdateOrder = false)
        {
            Run((c, t) => { foreach (var invoice in invoices) WriteInvoice(c, t, invoice, isUpdateOrder); return true; });
        }

        public void UpdatePackageWeight(long InvoiceSeqID, double packageWeight)
        {
            Stamp(InvoiceSeqID, "Weight=@packageWeight", new { packageWeight });
        }

        public void UpdatePackageCode(long InvoiceSeqID, string packageCode, Dictionary<string, long> orderReferencenNos)
        {
            Stamp(InvoiceSeqID, "TrackingNumber=@packageCode", new { packageCode });
            // A sequence of parameter objects makes Dapper run the update once per pair: Key
            // matches OrderID, and Value, as text, becomes OrderReferenceNo. This runs in a
            // transaction separate from the tracking-number stamp.
            Run((c, t) => c.Execute("update WishOrderInfo set OrderReferenceNo=@Value where InvoiceSeqID=@InvoiceSeqID and OrderID=@Key",
                (orderReferencenNos ?? new Dictionary<string, long>()).Select(p => new { p.Key, Value = p.Value.ToString(), InvoiceSeqID }), t));
        }

        public bool UpdateDeliveryCount(long invoiceSeqID, int deliveryCount, string message)
        {
            // Returns true when a row changed. LocalUpdateTime is left as it is.
            return Run((c, t) => c.Execute("update WishInvoice set DeliveryCount=@deliveryCount,LastMessage=@message where InvoiceSeqID=@invoiceSeqID",
                new { deliveryCount, message, invoiceSeqID }, t)) > 0;
        }
    }
}
