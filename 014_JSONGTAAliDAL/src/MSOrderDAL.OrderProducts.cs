/*
 * Stores Ali order products and their packet links in a per-shop SQLite database, as part of the
 * MSOrderDAL class. Each public method locks the OnlineShop instance it is given and opens a fresh
 * connection from its OrderConnectionString. Methods that run more than one statement wrap them in
 * a single transaction and commit only after every statement has run. On failure they report the
 * message and connection string through StaticConfiguration.DatabaseShowMessage and rethrow,
 * except that UpdateOrderPreferredChannel rolls back and returns false for errors inside its
 * transaction. addOrderProduct is the one private helper: it runs on a caller's transaction and
 * returns the new row's ID.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using HtmlAgilityPack;
using Newtonsoft.Json;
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

        /// <summary>
        /// Inserts one product row on the caller's transaction and its connection, so the insert is
        /// committed or rolled back together with whatever else the caller runs. It never opens,
        /// commits or disposes anything itself. The value returned is the rowid SQLite assigned to
        /// the new row.
        /// </summary>
        private int addOrderProduct(AliOrderProduct orderProduct, SQLiteTransaction transaction)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ALI_ORDER_PRODUCT(");
            strSql.Append(" ORDER_ID, REMARK, LOGISTICS_NAME, LOT_NUM, TOTAL_AMOUNT, PRODUCT_SNAPURL, SKU, DELIVERYTIME, PRODUCT_ID, PRODUCT_IMAGE_PATH, PRODUCT_NAME, FREIGHTCOMMITDAY, STORECODE, UNITPRICE, QUANTITY, PRODUCT_UNIT, PRODUCT_IMAGE_URL, IsCustomOrderPro, ChildId,OrderSortId, SellerOperator,UnitWeight,CategoryId,UnitCost,PackageWidth,PackageLength,PackageHeight,ENDeclareName,CHDeclareName,DeclaredValue,DeclaredWeight,DeclareJson,SendGoodsOperator,AlreadyTaxed,TAGS,AfflicateFeeRate");
            strSql.Append(") values (");
            strSql.Append("@ORDER_ID,@REMARK,@LOGISTICS_NAME,@LOT_NUM,@TOTAL_AMOUNT,@PRODUCT_SNAPURL,@SKU,@DELIVERYTIME,@PRODUCT_ID,@PRODUCT_IMAGE_PATH,@PRODUCT_NAME,@FREIGHTCOMMITDAY,@STORECODE,@UNITPRICE,@QUANTITY,@PRODUCT_UNIT,@PRODUCT_IMAGE_URL,@IsCustomOrderPro,@ChildId,@OrderSortId,@SellerOperator,@UnitWeight,@CategoryId,@UnitCost,@PackageWidth,@PackageLength,@PackageHeight,@ENDeclareName,@CHDeclareName,@DeclaredValue,@DeclaredWeight,@DeclareJson,@SendGoodsOperator,@AlreadyTaxed,@TAGS,@AfflicateFeeRate");
            strSql.Append("); ");
            // This select is sent in the same command text as the insert. It yields the newly
            // assigned rowid on every row of the table, and ExecuteScalar reads only the first of
            // those rows. Because the insert has just added a row, the result is never empty.
            strSql.Append("select last_insert_rowid() from ALI_ORDER_PRODUCT;");
            // A null Logistics is stored as an empty LOGISTICS_NAME rather than DBNull. Tags are
            // stored as their JSON text, so a null Tags list is written as the string "null".
            // DeclareJson comes from GetJsonDeclare. SendGoodsOperator and AlreadyTaxed are cast
            // to byte, so their values must lie between 0 and 255.
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@ORDER_ID", DbType.Int64,8){Value = orderProduct.OrderID},
					new SQLiteParameter("@REMARK", DbType.String,500){Value = orderProduct.Remark},
					new SQLiteParameter("@LOGISTICS_NAME", DbType.String,100){Value = (orderProduct.Logistics==null? string.Empty : orderProduct.Logistics.ServiceName)},
					new SQLiteParameter("@LOT_NUM", DbType.Int64){Value = orderProduct.LotNum},
					new SQLiteParameter("@TOTAL_AMOUNT", DbType.Double){Value = orderProduct.TotalAmount},
					new SQLiteParameter("@PRODUCT_SNAPURL", DbType.String,500){Value = orderProduct.ProductSnapUrl},
					new SQLiteParameter("@SKU", DbType.String,1000){Value = orderProduct.SKU},
					new SQLiteParameter("@DELIVERYTIME", DbType.String,100){Value = orderProduct.DeliveryTime},
					new SQLiteParameter("@PRODUCT_ID", DbType.Int64,8){Value = orderProduct.ProductID},
					new SQLiteParameter("@PRODUCT_IMAGE_PATH", DbType.String,500){Value = orderProduct.ProductRelativeImagePath},
					new SQLiteParameter("@PRODUCT_NAME", DbType.String,1000){Value = orderProduct.ProductName},
					new SQLiteParameter("@FREIGHTCOMMITDAY", DbType.Int64){Value = orderProduct.FreightCommitDay},
					new SQLiteParameter("@STORECODE", DbType.String,1000){Value = orderProduct.StoreCode},
					new SQLiteParameter("@UNITPRICE", DbType.Double){Value = orderProduct.ProductUnitPrice},
					new SQLiteParameter("@QUANTITY", DbType.Int64){Value = orderProduct.Quantity},
					new SQLiteParameter("@PRODUCT_UNIT", DbType.String,30){Value = orderProduct.ProductUnit},
					new SQLiteParameter("@PRODUCT_IMAGE_URL", DbType.String,500){Value = orderProduct.ProductImageUrl},
          new SQLiteParameter("@IsCustomOrderPro",DbType.Boolean){Value=orderProduct.IsCustomOrderPro },
          new SQLiteParameter("@ChildId",DbType.Int64){Value=orderProduct.ChildId },
          new SQLiteParameter("@OrderSortId",DbType.Int32){Value=orderProduct.OrderSortId },
          new SQLiteParameter("@SellerOperator",DbType.String,63){Value=orderProduct.SellerOperator },
          new SQLiteParameter("@UnitWeight",DbType.Double){Value=orderProduct.UnitWeight },
          new SQLiteParameter("@CategoryId",DbType.Int64){Value=orderProduct.CategoryId },
          new SQLiteParameter("@UnitCost",DbType.Double){Value=orderProduct.UnitCost },
          new SQLiteParameter("@PackageWidth",DbType.Int64){Value=orderProduct.PackageWidth },
          new SQLiteParameter("@PackageLength",DbType.Int64){Value=orderProduct.PackageLength },
          new SQLiteParameter("@PackageHeight",DbType.Int64){Value=orderProduct.PackageHeight },
          new SQLiteParameter("@ENDeclareName",DbType.String,50){Value=orderProduct.ENDeclareName },
          new SQLiteParameter("@CHDeclareName",DbType.String,50){Value=orderProduct.CHDeclareName },
          new SQLiteParameter("@DeclaredValue",DbType.Double){Value=orderProduct.DeclaredValue },
          new SQLiteParameter("@DeclaredWeight",DbType.Double){Value=orderProduct.DeclaredWeight },
          new SQLiteParameter("@DeclareJson",DbType.String,1000){Value=orderProduct.GetJsonDeclare() },
          new SQLiteParameter("@SendGoodsOperator",DbType.Byte){Value=(byte)orderProduct.SendGoodsOperator },
          new SQLiteParameter("@AlreadyTaxed",DbType.Byte){Value=(byte)orderProduct.AlreadyTaxed },
          new SQLiteParameter("@TAGS",DbType.String){Value = JsonConvert.SerializeObject(orderProduct.Tags) },
          new SQLiteParameter("@AfflicateFeeRate",DbType.String){Value = orderProduct.AfflicateFeeRate }
			};
            // Binding the command to transaction.Connection and to the transaction itself is what
            // makes the insert part of the caller's unit of work.
            using (SQLiteCommand cmd = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction))
            {
                cmd.Parameters.AddRange(parameters);
                // The 64-bit rowid is narrowed with Convert.ToInt32, so the ID must fit in Int32;
                // Convert.ToInt32 throws OverflowException above 2,147,483,647.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Changes only the DeclaredWeight column of the row whose ID equals orderProduct.ID, and
        /// leaves the orderProduct object as it is. It runs as one statement without a transaction.
        /// It returns true when at least one row changed and false when no row has that ID.
        /// </summary>
        public bool UpdateOrderProductWeight(OnlineShop currentShop, AliOrderProduct orderProduct, double weight)
        {
            // Locking on the shop object serializes these writes per OnlineShop instance. Calls
            // made with two different instances of the same shop are not serialized against each
            // other.
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        connection.Open();
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("update ALI_ORDER_PRODUCT set ");
                        strSql.Append(" DeclaredWeight = @DeclaredWeight ");
                        strSql.Append(" where ID=@ID ");
                        using (SQLiteCommand cmd = new SQLiteCommand(strSql.ToString(), connection))
                        {
                            cmd.Parameters.AddWithValue("@DeclaredWeight", weight);
                            cmd.Parameters.AddWithValue("@ID", orderProduct.ID);
                            return cmd.ExecuteNonQuery() > 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The bare throw rethrows after reporting and keeps the original stack trace.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// For each order it sets EstimateFreight on ALI_ORDER_Info and rewrites LogisticsJson on
        /// every packet in OrderPacketInfoList. Everything runs in one transaction as two batched
        /// command texts. Errors thrown inside the transaction are rolled back and turned into a
        /// false result without any message. Errors while opening the connection or beginning the
        /// transaction are reported and rethrown.
        /// </summary>
        public bool UpdateOrderPreferredChannel(OnlineShop currentShop, params AliOrder[] orders)
        {
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        conn.Open();
                        using (SQLiteTransaction transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                StringBuilder sbSqlOrder = new StringBuilder();
                                StringBuilder sbSqlPackage = new StringBuilder();
                                List<SQLiteParameter> packageParameters = new List<SQLiteParameter>();
                                // The counter runs across all orders, not per order, so every
                                // parameter name in the single packet batch is unique. For
                                // example, order A with two packets uses @LogisticsJson0 and
                                // @LogisticsJson1, and the first packet of order B then uses
                                // @LogisticsJson2.
                                int packageIndex = 0;
                                foreach (AliOrder order in orders)
                                {
                                    sbSqlOrder.Append("update ALI_ORDER_Info set ");
                                    // Freight and order ID are formatted straight into the SQL
                                    // text, so their string form must be a valid SQLite literal;
                                    // the freight is formatted with invariant culture for that.
                                    sbSqlOrder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, " EstimateFreight = {0} ", order.EstimateFreight));
                                    // Each order adds its own update statement ending in ';', so
                                    // the batch holds one statement per order. The order ID is
                                    // written into the text rather than bound as a parameter.
                                    sbSqlOrder.Append(string.Format(" where ID={0}; ", order.ID));

                                    foreach (OrderPacketInfo package in order.OrderPacketInfoList)
                                    {
                                        string parameterName = "@LogisticsJson" + packageIndex++;
                                        sbSqlPackage.Append("update ali_order_packet set ");
                                        sbSqlPackage.Append(" LogisticsJson = " + parameterName + " ");
                                        // PackageID is written into the text, while the
                                        // LogisticsJson value is bound through the matching
                                        // numbered parameter added on the next line.
                                        sbSqlPackage.Append(string.Format(" where packageid={0}; ", package.PackageID));
                                        packageParameters.Add(new SQLiteParameter(parameterName, DbType.String) { Value = package.GetPackageLogisticsJsonString() });
                                    }
                                }

                                // Order updates run first and packet updates second, both on the
                                // same transaction. If either call throws, the inner catch undoes
                                // both.
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text,
                                                                sbSqlOrder.ToString());
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text,
                                                                sbSqlPackage.ToString(), packageParameters.ToArray());

                                transaction.Commit();
                                return true;
                            }
                            catch (Exception)
                            {
                                // The exception is discarded here, so the caller learns of the
                                // failure only from the false result. DatabaseShowMessage is not
                                // called for it.
                                transaction.Rollback();
                                return false;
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
        /// Rewrites the product row matching orderProduct.ID and then applies the packet changes:
        /// it adds the new packets with their products, removes whole packets or single packet
        /// products, and updates packet products. All of it runs in one transaction. Any failure
        /// rolls everything back, is reported and rethrown, so the method either returns true or
        /// throws.
        /// </summary>
        public bool UpdateOrderProduct(OnlineShop currentShop, AliOrder order, AliOrderProduct orderProduct,
            IList<OrderPacketInfo> addedPackets, Dictionary<OrderPacketInfo, PacketOrderProduct> removePackets, Dictionary<OrderPacketInfo, PacketOrderProduct> updatePackets)
        {
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        connection.Open();
                        using (SQLiteTransaction transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                StringBuilder strSql = new StringBuilder();
                                // Unlike the insert, this update also writes IsBattery, IsLiquid,
                                // IsPureBattery, IsBreakable, ContainsSpecialGoods and
                                // OldProductId. It does not touch IsCustomOrderPro,
                                // SendGoodsOperator or AlreadyTaxed, which keep their stored
                                // values.
                                strSql.Append("update ALI_ORDER_PRODUCT set ");
                                strSql.Append(" ORDER_ID = @ORDER_ID , ");
                                strSql.Append(" REMARK = @REMARK , ");
                                strSql.Append(" LOGISTICS_NAME = @LOGISTICS_NAME , ");
                                strSql.Append(" LOT_NUM = @LOT_NUM , ");
                                strSql.Append(" TOTAL_AMOUNT = @TOTAL_AMOUNT , ");
                                strSql.Append(" PRODUCT_SNAPURL = @PRODUCT_SNAPURL , ");
                                strSql.Append(" SKU = @SKU , ");
                                strSql.Append(" DELIVERYTIME = @DELIVERYTIME , ");
                                strSql.Append(" PRODUCT_ID = @PRODUCT_ID , ");
                                strSql.Append(" PRODUCT_IMAGE_PATH = @PRODUCT_IMAGE_PATH , ");
                                strSql.Append(" PRODUCT_NAME = @PRODUCT_NAME , ");
                                strSql.Append(" FREIGHTCOMMITDAY = @FREIGHTCOMMITDAY , ");
                                strSql.Append(" STORECODE = @STORECODE , ");
                                strSql.Append(" UNITPRICE = @UNITPRICE , ");
                                strSql.Append(" QUANTITY = @QUANTITY , ");
                                strSql.Append(" PRODUCT_UNIT = @PRODUCT_UNIT,");
                                strSql.Append(" ChildId = @ChildId,");
                                strSql.Append(" OrderSortId = @OrderSortId,");
                                strSql.Append(" SellerOperator = @SellerOperator,");
                                strSql.Append(" UnitWeight = @UnitWeight,");
                                strSql.Append(" CategoryId = @CategoryId,");
                                strSql.Append(" PackageWidth = @PackageWidth,");
                                strSql.Append(" PackageLength = @PackageLength,");
                                strSql.Append(" PackageHeight = @PackageHeight,");
                                strSql.Append(" ENDeclareName = @ENDeclareName,");
                                strSql.Append(" CHDeclareName = @CHDeclareName,");
                                strSql.Append(" DeclaredValue = @DeclaredValue,");
                                strSql.Append(" DeclaredWeight = @DeclaredWeight,");
                                strSql.Append(" IsBattery = @IsBattery,");
                                strSql.Append(" IsLiquid = @IsLiquid,");
                                strSql.Append(" IsPureBattery = @IsPureBattery,");
                                strSql.Append(" IsBreakable = @IsBreakable,");
                                strSql.Append(" ContainsSpecialGoods = @ContainsSpecialGoods,");
                                strSql.Append(" UnitCost = @UnitCost,");
                                strSql.Append(" DeclareJson=@DeclareJson,");
                                strSql.Append(" PRODUCT_IMAGE_URL = @PRODUCT_IMAGE_URL, ");
                                strSql.Append(" TAGS = @TAGS,");
                                strSql.Append(" AfflicateFeeRate = @AfflicateFeeRate, ");
                                strSql.Append(" OldProductId = @OldProductId ");
                                strSql.Append(" where ID=@ID ");

                                // Parameters are matched to the SQL by name, so their order here
                                // need not follow the order of the SET list.
                                SQLiteParameter[] parameters = {
					            new SQLiteParameter("@ID", DbType.Int64,8){Value = orderProduct.ID},
					            new SQLiteParameter("@ORDER_ID", DbType.Int64,8){Value = orderProduct.OrderID},
					            new SQLiteParameter("@REMARK", DbType.String,500){Value = orderProduct.Remark},
					            new SQLiteParameter("@LOGISTICS_NAME", DbType.String,100){Value = (orderProduct.Logistics==null? string.Empty : orderProduct.Logistics.ServiceName)},
					            new SQLiteParameter("@LOT_NUM", DbType.Int64){Value = orderProduct.LotNum},
					            new SQLiteParameter("@TOTAL_AMOUNT", DbType.Double){Value = orderProduct.TotalAmount},
					            new SQLiteParameter("@PRODUCT_SNAPURL", DbType.String,500){Value = orderProduct.ProductSnapUrl},
					            new SQLiteParameter("@SKU", DbType.String,1000){Value = orderProduct.SKU},
					            new SQLiteParameter("@DELIVERYTIME", DbType.String,100){Value = orderProduct.DeliveryTime},
					            new SQLiteParameter("@PRODUCT_ID", DbType.Int64,8){Value = orderProduct.ProductID},
					            new SQLiteParameter("@PRODUCT_IMAGE_PATH", DbType.String,500){Value = orderProduct.ProductRelativeImagePath},
					            new SQLiteParameter("@PRODUCT_NAME", DbType.String,1000){Value = orderProduct.ProductName},
					            new SQLiteParameter("@FREIGHTCOMMITDAY", DbType.Int64){Value = orderProduct.FreightCommitDay},
					            new SQLiteParameter("@STORECODE", DbType.String,1000){Value = orderProduct.StoreCode},
					            new SQLiteParameter("@UNITPRICE", DbType.Double){Value = orderProduct.ProductUnitPrice},
					            new SQLiteParameter("@QUANTITY", DbType.Int64){Value = orderProduct.Quantity},
					            new SQLiteParameter("@PRODUCT_UNIT", DbType.String,30){Value = orderProduct.ProductUnit},
              					new SQLiteParameter("@PRODUCT_IMAGE_URL", DbType.String,500){Value = orderProduct.ProductImageUrl},
                                new SQLiteParameter("@ChildId",DbType.Int64){Value=orderProduct.ChildId },
                                new SQLiteParameter("@OrderSortId",DbType.Int32){Value=orderProduct.OrderSortId },
                                new SQLiteParameter("@SellerOperator",DbType.String,63){Value=orderProduct.SellerOperator},
                                new SQLiteParameter("@UnitWeight",DbType.Double){Value=orderProduct.UnitWeight},
                                new SQLiteParameter("@CategoryId",DbType.Int64){Value=orderProduct.CategoryId},
                                new SQLiteParameter("@PackageWidth",DbType.Int64){Value=orderProduct.PackageWidth},
                                new SQLiteParameter("@PackageLength",DbType.Int64){Value=orderProduct.PackageLength},
                                new SQLiteParameter("@PackageHeight",DbType.Int64){Value=orderProduct.PackageHeight},
                                new SQLiteParameter("@ENDeclareName",DbType.String,50){Value=orderProduct.ENDeclareName},
                                new SQLiteParameter("@CHDeclareName",DbType.String,50){Value=orderProduct.CHDeclareName},
                                new SQLiteParameter("@DeclaredValue",DbType.Double){Value=orderProduct.DeclaredValue },
                                new SQLiteParameter("@DeclaredWeight",DbType.Double){Value=orderProduct.DeclaredWeight},
                                new SQLiteParameter("@UnitCost",DbType.Double){Value=orderProduct.UnitCost},
                                new SQLiteParameter("@DeclareJson",DbType.String,1000){Value=orderProduct.GetJsonDeclare()},
                                new SQLiteParameter("@IsBattery",DbType.Boolean){Value=orderProduct.IsBattery },
                                new SQLiteParameter("@IsLiquid",DbType.Boolean){Value=orderProduct.IsLiquid },
                                new SQLiteParameter("@IsPureBattery",DbType.Boolean){Value=orderProduct.IsPureBattery},
                                new SQLiteParameter("@IsBreakable",DbType.Boolean){Value=orderProduct.IsBreakable},
                                new SQLiteParameter("@ContainsSpecialGoods",DbType.Boolean){Value=orderProduct.ContainsSpecialGoods},
                                new SQLiteParameter("@TAGS",DbType.String){Value = JsonConvert.SerializeObject(orderProduct.Tags) },
                                new SQLiteParameter("@AfflicateFeeRate",DbType.String){Value = orderProduct.AfflicateFeeRate },
                                new SQLiteParameter("@OldProductId",DbType.Int64,8){Value=orderProduct.OldProductId }
			};

                                // The product row is updated before any packet change, on the same
                                // transaction.
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql.ToString(), parameters);

                                // Each new packet is written before the rows of its
                                // PacketOrderProductList, with both calls sharing this
                                // transaction.
                                foreach (var packet in addedPackets)
                                {
                                    AddOrderPacket(packet, transaction);
                                    foreach (var item in packet.PacketOrderProductList)
                                    {
                                        addPacketOrderProduct(item, transaction);
                                    }
                                }

                                // A null Value means the whole packet goes: every packet product
                                // row listed for it, then the packet row itself. A non-null Value
                                // means only that one packet product row is deleted and the packet
                                // is kept.
                                foreach (var removepacket in removePackets)
                                {
                                    if (removepacket.Value == null)
                                    {
                                        LoggerInfo("删除包裹与包裹产品", removepacket.Key.ShipOrder.ID, removepacket.Key.PackageCode, removepacket.Key.ShipOrder.OrderProducts, removepacket.Key.PacketOrderProductList);
                                        // The IDs are joined with commas; for example, packet
                                        // products 5 and 9 produce "ID in (5,9)".
                                        string removepacketproductSql = string.Format("delete from ALI_PACKET_PRODUCT where  ID in ({0});", string.Join(",", removepacket.Key.PacketOrderProductList.Select(s => s.ID)));
                                        string removepacketSql = string.Format("delete from ALI_ORDER_PACKET where PACKAGEID={0};", removepacket.Key.PackageID);
                                        // The packet product rows are deleted before the packet
                                        // row that groups them.
                                        SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, removepacketproductSql);
                                        SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, removepacketSql);
                                    }
                                    else
                                    {
                                        LoggerInfo(string.Format("删除包裹产品,包裹产品ID：{0},产品线上ID：{1}", removepacket.Value.ID, removepacket.Value.ProductID), removepacket.Key.ShipOrder.ID, removepacket.Key.PackageCode, removepacket.Key.ShipOrder.OrderProducts, removepacket.Key.PacketOrderProductList);
                                        string removepacketproductSql = string.Format("delete from ALI_PACKET_PRODUCT where  ID ={0};", removepacket.Value.ID);
                                        SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, removepacketproductSql);
                                    }
                                }

                                // The Value is the packet product handed to
                                // updatePacketOrderProduct; the Key is used only for the log
                                // entry.
                                foreach (var updatepacket in updatePackets)
                                {
                                    LoggerInfo("更新包裹产品", updatepacket.Key.ShipOrder.ID, updatepacket.Key.PackageCode, updatepacket.Key.ShipOrder.OrderProducts, updatepacket.Key.PacketOrderProductList);
                                    updatePacketOrderProduct(updatepacket.Value, transaction);
                                }

                                transaction.Commit();
                                return true;
                            }
                            catch
                            {
                                // Rolling back here undoes the product update and every packet
                                // change made so far, and the exception is then passed on to the
                                // outer catch.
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
        /// Deletes the product row, then deletes the removed packets completely. For each updated
        /// packet it then deletes the packet product rows that are no longer in its list. All of
        /// this runs in one transaction that is either committed, giving true, or rolled back,
        /// reported and rethrown.
        /// </summary>
        public bool RemoveProduct(OnlineShop currentShop, AliOrder destOrder, AliOrderProduct orderProduct, IList<OrderPacketInfo> removedPackets, IList<OrderPacketInfo> updatePackets)
        {
            lock (currentShop)
            {
                try
                {
                    using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                    {
                        connection.Open();

                        using (SQLiteTransaction transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                // The log entry is written before the delete, while
                                // destOrder.OrderProducts still describes the current state.
                                LoggerInfo(string.Format("删除订单产品,产品本地ID：{0}，产品线上ID：{1} ", orderProduct.ID,orderProduct.ProductID), destOrder.ID, "", destOrder.OrderProducts, null);

                                string sql = string.Format("delete from ALI_ORDER_PRODUCT where ID={0};", orderProduct.ID);
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sql);

                                // A null or empty list skips packet removal entirely.
                                if (removedPackets != null && removedPackets.Count > 0)
                                {
                                    // Statements for all removed packets are collected into two
                                    // strings and run as two batches: all packet product deletes
                                    // first, then all packet deletes. For example, packets 100
                                    // (products 1 and 2) and 101 (product 3) give "...ID in
                                    // (1,2);...ID in (3);" and then
                                    // "...PACKAGEID=100;...PACKAGEID=101;".
                                    string removepacketproductSql = "", removepacketSql = "";
                                    foreach (var removepacket in removedPackets)
                                    {
                                        LoggerInfo("删除包裹与包裹产品", destOrder.ID, removepacket.PackageCode, destOrder.OrderProducts, removepacket.PacketOrderProductList);
                                        removepacketproductSql += string.Format("delete from ALI_PACKET_PRODUCT where  ID in ({0});", string.Join(",", removepacket.PacketOrderProductList.Select(s => s.ID)));
                                        removepacketSql += string.Format("delete from ALI_ORDER_PACKET where PACKAGEID={0};", removepacket.PackageID);
                                    }
                                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, removepacketproductSql);
                                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, removepacketSql);
                                }

                                if (updatePackets != null && updatePackets.Count > 0)
                                {
                                    foreach (var updatepacket in updatePackets)
                                    {
                                        LoggerInfo("删除包裹产品", destOrder.ID, updatepacket.PackageCode, destOrder.OrderProducts, updatepacket.PacketOrderProductList);
                                        // The packet's current list holds the packet products to
                                        // keep. For example, packet 200 listing 7 and 8 deletes
                                        // every other row whose packet_id is 200.
                                        string ids = string.Join(",", updatepacket.PacketOrderProductList.Select(s => s.ID));
                                        // An empty list gives an empty ids string, so no delete
                                        // runs and that packet's stored rows are left as they are
                                        // rather than cleared.
                                        if (!string.IsNullOrEmpty(ids))
                                        {
                                            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_PACKET_PRODUCT where  ID not in ({0}) and packet_id ={1}", ids, updatepacket.PackageID));
                                        }
                                    }
                                }

                                // The product, packet and packet product deletions become visible
                                // together only at this commit.
                                transaction.Commit();
                                return true;
                            }
                            catch
                            {
                                // Rolling back restores the deleted product and packet rows before
                                // the exception reaches the outer catch.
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
    }
}
