/*
 * Writes order marks, local states, remarks, delete cascades and packet records to each shop's
 * SQLite order database. Every public method locks on the OnlineShop object with Monitor and
 * releases it in a finally block. Failures are reported through
 * StaticConfiguration.DatabaseShowMessage with the shop's connection string and then rethrown.
 * Methods that run several statements do them in one transaction that commits on success and rolls
 * back and rethrows on failure. The private helpers AddOrderPacket and setMark, and the called
 * addPacketOrderProduct and updateProUnitCost, take the caller's transaction or connection, so
 * they run inside the public method's unit of work. Several methods also change the passed
 * AliOrder or OrderPacketInfo objects (LocalRemark, LocalState, PackageID, OrderPacketInfoList) so
 * callers see the new values.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {
        /// <summary>
        /// Opens a fresh connection to the shop's order database and returns whatever
        /// updateProUnitCost reports for it. No transaction is begun here, so updateProUnitCost
        /// works on the bare open connection.
        /// </summary>
        public bool UpdateProductUnitCost(OnlineShop currentShop, AliOrderProduct orderProduct)
        {
            // The OnlineShop instance is the lock object for every method in this class part.
            // Writes to one shop through these methods therefore run one at a time, while
            // different shops can proceed in parallel. The matching Monitor.Exit is in the finally
            // block so the lock is freed even when an exception is rethrown.
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    return updateProUnitCost(orderProduct, conn);
                }
            }
            catch (Exception ex)
            {
                // The message is shown with the connection string before the bare throw, which
                // rethrows the same exception with its original stack for the caller.
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// 添加包裹
        /// </summary>
        /// <param name="orderPacketInfo"></param>
        /// <param name="transaction"></param>
        private void AddOrderPacket(OrderPacketInfo orderPacketInfo, SQLiteTransaction transaction)
        {
            try
            {
                // Inserts one ALI_ORDER_PACKET row inside the caller's transaction and writes the
                // new row id back to orderPacketInfo.PackageID. SplitPacket relies on that id
                // being set before it inserts the new packet's product rows. The log entry records
                // the ship order id, the package code and both product lists before anything is
                // written.
                LoggerInfo("添加新的包裹", orderPacketInfo.ShipOrder.ID,
                                        orderPacketInfo.PackageCode,
                                        orderPacketInfo.ShipOrder.OrderProducts,
                                        orderPacketInfo.PacketOrderProductList);

                // An empty or whitespace package code stops the insert before any SQL runs. The
                // thrown exception reaches the caller's catch, which rolls back its whole
                // transaction, including any deletes done earlier in it.
                if (string.IsNullOrWhiteSpace(orderPacketInfo.PackageCode))
                {
                    throw new ArgumentNullException("PackageCode");
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into ALI_ORDER_PACKET(");
                strSql.Append("PACKAGE_CODE,ORDER_AUTOID,LOGISTICS_DISPLAY_NAME,LOGISTICS_SERVICE_NAME,GOODSSENDTIME,TRACKINGNUMBER,RECEIVESTATUS,GmtReceived,MEMO");
                strSql.Append(",THIRDPARTY_LOGISTICS");
                strSql.Append(",TRACKING_WEBSITE");
                strSql.Append(",LogisticsCarrier");
                strSql.Append(",DeliveryCount");
                strSql.Append(",LogisticsCompany");
                strSql.Append(",LogisticsChannel");
                strSql.Append(",LogisticsClientAccountId");
                strSql.Append(",LogisticsJson");
                strSql.Append(",SendGoodsOperator");
                strSql.Append(",FreightCurrency");
                strSql.Append(",OldTrackingNumber");
                strSql.Append(",IsInsure");
                strSql.Append(",InsuranceValue");
                strSql.Append(",ActualCarrier");
                strSql.Append(") values (");
                strSql.Append("@PACKAGE_CODE,@ORDER_AUTOID,@LOGISTICS_DISPLAY_NAME,@LOGISTICS_SERVICE_NAME,@GOODSSENDTIME,@TRACKINGNUMBER,@RECEIVESTATUS,@GmtReceived,@MEMO");
                strSql.Append(",@THIRDPARTY_LOGISTICS");
                strSql.Append(",@TRACKING_WEBSITE");
                strSql.Append(",@LogisticsCarrier");
                strSql.Append(",@DeliveryCount");
                strSql.Append(",@LogisticsCompany");
                strSql.Append(",@LogisticsChannel");
                strSql.Append(",@LogisticsClientAccountId");
                strSql.Append(",@LogisticsJson");
                strSql.Append(",@SendGoodsOperator");
                strSql.Append(",@FreightCurrency");
                strSql.Append(",@OldTrackingNumber");
                strSql.Append(",@IsInsure");
                strSql.Append(",@InsuranceValue");
                strSql.Append(",@ActualCarrier");
                strSql.Append("); ");
                // The select runs in the same command on the same connection as the insert, so
                // last_insert_rowid() yields the id of the row just added. Because it selects from
                // the table, it returns one identical row per packet row, and ExecuteScalar takes
                // the first of them. The table holds at least the new row, so a value is always
                // returned after a successful insert.
                strSql.Append("select last_insert_rowid() from ALI_ORDER_PACKET;");

                // When Logistics is null, both logistics name columns are stored as empty strings;
                // every other value is passed as it stands on the object. LogisticsCompany is
                // stored as its Int32 enum value and SendGoodsOperator is narrowed through int to
                // a byte. The JSON column is filled from GetPackageLogisticsJsonString at insert
                // time.
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@PACKAGE_CODE", DbType.String,50){Value=orderPacketInfo.PackageCode},
                    new SQLiteParameter("@ORDER_AUTOID", DbType.Int64,8){Value=orderPacketInfo.ShipOrderSeqId},
                    new SQLiteParameter("@LOGISTICS_DISPLAY_NAME", DbType.String, 100){
                        Value=orderPacketInfo.Logistics!=null?orderPacketInfo.Logistics.DisplayName:string.Empty
                    },
                    new SQLiteParameter("@LOGISTICS_SERVICE_NAME", DbType.String,100){ Value=orderPacketInfo.Logistics!=null?orderPacketInfo.Logistics.ServiceName:string.Empty
                    },
                    new SQLiteParameter("@GOODSSENDTIME", DbType.DateTime){Value=orderPacketInfo.GoodsSendTime},
                    new SQLiteParameter("@TRACKINGNUMBER", DbType.String,100){Value=orderPacketInfo.TrackingNumber},
                    new SQLiteParameter("@RECEIVESTATUS", DbType.String, 100){
                    Value=orderPacketInfo.ReceiveStatus},
                    new SQLiteParameter("@GmtReceived", DbType.DateTime){Value=orderPacketInfo.GmtReceived},
                    new SQLiteParameter("@MEMO", DbType.String,500){Value=orderPacketInfo.Memo},
                    new SQLiteParameter("@THIRDPARTY_LOGISTICS", DbType.String,100){Value=orderPacketInfo.ThirdpartyLogistics},
                    new SQLiteParameter("@TRACKING_WEBSITE", DbType.String,100){Value=orderPacketInfo.TrackingWebsite},
                    new SQLiteParameter("@LogisticsCarrier", DbType.String,256){Value=orderPacketInfo.LogisticsCarrier},
                    new SQLiteParameter("@DeliveryCount", DbType.Int32){Value=orderPacketInfo.DeliveryCount},
                    new SQLiteParameter("@LogisticsCompany", DbType.Int32){Value=(Int32)orderPacketInfo.LogisticsCompany},
                    new SQLiteParameter("@LogisticsChannel", DbType.String,178){Value=orderPacketInfo.LogisticsChannel},
                    new SQLiteParameter("@LogisticsClientAccountId", DbType.Int32){Value=orderPacketInfo.LogisticsClientAccountId},
                    new SQLiteParameter("@DRPError", DbType.String,500){Value=orderPacketInfo.DRPErrorMessage},
                    new SQLiteParameter("@LogisticsJson", DbType.String,1000){Value=orderPacketInfo.GetPackageLogisticsJsonString()},
                    new SQLiteParameter("@SendGoodsOperator",DbType.Byte){Value=(byte)(int)orderPacketInfo.SendGoodsOperator},
                    new SQLiteParameter("@FreightCurrency",DbType.String,20){Value=orderPacketInfo.FreightCurrency},
                    new SQLiteParameter("@OldTrackingNumber",DbType.String,100){Value=orderPacketInfo.OldTrackingNumber},
                    new SQLiteParameter("@IsInsure",DbType.Boolean){ Value=orderPacketInfo.IsInsure},
                    new SQLiteParameter("@InsuranceValue",DbType.Double){Value=orderPacketInfo.InsuranceValue},
                    new SQLiteParameter("@ActualCarrier",DbType.String,256){Value=orderPacketInfo.ActualCarrier}

				};
                // Binding the command to transaction.Connection and the transaction makes the
                // insert part of the caller's unit of work, so it commits or rolls back together
                // with the caller's other statements.
                using (SQLiteCommand cmd = new SQLiteCommand(strSql.ToString(),
                    transaction.Connection, transaction))
                {
                    cmd.Parameters.AddRange(parameters);
                    // Converts the scalar to Int64 and stores it as the packet's PackageID.
                    orderPacketInfo.PackageID = Convert.ToInt64(cmd.ExecuteScalar());
                    Logger.Info(string.Format("包裹保存成功，订单号：{0}；包裹号：{1}", orderPacketInfo.ShipOrderSeqId, orderPacketInfo.PackageCode));

                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 更新买家留言备注
        /// </summary>
        /// <param name="order"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public void UpdateLocalRemark(OnlineShop currentShop, AliOrder order, string value)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                // Stores a new LOCAL_REMARK for the ALI_ORDER_INFO row whose ID equals order.ID.
                // The stored text passes through CommonDAL.ReplaceString, while order.LocalRemark
                // receives the raw value.
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            StringBuilder strSql = new StringBuilder();
                            strSql.Append("update ALI_ORDER_INFO set ");
                            strSql.Append(" LOCAL_REMARK = @LOCAL_REMARK ");
                            strSql.Append(" where ID=@ID ");
                            SQLiteParameter[] parameters = {
					            new SQLiteParameter("@ID", DbType.Int64,8){Value=order.ID},
                                new SQLiteParameter("@LOCAL_REMARK", DbType.String,1000){Value=CommonDAL.ReplaceString(value)}
				            };
                            SqliteHelper.ExecuteNonQuery(tran, System.Data.CommandType.Text, strSql.ToString(), parameters);
                            // The in-memory remark is set after the update but before Commit, so
                            // if Commit throws, the object already holds the new text while the
                            // database keeps the old one.
                            order.LocalRemark = value;
                            tran.Commit();
                        }
                        catch
                        {
                            // The rollback runs before the finally closes the connection, and the
                            // exception then goes to the outer catch for reporting.
                            tran.Rollback();
                            throw;
                        }
                        finally { conn.Close(); }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Rewrites the exception marks of several orders in one transaction. Each dictionary key
        /// is an ALI_ORDER_INFO ID and its list is handed to setMark. If any single update throws,
        /// every update made in this call is rolled back. An empty dictionary commits nothing and
        /// still returns true.
        /// </summary>
        public bool SetMark(OnlineShop currentShop, Dictionary<long, IList<MemberMark>> dic)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            foreach (KeyValuePair<long, IList<MemberMark>> pair in dic)
                            { setMark(pair.Key, pair.Value, tran); }
                            tran.Commit();
                            return true;
                        }
                        catch
                        {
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
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Stores one order's marks. The list is joined by ContractHelper.marksJion into
        /// EXCEPTIONINFO, and the IsException flag is 1 when at least one mark has MType Exception,
        /// otherwise 0. A null list writes an empty EXCEPTIONINFO and a flag of 0.
        /// </summary>
        private void setMark(long Id, IEnumerable<MemberMark> markList, SQLiteTransaction transaction)
        {
            string marksValue = string.Empty;
            bool IsException = false;
            if (markList != null)
            {
                marksValue = ContractHelper.marksJion(markList.ToArray());
                IsException = markList.Contains(mk => mk.MType == MarkType.Exception);
            }
            // Only the mark text is a parameter; the flag and the long Id are formatted into the
            // SQL text. For example, Id 42 with one Exception mark gives "update ALI_ORDER_INFO
            // set EXCEPTIONINFO=@EXCEPTIONINFO,IsException = 1 where ID=42;".
            string format = "update ALI_ORDER_INFO set EXCEPTIONINFO=@EXCEPTIONINFO,IsException = {0} where ID={1};";
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(format, IsException ? 1 : 0, Id);
            SQLiteParameter[] parameters = {
                new SQLiteParameter("@EXCEPTIONINFO", DbType.String){Value=marksValue}
            };
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sb.ToString(), parameters);
        }

        /// <summary>
        /// Sets LOCALSTATE for a batch of orders and all their child orders with a single UPDATE
        /// inside one transaction. It returns true after commit and rethrows on failure.
        /// </summary>
        public bool SetLocalState(OnlineShop currentShop, IEnumerable<AliOrder> orders, AliOrderLocalState localState)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            List<long> ids = new List<long>();
                            // Collects the ID of each order followed by its children's IDs. For
                            // example, order 5 with children 6 and 7, then order 9, gives the list
                            // 5,6,7,9.
                            foreach (AliOrder order in orders)
                            {
                                ids.Add(order.ID);
                                // The in-memory LocalState is set while the IDs are gathered,
                                // before the SQL runs. A later rollback therefore leaves these
                                // objects showing the new state.
                                order.LocalState = localState;
                                if (order.ChildOrders != null && order.ChildOrders.Length > 0)
                                {
                                    foreach (AliOrder childOrder in order.ChildOrders)
                                    {
                                        childOrder.LocalState = localState;
                                        ids.Add(childOrder.ID);
                                    }
                                }
                            }
                            string format = "update ALI_ORDER_INFO set LOCALSTATE={0} where ID in({1});";
                            StringBuilder sb = new StringBuilder();
                            // The enum's integer value and the joined IDs are formatted into the
                            // statement. With state value 2 and the list above, this yields
                            // "update ALI_ORDER_INFO set LOCALSTATE=2 where ID in(5,6,7,9);".
                            sb.AppendFormat(format, (int)localState, string.Join(",", ids.Select(s => s)));
                            SqliteHelper.ExecuteNonQuery(tran, CommandType.Text, sb.ToString());
                            tran.Commit();
                            return true;
                        }
                        catch
                        {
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
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Single-order form of SetLocalState. It gathers the order's ID and its children's IDs,
        /// sets LocalState on each object, and runs one UPDATE with an IN list inside a
        /// transaction.
        /// </summary>
        public bool SetLocalState(OnlineShop currentShop, AliOrder orders, AliOrderLocalState localState)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            List<long> ids = new List<long>();
                            ids.Add(orders.ID);
                            orders.LocalState = localState;
                            if (orders.ChildOrders != null && orders.ChildOrders.Length > 0)
                            {
                                foreach (AliOrder childOrder in orders.ChildOrders)
                                {
                                    childOrder.LocalState = localState;
                                    ids.Add(childOrder.ID);
                                }
                            }
                            string format = "update ALI_ORDER_INFO set LOCALSTATE={0} where ID in({1});";
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat(format, (int)localState, string.Join(",", ids.Select(s => s)));
                            SqliteHelper.ExecuteNonQuery(tran, CommandType.Text, sb.ToString());
                            tran.Commit();
                            return true;
                        }
                        catch
                        {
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
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// 删除绑定信息
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool ShiftDelete(OnlineShop currentShop, AliOrder order)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // Deletes an order and its dependent rows as one multi-statement batch
                            // in a transaction. Product and issue rows are keyed by the platform
                            // OrderID, while packet rows use ORDER_AUTOID, which is matched
                            // against the local order.ID.
                            Logger.Info(string.Format("删除订单:{0} {1}", order.ID, order.OrderID));
                            StringBuilder sbSql = new StringBuilder();
                            // A plain order, with a positive OrderID and no merge flag, only needs
                            // its own issue and product rows removed here. Any other order is
                            // treated as merged and is cleaned up through its children.
                            if (order.OrderID > 0 && !order.MergeFlag)
                            {
                                sbSql.AppendFormat("delete from  ALI_ORDER_ISSUEINFO where ORDERID={0};", order.OrderID);
                                sbSql.AppendFormat("delete from ALI_ORDER_PRODUCT where ORDER_ID={0};", order.OrderID);
                            }
                            else
                            {
                                // For a merged order, the children's OrderIDs select their issue,
                                // product and info rows. Each child's packets then have their
                                // product rows removed. This branch reads ChildOrders and each
                                // child's OrderPacketInfoList, so both must be non-null when it
                                // runs. For example, children with OrderID 11 and 12 give "delete
                                // from ALI_ORDER_PRODUCT where ORDER_ID in(11,12);".
                                string OrderIDs = string.Join(",", order.ChildOrders.Select(s => s.OrderID));
                                sbSql.AppendFormat("delete from  ALI_ORDER_ISSUEINFO where ORDERID in ({0});", OrderIDs);
                                sbSql.AppendFormat("delete from ALI_ORDER_PRODUCT where ORDER_ID in({0});", OrderIDs);
                                sbSql.AppendFormat(" delete from ALI_ORDER_INFO where ORDER_ID in ({0});", OrderIDs);
                                foreach (AliOrder childOrder in order.ChildOrders)
                                {
                                    sbSql.AppendFormat("delete from ALI_PACKET_PRODUCT where PACKET_ID in ({0});",
                                        string.Join(",", childOrder.OrderPacketInfoList.Select(s => s.PackageID)));
                                }
                            }
                            // These steps run for both kinds of order. They remove the product
                            // rows of the order's own packets, the packets that point to order.ID,
                            // and finally the order's own info row.
                            string packetIDs = string.Join(",", order.OrderPacketInfoList.Select(s => s.PackageID));
                            sbSql.AppendFormat("delete from ALI_PACKET_PRODUCT where PACKET_ID in ({0});", packetIDs);
                            sbSql.AppendFormat("delete from  ALI_ORDER_PACKET where ORDER_AUTOID={0};", order.ID);
                            sbSql.AppendFormat(" delete from ALI_ORDER_INFO where ID={0};", order.ID);

                            // The whole batch goes out in a single ExecuteNonQuery call, so any
                            // failing statement rolls back every delete before it.
                            SqliteHelper.ExecuteNonQuery(tran, CommandType.Text, sbSql.ToString());

                            tran.Commit();
                            return true;
                        }
                        catch
                        {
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
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// 仅更新包裹错误消息
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderPacketInfo"></param>
        /// <returns></returns>
        public bool UpdateOrderPacketErrorMessage(OnlineShop currentShop, OrderPacketInfo orderPacketInfo)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                // Changes only ERROR_MESSAGE on the packet row matched by PackageID, without a
                // transaction. The SqliteHelper overload used here takes the connection string
                // directly. It returns true only when at least one row matched.
                LoggerInfo("仅更新包裹错误信息", orderPacketInfo.ShipOrder.ID, orderPacketInfo.PackageCode, null, null);

                StringBuilder strSql = new StringBuilder();
                strSql.Append("update ALI_ORDER_PACKET set ");
                strSql.Append(" ERROR_MESSAGE = @ERROR_MESSAGE  ");
                strSql.Append(" where PACKAGEID=@PACKAGEID ");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@PACKAGEID", DbType.Int64,8){ Value=orderPacketInfo.PackageID},
                    new SQLiteParameter("@ERROR_MESSAGE", DbType.String,500){ Value=orderPacketInfo.ErrorMessage}	};
                return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, System.Data.CommandType.Text, strSql.ToString(), parameters) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// 拆分包裹
        /// </summary>
        /// <returns></returns>
        public bool SplitPacket(OnlineShop currentShop, OrderPacketInfo fromPacketInfo, OrderPacketInfo newPacketInfo)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // Steps run in a fixed order. First, every product row of the source
                            // packet is removed. Then the new packet is inserted, which gives
                            // newPacketInfo its PackageID. Next, the source packet's remaining
                            // list is re-inserted. Last, the new packet's list is inserted.
                            Logger.Info("拆分包裹");
                            string sql = string.Format("delete from ALI_PACKET_PRODUCT where  PACKET_ID='{0}'",
                                fromPacketInfo.PackageID);
                            SqliteHelper.ExecuteNonQuery(tran, CommandType.Text, sql);

                            AddOrderPacket(newPacketInfo, tran);

                            // The source packet's product rows are rebuilt entirely from
                            // fromPacketInfo.PacketOrderProductList. Whatever that list holds at
                            // call time is what the source packet holds afterwards.
                            foreach (PacketOrderProduct item in fromPacketInfo.PacketOrderProductList)
                            {
                                addPacketOrderProduct(item, tran);
                            }
                            foreach (PacketOrderProduct item in newPacketInfo.PacketOrderProductList)
                            {
                                // Each moved item is pointed at newPacketInfo before it is
                                // inserted. At this point AddOrderPacket has already assigned
                                // newPacketInfo.PackageID.
                                item.OwnPacket = newPacketInfo;
                                addPacketOrderProduct(item, tran);
                            }
                            // The result of Add is assigned back to the ship order's packet list
                            // before Commit. If Commit fails, the in-memory list already contains
                            // the new packet.
                            fromPacketInfo.ShipOrder.OrderPacketInfoList = fromPacketInfo.ShipOrder.OrderPacketInfoList.Add(newPacketInfo);
                            tran.Commit();
                            return true;
                        }
                        catch
                        {
                            tran.Rollback();
                            throw;
                        }
                        finally { conn.Close(); }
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
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// 删除包裹信息并添加新的包裹信息
        /// </summary>
        /// <returns></returns>
        public bool DeletePacketAndAddNewOrderPacket(OnlineShop currentShop, long[] PacketID, OrderPacketInfo opi)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // Deletes each packet listed in PacketID together with its product
                            // rows, then replaces the product rows of opi's packet with
                            // opi.PacketOrderProductList. opi's own ALI_ORDER_PACKET row is kept.
                            LoggerInfo("更新包裹信息， 删除原有包裹资料。添加新的包裹信息，删除的包裹号：" + string.Join(",", PacketID),
                                                opi.ShipOrder.ID, opi.PackageCode, opi.ShipOrder.OrderProducts, opi.PacketOrderProductList);
                            StringBuilder strSql = new StringBuilder();
                            const string str = "delete from ALI_ORDER_PACKET where  PACKAGEID={0};delete from ALI_PACKET_PRODUCT where PACKET_ID={0};";
                            // For example, ids 3 and 4 append "delete from ALI_ORDER_PACKET where
                            // PACKAGEID=3;delete from ALI_PACKET_PRODUCT where PACKET_ID=3;" and
                            // the same pair for 4. An empty array leaves only the deletion for
                            // opi's packet.
                            foreach (var i in PacketID)
                            {
                                strSql.AppendFormat(str, i);
                            }
                            // This is the last statement in the batch, so it needs no trailing
                            // semicolon. It clears opi's current product rows so the loop below
                            // does not add duplicates of them.
                            strSql.Append("delete from ALI_PACKET_PRODUCT where PACKET_ID=" + opi.PackageID);
                            SqliteHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString());


                            // The rows are re-inserted in the same transaction as the deletes, so
                            // a failure on any item also restores the deleted packets.
                            foreach (PacketOrderProduct item in opi.PacketOrderProductList)
                            {
                                addPacketOrderProduct(item, tran);
                            }

                            tran.Commit();
                            return true;
                        }
                        catch
                        {
                            tran.Rollback();
                            throw;
                        }
                        finally { conn.Close(); }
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
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// 更新包裹运单号
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="packages"></param>
        /// <returns></returns>
        public bool UpdatePackageInfoTRACKINGNUMBER(OnlineShop currentShop, params OrderPacketInfo[] packages)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // Updates the tracking number and old tracking number of each given
                            // package in one transaction. Every package is logged, but only those
                            // with a positive PackageID are written, since PackageID is the row id
                            // that AddOrderPacket assigns. An empty argument list commits nothing
                            // and returns true.
                            foreach (OrderPacketInfo opi in packages)
                            {
                                Logger.Info(string.Format("更新包裹运单号:{0},{1},{2}", opi.PackageID, opi.TrackingNumber, opi.OldTrackingNumber));
                                SQLiteParameter[] parameters = {
					                new SQLiteParameter("@PACKAGEID", DbType.Int64){Value=opi.PackageID},
                                    new SQLiteParameter("@TRACKINGNUMBER", DbType.String,100){Value=opi.TrackingNumber},
                                    new SQLiteParameter("@OldTrackingNumber", DbType.String,20){ Value=opi.OldTrackingNumber}
				                };
                                // A package whose PackageID is zero or negative is skipped without
                                // error, and the remaining packages are still updated.
                                if (opi.PackageID > 0)
                                {
                                    StringBuilder strSql = new StringBuilder();
                                    strSql.AppendLine("update [ALI_ORDER_PACKET] set ");
                                    strSql.AppendLine("  [TRACKINGNUMBER]=@TRACKINGNUMBER, [OldTrackingNumber]=@OldTrackingNumber where [PACKAGEID]=@PACKAGEID ");

                                    SqliteHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameters);
                                }
                            }
                            tran.Commit();
                            return true;
                        }
                        catch
                        {
                            tran.Rollback();
                            throw;
                        }
                        finally { conn.Close(); }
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
                System.Threading.Monitor.Exit(currentShop);
            }
        }
    }
}
