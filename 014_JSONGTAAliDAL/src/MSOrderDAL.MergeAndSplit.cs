/*
 * Saves order packages and their products to SQLite, and rewrites order rows when orders are
 * merged or split. Every public method holds a Monitor lock on the OnlineShop object for its whole
 * run, so calls for the same shop run one at a time while other shops are not blocked. The merge
 * and split methods open one connection and one transaction, delete old package rows by PACKAGEID,
 * change ALI_ORDER_INFO rows and their OWNID links, then call savePackageList, which calls
 * savePackageProductList for each package. Any exception there rolls the whole transaction back.
 * Errors are passed to StaticConfiguration.DatabaseShowMessage and then rethrown; the other
 * methods are short updates and lookups.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System.Data.SQLite;
using JSON.GTA.BasicLibrary;
using System.Security.Cryptography;
using JSON.GTA.API.Contract;
using System.Threading;

namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {

        /*保存订单包裹基础信息*/
        private void savePackageList(long orderSeqID, IList<OrderPacketInfo> packageList, SQLiteTransaction transaction)
        {
            #region 清除所有包裹
            // All packet rows of the order are removed first, so the loop below rebuilds the
            // order's package set from packageList alone. Packages left out of the list are gone
            // after this call, and an empty list leaves the order with no packets.
            LoggerInfo("删除订单包裹", orderSeqID, "", null, null);
            //修改后的订单没有包裹
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_PACKET where ORDER_AUTOID = {0}", orderSeqID));
            #endregion
            // Runs inside the caller's transaction. An exception thrown for one package stops the
            // loop, and the caller rolls back the delete above together with every package already
            // written.
            foreach (var item in packageList)
            {
                // The log call reads item.ShipOrder.OrderProducts, so each package is expected to
                // carry a non-null ShipOrder before any of its fields are checked.
                LoggerInfo("更新包裹并删除包裹产品重新添加", orderSeqID, item.PackageCode, item.ShipOrder.OrderProducts, item.PacketOrderProductList);
                #region 全部属性赋值
                //包裹引用ID
                if (string.IsNullOrEmpty(item.PackageCode))
                {
                    // An empty package code throws before anything is written for this item. The
                    // exception reaches the caller's catch, which rolls back the transaction.
                    Logger.Info("包裹号空了");
                    throw new ArgumentNullException("PackageCode");
                }

                #region 方法一
                // One parameter set is built per package and shared by both statements below. The
                // INSERT branch has no column for @PACKAGEID, so that value only matters for
                // REPLACE.
                var parameters = new[]{
                    new SQLiteParameter("@PACKAGEID",DbType.Int64){ Value =item.PackageID},
                    new SQLiteParameter("@ORDER_AUTOID", DbType.Int64) { Value = orderSeqID },
                    new SQLiteParameter("@PACKAGE_CODE", DbType.String, 100) { Value = item.PackageCode },
                    new SQLiteParameter("@LOGISTICS_DISPLAY_NAME", DbType.String, 100) { Value = item.Logistics == null ? string.Empty : item.Logistics.DisplayName },
                    new SQLiteParameter("@LOGISTICS_SERVICE_NAME", DbType.String, 100) { Value = item.Logistics ==null ? string.Empty : item.Logistics.ServiceName },
                    new SQLiteParameter("@LOGISTICS_ONLINEDELIVERYTIME",DbType.DateTime){ Value =item.LogisticsOnlineDeliveryTime},
                    new SQLiteParameter("@GOODSSENDTIME",DbType.DateTime){ Value =item.GoodsSendTime},
                    new SQLiteParameter("@TRACKINGNUMBER", DbType.String, 100) { Value = item.TrackingNumber },
                    new SQLiteParameter("@TRACKING_WEBSITE", DbType.String, 1000) { Value = item.TrackingWebsite },
                    new SQLiteParameter("@LogisticsCarrier", DbType.String, 1000) { Value = item.LogisticsCarrier },
                    new SQLiteParameter("@RECEIVESTATUS", DbType.String, 100) { Value = item.ReceiveStatus },
                    new SQLiteParameter("@GmtReceived", DbType.DateTime) { Value = item.GmtReceived },
                    new SQLiteParameter("@GENERATE_DATETIME", DbType.DateTime) { Value = DateTime.Now },
                    new SQLiteParameter("@MEMO", DbType.String, 500) { Value = item.Memo },
                    new SQLiteParameter("@THIRDPARTY_LOGISTICS", DbType.String, 100) { Value = item.ThirdpartyLogistics },
                    new SQLiteParameter("@ERROR_MESSAGE", DbType.String, 500) { Value = item.ErrorMessage },
                    new SQLiteParameter("@IsReceipt",DbType.Boolean){ Value =item.IsReceipt},
                    new SQLiteParameter("@SUBMIT_SUCCESS_ORDERS", DbType.String, 500) { Value = item.SubmitSuccessOrders },
                    new SQLiteParameter("@ISSUBMIT", DbType.Boolean) { Value = item.IsSubmit },
                    new SQLiteParameter("@WEIGHT", DbType.Double) { Value = item.Weight },
                    new SQLiteParameter("@FREIGHT",DbType.Double){Value = item.Freight},
                    new SQLiteParameter("@DeclareValue", DbType.String, 200) { Value = item.DeclareValue },
                    new SQLiteParameter("@PostAccountId", DbType.String, 500) { Value = item.PostAccountId },
                    new SQLiteParameter("@PostAccountName", DbType.String, 200) { Value = item.PostAccountName },
                    new SQLiteParameter("@PostAccountAddress", DbType.String, 500) { Value = item.PostAccountAddress },
                    new SQLiteParameter("@ReturnPostOffice", DbType.String, 200) { Value = item.ReturnPostOffice },
                    new SQLiteParameter("@DeliveryCount", DbType.Int32) { Value = item.DeliveryCount },
                    new SQLiteParameter("@LogisticsJson", DbType.String, 1000) { Value = item.GetPackageLogisticsJsonString() },
                    new SQLiteParameter("@SendGoodsOperator",DbType.Byte){Value=(byte)item.SendGoodsOperator},
                    new SQLiteParameter("@FreightCurrency",DbType.String,20){Value=item.FreightCurrency},
                     new SQLiteParameter("@OldTrackingNumber", DbType.String, 100) { Value = item.OldTrackingNumber },
                     new SQLiteParameter("@IsReceipt", DbType.Boolean) { Value = item.IsReceipt },
                     new SQLiteParameter("@ActualCarrier", DbType.String, 1000) { Value = item.ActualCarrier },
                     new SQLiteParameter("@TrackingExpirationTime", DbType.DateTime) { Value = item.TrackingExpirationTime }

                };
                #endregion
                //packet已存在
                if (item.PackageID > 0)
                {
                    #region 更新到package表
                    // A package that already has an id is written back under that same PACKAGEID,
                    // so code holding the id still finds the row after the delete above.
                    var insertSql = new StringBuilder();
                    // REPLACE in SQLite inserts the row. If a row with the same key already
                    // exists, it deletes that row first. The order's own rows were removed above,
                    // so here this acts as an insert that keeps the old key, and a row with that
                    // key under any other order would be replaced by this one.
                    insertSql.AppendLine("REPLACE INTO [ALI_ORDER_PACKET]");
                    insertSql.AppendLine("    ([PACKAGEID], [ORDER_AUTOID], [PACKAGE_CODE], [LOGISTICS_DISPLAY_NAME], [LOGISTICS_SERVICE_NAME], [GOODSSENDTIME],[LOGISTICS_ONLINEDELIVERYTIME], [TRACKINGNUMBER], [TRACKING_WEBSITE],[LogisticsCarrier], [RECEIVESTATUS], [GmtReceived], [GENERATE_DATETIME], [MEMO], [THIRDPARTY_LOGISTICS], [ERROR_MESSAGE], [SUBMIT_SUCCESS_ORDERS], [ISSUBMIT], [WEIGHT], [FREIGHT], [DeclareValue], [PostAccountId], [PostAccountName], [PostAccountAddress],[ReturnPostOffice],[DeliveryCount],[LogisticsJson],[SendGoodsOperator],[FreightCurrency],[OldTrackingNumber],[IsReceipt],[ActualCarrier],[TrackingExpirationTime])");
                    insertSql.AppendLine(" VALUES ");
                    insertSql.AppendLine("    (@PACKAGEID" +
                                             " , @ORDER_AUTOID" +
                                             " , @PACKAGE_CODE" +
                                             " , @LOGISTICS_DISPLAY_NAME" +
                                             " , @LOGISTICS_SERVICE_NAME" +
                                             " , @GOODSSENDTIME" +
                                             ",@LOGISTICS_ONLINEDELIVERYTIME" +
                                             ", @TRACKINGNUMBER" +
                                             " , @TRACKING_WEBSITE" +
                                             " ,@LogisticsCarrier" +
                                             ", @RECEIVESTATUS" +
                                             " , @GmtReceived" +
                                             ", @GENERATE_DATETIME" +
                                             " , @MEMO" +
                                             " , @THIRDPARTY_LOGISTICS" +
                                             " , @ERROR_MESSAGE" +
                                             " , @SUBMIT_SUCCESS_ORDERS" +
                                             " , @ISSUBMIT" +
                                             " , @WEIGHT" +
                                             " , @FREIGHT" +
                                             " , @DeclareValue" +
                                             " , @PostAccountId" +
                                             " , @PostAccountName" +
                                             " , @PostAccountAddress" +
                                             " , @ReturnPostOffice" +
                                             " ,@DeliveryCount" +
                                             ",@LogisticsJson" +
                                             ",@SendGoodsOperator" +
                                             ",@FreightCurrency," +
                                             "@OldTrackingNumber," +
                                             "@IsReceipt," +
                                             "@ActualCarrier," +
                                             "@TrackingExpirationTime);");
                    // Single statement with no result needed, so ExecuteNonQuery is enough and
                    // item.PackageID keeps its value.
                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, insertSql.ToString(), parameters);
                    #endregion
                }
                else
                {
                    //插入
                    var insertSql = new StringBuilder();
                    // New packages get their key from SQLite, so PACKAGEID is left out of the
                    // column list.
                    insertSql.AppendLine("INSERT INTO [ALI_ORDER_PACKET]");
                    insertSql.AppendLine("    ([ORDER_AUTOID], [PACKAGE_CODE], [LOGISTICS_DISPLAY_NAME], [LOGISTICS_SERVICE_NAME], [GOODSSENDTIME], [TRACKINGNUMBER], [TRACKING_WEBSITE],LogisticsCarrier, [RECEIVESTATUS], [GmtReceived],[GENERATE_DATETIME], [MEMO], [THIRDPARTY_LOGISTICS], [ERROR_MESSAGE], [SUBMIT_SUCCESS_ORDERS], [ISSUBMIT], [WEIGHT], [FREIGHT], [DeclareValue], [PostAccountId], [PostAccountName], [PostAccountAddress],[ReturnPostOffice],[DeliveryCount],[LogisticsJson],[SendGoodsOperator],[FreightCurrency],[OldTrackingNumber],[ActualCarrier],[LOGISTICS_ONLINEDELIVERYTIME],[IsReceipt],[TrackingExpirationTime])");
                    insertSql.AppendLine(" VALUES ");
                    insertSql.AppendLine("    (@ORDER_AUTOID" +
                                             " , @PACKAGE_CODE" +
                                             " , @LOGISTICS_DISPLAY_NAME" +
                                             " , @LOGISTICS_SERVICE_NAME" +
                                             " , @GOODSSENDTIME" +
                                             " , @TRACKINGNUMBER" +
                                             " , @TRACKING_WEBSITE" +
                                             ",@LogisticsCarrier" +
                                             " , @RECEIVESTATUS" +
                                             " , @GmtReceived" +
                                             "," +
                                             " @GENERATE_DATETIME" +
                                             " , @MEMO" +
                                             " , @THIRDPARTY_LOGISTICS" +
                                             " , @ERROR_MESSAGE" +
                                             " , @SUBMIT_SUCCESS_ORDERS" +
                                             " , @ISSUBMIT" + 
                                             " , @WEIGHT" +
                                             " , @FREIGHT" + 
                                             " , @DeclareValue" +
                                             " , @PostAccountId" +
                                             " , @PostAccountName" +
                                             " , @PostAccountAddress" +
                                             " , @ReturnPostOffice" +
                                             ",@DeliveryCount" +
                                             ",@LogisticsJson" +
                                             ",@SendGoodsOperator" +
                                             ",@FreightCurrency" +
                                             ",@OldTrackingNumber," +
                                             "@ActualCarrier" +
                                             ",@LOGISTICS_ONLINEDELIVERYTIME,@IsReceipt,@TrackingExpirationTime" +
                                             " );");
                    // Sent in the same command as the INSERT, so last_insert_rowid() reads the id
                    // just made on this connection. Selecting it "from ALI_ORDER_PACKET" yields
                    // one row per table row, all holding the same value, and ExecuteScalar keeps
                    // only the first.
                    insertSql.AppendLine("select last_insert_rowid() from ALI_ORDER_PACKET;");
                    // The new key is written back onto the caller's package object. The product
                    // rows below then use it, and the caller sees the saved id, for example 0
                    // becoming 57 after the insert.
                    item.PackageID = long.Parse(SqliteHelper.ExecuteScalar(transaction, CommandType.Text, insertSql.ToString(), parameters).ToString());
                    #endregion
                }

                // Runs after the package row exists in both branches, so item.PackageID is always
                // the stored key when the products are rewritten.
                savePackageProductList(item.PackageID, item.PacketOrderProductList, transaction);
            }
        }

        /// <summary>
        /// Replaces the product rows of one package within the caller's transaction: first every
        /// existing row for the package is deleted, then each entry is inserted and its new row id
        /// is written back to item.ID.
        /// </summary>
        private void savePackageProductList(long pacakgeId, PacketOrderProduct[] packageProductList, SQLiteTransaction transaction)
        {
            #region 清除所有"包裹商品消息以"
            // This delete runs even when the list is null. Passing null therefore clears the
            // package's products instead of leaving them untouched.
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_PACKET_PRODUCT where PACKET_ID = {0}", pacakgeId));
            #endregion

            #region 添加包裹商品信息
            // A null array skips the inserts, while an empty array runs the loop zero times; both
            // end with no product rows for the package.
            if (packageProductList != null)
            {
                // The SQL text is built once and reused for every product. Only the parameter
                // values change per row.
                var insertSql = new StringBuilder();
                insertSql.AppendLine("INSERT INTO [ALI_PACKET_PRODUCT] (");
                insertSql.AppendLine("    [PACKET_ID], [ORDER_ID], [PRODUCTID], [STORECODE], [SKU], [QUANTITY], [OUTOFSTOCK_NUM],[IsSubmitSuccess]");
                insertSql.AppendLine(") VALUES (");
                insertSql.AppendLine("    @PACKET_ID , @ORDER_ID , @PRODUCTID , @STORECODE , @SKU , @QUANTITY , @OUTOFSTOCK_NUM ,@IsSubmitSuccess);");
                insertSql.AppendLine("select last_insert_rowid() from ALI_PACKET_PRODUCT;");
                // One parameter array is reused for all rows. Each pass overwrites every value
                // except PACKET_ID, so no value from the previous product carries over.
                SQLiteParameter[] p_packageProducts = {
														  new SQLiteParameter("@PACKET_ID", DbType.Int64),
														  new SQLiteParameter("@ORDER_ID", DbType.Int64),
														  new SQLiteParameter("@PRODUCTID", DbType.Int64),
														  new SQLiteParameter("@STORECODE", DbType.String,500),
														  new SQLiteParameter("@SKU", DbType.String, 1000),
														  new SQLiteParameter("@QUANTITY", DbType.Int32),
														  new SQLiteParameter("@OUTOFSTOCK_NUM", DbType.Int32),
														  new SQLiteParameter("@IsSubmitSuccess", DbType.Boolean)};
                // The package id is the same for every product row, so it is set once outside the
                // loop.
                p_packageProducts[0].Value = pacakgeId;
                foreach (var item in packageProductList)
                {
                    p_packageProducts[1].Value = item.OrderID;
                    p_packageProducts[2].Value = item.ProductID;
                    p_packageProducts[3].Value = item.StoreCode;
                    p_packageProducts[4].Value = item.SKU;
                    p_packageProducts[5].Value = item.Quantity;
                    p_packageProducts[6].Value = item.OutOfStockNum;
                    p_packageProducts[7].Value = item.IsSubmitSuccess;
                    // Same INSERT-then-last_insert_rowid batch as for packets. The first scalar is
                    // the new ALI_PACKET_PRODUCT id, and it is stored on the product object the
                    // caller passed in.
                    item.ID = long.Parse(SqliteHelper.ExecuteScalar(transaction, CommandType.Text, insertSql.ToString(), p_packageProducts).ToString());
                }
            }
            #endregion
        }

        /// <summary>
        /// Sets BlackListCount on the buyer row whose LOGINID matches buyerId. Returns true when at
        /// least one row changed, and false when no row has that login id.
        /// </summary>
        public bool UpdateBuyerBlackListCount(OnlineShop currentShop, string buyerId, int reportTotalCount)
        {
            // The shop object is the lock for all database work on this shop. The matching Exit
            // sits in finally, so the lock is released on success and on error.
            Monitor.Enter(currentShop);
            try
            {
                #region CREATE SQL
                string UpdateSql = "update ALI_BUYER_PERSONINFO set BlackListCount=@BlackListCount where LOGINID=@LoginId;";
                #endregion

                SQLiteParameter[] Parameters = { 
													   new SQLiteParameter("@LoginId", DbType.String,50) { Value = buyerId },
													   new SQLiteParameter ("@BlackListCount",DbType.Int64){Value = reportTotalCount}
												   };

                // Uses the shop's connection string directly with no transaction. The affected-row
                // count becomes the bool result.
                return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, UpdateSql, Parameters) > 0;
            }
            catch (Exception ex)
            {
                // The message is shown for the shop's database, and the rethrow keeps the original
                // exception and stack for the caller.
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Same pattern as the blacklist update, but it writes GroupId. The result is false when no
        /// buyer row has the given LOGINID.
        /// </summary>
        public bool SetBuyerGroup(OnlineShop currentShop, string buyerId, long buyerGroupId)
        {
            Monitor.Enter(currentShop);
            try
            {
                #region CREATE SQL
                string UpdateSql = "update ALI_BUYER_PERSONINFO set GroupId=@GroupId where LOGINID=@LoginId;";
                #endregion

                SQLiteParameter[] Parameters = { 
													   new SQLiteParameter("@LoginId", DbType.String,50) { Value = buyerId },
													   new SQLiteParameter ("@GroupId",DbType.Int64){Value = buyerGroupId}
												   };

                // Returns true only when the UPDATE touched a row. A missing buyer gives false,
                // not an exception.
                return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, UpdateSql, Parameters) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                Monitor.Exit(currentShop);
            }
        }

        /*订单合并*/
        public bool UpdateOrderForMerger(OnlineShop currentShop, AliOrder parentOrder, AliOrder[] mergerOrderList)
        {
            // Held until finally runs, so the whole merge, including the commit or rollback, runs
            // under the shop lock.
            Monitor.Enter(currentShop);
            try
            {
                // A private connection is opened, so the transaction covers only the statements in
                // this method and the helpers it passes the transaction to.
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Steps run in this order: insert the new parent row and take its id,
                            // remove the merged orders' packages, delete merged rows that carry
                            // MergeFlag, point each child's OWNID at the new parent, then write
                            // the parent's packages. The OWNID update needs parentOrder.ID, which
                            // the insert provides.
                            Logger.Info("订单合并");
                            //添加新的合并订单
                            parentOrder.ID = addBasicOrder(parentOrder, transaction);

                            /*item 表示子订单对应的包裹列表*/
                            foreach (var item in mergerOrderList)
                            {
                                //删除订单包裹基础信息
                                foreach (var i in item.OrderPacketInfoList)
                                {
                                    // Product rows are deleted before their packet row, per
                                    // package id taken from the in-memory OrderPacketInfoList, not
                                    // from a table query.
                                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_PACKET_PRODUCT where PACKET_ID = {0}", i.PackageID));
                                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_PACKET where PACKAGEID = {0}", i.PackageID));
                                }

                                // Only orders with MergeFlag set lose their ALI_ORDER_INFO row.
                                // Other merged orders keep theirs and are linked to the new parent
                                // through OWNID below.
                                if (item.MergeFlag)
                                {
                                    //删除老的订单信息
                                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_INFO where [ID] = {0}", item.ID));
                                }
                            }

                            //更新新的合并订单子订单
                            foreach (var item in parentOrder.ChildOrders)
                            {
                                // Each child listed on the new parent gets OWNID set to the
                                // parent's id. For example, children 12 and 15 merged under new
                                // parent 40 end with OWNID = 40.
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("update ALI_ORDER_INFO set [OWNID] = {1} where [ID] = {0}", item.ID, parentOrder.ID));
                            }

                            //插入新的合并订单的包裹列表
                            savePackageList(parentOrder.ID, parentOrder.OrderPacketInfoList, transaction);

                            // Commit happens only after every delete, update and package save has
                            // succeeded; the true result is returned only after it.
                            transaction.Commit();
                            return true;
                        }
                        catch
                        {
                            // Any failure undoes the new parent row and all deletes. The rethrow
                            // then reaches the outer catch, which reports the message before
                            // passing the exception on.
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
            finally
            {
                // Runs on every exit path, including the rethrown exceptions above, so the shop
                // lock is not left held.
                Monitor.Exit(currentShop);
            }
        }

        /*订单拆分*/
        public bool UpdateOrderForSplit(OnlineShop currentShop, AliOrder parentOrder, AliOrder ParentOrder = null)
        {
            // Dissolves a merged order: the parent's packages and its own row are deleted, every
            // child is detached, and each child's packages are saved under the child's id, all in
            // one transaction under the shop lock.
            Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // The parent's packages go first, then the parent row, then each child
                            // is updated. Child rows stay in place; only their OWNID link is
                            // cleared.
                            Logger.Info("订单拆分");
                            //删除订单包裹基础信息
                            foreach (var item in parentOrder.OrderPacketInfoList)
                            {
                                // Rows are removed by the package ids the parent object carries,
                                // products before their packet.
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_PACKET_PRODUCT where PACKET_ID = {0}", item.PackageID));
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_PACKET where PACKAGEID = {0}", item.PackageID));
                            }

                            //如果是合并订单拆分则先删除合并主订单
                            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_INFO where [ID] = {0}", parentOrder.ID));

                            //更新订单状态（做为参数传过来）
                            foreach (var item in parentOrder.ChildOrders)
                            {
                                // ParentOrder is optional. When it is null, the lifted comparison
                                // with null is false for every child, so no Marks are copied.
                                if (item.ID == ParentOrder?.ID)
                                {
                                    // This copies the marks only onto the in-memory child; no
                                    // statement in this method writes Marks to the table.
                                    item.Marks = parentOrder.Marks;
                                }
                                //更新拆分后所有订单为非合并订单[主订单之后为非合并订单]  -- 同步
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("update ALI_ORDER_INFO set [OWNID] = null where [ID] = {0}", item.ID));
                                // Keeps the object graph in step with the row just updated, so the
                                // caller sees the child as no longer belonging to a merged order.
                                item.OwnOrder = null;

                                //插入新的拆分订单的包裹列表--- 同步
                                savePackageList(item.ID, item.OrderPacketInfoList, transaction);
                            }
                            // Reached only after every child has been detached and its packages
                            // saved; an exception in any child rolls all of them back.
                            transaction.Commit();
                            return true;
                        }
                        catch
                        {
                            // Undoes the parent delete and every child update before the exception
                            // goes on to the outer handler.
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
            finally
            {
                Monitor.Exit(currentShop);
            }
        }

        /*拆分合并中的某一些订单*/
        public bool UpdateOrderForSplit(OnlineShop currentShop, AliOrder parentOrder, AliOrder[] aliOrders, AliOrder ParentOrder)
        {
            // Splits only some orders out of a merge. The old parent is deleted, the orders in
            // aliOrders are detached with their packages saved, then ParentOrder is inserted as a
            // new parent for the remaining children, all in one transaction.
            Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // The new parent is inserted only after the old one and the detached
                            // children are done, so the OWNID updates below point at the new id. A
                            // null ParentOrder fails at addBasicOrder and the whole split rolls
                            // back.
                            Logger.Info("拆分合并中的某些订单");
                            //删除订单包裹基础信息
                            foreach (var item in parentOrder.OrderPacketInfoList)
                            {
                                // Packages are taken from the old parent object, products before
                                // their packet, by package id.
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_PACKET_PRODUCT where PACKET_ID = {0}", item.PackageID));
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_PACKET where PACKAGEID = {0}", item.PackageID));
                            }

                            //如果是合并订单拆分则先删除老的主订单
                            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("delete from ALI_ORDER_INFO where [ID] = {0}", parentOrder.ID));

                            //更新订单状态（做为参数传过来）
                            foreach (var item in aliOrders)
                            {
                                //更新拆分后所有订单为非合并订单[主订单之后为非合并订单]  -- 同步
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("update ALI_ORDER_INFO set [OWNID] = null where [ID] = {0}", item.ID));
                                // Clears the in-memory owner so the detached orders match their
                                // rows, which now have a null OWNID.
                                item.OwnOrder = null;

                                //插入新的拆分订单的包裹列表
                                savePackageList(item.ID, item.OrderPacketInfoList, transaction);
                            }

                            //添加新的合并订单
                            ParentOrder.ID = addBasicOrder(ParentOrder, transaction);
                            //更新新的合并订单子订单
                            foreach (var item in ParentOrder.ChildOrders)
                            {
                                // The remaining children are re-linked to the id just returned by
                                // addBasicOrder, for example from old parent 40 to new parent 41.
                                SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, string.Format("update ALI_ORDER_INFO set [OWNID] = {1} where [ID] = {0}", item.ID, ParentOrder.ID));
                            }
                            //插入新的合并订单的包裹列表
                            savePackageList(ParentOrder.ID, ParentOrder.OrderPacketInfoList, transaction);

                            // Commit covers the old parent delete, the detach of the split orders
                            // and the new parent with its packages as one unit.
                            transaction.Commit();
                            return true;
                        }
                        catch
                        {
                            // Any failure restores the old parent and all links, then the outer
                            // catch reports and rethrows.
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
            finally
            {
                Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Sets the SKU text of one ALI_ORDER_PRODUCT row by its id. Returns true when a row was
        /// updated, and false when no row has that id.
        /// </summary>
        public bool UpdateOrderProductForSku(OnlineShop currentShop, int orderProductSqlId, string skuString)
        {
            Monitor.Enter(currentShop);
            try
            {
                // The connection is opened here and passed to the helper, with no transaction, so
                // the single UPDATE commits on its own.
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    StringBuilder insertSql = new StringBuilder();
                    insertSql.Append("update ALI_ORDER_PRODUCT set ");
                    insertSql.Append(" SKU = @SKU");
                    insertSql.Append(" where ID=@ID ");
                    SQLiteParameter[] parameters = {
                                                   new SQLiteParameter("@ID", DbType.Int64, 8) {Value = orderProductSqlId},
                                                   new SQLiteParameter("@SKU", DbType.String, 1000) {Value = skuString}
                                               };
                    // The int id is bound as an Int64 parameter. The affected-row count above zero
                    // becomes the result.
                    return SqliteHelper.ExecuteNonQuery(conn, CommandType.Text, insertSql.ToString(), parameters) > 0;
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Finds one order by its platform order id. If the order belongs to a merged parent, it
        /// returns the child object loaded under that parent, so the result carries its parent
        /// context; otherwise it loads the order row directly. Returns null when no row matches.
        /// </summary>
        public AliOrder GetOrder(OnlineShop currentShop,
            MemberMark[] marks,
            MemberAliLogisticsWay[] logisticsWays,
            long orderId)
        {
            // The lock is taken before the connection is created, and the finally inside the using
            // releases it.
            Monitor.Enter(currentShop);
            // Appending "Read Only=True;" opens this connection for reading only; it is the one
            // passed to getOrderList.
            using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString + "Read Only=True;"))
            {
                try
                {
                    conn.Open();
                    // ifnull turns a missing OWNID into 0, so a stored order gives 0 or a parent
                    // id, while an unknown order id gives no row at all.
                    var queryOwnSql = "select ifnull(OWNID,0) from ali_order_info where order_id = " + orderId;
                    // This scalar runs on its own connection from the plain connection string, not
                    // on conn.
                    var ownId = SqliteHelper.ExecuteScalar(currentShop.OrderConnectionString, CommandType.Text, queryOwnSql);
                    // Null means no ali_order_info row has this order_id, which falls through to
                    // the null return.
                    if (ownId != null)
                    {
                        // A positive value is the primary key of the merged parent row, and 0
                        // means the order is not part of a merge.
                        var ownIdValue = Convert.ToInt32(ownId);
                        if (ownIdValue > 0)
                        {
                            // Loads the parent row by its Id, so its ChildOrders are available to
                            // search for the requested order.
                            var order = getOrderList(conn, currentShop, marks, logisticsWays, " where info.[Id] =" + ownIdValue,false);
                            // Only a parent flagged as merged is searched. A parent found without
                            // MergeFlag, or no parent row, falls through to return null.
                            if (order.Length > 0 && order[0].MergeFlag)
                            {
                                // For example, order 1001 stored with OWNID 7 loads row 7 and
                                // returns the child whose OrderID is 1001, or null if that child
                                // is not among ChildOrders.
                                return order[0].ChildOrders.FirstOrDefault(c => c.OrderID == orderId);
                            }
                        }
                        else
                        {
                            // An order that is not merged is loaded by its own order_id, and the
                            // first match, or null, is returned.
                            return getOrderList(conn, currentShop, marks, logisticsWays, " where info.[order_id] =" + orderId,false).FirstOrDefault();
                        }
                    }

                    // Reached when the order id is unknown, or when a non-zero OWNID did not lead
                    // to a merged parent containing this order.
                    return null;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
                finally
                {
                    Monitor.Exit(currentShop);
                }
            }
        }

        /// <summary>
        /// Reports whether an ali_order_info row exists for the given order id, using a read-only
        /// connection under the shop lock.
        /// </summary>
        public bool Exist(OnlineShop currentShop, long orderId)
        {
            Monitor.Enter(currentShop);
            try
            {
                // ExecuteScalar gives null when the query returns no row, so only a missing order
                // yields null here.
                var storedOrderId = SqliteHelper.ExecuteScalar(currentShop.OrderConnectionString + "Read Only=True;", CommandType.Text, "select order_id from ali_order_info where order_id = " + orderId);
                // Any returned order_id, even if several rows share it, counts as existing.
                return storedOrderId != null;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                Monitor.Exit(currentShop);
            }
        }
    }
}
