/*
 * Persists Alibaba order, package and package-product changes into a per-shop SQLite database,
 * using the connection string of the OnlineShop passed in. Every public method here except
 * existOrderByOrderID takes Monitor on that shop object. Each opens its own connection and runs
 * either one statement or several statements inside a transaction. Errors raised inside their try
 * blocks are shown through StaticConfiguration.DatabaseShowMessage and then rethrown, so callers
 * still see the exception. The private helpers take an already open transaction from a public
 * caller and never commit or roll back themselves; some copy the saved values or new row IDs back
 * onto the in-memory entities.
 */
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using System;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 阿里巴巴存于Sqlite
    /// </summary>
 public partial   class MSOrderDAL:IMSOrderDAL
    {
        /// <summary>
        ///  更新包裹信息
        /// </summary>
        /// <param name="packages"></param>
        /// <returns></returns>
        public bool UpdatePackageInfo2(OnlineShop currentShop, params OrderPacketInfo[] packages)
        {
            // Locking on the shop instance makes the locked methods of this class run one at a
            // time for the same OnlineShop, so their writes to that shop's SQLite file do not
            // interleave; the matching Exit is in the outer finally.
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection spConnection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    spConnection.Open();
                    // All packages of this call are written in one transaction: if any update
                    // throws, the updates already made for earlier packages in the loop are undone
                    // as well.
                    using (var transaction = spConnection.BeginTransaction())
                    {
                        try
                        {

                            foreach (OrderPacketInfo item in packages)
                            {
                                // The log entry is written for every package, including the ones
                                // skipped below because they have no positive ID.
                                LoggerInfo(string.Format("更新包裹,包裹ID:{0}", item.PackageID),
                                    item.ShipOrder.ID,
                                    item.PackageCode,
                                    item.ShipOrder.OrderProducts, item.PacketOrderProductList);

                                // Parameters are rebuilt for each package. A null Logistics maps
                                // to empty display and service names, and SendGoodsOperator is
                                // stored as its byte value. LogisticsOnlineDeliveryTime becomes
                                // text in yyyy-MM-dd HH:mm:ss form, or null when it has no value.
                                // GENERATE_DATETIME is stamped with the local time of this call.
                                SQLiteParameter[] parameters ={
                                         new SQLiteParameter("@PACKAGEID", DbType.Int64){ Value=item.PackageID},
                                         new SQLiteParameter("@ORDER_AUTOID",DbType.Int64){Value=item.ShipOrder.ID},
                                         new SQLiteParameter("@PACKAGE_CODE",DbType.String,100){ Value=item.PackageCode },
                                         new SQLiteParameter("@LOGISTICS_DISPLAY_NAME",DbType.String,100){ Value=item.Logistics==null?string.Empty:item.Logistics.DisplayName},
                                         new SQLiteParameter("@LOGISTICS_SERVICE_NAME",DbType.String,100){ Value=item.Logistics==null?string.Empty:item.Logistics.ServiceName},
                                         new SQLiteParameter("@GOODSSENDTIME",DbType.DateTime){ Value=item.GoodsSendTime},
                                         new SQLiteParameter("@TRACKINGNUMBER",DbType.String,100){ Value=item.TrackingNumber},
                                         new SQLiteParameter("@TRACKING_WEBSITE",DbType.String,1000){ Value=item.TrackingWebsite},
                                         new SQLiteParameter("@LogisticsCarrier",DbType.String,256){ Value=item.LogisticsCarrier},
                                         new SQLiteParameter("@RECEIVESTATUS",DbType.String,100){ Value=item.ReceiveStatus},
                                         new SQLiteParameter("@GmtReceived",DbType.DateTime){ Value=item.GmtReceived},
                                         new SQLiteParameter("@GENERATE_DATETIME",DbType.DateTime){ Value=DateTime.Now},
                                         new SQLiteParameter("@MEMO",DbType.String,500){ Value=item.Memo},
                                         new SQLiteParameter("@THIRDPARTY_LOGISTICS",DbType.String,100){ Value=item.ThirdpartyLogistics},
                                         new SQLiteParameter("@ERROR_MESSAGE",DbType.String,500){ Value=item.ErrorMessage},
                                         new SQLiteParameter("@IsReceipt",DbType.Boolean){ Value=item.IsReceipt},
                                         new SQLiteParameter("@SUBMIT_SUCCESS_ORDERS",DbType.String,500){ Value=item.SubmitSuccessOrders},
                                         new SQLiteParameter("@ISSUBMIT",DbType.Boolean){ Value=item.IsSubmit},
                                         new SQLiteParameter("@WEIGHT",DbType.Double){ Value=item.Weight},
                                         new SQLiteParameter("@FREIGHT",DbType.Double){ Value=item.Freight},
                                         new SQLiteParameter("@DeclareValue",DbType.String,200){ Value=item.DeclareValue},
                                         new SQLiteParameter("@PostAccountId",DbType.String,500){ Value=item.PostAccountId},
                                         new SQLiteParameter("@PostAccountName",DbType.String,200){ Value=item.PostAccountName},
                                         new SQLiteParameter("@PostAccountAddress",DbType.String,500){ Value=item.PostAccountAddress},
                                         new SQLiteParameter("@ReturnPostOffice",DbType.String,200){ Value=item.ReturnPostOffice},
                                         new SQLiteParameter("@DeliveryCount",DbType.Int32){ Value=item.DeliveryCount},
                                         new SQLiteParameter("@DRPError",DbType.String,500){ Value=item.DRPErrorMessage},
                                         new SQLiteParameter("@LogisticsJson",DbType.String,1000){ Value=item.GetPackageLogisticsJsonString()},
                                         new SQLiteParameter("@SendGoodsOperator",DbType.Byte){ Value=(byte)item.SendGoodsOperator},
                                         new SQLiteParameter("@FreightCurrency",DbType.String,20){ Value=item.FreightCurrency},
                                         new SQLiteParameter("@OldTrackingNumber",DbType.String,20){ Value=item.OldTrackingNumber},
                                         new SQLiteParameter("@IsInsure",DbType.Boolean){ Value=item.IsInsure},
                                         new SQLiteParameter("@InsuranceValue",DbType.Double){ Value=item.InsuranceValue},
                                         new SQLiteParameter("@TrackingExpirationTime",DbType.DateTime){ Value=item.TrackingExpirationTime},
                                         new SQLiteParameter("@ActualCarrier",DbType.String,256){ Value=item.ActualCarrier},
                                         new SQLiteParameter("@LOGISTICS_ONLINEDELIVERYTIME",DbType.String){ Value=item.LogisticsOnlineDeliveryTime==null?(string)null:item.LogisticsOnlineDeliveryTime.Value.ToString("yyyy-MM-dd HH:mm:ss")}
                                     };
                                // Only packages that already have a row (positive PackageID) are
                                // updated; a package with ID 0 or below is neither inserted nor
                                // reported here. New package rows are inserted through
                                // AddOrderPacket, as AddOrderProduct does.
                                if (item.PackageID > 0)
                                {
                                    StringBuilder sbUpdate = new StringBuilder();
                                    sbUpdate.AppendLine("update [ALI_ORDER_PACKET] set ");
                                    // The row is matched on PACKAGEID, and each listed column is
                                    // overwritten with the item's current property value.
                                    sbUpdate.AppendLine(" [ORDER_AUTOID]=@ORDER_AUTOID, [PACKAGE_CODE]=@PACKAGE_CODE, [LOGISTICS_DISPLAY_NAME]=@LOGISTICS_DISPLAY_NAME, [LOGISTICS_SERVICE_NAME]=@LOGISTICS_SERVICE_NAME, [GOODSSENDTIME]=@GOODSSENDTIME, [TRACKINGNUMBER]=@TRACKINGNUMBER, [TRACKING_WEBSITE]=@TRACKING_WEBSITE, [RECEIVESTATUS]=@RECEIVESTATUS, [GmtReceived]=@GmtReceived, [GENERATE_DATETIME]=@GENERATE_DATETIME, [MEMO]=@MEMO, [THIRDPARTY_LOGISTICS]=@THIRDPARTY_LOGISTICS, [ERROR_MESSAGE]=@ERROR_MESSAGE, [SUBMIT_SUCCESS_ORDERS]=@SUBMIT_SUCCESS_ORDERS, [ISSUBMIT]=@ISSUBMIT, [WEIGHT]=@WEIGHT, [FREIGHT]=@FREIGHT, [DeclareValue]=@DeclareValue, [PostAccountId]=@PostAccountId, [PostAccountName]=@PostAccountName, [PostAccountAddress]=@PostAccountAddress,[ReturnPostOffice]=@ReturnPostOffice,[DeliveryCount]=@DeliveryCount,[LogisticsJson]=@LogisticsJson,[SendGoodsOperator]=@SendGoodsOperator,[FreightCurrency]=@FreightCurrency,[OldTrackingNumber]=@OldTrackingNumber,[IsInsure]=@IsInsure,[InsuranceValue]=@InsuranceValue,[TrackingExpirationTime]=@TrackingExpirationTime,[LogisticsCarrier]=@LogisticsCarrier,[ActualCarrier]=@ActualCarrier,[LOGISTICS_ONLINEDELIVERYTIME]=@LOGISTICS_ONLINEDELIVERYTIME where [PACKAGEID]=@PACKAGEID ");
                                    // Passing the transaction makes this statement part of the
                                    // single commit below.
                                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sbUpdate.ToString(), parameters);
                                }
                            }

                            transaction.Commit();
                            // True is returned once the commit succeeds, even when no package had
                            // a positive ID and nothing was updated.
                            return true;
                        }
                        catch
                        {
                            // After the rollback the exception continues to the outer handler,
                            // which reports it before rethrowing.
                            transaction.Rollback();
                            throw;
                        }
                        finally
                        {

                            spConnection.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is shown together with the connection string, and the bare throw
                // that follows keeps the original stack trace.
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                // Released in finally, so the lock is freed on success and on failure alike.
                System.Threading.Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Inserts one package-product link row and stores the new row ID back into packet.ID.
        /// Package ID, order ID, product ID, quantity and the success flag are formatted into the
        /// SQL text as numbers, with IsSubmitSuccess written as 1 or 0. Store code and SKU are
        /// bound as parameters, with null turned into an empty string. The PackageID of
        /// packet.OwnPacket is written as it stands, so the package row has to be inserted first.
        /// </summary>
        private void addPacketOrderProduct(PacketOrderProduct packet, SQLiteTransaction transaction)
        {
            LoggerInfo("添加包裹产品", packet.OwnPacket.ShipOrder.ID,
                    packet.OwnPacket.PackageCode, packet.OwnPacket.ShipOrder.OrderProducts, packet.OwnPacket.PacketOrderProductList);
            using (SQLiteCommand command = new SQLiteCommand(
                string.Format("INSERT INTO ALI_PACKET_PRODUCT (PACKET_ID ,ORDER_ID ,PRODUCTID ,STORECODE ,SKU,QUANTITY,IsSubmitSuccess)" +
                " VALUES ({0},{1},{2},@STORECODE,@SKU,{3},{4});select last_insert_rowid() from ALI_PACKET_PRODUCT;", packet.OwnPacket.PackageID, packet.OrderID, packet.ProductID, packet.Quantity, packet.IsSubmitSuccess ? 1 : 0), transaction.Connection, transaction))
            {
                command.Parameters.Add(new SQLiteParameter("@STORECODE", DbType.String) { Value = packet.StoreCode ?? string.Empty });
                command.Parameters.Add(new SQLiteParameter("@SKU", DbType.String) { Value = packet.SKU ?? string.Empty });
                // The batch ends with select last_insert_rowid(), which yields the rowid just
                // inserted on this connection (one identical value per table row because of the
                // FROM clause), and ExecuteScalar takes the first. Convert.ToInt32 throws
                // OverflowException if that rowid is beyond the int range.
                packet.ID = Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Overwrites every column of one ALI_PACKET_PRODUCT row, matched by op.ID, with the
        /// entity's current values inside the caller's transaction. PACKET_ID is taken from
        /// op.OwnPacket, so the row follows whichever package currently owns op.
        /// </summary>
        private void updatePacketOrderProduct(PacketOrderProduct op, SQLiteTransaction transaction)
        {
            Logger.Info("更新包裹产品");
            StringBuilder sb = new StringBuilder();
            sb.Append("update ALI_PACKET_PRODUCT set ");
            sb.Append(" PACKET_ID = @PACKET_ID , ");
            sb.Append(" ORDER_ID = @ORDER_ID , ");
            sb.Append(" PRODUCTID = @PRODUCTID , ");
            sb.Append(" STORECODE = @STORECODE , ");
            sb.Append(" SKU = @SKU , ");
            sb.Append(" QUANTITY = @QUANTITY , ");
            sb.Append(" OUTOFSTOCK_NUM = @OUTOFSTOCK_NUM,  ");
            sb.Append(" IsSubmitSuccess=@IsSubmitSuccess ");
            sb.Append(" where ID=@ID ");
            // Values are filled by index below, so the order of this array must match those
            // assignments: index 0 is @ID, 1 is @PACKET_ID, and so on up to 8 for
            // @IsSubmitSuccess.
            SQLiteParameter[] parameters = {
													new SQLiteParameter("@ID",  DbType.Int64,8),
                                                    new SQLiteParameter("@PACKET_ID",  DbType.Int64,8),
													new SQLiteParameter("@ORDER_ID",  DbType.Int64,8),
													new SQLiteParameter("@PRODUCTID",  DbType.Int64,8),
													new SQLiteParameter("@STORECODE",  DbType.String,500),
													new SQLiteParameter("@SKU",  DbType.String,1000),
													new SQLiteParameter("@QUANTITY",  DbType.Int64),
                                                    new SQLiteParameter("@OUTOFSTOCK_NUM",  DbType.Int64),
                                                    new SQLiteParameter("@IsSubmitSuccess", DbType.Boolean)
					};
            parameters[0].Value = op.ID;
            parameters[1].Value = op.OwnPacket.PackageID;
            parameters[2].Value = op.OrderID;
            parameters[3].Value = op.ProductID;
            // Unlike addPacketOrderProduct, a null store code or SKU is bound as it is instead of
            // being replaced by an empty string.
            parameters[4].Value = op.StoreCode;
            parameters[5].Value = op.SKU;
            parameters[6].Value = op.Quantity;
            parameters[7].Value = op.OutOfStockNum;
            parameters[8].Value = op.IsSubmitSuccess;


            // The affected-row count is discarded, so an op whose ID matches no row raises no
            // error here.
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sb.ToString(), parameters);
        }

        /// <summary>
        /// 更新订单线上状态
        /// </summary>
        /// <returns></returns>
        public bool UpdateOrderOnlineState(OnlineShop currentShop,AliOrderState aliOrderState, params long[] localId)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                
                // The state is written as its integer enum value and the IDs as a comma list. For
                // example, a state with value 3 and IDs 5 and 8 give set ORDER_ONLINE_STATUS=3
                // where ID in (5,8);.
                string sql = string.Format("update ALI_ORDER_INFO set ORDER_ONLINE_STATUS={0} where ID in ({1});", (int)aliOrderState, string.Join(",", localId));
               // True when at least one row changed; IDs that match no order are not an error,
               // they just add nothing to the count.
               return  SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql) >0;
               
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
        /// 更新订单新订单线上状态
        /// </summary>
        /// <returns></returns>
        public bool UpdateOrderNewOnlineState(OnlineShop currentShop, AliOrderState aliOrderState, params long[] localId)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {

                // Same pattern as UpdateOrderOnlineState but targets the NewOrderOnlineStatus
                // column, so the two status columns are set independently of each other.
                string sql = string.Format("update ALI_ORDER_INFO set NewOrderOnlineStatus={0} where ID in ({1});", (int)aliOrderState, string.Join(",", localId));
                return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql) > 0;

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
        /// Sets the delivery count and error message of one package row by PACKAGEID and returns
        /// whether a row was changed.
        /// </summary>
        public bool UpdatePackageDeliveryCount(OnlineShop currentShop, long packageId, int deliveryCount, string message)
        {
            // These checks run before the lock and outside the try, so invalid arguments throw
            // ArgumentOutOfRangeException directly and are not passed to DatabaseShowMessage.
            if (packageId <= 0)
                throw new ArgumentOutOfRangeException("packageId");

            if (deliveryCount < 0)
                throw new ArgumentOutOfRangeException("deliveryCount");

            // The placeholders appear in reverse order: {0} is packageId in the WHERE clause and
            // {1} is deliveryCount. For example, packageId 42 and deliveryCount 3 give
            // DeliveryCount = 3 ... where PACKAGEID = 42.
            string sql = string.Format("update ALI_ORDER_PACKET set DeliveryCount = {1},ERROR_MESSAGE = @Message where PACKAGEID = {0}"
                                             , packageId, deliveryCount);
            System.Threading.Monitor.Enter(currentShop);
            try
            {

                // Only the message is bound as a parameter, after passing through
                // ToSqlParamterValue; the two numbers are already in the SQL text.
                return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql, new SQLiteParameter("@Message", DbType.String) { Value = message.ToSqlParamterValue() }) > 0;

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
        /// Writes one set of contact and address fields to an order and, for a merged order, to
        /// each of its child orders, all in one transaction. Each order's in-memory fields are set
        /// right after its own statement runs, before the commit. If a later order fails, the
        /// database is rolled back, but orders already processed keep their new in-memory values.
        /// </summary>
        public void UpdateContact(OnlineShop currentShop,AliOrder value, string ContactName, string DetailAddress, string DetailAddress1, string City, string Province, string Country, string CountryCode, string Mobile, string PhoneCountry, string PhoneArea, string PhoneNumber, string DutyCpf, string ZIP, string oaid)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection spConnection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    spConnection.Open();

                    //存储事务开始
                    using (SQLiteTransaction myTrans = spConnection.BeginTransaction())
                    {
                        try
                        {
                            //当前订单
                            updateContact(value, ContactName, DetailAddress, DetailAddress1, City, Province, Country,
                                          CountryCode, Mobile, PhoneCountry,  PhoneArea, PhoneNumber, DutyCpf,
                                          ZIP, oaid, myTrans);

                            //将合并订单一起更新
                            if (value.MergeFlag && value.ChildOrders != null)
                            {
                                // Children are visited only when MergeFlag is set and ChildOrders
                                // is not null; a merged order with a null list updates just the
                                // parent.
                                foreach (AliOrder item in value.ChildOrders)
                                {
                                    updateContact(item, ContactName, DetailAddress, DetailAddress1, City, Province, Country,
                                                            CountryCode, Mobile, PhoneCountry, PhoneArea, PhoneNumber, DutyCpf,
                                                            ZIP, oaid, myTrans);
                                }
                            }

                            //存储事务提交
                            myTrans.Commit();
                        }
                        catch
                        {
                            //事务失败回滚
                            myTrans.Rollback();
                            // The exception passes to the outer handler, which reports it and
                            // rethrows.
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
        /// Updates one ALI_ORDER_INFO row by Value.ID inside the caller's transaction, then mirrors
        /// the arguments onto the entity. Each string is bound with null replaced by an empty
        /// string, while the entity receives the original argument. So a null argument is stored as
        /// empty text in the database but stays null in memory.
        /// </summary>
        private static void updateContact(AliOrder Value, string ContactName, string DetailAddress, string DetailAddress1, string City, string Province, string Country, string CountryCode, string Mobile, string PhoneCountry, string PhoneArea, string PhoneNumber, string DutyCpf, string ZIP, string oaid, SQLiteTransaction myTrans)
        {
            // Country and CountryCode are written to the COUNTY and COUNTY_CODE columns; the
            // parameter names follow those column names.
            string realSql = "update ALI_ORDER_INFO set CONTACTNAME=@CONTACTNAME,DETAILADDRESS=@DETAILADDRESS,DETAILADDRESS1=@DETAILADDRESS1,CITY=@CITY,PROVINCE=@PROVINCE,COUNTY=@COUNTY,COUNTY_CODE=@COUNTY_CODE,MOBILE=@MOBILE,PHONE_COUNTRY=@PHONE_COUNTRY,PHONE_AREA=@PHONE_AREA,PHONE_NUMBER=@PHONE_NUMBER,DutyCpf=@DutyCpf,ZIP=@ZIP,Oaid=@Oaid where ID = @ID;";
            SQLiteParameter[] parameters = {
                                                    new SQLiteParameter("@CONTACTNAME", DbType.String){ Value = ContactName ?? string.Empty },
                                                    new SQLiteParameter("@DETAILADDRESS", DbType.String){ Value = DetailAddress ?? string.Empty },
                                                    new SQLiteParameter("@DETAILADDRESS1", DbType.String){ Value = DetailAddress1 ?? string.Empty },
                                                    new SQLiteParameter("@CITY", DbType.String){ Value = City ?? string.Empty },
                                                    new SQLiteParameter("@PROVINCE", DbType.String){ Value = Province ?? string.Empty },
                                                    new SQLiteParameter("@COUNTY", DbType.String){ Value = Country ?? string.Empty },
                                                    new SQLiteParameter("@COUNTY_CODE", DbType.String){ Value = CountryCode ?? string.Empty },
                                                    new SQLiteParameter("@MOBILE", DbType.String){ Value = Mobile ?? string.Empty },
                                                    new SQLiteParameter("@PHONE_COUNTRY", DbType.String){ Value = PhoneCountry ?? string.Empty },
                                                    new SQLiteParameter("@PHONE_AREA", DbType.String){ Value = PhoneArea ?? string.Empty },
                                                    new SQLiteParameter("@PHONE_NUMBER", DbType.String){ Value = PhoneNumber ?? string.Empty },
                                                    new SQLiteParameter("@DutyCpf", DbType.String){ Value = DutyCpf ?? string.Empty },
                                                    new SQLiteParameter("@ZIP", DbType.String){ Value = ZIP ?? string.Empty },
                                                    new SQLiteParameter("@Oaid", DbType.String){ Value = oaid ?? string.Empty },
                                                    new SQLiteParameter("@ID", DbType.Int64){ Value = Value.ID }
                    };
            SqliteHelper.ExecuteNonQuery(myTrans, System.Data.CommandType.Text, realSql.ToString(), parameters);

            // The entity is changed only after ExecuteNonQuery returns without throwing; whether a
            // row with that ID existed is not checked.
            Value.ContactName = ContactName;
            Value.DetailAddress = DetailAddress;
            Value.DetailAddress1 = DetailAddress1;
            Value.City = City;
            Value.Province = Province;
            Value.Country = Country;
            Value.CountryCode = CountryCode;
            Value.Mobile = Mobile;
            Value.PhoneCountry = PhoneCountry;
            Value.PhoneArea = PhoneArea;
            Value.PhoneNumber = PhoneNumber;
            Value.DutyCpf = DutyCpf;
            Value.ZIP = ZIP;
            Value.Oaid = oaid;
        }

        /// <summary>
        /// 保存阿里商品缺货数量
        /// </summary>
        /// <param name="pop"></param>
        /// <param name="Num"></param>
        /// <returns></returns>
        public bool SetOutOfStockNum(OnlineShop currentShop,PacketOrderProduct pop, int Num)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                // Num and pop.ID go into the SQL text as numbers. For example, Num 2 and ID 17
                // give set OUTOFSTOCK_NUM =2 where ID=17.
                string realSql = string.Format("update ALI_PACKET_PRODUCT set OUTOFSTOCK_NUM ={0}  where ID={1}"
                , Num, pop.ID);
                if (SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, System.Data.CommandType.Text, realSql.ToString()) > 0)
                {
                    // The in-memory count changes only when a row was actually updated. A pop
                    // whose ID has no row keeps its old value and the method returns false.
                    pop.OutOfStockNum = Num;
                    return true;
                }
                else
                {
                    return false;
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
        ///  根据阿里订单编号判断订单是否存在
        /// </summary>
        /// <param name="orderID">阿里订单编号</param>
        /// <returns></returns>
        public bool existOrderByOrderID(OnlineShop currentShop,long orderID)
        {
            // Unlike the writing methods, this takes no lock on the shop; it opens its own
            // short-lived connection.
            try
            {
                using (SQLiteConnection spConnection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    spConnection.Open();
                    return existOrder(spConnection, orderID);
                }

            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
        }

        /// <summary>
        /// Counts the rows of ali_order_info whose order_id equals the given Alibaba order number
        /// (not the local ID column), using the caller's open connection. A null scalar counts as
        /// not found; otherwise any count above zero means the order exists.
        /// </summary>
        private static bool existOrder(SQLiteConnection connection, long orderID)
        {
            string sql = string.Format("select count(1) from ali_order_info where order_id={0}", orderID);
            object scalar = SqliteHelper.ExecuteScalar(connection, CommandType.Text, sql);
            if (scalar == null)
                return false;

            return Convert.ToInt32(scalar)>0;
        }

        /// <summary>
        /// 添加订单产品到订单产品表 和添加包裹产品到包裹表
        /// </summary>
        /// <param name="addedOrder">物流宝订单</param>
        /// <param name="destpkinfo">包裹</param>
        /// <param name="oproduct">产品</param>
        /// <returns>1:成功</returns>
        public int AddOrderProduct(OnlineShop currentShop,AliOrder addedOrder,OrderPacketInfo destpkinfo, AliOrderProduct oproduct)
        {
            System.Threading.Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection spConnection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    spConnection.Open();

                    //存储事务开始
                    using (var transaction = spConnection.BeginTransaction())
                    {
                        try
                        {
                            // The order product, a possible new package and the link row are all
                            // inserted in the transaction opened above, so they commit or roll
                            // back together.
                            Logger.Info( string.Format( "添加产品到包裹中；订单序号：{0}",addedOrder.ID));
                    //添加产品阿里订单
                    int orderProductId = addOrderProduct(oproduct, transaction);
                    //如果订单没有添加到包裹中
                    if (destpkinfo.PackageID == 0)
                    {
                        // A PackageID of 0 means the package has no row yet, so it is inserted in
                        // the same transaction before the link row that refers to it.
                        AddOrderPacket(destpkinfo, transaction);
                    }//添加订单产品包裹关系
                    // Picks the link entry whose Product == oproduct, so
                    // destpkinfo.PacketOrderProductList must already hold an entry for this
                    // product. addPacketOrderProduct reads that entry and sets its ID.
                    var pop = destpkinfo.PacketOrderProductList.FirstOrDefault(s => s.Product == oproduct);
                    addPacketOrderProduct(pop,transaction);
                    
                        //存储事务提交
                            transaction.Commit();
                    // The int produced by addOrderProduct for the new order-product row is
                    // returned, and only after the commit has succeeded.
                    return orderProductId;
                        }
                        catch
                        {
                            //事务失败回滚
                            transaction.Rollback();
                            // Rolling back removes the order product, any new package and the link
                            // row inserted in this call.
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
                // Released in finally, so the shop lock is freed whether the insert succeeded or
                // threw.
                System.Threading.Monitor.Exit(currentShop);
            }


        }

        

    }
}
