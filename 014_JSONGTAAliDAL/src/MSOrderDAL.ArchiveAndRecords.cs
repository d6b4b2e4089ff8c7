/*
 * Reads and writes a shop's SQLite order databases: archived orders with their merge-parent and
 * child links, order remarks, a list of deleted order numbers, package tracking snapshots, package
 * submission records and an operation log. Each method opens its own connection from the
 * OnlineShop's connection strings, so no connection is shared between calls; only the operation
 * log uses OrderRecordConnectionString. The writers and GetOrderArchive lock on the OnlineShop
 * instance, which serializes them per shop object within the process, while the other readers run
 * without the lock. Failures are passed to StaticConfiguration.DatabaseShowMessage with the
 * connection string and rethrown, and batch writes run inside a transaction that is rolled back on
 * error. GetOrderArchive fills ChildOrders, and DeleteOrderArchive uses it to remove merged
 * children.
 */
using HtmlAgilityPack;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// AliMS订单接口
    /// </summary>
    public partial class MSOrderDAL : IMSOrderDAL
    {
        /// <summary>
        /// 获取到存档的订单数据
        /// </summary>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<AliOrder> GetOrderArchive(OnlineShop currentShop,int pageSize )
        {
            //------获取到存档的订单数据
            lock (currentShop)
            {
                // The shop lock is held for the whole read, so it does not interleave with this
                // class's locked writers on the same OnlineShop instance. result collects
                // top-level orders only: plain orders and merge parents.
                List<AliOrder> result = new List<AliOrder>();
                try
                {
                    // Opens the archive database read-only by appending the Read Only keyword to
                    // the shop's connection string, because this method only reads.
                    using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString + "Read Only=True;"))
                    {
                        conn.Open();
                        using (SQLiteCommand cmd = new SQLiteCommand(conn))
                        {
                            // First pass: reads at most pageSize rows, in whatever order SQLite
                            // returns them. The limit can split a merge group, so whole groups are
                            // loaded again below. pageSize is formatted into the text as a number.
                            cmd.CommandText = string.Format("select * from ALI_ORDER_Archive limit {0}", pageSize);

                            List<AliOrder> childOrderList = new List<AliOrder>();
                            // mergeOrderID gathers the ID of each merge group the page touches: a
                            // merge parent's own OrderID, or the owner ID of a child row.
                            List<long> mergeOrderID = new List<long>();
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    AliOrder model = SetOrderArchiveEntity(currentShop, reader);

                                    // A row with no owner is top-level and goes straight into
                                    // result. For a row with an owner, only the owner's ID matters
                                    // here.
                                    if (model.OwnOrder == null)
                                    {
                                        result.Add(model);

                                        if (model.MergeFlag)
                                        {
                                            mergeOrderID.Add(model.OrderID);
                                        }
                                    }
                                    else
                                    {
                                        // This list is replaced before the second pass, so these
                                        // rows are not kept. Complete child lists come from the
                                        // second query.
                                        childOrderList.Add(model);
                                        mergeOrderID.Add((model.OwnOrder.ID));
                                    }
                                }
                            }

                            //------加载合单子订单的数据
                            cmd.CommandText = string.Format("select * from ALI_ORDER_Archive where OrderId in({0}) or OWNID in({0})", string.Join(",", mergeOrderID.Distinct()));
                            // Second pass (the query above): loads every row whose OrderId or
                            // OWNID is one of the collected group IDs, which returns whole merge
                            // groups regardless of pageSize. Distinct puts each ID into the IN
                            // list once. When no group was collected, the list is empty, which
                            // SQLite accepts and which matches no row. The child list restarts so
                            // it holds only rows from this pass.
                            childOrderList = new List<AliOrder>();
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    AliOrder model = SetOrderArchiveEntity(currentShop, reader);

                                    if (model.MergeFlag)
                                    {
                                        // Adds merge parents that the first pass reached only
                                        // through a child. Parents already taken in the first pass
                                        // fail the OrderID check, so each one appears once.
                                        // Example: page rows A (plain), B (merge parent) and C
                                        // (child of D) collect IDs B and D. This pass adds D, so
                                        // result is A, B, D, and the result can hold more orders
                                        // than pageSize.
                                        if (result.FirstOrDefault(o => o.OrderID == model.OrderID) == null)
                                        {
                                            result.Add(model);
                                        }
                                    }
                                    else
                                    {
                                        // Any row here without the merge flag is treated as a
                                        // child of one of the collected groups.
                                        childOrderList.Add(model);
                                    }
                                }
                            }

                            //------关联合并订单和子订单数据
                            foreach (var item in result.Where(l => l.MergeFlag))
                            {
                                // Children are attached by matching OwnOrder.ID, which holds the
                                // OWNID column, against the parent's OrderID. Plain orders keep
                                // ChildOrders untouched.
                                item.ChildOrders = childOrderList.Where(l => l.OwnOrder.ID == item.OrderID).ToArray();
                            }
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {

                    // Reports the message with the connection string, then rethrows the original
                    // exception so callers still see the failure.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取到订单实体数据
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private AliOrder SetOrderArchiveEntity(OnlineShop currentShop, SQLiteDataReader reader)
        {
            // Maps one archive row to a partial AliOrder that carries only the columns below. An
            // OWNID that is null or not positive means the row has no owner. Otherwise OwnOrder is
            // a stub AliOrder holding only that ID, which GetOrderArchive compares with parents'
            // OrderID.
            long? ownId = SqliteHelper.GetValue<long>(reader, "OWNID");
            // The last argument of each GetValue call is the fallback passed for that column.
            // OrderPayTime is always wrapped into a non-null DateTime?, so a fallback shows as
            // default(DateTime) rather than null. UpdateTime is read from the CreateTime column,
            // with the current time as fallback. The buyer's name goes entirely into FirstName.
            AliOrder from = new AliOrder(currentShop)
            {
                OrderID = SqliteHelper.GetValue<long>(reader, "OrderId", 0L),
                MergeFlag = SqliteHelper.GetValue<bool>(reader, "MERGEFLAG", false),
                OwnOrder = (ownId == null || ownId.Value <= 0L) ? null : new AliOrder(currentShop) { ID = ownId.Value },
                CountryCode = SqliteHelper.GetString(reader, "CountryCode"),
                PayAmount = SqliteHelper.GetValue<double>(reader, "PayAmount", 0.0),
                CurrencyCode = SqliteHelper.GetString(reader, "CurrencyCode"),
                OrderBeginDate = SqliteHelper.GetValue<DateTime>(reader, "OrderBeginDate", default(DateTime)),
                OrderPayTime = new DateTime?(SqliteHelper.GetValue<DateTime>(reader, "OrderPayTime", default(DateTime))),
                TrackingNumber = SqliteHelper.GetString(reader, "TrackingNumber"),
                BuyerInfo = new BuyerPersonInfo(currentShop)
                {
                    FirstName = SqliteHelper.GetString(reader, "BuyerPersonName")
                },
                UpdateTime = SqliteHelper.GetValue<DateTime>(reader, "CreateTime", DateTime.Now)
            };
            return from;
        }
        /// <summary>
        /// 删除存档订单
        /// </summary>
        /// <param name="orders"></param>
        public bool DeleteOrderArchive(OnlineShop currentShop,params AliOrder[] orders)
        {
            // All deletes run under the shop lock and in one transaction, so either every listed
            // order and child is removed or none is.
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        conn.Open();
                        using (SQLiteTransaction tran = conn.BeginTransaction())
                        {
                            try
                            {
                                foreach (AliOrder order in orders)
                                {
                                    // A merge parent, its children and plain orders are all
                                    // deleted by OrderID. The children
                                    // deleted are only those in ChildOrders, as GetOrderArchive
                                    // fills them.
                                    using (SQLiteCommand cmd = new SQLiteCommand("delete from ALI_ORDER_Archive where OrderId=" + order.OrderID, tran.Connection, tran))
                                    {
                                        cmd.CommandType = CommandType.Text;
                                        cmd.ExecuteNonQuery();
                                    }

                                    if (order.MergeFlag)
                                    {
                                        foreach (var childOrder in order.ChildOrders)
                                        {
                                            using (SQLiteCommand cmd = new SQLiteCommand("delete from ALI_ORDER_Archive where OrderId=" + childOrder.OrderID, tran.Connection, tran))
                                            {
                                                cmd.CommandType = CommandType.Text;
                                                cmd.ExecuteNonQuery();
                                            }
                                        }
                                    }
                                }

                                // An empty orders array commits an empty transaction and still
                                // returns true. A delete that matches no row is not treated as an
                                // error.
                                tran.Commit();
                                return true;
                            }
                            catch (Exception)
                            {
                                // Rolls back every delete made so far, then rethrows to the outer
                                // handler, which reports the error and rethrows again.
                                tran.Rollback();
                                throw;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }



        /// <summary>
        /// 保存订单备注
        /// </summary>
        /// <param name="shop">店铺信息</param>
        /// <param name="orderId">订单ID</param>
        /// <param name="remark">备注</param>
        /// <returns>执行是否成功</returns>
        public bool SaveOrderRemark(OnlineShop shop, long orderId, string remark)
        {
            // Writes the remark into the Mome column of ALI_ORDER_INFO, not the archive table, for
            // the row with that ORDER_ID. Both values are bound as parameters. The result is false
            // when no row has that ID, meaning the remark was not stored.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                    {
                        conn.Open();
                        StringBuilder sql = new StringBuilder();

                        sql.Append("update [ALI_ORDER_INFO] set ");
                        sql.Append(" Mome = @Memo");
                        sql.Append(" where ORDER_ID=@OrderID ");

                        SQLiteParameter[] parameters = {
                                    new SQLiteParameter("@OrderID", DbType.Int64){Value=orderId},
                                    new SQLiteParameter("@Memo", DbType.String){Value=remark}
                                };
                        return SqliteHelper.ExecuteNonQuery(conn, CommandType.Text, sql.ToString(), parameters) > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 保存已经删除的订单号
        /// </summary>
        /// <param name="shop">店铺信息</param>
        /// <param name="orderId">订单ID</param>
        /// <returns></returns>
        public bool SaveDeleteOrderRecord(OnlineShop shop, long orderId)
        {
            // Records an order number in AliOrderDeleteRecord under the shop lock.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                    {
                        conn.Open();
                        StringBuilder sql = new StringBuilder();

                        // REPLACE INTO inserts the number. If it conflicts with a uniqueness
                        // constraint on the table, SQLite deletes the conflicting row first and
                        // then inserts, so a repeat does not fail. The result is true whenever a
                        // row was written.
                        sql.Append(@"REPLACE into [AliOrderDeleteRecord]( ");
                        sql.Append(@" OrderId ");
                        sql.Append(@") values(");
                        sql.Append(@"@OrderId");
                        sql.Append(@")");
                        SQLiteParameter[] parameters = {
                                    new SQLiteParameter("@OrderId", DbType.Int64){Value=orderId}
                                };
                        return SqliteHelper.ExecuteNonQuery(conn, CommandType.Text, sql.ToString(), parameters) > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 加载已经删除的订单号
        /// </summary>
        /// <param name="shop">店铺信息</param>
        /// <returns></returns>
        public long[] GetDeleteOrderRecord(OnlineShop shop)
        {
            // Reads the whole AliOrderDeleteRecord table without taking the shop lock. It returns
            // the OrderId values in the order SQLite delivers them, and an empty table yields an
            // empty array.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(@"select * from AliOrderDeleteRecord;");
                IList<long> list = new List<long>();
                using (DataSet ds = SqliteHelper.ExecuteDataSet(shop.OrderConnectionString, CommandType.Text, strSql.ToString(), null))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            list.Add(Convert.ToInt64(row["OrderId"]));
                        }
                    }
                }
                return list.ToArray();
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                throw;
            }
        }

        /// <summary>
        /// 删除指定已经删除的订单号
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public bool DeleteOrderRecord(OnlineShop shop, long orderId)
        {
            // Removes one recorded deleted-order number under the shop lock. Returns false when
            // that number was not recorded.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                    {
                        conn.Open();
                        StringBuilder sql = new StringBuilder();

                        sql.Append("delete from [AliOrderDeleteRecord]");
                        sql.Append(" where OrderId=@OrderId ");

                        SQLiteParameter[] parameters = {
                                    new SQLiteParameter("@OrderId", DbType.Int64){Value=orderId}
                                };
                        return SqliteHelper.ExecuteNonQuery(conn, CommandType.Text, sql.ToString(), parameters) > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                    throw;
                }
            }
        }

        #region 包裹追踪旧记录
        /// <summary>
        /// 保存包裹追踪旧记录
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="orderPacketSendInfos"></param>
        /// <returns></returns>
        public bool SavePackOldTrackinfos(OnlineShop shop, SellerDeliveryModel[] orderPacketSendInfos)
        {
            // Writes one tracking snapshot per packet into AliPackageTrackRecord. The whole batch
            // is wrapped in a transaction on the same connection.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                    {
                        conn.Open();

                        using (SQLiteTransaction tran = conn.BeginTransaction())
                        {
                            try
                            {
                                // count sums the affected rows over all packets, so the result is
                                // true if at least one row was written. An empty array commits
                                // nothing and returns false.
                                int count = 0;
                                foreach (var item in orderPacketSendInfos)
                                {
                                    StringBuilder sql = new StringBuilder();
                                    sql.Append(@"REPLACE into [AliPackageTrackRecord]( ");
                                    sql.Append(@" PackageId,PackageCode,TrackingNumber,LogisticsService,SendType,UpdateTime ");
                                    sql.Append(@") values(");
                                    // REPLACE overwrites a row that conflicts on a uniqueness
                                    // constraint instead of failing. UpdateTime is set by SQLite
                                    // in local time when the row is written, not taken from the
                                    // packet.
                                    sql.Append(@"@PackageId,@PackageCode,@TrackingNumber,@LogisticsService,@SendType,datetime(CURRENT_TIMESTAMP,'localtime')");
                                    sql.Append(@");");
                                    // Parameters without a DbType take their type from the
                                    // assigned value. Each item needs OrderPacket and its
                                    // Logistics set, because their members are read here.
                                    SQLiteParameter[] parameters = {
                                        new SQLiteParameter("@PackageId"){Value=item.OrderPacket.PackageID},
                                        new SQLiteParameter("@PackageCode"){Value=item.OrderPacket.PackageCode},
                                        new SQLiteParameter("@TrackingNumber"){Value=item.OrderPacket.TrackingNumber},
                                        new SQLiteParameter("@LogisticsService"){Value=item.OrderPacket.Logistics.ServiceName},
                                        new SQLiteParameter("@SendType", DbType.String){Value=item.SendType.ToString()}
                                    };
                                    count += SqliteHelper.ExecuteNonQuery(conn, CommandType.Text, sql.ToString(), parameters);
                                }
                                bool isOk = count > 0;
                                tran.Commit();
                                return isOk;
                            }
                            catch (Exception ex)
                            {
                                // Rolls back the batch and rethrows. The outer catch then reports
                                // the message with the order connection string.
                                tran.Rollback();
                                throw ex;
                            }
                        }
                        
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                    throw;
                }
            }
        }
        #endregion

        #region AliSubmitRecord操作

        public bool SaveAliSubmitRecord(OnlineShop shop,params AliSubmitRecord[] aliSubmitRecord)
        {
            // Inserts every record with one reused command inside a transaction. Parameters are
            // declared once, and only their values change for each record.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                    {
                        conn.Open();
                        using (SQLiteTransaction tran = conn.BeginTransaction())
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO AliSubmitRecord (PackageID,OrderID,WarehouseOrderId,TrackingNumber,CreateDatetime,DataJson) values (@PackageID,@OrderID,@WarehouseOrderId,@TrackingNumber,@CreateDatetime,@DataJson)", tran.Connection, tran))
                            {
                                SQLiteParameter[] parameters =
                                {
                                    new SQLiteParameter("@PackageID",DbType.String),
                                    new SQLiteParameter("@OrderID",DbType.Int64),
                                    new SQLiteParameter("@WarehouseOrderId",DbType.Int64),
                                    new SQLiteParameter("@TrackingNumber",DbType.String),
                                    new SQLiteParameter("@CreateDatetime",DbType.DateTime),
                                    new SQLiteParameter("@DataJson",DbType.String)
                                };
                                cmd.Parameters.AddRange(parameters);

                                try
                                {
                                    // When IsEmptyAndGreaterThanZero returns false, nothing is
                                    // inserted and an exception is thrown. That input therefore
                                    // ends in a rollback, a report and a rethrow rather than a
                                    // false result.
                                    if (aliSubmitRecord.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var item in aliSubmitRecord)
                                        {
                                            cmd.Parameters["@PackageID"].Value = item.PackageID;
                                            cmd.Parameters["@OrderID"].Value = item.OrderID;
                                            cmd.Parameters["@WarehouseOrderId"].Value = item.WarehouseOrderId;
                                            cmd.Parameters["@TrackingNumber"].Value = item.TrackingNumber;
                                            // CreateDatetime is the insertion time, not a value
                                            // from the record. Both select methods sort by it.
                                            cmd.Parameters["@CreateDatetime"].Value = DateTime.Now;
                                            // Data is stored as JSON text via Json.NET. The select
                                            // methods parse it back into a dictionary keyed by
                                            // SubmitRecordDataEnum.
                                            cmd.Parameters["@DataJson"].Value = JsonConvert.SerializeObject(item.Data);
                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception("参数不能为空");
                                    }

                                    tran.Commit();
                                    return true;
                                }
                                catch (Exception ex)
                                {
                                    tran.Rollback();
                                    throw ex;
                                }
                            }
                           
                        }                       
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                    throw;
                }
            }
        }
        /// <summary>
        /// 获取到运单记录
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<AliSubmitRecord> SelectSubmitRecordOrderID(OnlineShop shop, long OrderID)
        {
            // Reads without the shop lock. OrderID is a long, so it is formatted into the query as
            // a plain number.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append($@"select * from AliSubmitRecord where OrderID={OrderID};");

                List<AliSubmitRecord> list = new List<AliSubmitRecord>();
                using (DataSet ds = SqliteHelper.ExecuteDataSet(shop.OrderConnectionString, CommandType.Text, strSql.ToString(), null))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Rebuilds each record from its columns, with DataJson parsed back
                            // into the dictionary. Convert.ToInt64 and Convert.ToDateTime throw on
                            // DBNull, so each of those columns must hold a value.
                            list.Add(
                                new AliSubmitRecord(
                                    Convert.ToInt64(row["OrderID"]),
                                    row["PackageID"].ToString(),
                                    row["TrackingNumber"].ToString(),
                                    JsonConvert.DeserializeObject<Dictionary<SubmitRecordDataEnum, string>>(row["DataJson"].ToString()),
                                    Convert.ToDateTime(row["CreateDatetime"]),
                                    Convert.ToInt64(row["WarehouseOrderId"])
                                )
                            );
                        }
                    }
                }

                // Sorts newest first by CreateDatetime. When no row matches, the list is empty.
                return list.OrderByDescending(o => o.CreateDatetime).ToList();
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                throw;
            }
        }

        /// <summary>
        /// 获取到运单记录
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<AliSubmitRecord> SelectSubmitRecordPackageID(OnlineShop shop,string PackageID)
        {
            // Uses the same mapping and ordering as SelectSubmitRecordOrderID, filtered by
            // PackageID bound as a parameter and without the shop lock.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(@"select * from AliSubmitRecord where PackageID=@PackageID;");
                SQLiteParameter[] parameters =
                {
                    new SQLiteParameter("@PackageID",DbType.String){Value=PackageID}
                };

                List<AliSubmitRecord> list = new List<AliSubmitRecord>();
                using (DataSet ds = SqliteHelper.ExecuteDataSet(shop.OrderConnectionString, CommandType.Text, strSql.ToString(), parameters))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            list.Add(
                                new AliSubmitRecord(
                                    Convert.ToInt64( row["OrderID"]),
                                    row["PackageID"].ToString(), 
                                    row["TrackingNumber"].ToString(), 
                                    JsonConvert.DeserializeObject<Dictionary<SubmitRecordDataEnum, string>>(row["DataJson"].ToString()),
                                    Convert.ToDateTime( row["CreateDatetime"]),
                                    Convert.ToInt64(row["WarehouseOrderId"])
                                )
                            );
                        }
                    }
                }

                return list.OrderByDescending(o=>o.CreateDatetime).ToList();
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                throw;
            }
        }

        public bool UpdateSubmitRecordPackageID(OnlineShop shop,string packageID, string trackingNumber)
        {
            // Sets TrackingNumber on every submit record with the given PackageID; the package ID
            // itself is left unchanged. Returns true when at least one row matched.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                    {
                        conn.Open();
                        string strSql = $@"update AliSubmitRecord set TrackingNumber=@TrackingNumber where PackageID=@PackageID";

                        SQLiteParameter[] parameters =
                        {
                             new SQLiteParameter("@TrackingNumber",DbType.String){Value=trackingNumber},
                             new SQLiteParameter("@PackageID",DbType.String){Value=packageID}
                        };
                        return SqliteHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters) > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 标记运单号
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="tuples"></param>
        /// <returns></returns>
        public bool UpdateSubmitRecordWarehouses(OnlineShop shop,List<Tuple<long, string>> tuples)
        {
            // Each tuple pairs a warehouse order ID (Item1) with a tracking number (Item2). Every
            // submit record with that WarehouseOrderId receives the tracking number, and all
            // updates share one transaction.
            lock (shop)
            {
                // There is no outer handler here, so an error while opening the connection
                // propagates without DatabaseShowMessage. Errors inside the loop are reported by
                // the catch below.
                using (SQLiteConnection conn = new SQLiteConnection(shop.OrderConnectionString))
                {
                    conn.Open();

                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            int count = 0;
                            foreach (var item in tuples)
                            {
                                SQLiteParameter[] parameters =
                                {
                                    new SQLiteParameter("@TrackingNumber",DbType.String){Value=item.Item2},
                                    new SQLiteParameter("@WarehouseOrderId",DbType.String){Value=item.Item1.ToString()}
                                };
                                // The warehouse ID is bound as text from Item1.ToString(), and the
                                // statement runs on the transaction's connection.
                                count += SqliteHelper.ExecuteNonQuery(tran.Connection, CommandType.Text, @"update AliSubmitRecord set TrackingNumber=@TrackingNumber where WarehouseOrderId=@WarehouseOrderId;", parameters);
                            }
                            // Returns true if any tuple matched a row. An empty list commits
                            // nothing and returns false.
                            bool isOk = count > 0;
                            tran.Commit();
                            return isOk;
                        }
                        catch (Exception ex)
                        {
                            // Rolls back every update in the batch, reports the message, then
                            // rethrows.
                            tran.Rollback();
                            StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderConnectionString);
                            throw ex;
                        }
                    }
                }
            }
        }

        #endregion

        #region AliOperatingRecord

        public bool SaveAliOperatingRecord(OnlineShop shop,params OperatingRecordClass[] operatingRecordClass)
        {
            // Writes to the operation-record database from OrderRecordConnectionString, not the
            // order database, so failures are reported with that string.
            lock (shop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(shop.OrderRecordConnectionString))
                    {
                        conn.Open();
                        using (SQLiteTransaction tran = conn.BeginTransaction())
                        {

                            string strSql = "INSERT INTO AliOperatingRecord (OrderID,OperatingDatetime,OperatingFunction,OperationDetails) values(@OrderID,@OperatingDatetime,@OperatingFunction,@OperationDetails);";

                            // OrderID is bound as text and OperatingFunction as Int32. The
                            // parameters are declared once and reused for every record.
                            SQLiteParameter[] parameters =
                               {
                                    new SQLiteParameter("@OrderID",DbType.String),
                                    new SQLiteParameter("@OperatingDatetime",DbType.DateTime),
                                    new SQLiteParameter("@OperatingFunction",DbType.Int32),
                                    new SQLiteParameter("@OperationDetails",DbType.String)
                                };
                            using (SQLiteCommand cmd = new SQLiteCommand(strSql, tran.Connection, tran))
                            {
                                try
                                {
                                    cmd.Parameters.AddRange(parameters);
                                    // Empty input is handled as in SaveAliSubmitRecord: no commit,
                                    // then a rollback, a report and a rethrow.
                                    if (operatingRecordClass.IsEmptyAndGreaterThanZero())
                                    {

                                        foreach (var item in operatingRecordClass)
                                        {
                                            cmd.Parameters["@OrderID"].Value = item.OrderID;
                                            // The operation time comes from each record, unlike
                                            // SaveAliSubmitRecord, which stamps the current time.
                                            cmd.Parameters["@OperatingDatetime"].Value = item.OperatingDatetime;
                                            cmd.Parameters["@OperatingFunction"].Value = item.OperatingFunction;
                                            cmd.Parameters["@OperationDetails"].Value = item.OperationDetails;

                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception("参数不能为空");
                                    }
                                    tran.Commit();
                                    return true;
                                }
                                catch (Exception)
                                {
                                    // Undoes every insert of this call before the outer catch
                                    // reports and rethrows.
                                    tran.Rollback();
                                    throw;

                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, shop.OrderRecordConnectionString);
                    throw;
                }
            }
        }
        #endregion
    }
}
