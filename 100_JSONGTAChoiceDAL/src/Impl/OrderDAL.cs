/*
 * Stores purchase orders in OrderInfo and their product lines in OrderProduct, and keeps a last
 * download time per shop. Each instance runs ChoiceSchema.OrderSql in its constructor, so that SQL
 * has run before any query on the connection. Current builds a fresh instance, and reruns the
 * schema SQL, on every access. Orders are read with a left join, and Dapper multi-mapping folds
 * the flat rows back into one entity per order; that entity is then converted to ChoiceOrder with
 * the caller's marks. Writes that touch both tables are handed to ExcuteSqlWithTran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.DAL.Mapper;
using System.Data;

namespace JSON.GTA.Choice.DAL.Impl
{
    public class OrderDAL : DapperDalBase, IOrderDAL
    {
        public OrderDAL(string connection)
            : base(connection)
        {
            ExcuteSql(ChoiceSchema.OrderSql);
        }

        public static OrderDAL Current
        {
            get
            {
                return new OrderDAL(DatabaseInfo.ChoiceOrderDB.ConnectionString);
            }
        }

        /// <summary>
        /// 新增一个采购单
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool AddOrder(ChoiceOrder order)
        {
            // Both checks run before any SQL, so an order without products never reaches the
            // database and ArgumentException is thrown instead.
            if (order == null)
            {
                throw new ArgumentException("订单信息不能为空");
            }

            if (order.OrderProducts == null || !order.OrderProducts.Any())
            {
                throw new ArgumentException("订单详情不能为空");
            }

            // The trailing select returns last_insert_rowid(), which is the row id SQLite assigned
            // to the order just inserted on this connection. That id becomes OrderLocalId for
            // every product row.
            string insert_order_sql = "INSERT INTO OrderInfo " +
                                  "(PurchaseOrderNo, ShopId, SupplierId, LocalState, OnlineState, Marks, SupplierName, Creator, PreArriveTime, GmtCreate, GmtExpiration, TotalAmount, TotalQuantity, TotalSkuCount, StoreName, StoreCode, StatusDesc, LocalRemark,WhcOrderNoList, CreateTime, UpdateTime,HasPacket,OrderType) " +
                                  "VALUES(@PurchaseOrderNo,@ShopId,@SupplierId,@LocalState,@OnlineState,@Marks,@SupplierName,@Creator,@PreArriveTime,@GmtCreate,@GmtExpiration,@TotalAmount,@TotalQuantity,@TotalSkuCount,@StoreName,@StoreCode,@StatusDesc,@LocalRemark,@WhcOrderNoList,@CreateTime,@UpdateTime,@HasPacket,@OrderType);" +
                                  "select last_insert_rowid() from OrderInfo;";
            string insert_order_detail_sql = "INSERT INTO OrderProduct " +
                                             "(OrderLocalId, ProductId, ProductName, Quantity, StoreCode, ImageUrl, ExtendFields, NoTaxPurchaseAmountDec, PurchaseAmountDec, NoTaxPurchasePriceDec, PurchasePriceDec, TaxRate, ReceivedDefectiveQty, ReceivedNormalQty,Barcode,ChoiceSkuProducts) " +
                                             "VALUES(@OrderLocalId,@ProductId,@ProductName,@Quantity,@StoreCode,@ImageUrl,@ExtendFields,@NoTaxPurchaseAmountDec,@PurchaseAmountDec,@NoTaxPurchasePriceDec,@PurchasePriceDec,@TaxRate,@ReceivedDefectiveQty,@ReceivedNormalQty,@Barcode,@ChoiceSkuProducts);";
            var orderInsertParam = order.ToEntity();
            return ExcuteSqlWithTran((connection, tran) =>
            {
                // The batch's insert yields no result set, so ExecuteScalar reads the first column
                // of the select's first row, which is the new LocalId.
                int localId = connection.ExecuteScalar<int>(insert_order_sql, orderInsertParam, transaction: tran);
                // Product parameters can only be built at this point because they need localId. A
                // null result from the mapper is turned into an exception, so the delegate does
                // not return true.
                var orderDetailInsertParam = order.OrderProducts.ToEntity(localId);
                if (orderDetailInsertParam == null)
                {
                    throw new Exception("订单详情不能为空");
                }
                // When Dapper's Execute is given a sequence of parameter objects, it runs the
                // insert once per element. Three products therefore mean three inserts on the same
                // transaction.
                connection.Execute(insert_order_detail_sql, orderDetailInsertParam, transaction: tran);
                // The caller's order receives its LocalId only after both inserts have run without
                // throwing.
                order.LocalId = localId;
                return true;
            });
        }

        /// <summary>
        /// 采购订单是否已存在
        /// </summary>
        /// <returns></returns>
        public bool Exist(string purchaseOrderNo)
        {
            // Null marks are passed because only whether an order comes back matters here.
            return GetOrder(null, purchaseOrderNo) != null;
        }

        /// <summary>
        /// 查询一个采购单
        /// </summary>
        /// <param name="purchaseOrderNo"></param>
        /// <returns></returns>
        public ChoiceOrder GetOrder(MemberMark[] marks, string purchaseOrderNo)
        {
            // OrderLocalId is passed as the splitOn column, so columns before p.OrderLocalId fill
            // ChoiceOrderEntity and the rest fill ChoiceOrderDetailEntity. The order's LocalId
            // must stay before the split and the product's LocalId after it.
            const string sql = "select o.LocalId,o.PurchaseOrderNo,o.ShopId,o.SupplierId,o.LocalState,o.OnlineState,o.Marks,o.SupplierName,o.Creator,o.PreArriveTime,o.GmtCreate,o.GmtExpiration,o.TotalAmount,o.TotalQuantity,o.TotalSkuCount,o.StoreName,o.StoreCode,o.StatusDesc,o.LocalRemark,o.WhcOrderNoList,o.CreateTime,o.UpdateTime,o.HasPacket,p.OrderLocalId,p.LocalId,p.ProductId,p.ProductName,p.Quantity,p.StoreCode,p.ImageUrl,p.ExtendFields,p.NoTaxPurchaseAmountDec,p.PurchaseAmountDec,p.NoTaxPurchasePriceDec,p.PurchasePriceDec,p.TaxRate,p.ReceivedDefectiveQty,p.ReceivedNormalQty,p.Barcode "
                                     + "from OrderInfo o left join OrderProduct p on o.LocalId = p.OrderLocalId where o.PurchaseOrderNo = @PurchaseOrderNo";
            ChoiceOrderEntity entity = null;
            ExcuteSql(connection =>
            {
                connection.Query<ChoiceOrderEntity, ChoiceOrderDetailEntity, ChoiceOrderEntity>(sql, (order, detail) =>
                {
                    // Each joined row carries one product line. The first row's order object is
                    // kept, and every later row only adds its detail, so an order with three
                    // products yields one entity with three details.
                    if (entity == null)
                    {
                        entity = order;
                    }
                    entity.OrderDetails.Add(detail);
                    return entity;
                }, new { PurchaseOrderNo = purchaseOrderNo }, null, true, "OrderLocalId");
                // The value Query returns is not used; the result is read from the captured entity
                // variable.
                return entity;
            });

            return entity.ToModel(marks);
        }

        /// <summary>
        /// 查询采购单列表
        /// </summary>
        /// <param name="marks"></param>
        /// <param name="orderFilter"></param>
        /// <returns></returns>
        public List<ChoiceOrder> GetOrderList(MemberMark[] marks, ChoiceOrderFilter orderFilter)
        {
            var searchSql = @"select o.LocalId,o.PurchaseOrderNo,o.ShopId,o.SupplierId,o.LocalState,o.OnlineState,o.Marks,o.SupplierName,o.Creator,o.PreArriveTime,o.GmtCreate,o.GmtExpiration,o.TotalAmount,o.TotalQuantity,o.TotalSkuCount,o.StoreName,o.StoreCode,o.StatusDesc,o.LocalRemark,o.WhcOrderNoList,o.CreateTime,o.UpdateTime,o.HasPacket,o.OrderType,p.OrderLocalId,p.LocalId,p.ProductId,p.ProductName,p.Quantity,p.StoreCode,p.ImageUrl,p.ExtendFields,p.NoTaxPurchaseAmountDec,p.PurchaseAmountDec,p.NoTaxPurchasePriceDec,p.PurchasePriceDec,p.TaxRate,p.ReceivedDefectiveQty,p.ReceivedNormalQty,p.ChoiceSkuProducts,p.Barcode from OrderInfo o left join OrderProduct p on o.LocalId = p.OrderLocalId ";
            // Without StartDatetime there is no where clause and every order is returned. The
            // parameter is still bound, with a null value.
            if (orderFilter.StartDatetime.HasValue)
            {
                searchSql += " where o.GmtCreate >= @StartDatetime ";
            }

            List<ChoiceOrderEntity> orders = new List<ChoiceOrderEntity>();
            ExcuteSql(connection =>
            {
                connection.Query<ChoiceOrderEntity, ChoiceOrderDetailEntity, ChoiceOrderEntity>(searchSql, (order, detail) =>
                {
                    // Rows are grouped by order LocalId using a linear search over the orders
                    // collected so far. The first row of an order becomes the kept instance, and
                    // later rows append their detail to it.
                    var o = orders.FirstOrDefault(x => x.LocalId == order.LocalId);
                    if (o == null)
                    {
                        order.OrderDetails.Add(detail);
                        orders.Add(order);
                        return order;
                    }
                    o.OrderDetails.Add(detail);
                    return o;
                }, new { StartDatetime = orderFilter.StartDatetime }, null, true, "OrderLocalId");
                return orders;
            });
            // The list keeps the order in which each order's first row came back from the query.
            return orders.ToModel(marks).ToList();

        }

        public bool SetMark(Dictionary<int, IList<MemberMark>> dict)
        {
            // When IsEmptyAndGreaterThanZero returns false, the method returns false without
            // touching the database.
            if (!dict.IsEmptyAndGreaterThanZero())
            {
                return false;
            }

            string sql = @"update OrderInfo set Marks = @Marks,UpdateTime=@UpdateTime where LocalId = @LocalId";
            // There is one parameter object per dictionary entry, so Dapper runs the update once
            // per order. A null mark list is handed to marksJion as a null array. Each entry takes
            // DateTime.Now at the moment it is enumerated.
            IEnumerable<object> param = dict.Select(x => new { LocalId = x.Key, Marks = (x.Value == null ? null : x.Value.ToArray()).marksJion(), UpdateTime = DateTime.Now });
            return ExcuteSql(sql, param);
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool ShiftDelete(ChoiceOrder order)
        {
            if (order == null)
            {
                throw new ArgumentException("order");
            }
            // Both deletes use the same Id. The header row is deleted first and its product lines
            // second, and both go to ExcuteSqlWithTran as one list.
            string sql = "delete from OrderInfo where LocalId = @Id";
            string sql2 = "delete from OrderProduct where OrderLocalId = @Id";
            var model = new { Id = order.LocalId };
            return ExcuteSqlWithTran(new List<Tuple<string, object>>() { new Tuple<string, object>(sql, model), new Tuple<string, object>(sql2, model) });
        }

        public bool UpdateLocalRemark(int localId, string value)
        {
            string sql = "update OrderInfo set LocalRemark = @LocalRemark,UpdateTime=@UpdateTime where LocalId = @LocalId ";
            return ExcuteSql(sql, new { LocalId = localId, LocalRemark = value, UpdateTime = DateTime.Now });
        }

        public bool UpdateOrderProduct(ChoiceOrder order)
        {
            if (order == null)
            {
                throw new ArgumentException("order");
            }
            // Only ChoiceSkuProducts changes. Matching on both OrderLocalId and LocalId stops a
            // line id that belongs to another order from being updated.
            string sql = "UPDATE OrderProduct SET ChoiceSkuProducts=@ChoiceSkuProducts where OrderLocalId=@OrderLocalId and LocalId= @LocalId";
            var param = new List<Tuple<string, object>>();
            foreach (var detail in order.OrderProducts)
            {
                // ChoiceSkuProducts is stored as the JSON text produced by ToJsonData.
                param.Add(new Tuple<string, object>(sql, new { OrderLocalId = order.LocalId, LocalId = detail.LocalId, ChoiceSkuProducts = detail.ChoiceSkuProducts.ToJsonData() }));
            }
            return ExcuteSqlWithTran(param);
        }

        public bool UpdateOrder(ChoiceOrder order)
        {
            if (order == null)
            {
                throw new ArgumentException("order");
            }
            // Only the state, timing, status, warehouse order list and HasPacket columns change.
            // Marks, LocalRemark, the totals and the other header fields keep their stored values.
            string sql = "UPDATE OrderInfo SET LocalState=@LocalState, OnlineState=@OnlineState, PreArriveTime=@PreArriveTime, GmtExpiration=@GmtExpiration, StatusDesc=@StatusDesc, UpdateTime=@UpdateTime,WhcOrderNoList=@WhcOrderNoList,HasPacket=@HasPacket WHERE LocalId= @LocalId; ";
            string sql2 = "UPDATE OrderProduct SET ReceivedDefectiveQty=@ReceivedDefectiveQty , ReceivedNormalQty = @ReceivedNormalQty,Barcode=@Barcode,ChoiceSkuProducts=@ChoiceSkuProducts where OrderLocalId=@OrderLocalId and LocalId= @LocalId";

            // ToEntity supplies the named parameters for the header update, and UpdateTime is
            // overwritten with the current time before the statement is queued.
            var entity = order.ToEntity();
            entity.UpdateTime = DateTime.Now;
            List<Tuple<string, object>> exeList = new List<Tuple<string, object>>();
            exeList.Add(new Tuple<string, object>(sql, entity));
            // The header statement sits first in the list, followed by one product update per
            // line. Each line update matches on both the order's LocalId and the line's LocalId.
            foreach (var detail in order.OrderProducts)
            {
                exeList.Add(new Tuple<string, object>(sql2, new { ReceivedDefectiveQty = detail.ReceivedDefectiveQty, ReceivedNormalQty = detail.ReceivedNormalQty, Barcode = detail.Barcode, OrderLocalId = order.LocalId, LocalId = detail.LocalId, ChoiceSkuProducts = detail.ChoiceSkuProducts.ToJsonData() }));
            }
            return ExcuteSqlWithTran(exeList);
        }

        public bool UpdateLocalState(int localId, OrderLocalState localState)
        {
            // Dapper binds the enum as its underlying integer value.
            string sql = "update OrderInfo set LocalState=@LocalState,UpdateTime=@UpdateTime where LocalId=@LocalId;";
            return ExcuteSql(sql, new { LocalState = localState, LocalId = localId,UpdateTime=DateTime.Now });
        }


        public DateTime? GetDownloadTime(int shopId)
        {
            string sql = @"select DownloadTime from ShopDownloadOrderTime where ShopId=@ShopId;";
            // The query returns the DownloadTime column of any matching rows. When the shop has no
            // row, FirstOrDefault yields null.
            IEnumerable<DateTime?> enm = Query<DateTime?>(sql, new { ShopId = shopId });
            if (enm == null)
            {
                return null;
            }
            return enm.FirstOrDefault();
        }

        public bool UpdateDownloadTime(int shopId, DateTime time)
        {

            // REPLACE INTO deletes any row that conflicts on a unique key and then inserts. With
            // ShopId unique, this leaves one download time per shop.
            string sql = "replace into ShopDownloadOrderTime (ShopId,DownloadTime) values(@ShopId,@DownloadTime); ";
            return ExcuteSql(sql, new { ShopId = shopId, DownloadTime = time });
        }


        /// <summary>
        /// 更新HasPacket字段
        /// </summary>
        /// <param name="LocalId"></param>
        /// <param name="hasPacket"></param>
        /// <returns></returns>
        public bool UpdateHasPacket(int LocalId,bool hasPacket)
        {
            // Unlike the other OrderInfo updates in this class, this one leaves UpdateTime
            // unchanged.
            string sql = "update OrderInfo set HasPacket=@HasPacket where LocalId=@LocalId;";
            return ExcuteSql(sql, new { HasPacket = hasPacket, LocalId = LocalId });
        }

    }
}
