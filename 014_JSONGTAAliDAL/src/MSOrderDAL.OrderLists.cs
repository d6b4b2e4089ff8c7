/*
 * Loads AliOrder records from a shop's SQLite order database into linked object graphs, and reads
 * and updates rows of an order archive table. The public loaders each build a WHERE clause for one
 * category of orders (open or flagged orders, sent orders, or a page of at most 20 archivable
 * orders) and pass it to getOrderList. getOrderList applies that same clause to the order,
 * product, packet and packet-product queries and joins the rows to their orders by the order's
 * internal ID. A merged order is expanded by a recursive call that loads its child orders and
 * gathers their products onto the parent. Most public methods lock on the OnlineShop instance and
 * open their own connection, and _lastLoadOrderDateMap holds each shop's last load date for
 * GetLastTimeLoadOrderDate.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {
        #region 加载订单记录

        /// <summary>
        /// Builds orders for whereSql, which must start with a space and may refer to
        /// ALI_ORDER_INFO only through the alias info, because it is appended to four different
        /// queries. The result keeps the row order of the first query. With isChildren set, merged
        /// orders are not expanded and packets are not loaded, so the recursion stops after one
        /// level.
        /// </summary>
        private AliOrder[] getOrderList(SQLiteConnection connection, OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, string whereSql, bool isChildren = false)
        {
            try
            {
                // The left join keeps orders that have no buyer row; the person columns are then
                // null for getEntity to handle.
                var describeFormat = "SELECT  person.LOGINID,person.FIRSTNAME,person.LASTNAME,person.COUNTRY,person.EMAIL,person.GroupId,person.BlackListCount,person.AccountLevel,info.* FROM ALI_ORDER_INFO info LEFT JOIN ali_buyer_personinfo person on info.BUYER_LOGINID == person.LOGINID{0}";
                string described = string.Format(describeFormat, whereSql);
                AliOrder[] items;
                using (DataTable dt = SqliteHelper.ExecuteDataTable(connection, CommandType.Text, described))
                {
                    // One slot per order row, each filled by getEntity with a null third argument
                    // and the member marks.
                    items = new AliOrder[dt.Rows.Count];
                    if (dt != null)
                    {
                        for (var i = 0; i < dt.Rows.Count; i++)
                        {
                            items[i] = getEntity(currentShop, dt.Rows[i], null, marks);
                        }
                    }
                }
                // Products are joined to their order so the info-based filter also applies here,
                // and the order's ID comes back as order_seqID for matching in memory.
                var productSql = "select pro.*,info.ID order_seqID from ali_order_product pro left join ali_order_info info on pro.order_id=info.order_id" + whereSql;
                            
                using (DataTable dt = SqliteHelper.ExecuteDataTable(connection, CommandType.Text, productSql))
                {
                    foreach (var item in items)
                    {
                        var productEntitys = new List<AliOrderProduct>();
                        // Matches by internal ID: the order with ID 42 takes the rows whose
                        // order_seqID is 42. An order with no product rows gets an empty array,
                        // not null.
                        foreach (DataRow dr in dt.Select("order_seqID=" + item.ID))
                        {
                            productEntitys.Add(getEntityProduct(dr, item, logisticsWays));
                        }
                        item.OrderProducts = productEntitys.ToArray();
                    }
                }
                // Only the top-level call expands merged orders and loads packets.
                if (!isChildren)
                {
                    var mergeItems = items.Where(o => o.MergeFlag).ToArray();
                    if (mergeItems.Any())
                    {
                        // Children point to their parent through OWNID, so merged orders with IDs
                        // 7 and 9 give the filter " where info.OWNID in (7,9)". The top-level
                        // filters require OWNID to be 0 or null, so children are loaded only by
                        // this call.
                        var childItems = getOrderList(connection, currentShop, marks, logisticsWays, string.Format(" where info.OWNID in ({0})", string.Join(",", mergeItems.Select(o => o.ID))), true);
                        foreach (var item in mergeItems)
                        {
                            // Each child gets OwnOrder set to its parent. The parent's product
                            // list is then replaced by its children's products in the order the
                            // children were returned, so any product rows loaded for the parent
                            // itself are dropped.
                            var childItem = childItems.Where(o => o.OwnID == item.ID).ToArray();
                            var productEntitys = new List<AliOrderProduct>();
                            foreach (var c in childItem)
                            {
                                c.OwnOrder = item;
                                productEntitys.AddRange(c.OrderProducts);
                            }
                            item.OrderProducts = productEntitys.ToArray();
                            item.ChildOrders = childItem;
                        }
                    }
                    // The left join gives every filtered order at least one row, with null packet
                    // columns when it has no packet. Rows are matched to orders through
                    // ORDER_AUTOID, the packet's link to the order's internal ID.
                    var packetInfoSql = "select info.ID,packet.* from ALI_ORDER_INFO info left join ali_order_packet packet on info.id= packet.ORDER_AUTOID" + whereSql;

                    using (DataTable dt = SqliteHelper.ExecuteDataTable(connection, CommandType.Text, packetInfoSql))
                    {

                        foreach (var item in items)
                        {
                            var packets = dt.Select("ORDER_AUTOID=" + item.ID);
                            setOrderPacketInfoList(item, packets, logisticsWays);
                        }

                    }

                    // Loads the products of every packet that belongs to a filtered order in one
                    // query, then splits them by packet_id for each packet.
                    var packetSql = "select * from ali_packet_product where packet_id in (select packet.PACKAGEID from ALI_ORDER_INFO info left join ali_order_packet packet on info.id= packet.ORDER_AUTOID  " + whereSql + ")";

                    using (DataTable dt = SqliteHelper.ExecuteDataTable(connection, CommandType.Text, packetSql))
                    {

                        foreach (var item in items)
                        {
                            // A failure while building one order's packet products shows a message
                            // naming that order's OrderID and asking the user to delete and
                            // re-sync it. Loading then goes on with the next order, and the
                            // failing order's packets may be only partly filled.
                            try
                            {
                                foreach (var p in item.OrderPacketInfoList)
                                {
                                    var dr = dt.Select("packet_id=" + p.PackageID);
                                    p.PacketOrderProductList = getPacketOrderProduct(currentShop, p, dr, item.OrderProducts).ToArray();
                                }
                            }
                            catch
                            {
                                UserInterfaceFactory.Message.ShowMessage(string.Format("订单：{0}数据有误，请删除该订单后再重新同步", item.OrderID));
                            } 
                        }

                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                // Other failures are reported with the connection string and rethrown. Public
                // callers that catch them report them a second time in their own handlers.
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
        }
        /// <summary>
        /// Returns top-level orders that still need work. The connection is opened read-only by
        /// adding "Read Only=True;" to the shop's connection string.
        /// </summary>
        public IList<AliOrder> GetOrderList(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, DateTime lastLoadOrderDate)
        {
            using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString + "Read Only=True;"))
            {
                connection.Open();
                //更新最后加载的订单时间
                 lock (_lastLoadOrderDateMap)
                {
                    _lastLoadOrderDateMap[currentShop.ShopId] = lastLoadOrderDate;
                }
                 StringBuilder whereSql = new StringBuilder();
                 // Selects top-level orders (OWNID null or 0) that are in one of five local states
                 // or have the issue, frozen or exception flag set. The parenthesis stays open so
                 // the optional date clause below is ORed inside it rather than with the OWNID
                 // test.
                 whereSql.AppendFormat(string.Format("  where ifnull(OWNID,0) == 0 and (info.LOCALSTATE in ({0},{1},{2},{3},{4}) or info.IssueStatus = 1 or info.FROZENSTATUS = 1 or info.IsException = 1 ",(int)AliOrderLocalState.WAIT_SEND,(int)AliOrderLocalState.PART_SEND,(int)AliOrderLocalState.SHIPPING ,(int)AliOrderLocalState.Exception,(int)AliOrderLocalState.CANCEL ));
                 // When the last load date is not today, orders beginning on or after that date
                 // are also included, whatever their state.
                 if (DateTime.Now.Date.ToString("yyyy-MM-dd") != lastLoadOrderDate.ToString("yyyy-MM-dd"))
                 {
                     whereSql.AppendFormat("or info.ORDER_DATE_BEGIN>= '{0}'", lastLoadOrderDate.ToString("yyyy-MM-dd"));
                 }
                 whereSql.Append(")");
                 // The connection is opened before the lock is taken. The lock serializes this
                 // query with the other methods that lock on the same shop instance.
                 lock (currentShop)
                 {
                     try
                     {  
                         return getOrderList(connection, currentShop, marks, logisticsWays, whereSql.ToString());
                     }
                     catch (Exception ex)
                     {
                         StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                         throw;
                     }
                 }
            }
        }

        /// <summary>
        /// Returns delivered or received top-level orders. endTime gives an optional upper bound on
        /// ORDER_DATE_BEGIN, and lastLoadOrderDate gives a lower bound unless it is today. Both
        /// bounds are compared as 'yyyy-MM-dd' strings.
        /// </summary>
        public IList<AliOrder> GetSendOrderList(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, DateTime lastLoadOrderDate, DateTime? endTime)
        {
            using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString + "Read Only=True;"))
            {
                connection.Open();
                //更新最后加载的订单时间
                 lock (_lastLoadOrderDateMap)
                {
                    _lastLoadOrderDateMap[currentShop.ShopId] = lastLoadOrderDate;
                }
                 StringBuilder whereSql = new StringBuilder();
                 whereSql.AppendFormat(string.Format("  where ifnull(OWNID,0)==0 and info.LOCALSTATE  in ({0},{1}) ", (int)AliOrderLocalState.DELIVERED, (int)AliOrderLocalState.RECEIVED));
                 
                if (endTime.HasValue)
                {
                    whereSql.AppendFormat(" AND info.ORDER_DATE_BEGIN<= '{0}'", endTime.Value.ToString("yyyy-MM-dd"));
                }

                 // Formatting only the date makes this the same test as the Date comparison in
                 // GetOrderList.
                 if (DateTime.Now.ToString("yyyy-MM-dd") != lastLoadOrderDate.ToString("yyyy-MM-dd"))
                 {
                     whereSql.AppendFormat(" AND info.ORDER_DATE_BEGIN>= '{0}'", lastLoadOrderDate.ToString("yyyy-MM-dd"));
                 }
                 lock (currentShop)
                 {
                     try
                     {
                         return getOrderList(connection, currentShop, marks, logisticsWays, whereSql.ToString());
                     }
                     catch (Exception ex)
                     {
                         StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                         throw;
                     }
                 }
            }
        }

        /// <summary>
        /// Returns up to 20 delivered or received top-level orders without the exception flag,
        /// newest first, with ID breaking ties. lastLoadOrderDate, when given, is an exclusive
        /// upper bound on the order date.
        /// </summary>
        public IList<AliOrder> GetArchiveOrderList(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, DateTime? lastLoadOrderDate)
        {
            lock (currentShop)
            {
                using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString + "Read Only=True;"))
                {
                    connection.Open();
                    var whereSql = new StringBuilder();
                    // The null test is needed because a comparison with NULL is not true in SQL,
                    // so "<>1" on its own would drop orders whose IsException was never set.
                    whereSql.AppendFormat(string.Format("  where ifnull(OWNID,0)==0 and (info.IsException<>1 or info.IsException is null) and info.LOCALSTATE in({0},{1}) ", (int)AliOrderLocalState.DELIVERED, (int)AliOrderLocalState.RECEIVED));

                    if (lastLoadOrderDate.HasValue)
                    {
                        // A strict less-than leaves out orders on the given date itself.
                        whereSql.AppendFormat(" AND info.ORDER_DATE_BEGIN< '{0}'", lastLoadOrderDate.Value.ToString("yyyy-MM-dd"));
                    }
                    // The limit selects order IDs inside a subquery, so the product and packet
                    // queries that reuse the filter return every row of the selected orders.
                    whereSql.Append(" order by info.ORDER_DATE_BEGIN desc, info.ID desc limit 20 ");
                    var limitedSql = string.Format(" where info.ID in (select info.ID from ALI_ORDER_INFO info{0})", whereSql);
                    return getOrderList(connection, currentShop, marks, logisticsWays, limitedSql);
                }
            }
        }
        #endregion 加载订单记录

        #region  buyer信息
        /// <summary>
        /// Uses a writable connection, unlike the loaders, and passes no transaction to
        /// addOrUpdateBuyer. Errors are reported with the connection string and rethrown.
        /// </summary>
        public void UpdateBuyer(OnlineShop currentShop, BuyerPersonInfo buyer)
        {
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        connection.Open();
                        addOrUpdateBuyer(buyer, connection, null);
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        } 
        #endregion buyer信息


        /// <summary>
        /// Returns the date last recorded by GetOrderList or GetSendOrderList for this shop. For a
        /// shop with no entry, TryGetValue leaves default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime GetLastTimeLoadOrderDate(OnlineShop currentShop)
        {
            lock (_lastLoadOrderDateMap)
            {
                DateTime lastLoadOrderDate;
                _lastLoadOrderDateMap.TryGetValue(currentShop.ShopId, out lastLoadOrderDate);
                return lastLoadOrderDate;
            }
        }


        /// <summary>
        /// Looks up a product row by its ChildId column and builds a declaration reference from the
        /// first matching row. Returns null when no row matches.
        /// </summary>
        public AliProductRefrence GetProductRefrenceByProductId(OnlineShop currentShop, long childOrderID)
        {
            using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select ENDeclareName,CHDeclareName,DeclaredWeight,DeclaredValue,UNITPRICE,UnitWeight,QUANTITY,UnitCost from [ALI_ORDER_PRODUCT] where ChildId={0}", childOrderID), connection))
                    {
                        cmd.CommandType = CommandType.Text;
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                AliProductRefrence aliRefrence = new AliProductRefrence();
                                aliRefrence.TradeName = reader.GetString("ENDeclareName");
                                aliRefrence.TradeNameCN = reader.GetString("CHDeclareName");
                                // A declared weight of zero or less falls back to UnitWeight:
                                // DeclaredWeight 0 with UnitWeight 0.3 gives 0.3. The declared
                                // price falls back to UNITPRICE in the same way, while the cost
                                // has no fallback.
                                aliRefrence.DeclareWeight = reader.GetValue<double>("DeclaredWeight", 0);
                                if (aliRefrence.DeclareWeight <= 0)
                                {
                                    aliRefrence.DeclareWeight = reader.GetValue<double>("UnitWeight", 0);
                                }
                                aliRefrence.DeclarePrice = reader.GetValue<double>("DeclaredValue", 0);
                                if (aliRefrence.DeclarePrice <= 0)
                                {
                                    aliRefrence.DeclarePrice = reader.GetValue<double>("UNITPRICE", 0);
                                }
                                aliRefrence.CostPrice = reader.GetValue<decimal>("UnitCost", 0);
                                return aliRefrence;
                            }
                        }
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }
        #region GlobalSpec订单详情

        /// <summary>
        /// 新建归档对象
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="item"></param>
        /// <param name="time"></param>
        void AddOrderArchive(SQLiteTransaction transaction, AliOrder item,DateTime time)
        {
            try
            {
                // A merged parent is stored under its internal ID in the OrderId column and any
                // other order under its OrderID. OWNID links a child row to its parent.
                string addOrderArchive = "insert into [ALI_ORDER_Archive](OrderId,MERGEFLAG,OWNID,CountryCode,BuyerPersonName,CreateTime,[PayAmount],[CurrencyCode],[OrderBeginDate],[OrderPayTime],[TrackingNumber])values" +
     "(@orderId,@MERGEFLAG,@OWNID,@countryCode,@buyerName,@time,@PayAmount,@CurrencyCode,@OrderBeginDate,@OrderPayTime,@TrackingNumber)";
                // TrackingNumber comes from the first packet, or is null when the order has no
                // packets.
                SQLiteParameter[] paras = new SQLiteParameter[]{
                            new SQLiteParameter("@orderId",DbType.Int64){Value=item.MergeFlag?item.ID:item.OrderID},
                            new SQLiteParameter("@MERGEFLAG",DbType.Boolean){Value=item.MergeFlag},
                            new SQLiteParameter("@OWNID",DbType.Int64){Value=item.OwnID},
                            new SQLiteParameter("@countryCode",DbType.String){Value=item.CountryCode},
                            new SQLiteParameter("@buyerName",DbType.String){Value=item.BuyerInfo.Name},
                            new SQLiteParameter("@time",DbType.DateTime){Value=time},
                            new SQLiteParameter("@PayAmount",DbType.Double){Value=item.PayAmount},
                            new SQLiteParameter("@CurrencyCode",DbType.String){Value=item.CurrencyCode},
                            new SQLiteParameter("@OrderBeginDate",DbType.DateTime){Value=item.OrderBeginDate},
                            new SQLiteParameter("@OrderPayTime",DbType.DateTime){Value=item.OrderPayTime},
                            new SQLiteParameter("@TrackingNumber",DbType.String){Value=item.OrderPacketInfoList.FirstOrDefault()?.TrackingNumber}
                        };

                using (SQLiteCommand cmd = new SQLiteCommand(addOrderArchive, transaction.Connection, transaction))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddRange(paras);
                    cmd.ExecuteNonQuery();
                } 
            }
            catch (Exception)
            {
                throw;
            }
           
        }
      
        /// <summary>
        /// 更新订单归档对象
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="item"></param>
        void UpdateOrderArchive(SQLiteTransaction transaction, AliOrder item)
        {
            try
            {
                // Finds the archive row by order ID, merge flag, country code and buyer name, and
                // changes only the payment, currency, date and tracking columns. If no row
                // matches, nothing is changed and no error is raised.
                string updateOrderArchive = "update ALI_ORDER_Archive set PayAmount=@PayAmount,CurrencyCode=@CurrencyCode,OrderBeginDate=@OrderBeginDate,OrderPayTime=@OrderPayTime,TrackingNumber=@TrackingNumber" +
                    "  where orderId=@orderId and MERGEFLAG=@MERGEFLAG " +
                    " and countryCode=@countryCode and BuyerPersonName=@buyerName";
                SQLiteParameter[] paras = new SQLiteParameter[]{
                            new SQLiteParameter("@orderId",DbType.Int64){Value=item.MergeFlag?item.ID:item.OrderID},
                            new SQLiteParameter("@MERGEFLAG",DbType.Boolean){Value=item.MergeFlag},
                            new SQLiteParameter("@OWNID",DbType.Int64){Value=item.OwnID},
                            new SQLiteParameter("@countryCode",DbType.String){Value=item.CountryCode},
                            new SQLiteParameter("@buyerName",DbType.String){Value=item.BuyerInfo.Name},
                            new SQLiteParameter("@PayAmount",DbType.Double){Value=item.PayAmount},
                            new SQLiteParameter("@CurrencyCode",DbType.String){Value=item.CurrencyCode},
                            new SQLiteParameter("@OrderBeginDate",DbType.DateTime){Value=item.OrderBeginDate},
                            new SQLiteParameter("@OrderPayTime",DbType.DateTime){Value=item.OrderPayTime},
                            new SQLiteParameter("@TrackingNumber",DbType.String){Value=item.OrderPacketInfoList.FirstOrDefault()?.TrackingNumber}
                        };

                using (SQLiteCommand cmd = new SQLiteCommand(updateOrderArchive, transaction.Connection, transaction))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddRange(paras);
                    cmd.ExecuteNonQuery();
                } 
            }
            catch (Exception)
            {
                throw;
            }
           
        }

        /// <summary>
        /// 更新订单归档对象
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="aliOrder"></param>
        public bool UpdateOrderArchive(OnlineShop currentShop, AliOrder aliOrder)
        {
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        connection.Open();
                        // The parent and all of its children are updated in one transaction. Any
                        // failure rolls back every update, and the outer catch reports the error
                        // and rethrows it.
                        using (SQLiteTransaction transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                this.UpdateOrderArchive(transaction, aliOrder);
                                // A merged order must have ChildOrders set, because the loop below
                                // goes through it without a null check.
                                if (aliOrder.MergeFlag)
                                {
                                    foreach (var child in aliOrder.ChildOrders)
                                    {
                                        this.UpdateOrderArchive(transaction, child);
                                    }
                                }
                                transaction.Commit();
                                return true;
                            }
                            catch (Exception)
                            {
                                transaction.Rollback();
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
        /// Returns archive rows whose currency code is null or empty, together with the other
        /// members of their merged families. With isTop set, the first pass reads at most one row.
        /// </summary>
        public List<AliOrder> GetOrderArchive(OnlineShop currentShop, bool isTop = false)
        {
            lock (currentShop)
            {
                List<AliOrder> items = new List<AliOrder>();
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        connection.Open();
                        using (SQLiteCommand cmd = new SQLiteCommand("", connection))
                        { 
                            cmd.CommandText = string.Format("select * from ALI_ORDER_Archive where CurrencyCode is null or CurrencyCode='';");
                            if (isTop)
                            {
                                cmd.CommandText = string.Format("select * from ALI_ORDER_Archive where CurrencyCode is null or CurrencyCode='' limit {0},{1};", 0, 1);
                            }

                            // childs holds rows that SetOrderArchiveEntity gives an OwnOrder. olds
                            // holds family keys: a merged parent's OrderID, which the archive
                            // stores as the internal ID, and each child's OwnOrder.ID.
                            var childs = new List<AliOrder>();
                            var olds = new List<long>();
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var model = this.SetOrderArchiveEntity(currentShop, reader); 
                                    if (model.OwnOrder == null)
                                    {
                                        items.Add(model);
                                        if (model.MergeFlag)
                                        {
                                            olds.Add(model.OrderID);
                                        }
                                    }
                                    else
                                    {
                                        childs.Add(model);
                                        olds.Add(model.OwnOrder.ID);
                                    }
                                }
                            }
                            // Children are attached by comparing their OwnOrder.ID with the
                            // parent's OrderID. This works because a merged parent's archive row
                            // stores its internal ID as OrderId.
                            foreach (var item in items.Where(l => l.MergeFlag))
                            {
                                item.ChildOrders = childs.Where(l => l.OwnOrder.ID == item.OrderID).ToArray();
                            }

                            // The second pass reads every row of each family, whatever its
                            // currency code, so a family is complete even if only one member
                            // lacked a currency.
                            cmd.CommandText = string.Format("select * from ALI_ORDER_Archive where OrderId in({0}) or OWNID in({0})", string.Join(",", olds.Distinct()));
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var model = this.SetOrderArchiveEntity(currentShop, reader);
                                    // Merged parent rows are added only if their OrderID is not
                                    // already in items, so parents read in the first pass are not
                                    // duplicated.
                                    if (model.MergeFlag)
                                    {
                                        if (items.FirstOrDefault(o => o.OrderID == model.OrderID) == null)
                                        {
                                            items.Add(model);
                                        }
                                    }
                                    else
                                    {
                                        // A non-merged row from the second pass is added to
                                        // childs only if the first pass did not already add it.
                                        if (childs.FirstOrDefault(o => o.OrderID == model.OrderID) == null)
                                        {
                                            childs.Add(model);
                                        }
                                    }
                                }
                            }
                            // Children are attached again so that rows found only in the second
                            // pass are included. This replaces the arrays assigned after the first
                            // pass.
                            foreach (var item in items.Where(l => l.MergeFlag))
                            {
                                item.ChildOrders = childs.Where(l => l.OwnOrder.ID == item.OrderID).ToArray();
                            }
                        }
                    }

                    return items;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }
        #endregion GlobalSpec订单详情
    }
}
