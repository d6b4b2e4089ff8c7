/*
 * Reads and writes order data held in a per-shop SQLite database, reached through each shop's
 * OrderConnectionString. The public write methods (AddOrder, UpdateBasisOrder, UpdateOrder,
 * UpdateProductStoreCode, SaveBuyerInfo) lock on a shop object with Monitor and open a fresh
 * connection. They then either call a private helper or run a statement inside a transaction. Any
 * exception is reported through StaticConfiguration.DatabaseShowMessage with the connection string
 * and then rethrown. addorder writes the order row, its packages, a buyer upsert and its products
 * in one transaction, so a failure rolls all of them back. getOrder reads the orders of one OWNID
 * with buyer columns joined in, then attaches product rows by matching order_seqID to each order's
 * row ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System.Threading;
using JSON.GTA.Entity;
using System.Web.Security;

namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {
        /// <summary>
        /// Open connections cached by ShopId, filled by CreateConnection and emptied by
        /// DisposeConnection; both lock on this dictionary itself. Entries stay open until
        /// DisposeConnection closes them.
        /// </summary>
        private readonly Dictionary<long, SQLiteConnection> shopConnection = new Dictionary<long, SQLiteConnection>();
        private readonly Dictionary<long, DateTime> _lastLoadOrderDateMap = new Dictionary<long, DateTime>();
        /// <summary>
        /// The empty list from the initializer is replaced in the constructor by the country codes
        /// read once from the common country code data.
        /// </summary>
        private IList<JSON.GTA.Entity.CountryCode> countryList = new List<CountryCode>();
        /// <summary>
        /// Private constructor: outside code reaches the instance through Current. If
        /// GetCountryCodes throws, construction throws with it.
        /// </summary>
        private MSOrderDAL() 
        {
            countryList = JSON.GTA.DAL.CountryCodeDAL.CreateInstance().GetCountryCodes();
        }

        /// <summary>
        /// Writes one info log line about an operation on an order and a package. A product array
        /// is serialized only when IsEmptyAndGreaterThanZero returns true for it; otherwise its
        /// slot in the message stays an empty string. Both arrays default to null, so callers can
        /// pass only the ones they have.
        /// </summary>
        private void LoggerInfo(string operate, long orderSeqId, string packegCode, AliOrderProduct[] orderProductInfo = null, PacketOrderProduct[] packetProductInfo = null)
        {
            string orderPruduct = string.Empty, packetProduct = string.Empty;

            if (orderProductInfo.IsEmptyAndGreaterThanZero())
            { orderPruduct = JSON.GTA.Utilities.SerializeHelper.Serialize(orderProductInfo); }

            if (packetProductInfo.IsEmptyAndGreaterThanZero())
            { packetProduct = JSON.GTA.Utilities.SerializeHelper.Serialize(packetProductInfo); }

            // Fields appear in the order operation, order sequence id, package code, serialized
            // order products, serialized package products.
            Logger.Info(string.Format("{0}:订单序号:{1};包裹号:{2};订单产品:{3},包裹产品:{4}", operate, orderSeqId, packegCode, orderPruduct, packetProduct));
        }

        #region IIMSOrderDAL 成员

        /// <summary>
        /// 单例
        /// </summary>
        public static MSOrderDAL Current
        {
            // Returns the instance held in _current.
            get { return _current; }
        }

        /// <summary>
        /// 获得连接
        /// </summary>
        /// <param name="shop"></param>
        public SQLiteConnection CreateConnection(JSON.GTA.Entity.OnlineShop shop)
        {
            SQLiteConnection connection;
            // The lock keeps two threads asking for the same shop from both missing the cache;
            // without it the second Add would throw on the duplicate key.
            lock (shopConnection)
            {
                if (!shopConnection.TryGetValue(shop.ShopId, out connection))
                {
                    // The connection is opened before it is cached, so every cached entry was open
                    // when added; if Open throws, nothing is added.
                    connection = new SQLiteConnection(shop.OrderConnectionString);
                    connection.Open();
                    shopConnection.Add(shop.ShopId, connection);
                }
            }
            // Every caller for one ShopId gets the same SQLiteConnection object. Disposing it
            // would leave a closed connection in the cache, because the lookup does not check its
            // state.
            return connection;
        }

        /// <summary>
        /// 释放连接
        /// </summary> 
        public void DisposeConnection()
        {
            lock (shopConnection)
            {
                foreach (KeyValuePair<long, SQLiteConnection> con in shopConnection)
                {
                    // Each connection is closed before Clear, so the next CreateConnection for any
                    // shop opens a new one.
                    con.Value.Close();
                }
                shopConnection.Clear();
            }
        }

        #endregion

        #region 获取订单

        /// <summary>
        /// Loads every order whose OWNID equals ownID and builds each AliOrder from its row through
        /// getEntity. A second query loads the products of those orders and attaches them. Any
        /// error is shown through DatabaseShowMessage and rethrown.
        /// </summary>
        private IEnumerable<AliOrder> getOrder(JSON.GTA.Entity.OnlineShop currentShop, long ownID)
        {
            try
            {
                // ownID is a long, so the formatted clause holds only digits; ownID 42 gives "
                // where OWNID =42".
                string query = string.Format(" where OWNID ={0}", ownID);
                // LEFT JOIN keeps orders that have no matching buyer row; their buyer columns come
                // back as NULL. Buyer columns come first, followed by all order columns through
                // info.*.
                string commandText = "SELECT  person.LOGINID,person.FIRSTNAME,person.LASTNAME,person.COUNTRY,person.EMAIL,person.GroupId,person.BlackListCount,person.AccountLevel,info.* FROM ALI_ORDER_INFO info LEFT JOIN ali_buyer_personinfo person on info.BUYER_LOGINID == person.LOGINID"+
                    query;

                using (DataSet entityDS = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, commandText))
                {
                    var orderList = new List<AliOrder>();

                    // Only the first result table is read; it holds the joined order rows.
                    DataTable dtEntity = entityDS.Tables[0];
                    if (dtEntity != null)
                    {
                        foreach (DataRow dr in dtEntity.Rows)
                        {
                            orderList.Add(getEntity(currentShop, dr));
                        }
                    }
                    //仓库列表
                    var logisList = new DALLogistics { ConnectionString = currentShop.CommonDBConnStr }.GetAllLogistics().ToList();

                    // The product query is limited through the join to the same OWNID. It exposes
                    // the owning order's row ID as order_seqID for the in-memory matching below.
                    query = string.Format(" WHERE info.OWNID={0}", ownID);
                    commandText = "select pro.*,info.ID order_seqID from ali_order_product pro left join ali_order_info info on pro.order_id=info.order_id" + query;
                    using (DataSet dsOrderProduct = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, commandText))
                    {
                        DataTable dtOrderProduct = dsOrderProduct.Tables[0];
                        foreach (AliOrder order in orderList)
                        {
                            IList<AliOrderProduct> orderProductList = new List<AliOrderProduct>();
                            // DataTable.Select filters the product rows already loaded, with no
                            // further database call. An order with ID 7 uses the filter
                            // "order_seqID=7".
                            foreach (DataRow drOrderProduct in dtOrderProduct.Select("order_seqID=" + order.ID))
                            {
                                orderProductList.Add(getEntityProduct(drOrderProduct, order));
                            }
                            // An order with no matching product rows gets an empty array, not
                            // null.
                            order.OrderProducts = orderProductList.ToArray();
                        }
                    }

                    // The list is fully built before it is returned, so the IEnumerable is not
                    // evaluated lazily.
                    return orderList;
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                // A bare throw keeps the original exception and its stack trace after the message
                // has been shown.
                throw;
            }
        }


        /// <summary>
        /// Builds one OrderPacketInfo per row through getEntityOrderPacket, keeping row order, and
        /// replaces order.OrderPacketInfoList with the result. An empty drs gives an empty array.
        /// </summary>
        private void setOrderPacketInfoList(AliOrder order, DataRow[] drs, IList<MemberAliLogisticsWay> logisList)
        {
            List<OrderPacketInfo> orderPacketInfoList = new List<OrderPacketInfo>();
            foreach (DataRow dr in drs)
            {
                OrderPacketInfo orderPacketInfo = getEntityOrderPacket(dr, order, logisList);
                orderPacketInfoList.Add(orderPacketInfo);
            }
            order.OrderPacketInfoList = orderPacketInfoList.ToArray();
        }


        /// <summary>
        /// Turns package product rows into PacketOrderProduct objects through
        /// GetEntityPacketOrderProduct, passing the package and the order's products for each row.
        /// Rows for which it returns null are dropped, so the list can be shorter than drs.
        /// </summary>
        private List<PacketOrderProduct> getPacketOrderProduct(JSON.GTA.Entity.OnlineShop currentShop, OrderPacketInfo packet, DataRow[] drs, AliOrderProduct[] orderProducts)
        {
            List<PacketOrderProduct> packetProductList = new List<PacketOrderProduct>();

            foreach (DataRow dr in drs)
            {
                PacketOrderProduct pro = GetEntityPacketOrderProduct(currentShop, dr, packet, orderProducts);
                if (pro != null) packetProductList.Add(pro);
            }

            return packetProductList;
        }

        #endregion

        #region 删除异常

        /// <summary>
        /// Deletes all ALI_ORDER_ISSUEINFO rows for one order inside the caller's transaction. The
        /// delete commits or rolls back with the caller's other work; this method never commits
        /// itself.
        /// </summary>
        private void deleteIssue(long orderID, SQLiteTransaction transaction)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ALI_ORDER_ISSUEINFO ");
            strSql.Append(" where ORDERID=@ORDERID ");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@ORDERID", DbType.Int64,8)			};
            // The order id is bound as a parameter and not formatted into the SQL text.
            parameters[0].Value = orderID;

            SqliteHelper.ExecuteNonQuery(transaction, System.Data.CommandType.Text, strSql.ToString(), parameters);
        }

        #endregion

        #region 买家
        /// <summary>
        /// Inserts or updates a buyer keyed by LoginId on the caller's connection. A count query
        /// decides between UPDATE and INSERT, and the same command and parameter set are reused for
        /// both steps. transaction may be null, and then the statements run without one.
        /// </summary>
        private void addOrUpdateBuyer(BuyerPersonInfo personInfo, SQLiteConnection connection, SQLiteTransaction transaction)
        {
            try
            {
                // AccountLevel is converted with ToSqlParamterValue before binding; the other
                // values are bound as they are.
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@LOGINID", DbType.String,50){Value = personInfo.LoginId},
					new SQLiteParameter("@FIRSTNAME", DbType.String,100){Value = personInfo.FirstName},
					new SQLiteParameter("@LASTNAME", DbType.String,100){Value = personInfo.LastName},
					new SQLiteParameter("@COUNTRY", DbType.String,100){Value = personInfo.CountryCode},
					new SQLiteParameter("@EMAIL", DbType.String,100){Value = personInfo.Email},
					new SQLiteParameter("@MsgCount", DbType.Int64){Value = personInfo.MsgCount},
					new SQLiteParameter("@MsgReadCount", DbType.Int64){Value = personInfo.MsgReadCount},
                    new SQLiteParameter("@AccountLevel",DbType.String,63){Value = personInfo.AccountLevel.ToSqlParamterValue()}//10月14日新加
				};

                using (SQLiteCommand command = new SQLiteCommand("select count(*) from ALI_BUYER_PERSONINFO where LOGINID = @LOGINID;", connection))
                {
                    // addorder passes its open transaction here. A command on a connection that
                    // has a transaction under way has to be enlisted in it.
                    if (transaction != null) { command.Transaction = transaction; }

                    foreach (SQLiteParameter par in parameters)
                    {
                        // Null values become DBNull.Value, which ADO.NET needs to write SQL NULL;
                        // a buyer with no Email is stored with EMAIL NULL.
                        if (par.Value == null) { par.Value = DBNull.Value; }
                    }

                    // All eight parameters are attached before the count query, even though that
                    // query uses only @LOGINID, so the later update or insert needs no re-binding.
                    command.Parameters.AddRange(parameters);
                    //验证是否已经存在
                    if ((long)command.ExecuteScalar() > 0)
                    {
                        // Existing buyer: COUNTRY and LOGINID are not in the SET list, so the
                        // stored country is kept. Only names, email, account level and the message
                        // counts change.
                        command.CommandText = "update ALI_BUYER_PERSONINFO set " +
                                              "FIRSTNAME=@FIRSTNAME, " +
                                              "LASTNAME=@LASTNAME, " +
                                              "EMAIL=@EMAIL," +
                                              "AccountLevel = @AccountLevel, " + //10月14日新加
                                              "MsgCount=@MsgCount, " +
                                              "MsgReadCount=@MsgReadCount " +
                                              "where LOGINID=@LOGINID;";
                    }
                    else
                    {
                        // New buyer: all eight columns are written, including COUNTRY from
                        // personInfo.CountryCode.
                        command.CommandText = "insert into ALI_BUYER_PERSONINFO" +
                                              "(LOGINID,FIRSTNAME,LASTNAME,COUNTRY,EMAIL,AccountLevel,MsgCount,MsgReadCount) " +
                                              "values" +
                                              " (@LOGINID,@FIRSTNAME,@LASTNAME,@COUNTRY,@EMAIL,@AccountLevel,@MsgCount,@MsgReadCount);";
                    }

                    // Runs whichever statement was chosen, on the same command and transaction as
                    // the count query.
                    command.ExecuteNonQuery();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 保存买家信息
        /// </summary>
        /// <returns></returns>
        public void SaveBuyerInfo(BuyerPersonInfo personInfo)
        {
            // Locks on the buyer's CurrentShop object, the same kind of shop lock the order write
            // methods take. Saves that use the same shop instance therefore run one at a time
            // within this process.
            Monitor.Enter(personInfo.CurrentShop);
            try
            {
                // A new connection is opened for each call instead of the cached one from
                // CreateConnection, and it is disposed when the using block ends.
                using (SQLiteConnection connection = new SQLiteConnection(personInfo.CurrentShop.OrderConnectionString))
                {
                    connection.Open();
                    // With a null transaction the count query and the write run as separate
                    // statements.
                    addOrUpdateBuyer(personInfo, connection, null);
                }
            }
            catch (Exception ex)
            {
                // The error is shown with the shop's connection string, then rethrown to the
                // caller.
                StaticConfiguration.DatabaseShowMessage(ex.Message, personInfo.CurrentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                // Exit runs in finally, so the lock is released even when the save throws.
                Monitor.Exit(personInfo.CurrentShop);
            }
        }
        #endregion

        #region 添加订单菜单
        /// <summary>
        /// Inserts each product through the single-product addOrderProduct overload and stores its
        /// return value in product.ID. The products passed in therefore carry their new ids
        /// afterwards.
        /// </summary>
        private void addOrderProduct(IList<AliOrderProduct> orderProducts, SQLiteTransaction transaction)
        {
            foreach (AliOrderProduct product in orderProducts)
            {
                product.ID = addOrderProduct(product, transaction);
            }
        }
        #endregion

        #region 新增订单
        /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool AddOrder(JSON.GTA.Entity.OnlineShop currentShop, AliOrder order)
        {
            // Locks on the shop so that order writes for one shop instance do not interleave. The
            // same lock covers the existence check and the insert.
            Monitor.Enter(currentShop);
            try
            {
                // A non-merge order whose OrderID already exists, as judged by
                // existOrderByOrderID, counts as success and nothing is written. Merge orders skip
                // the check and are always inserted. A null order also skips the check and goes on
                // to addorder.
                if (order != null && !order.MergeFlag && existOrderByOrderID(currentShop, order.OrderID))
                {
                    return true;
                }

                using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    connection.Open();

                    // The connection is opened just for this insert and disposed when the using
                    // block ends, after addorder has committed or rolled back.
                    return addorder(order, connection);
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
            finally
            {
                // Exit runs in finally, so the early return at the duplicate check also releases
                // the lock.
                Monitor.Exit(currentShop);
            }
        }

        /// <summary>
        /// Writes one order in a single transaction, in a fixed order. The base row goes first,
        /// because its new row id becomes order.ID. Packages are saved only when OwnID is null, the
        /// buyer is upserted when BuyerInfo is present, and products are added only for non-merge
        /// orders that have a product list. Returns true after commit.
        /// </summary>
        private bool addorder(AliOrder order, SQLiteConnection connection)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    //添加基础订单
                    order.ID = addBasicOrder(order, transaction);

                    //添加订单包裹
                    if (order.OwnID == null)
                    {
                        // order.ID from addBasicOrder must already be set here, because the
                        // packages are saved under it.
                        savePackageList(order.ID, order.OrderPacketInfoList, transaction);
                    }

                    if (order.BuyerInfo != null)
                    {
                        // Same connection and transaction, so the buyer upsert commits or rolls
                        // back together with the order.
                        addOrUpdateBuyer(order.BuyerInfo, connection, transaction);
                    }

                    //不合单时添加产品和包裹产品信息
                    if (!order.MergeFlag && order.OrderProducts != null)
                    {
                        addOrderProduct(order.OrderProducts, transaction);
                    }

                    transaction.Commit();
                    return true;
                }
                catch
                {
                    // Rollback undoes the rows, but ids already written to order.ID and product.ID
                    // before the failure stay on the objects.
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 添加订单基本信息
        /// </summary>
        /// <param name="order"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private static long addBasicOrder(AliOrder order, SQLiteTransaction transaction)
        {

            // Inserts one ALI_ORDER_INFO row and returns its rowid. The INSERT and a SELECT of
            // last_insert_rowid() are sent as one batch in a single command, so ExecuteScalar
            // reads the new id.
            StringBuilder strSql = new StringBuilder();
            #region insert into ALI_ORDER_INFO
            strSql.Append("insert into ALI_ORDER_INFO(");
            strSql.Append(" MERGEFLAG, OWNID, LOCALSTATE, EXCEPTIONINFO, IsException, ORDER_ID, PRODUCT_AMOUNT, SHIPPING_COST, ADJUST_PRICE, ORDERAMOUNT, ESCROW_FEE, PAID_TO_YOU, RECEIVED_MONEY, PAYMENT_METHOD, IBAN, ORDER_DATE_BEGIN, PAYTIME, REFUNDDATE, EXPIREDDATE, REFUND_AMOUNT, REFUND_REMARK, LOCAL_REMARK, IS_DELETE, SellerOperatorId, SellerOperator, LOANSTATUS, LOANTIME, LOANAMOUNT, DETAILADDRESS, DETAILADDRESS1, CITY, PROVINCE, COUNTY, COUNTY_CODE, PHONE_COUNTRY, PHONE_AREA, PHONE_NUMBER, ZIP, CONTACTNAME, MOBILE, FAX, INITORDERAMOUNT, FROZENSTATUS, IssueStatus, FUNDSTATUS, SENDGOODSTIME,OrderGmtReceived,OrderReceivedStatus, ORDER_ONLINE_STATUS, BUYER_LOGINID, MsgCount, MsgReadCount,GmtTradeEnd,EstimateFreight,CurrencyCode,Symbol,GmtModified,Mome,IsCod,DutyCpf,TaxAmount,NoTaxAmount,Oaid,EuVat");
            strSql.Append(") values (");
            strSql.Append("@MERGEFLAG,@OWNID,@LOCALSTATE,@EXCEPTIONINFO,@IsException,@ORDER_ID,@PRODUCT_AMOUNT,@SHIPPING_COST,@ADJUST_PRICE,@ORDERAMOUNT,@ESCROW_FEE,@PAID_TO_YOU,@RECEIVED_MONEY,@PAYMENT_METHOD,@IBAN,@ORDER_DATE_BEGIN,@PAYTIME,@REFUNDDATE,@EXPIREDDATE,@REFUND_AMOUNT,@REFUND_REMARK,@LOCAL_REMARK,@IS_DELETE,@SellerOperatorId,@SellerOperator,@LOANSTATUS,@LOANTIME,@LOANAMOUNT,@DETAILADDRESS,@DETAILADDRESS1,@CITY,@PROVINCE,@COUNTY,@COUNTY_CODE,@PHONE_COUNTRY,@PHONE_AREA,@PHONE_NUMBER,@ZIP,@CONTACTNAME,@MOBILE,@FAX,@INITORDERAMOUNT,@FROZENSTATUS,@IssueStatus,@FUNDSTATUS,@SENDGOODSTIME,@OrderGmtReceived,@OrderReceivedStatus,@ORDER_ONLINE_STATUS,@BUYER_LOGINID,@MsgCount,@MsgReadCount,@GmtTradeEnd,@EstimateFreight,@CurrencyCode,@Symbol,@GmtModified,@Mome,@IsCod,@DutyCpf,@TaxAmount,@NoTaxAmount,@Oaid,@EuVat");
            strSql.Append("); ");

            // last_insert_rowid() belongs to the connection, so it gives the row just inserted
            // here. Because of the FROM clause the select returns that same value once per table
            // row, and ExecuteScalar takes the first one.
            strSql.Append("select last_insert_rowid() from ALI_ORDER_INFO;");

            #endregion
            #region SQLiteParameter[]

            // Parameters bind by name, not position. @COUNTY holds order.Country, COUNTY_CODE
            // holds order.CountryCode, and the Mome column holds order.Memo. Enum fields are cast
            // to int or byte before binding, and EXCEPTIONINFO is order.Marks joined through
            // marksJion, with null passed when Marks is null.
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@MERGEFLAG", DbType.Boolean,1){Value = order.MergeFlag},
                    new SQLiteParameter("@OWNID", DbType.Int64,8){Value = order.OwnID},
					new SQLiteParameter("@EXCEPTIONINFO", DbType.String){Value=(order.Marks == null ? null : order.Marks.ToArray()).marksJion()},
					new SQLiteParameter("@IsException",DbType.Boolean){Value=order.IsMarksContaiException},
					new SQLiteParameter("@LOCALSTATE", DbType.Int64){Value = (int)order.LocalState},
					new SQLiteParameter("@ORDER_ID", DbType.Int64,8){Value = order.OrderID},
					new SQLiteParameter("@PRODUCT_AMOUNT",  DbType.Double){Value = order.ProductAmount},
					new SQLiteParameter("@SHIPPING_COST",  DbType.Double){Value = order.ShippingCost},
					new SQLiteParameter("@ADJUST_PRICE",  DbType.Double){Value = order.AdjustPrice},
					new SQLiteParameter("@ORDERAMOUNT",  DbType.Double){Value = order.OrderAmount},
					new SQLiteParameter("@ESCROW_FEE",  DbType.Double){Value = order.EscrowFee},
					new SQLiteParameter("@PAID_TO_YOU",  DbType.Double){Value = order.PayToYou},
					new SQLiteParameter("@RECEIVED_MONEY",  DbType.Double){Value = order.PayAmount},
					new SQLiteParameter("@PAYMENT_METHOD", DbType.String,100){Value = order.PaymentMethod},
					new SQLiteParameter("@IBAN", DbType.String,100){Value = order.IBAN},
					new SQLiteParameter("@ORDER_DATE_BEGIN", DbType.DateTime){Value = order.OrderBeginDate},
					new SQLiteParameter("@PAYTIME", DbType.DateTime){Value = order.OrderPayTime},
					new SQLiteParameter("@REFUNDDATE", DbType.DateTime){Value = order.RefundDate},
					new SQLiteParameter("@EXPIREDDATE", DbType.DateTime){Value = order.ExpiredDate},
					new SQLiteParameter("@REFUND_AMOUNT",  DbType.Double){Value = order.RefundAmount},
					new SQLiteParameter("@REFUND_REMARK", DbType.String,100){Value = order.RefundRemark},
					new SQLiteParameter("@ORDER_ONLINE_STATUS",  DbType.Int64){Value = (int)order.OrderState},
					new SQLiteParameter("@SellerOperatorId",  DbType.String){Value = order.SellerOperatorLoginId},
					new SQLiteParameter("@SellerOperator",  DbType.String){Value = order.SellerOperator},
					new SQLiteParameter("@LOANSTATUS",  DbType.Int64){Value = (int)order.LoanStatus},
					new SQLiteParameter("@LOANTIME", DbType.DateTime){Value = order.LoanTime},
					new SQLiteParameter("@LOANAMOUNT",  DbType.Double){Value = order.LoanAmount},
					new SQLiteParameter("@DETAILADDRESS", DbType.String,500){Value = order.DetailAddress},
					new SQLiteParameter("@DETAILADDRESS1", DbType.String,500){Value = order.DetailAddress1},
					new SQLiteParameter("@CITY", DbType.String,100){Value = order.City},
					new SQLiteParameter("@PROVINCE", DbType.String,100){Value = order.Province},
					new SQLiteParameter("@COUNTY", DbType.String,100){Value = order.Country},
                    new SQLiteParameter("@ZIP", DbType.String,100){Value =order.ZIP},
					new SQLiteParameter("@CONTACTNAME", DbType.String,500){Value = order.ContactName},
					new SQLiteParameter("@MOBILE", DbType.String,500){Value = order.Mobile},
					new SQLiteParameter("@FAX", DbType.String,500){Value = order.Fax},
					new SQLiteParameter("@INITORDERAMOUNT",  DbType.Double){Value = order.InitOrderAmount},
					new SQLiteParameter("@FROZENSTATUS", DbType.Byte){Value = (byte)order.FrozenStatus},
					new SQLiteParameter("@IssueStatus", DbType.Byte){Value = (byte)order.IssueStatus},
					new SQLiteParameter("@FUNDSTATUS", DbType.Int64){Value = (int)order.FundStatus},
					new SQLiteParameter("@SENDGOODSTIME", DbType.DateTime){Value = order.SendGoodsTime},
					new SQLiteParameter("@OrderGmtReceived", DbType.DateTime){Value = order.OrderGmtReceived},
                    new SQLiteParameter("@OrderReceivedStatus", DbType.String,300){Value = order.OrderReceivedStatus},
					new SQLiteParameter("@GmtTradeEnd", DbType.DateTime){Value = order.GmtTradeEnd},
					new SQLiteParameter("@GmtModified", DbType.DateTime){Value = order.GmtModified},
					new SQLiteParameter("@Mome", DbType.String){Value = order.Memo},

					new SQLiteParameter("@BUYER_LOGINID", DbType.String,100){Value = order.BuyerInfo != null ? order.BuyerInfo.LoginId : string.Empty},
					new SQLiteParameter("@PHONE_COUNTRY", DbType.String,100){Value = order.PhoneCountry},
					new SQLiteParameter("@PHONE_AREA", DbType.String,100){Value = order.PhoneArea},
					new SQLiteParameter("@PHONE_NUMBER", DbType.String,100){Value = order.PhoneNumber},

					new SQLiteParameter("@IS_DELETE", DbType.Boolean){Value = order.IsDelete},
					new SQLiteParameter("@COUNTY_CODE", DbType.String,20){Value = order.CountryCode},
					new SQLiteParameter("@MsgCount", DbType.Int64){Value = order.MsgCount},
					new SQLiteParameter("@MsgReadCount", DbType.Int64){Value = order.MsgReadCount},
					new SQLiteParameter("@LOCAL_REMARK", DbType.String){Value = order.LocalRemark},
                    new SQLiteParameter("@EstimateFreight", DbType.Double){Value = order.EstimateFreight},
                    new SQLiteParameter("@CurrencyCode", DbType.String){Value = order.CurrencyCode},
                    new SQLiteParameter("@Symbol", DbType.String){Value = order.Symbol},	      

					new SQLiteParameter("@IsCod", DbType.Boolean){Value = order.IsCod},
					new SQLiteParameter("@DutyCpf", DbType.String){Value = order.DutyCpf},

                    new SQLiteParameter("@TaxAmount",DbType.Decimal){Value=order.TaxAmount},
                    new SQLiteParameter("@NoTaxAmount",DbType.Decimal){Value=order.NoTaxAmount},
                    new SQLiteParameter("@Oaid", DbType.String){Value=order.Oaid},
                    new SQLiteParameter("@EuVat", DbType.Decimal){Value=order.EuVat}
			};
            #endregion
            // The command uses transaction.Connection, so the caller must pass an open transaction
            // that has not yet been committed.
            using (SQLiteCommand command = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction))
            {
                command.Parameters.AddRange(parameters);
                // Convert.ToInt64 turns the scalar returned by the select into the long that
                // becomes order.ID.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        #endregion


        #region 更新订单方法
        /// <summary>
        /// 更新最基本订单
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool UpdateBasisOrder(JSON.GTA.Entity.OnlineShop currentShop, AliOrder order)
        {
            // Same locking, reporting and rethrow pattern as AddOrder. The work is done by
            // updateBasisOrder on a connection opened for this call.
            Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    connection.Open();

                    return updateBasisOrder(order, connection);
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
        /// 更新订单基本信息
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool UpdateOrder(JSON.GTA.Entity.OnlineShop currentShop, AliOrder order)
        {
            // This check runs before the lock and outside the try, so an order with ID 0 (never
            // inserted) throws at once and is not passed to DatabaseShowMessage.
            if (order.ID <= 0)
                throw new Exception("当订单自增长ID小于或等于零时不能调用UpdateOrder方法");

            Monitor.Enter(currentShop);
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    connection.Open();

                    // updateOrder works on this call's own connection, which is disposed when the
                    // using block ends.
                    return updateOrder(order, connection);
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
        /// 更新产品货号
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="storeCode"></param>
        public bool UpdateProductStoreCode(JSON.GTA.Entity.OnlineShop currentShop, int productID, string storeCode)
        {
            // Sets STORECODE on the ALI_ORDER_PRODUCT row with the given ID. The affected row
            // count is not checked, so it returns true after commit even when no row has that ID.
            Monitor.Enter(currentShop);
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
                            strSql.Append("update ALI_ORDER_PRODUCT set ");
                            strSql.Append(" STORECODE = @STORECODE ");
                            strSql.Append(" where ID=@ID ");
                            SQLiteParameter[] parameters = {
					            new SQLiteParameter("@ID", DbType.Int64,8){Value=productID},
					            new SQLiteParameter("@STORECODE", DbType.String,1000){Value = storeCode}
                            };
                            // The statement runs inside the local transaction; nothing is stored
                            // until Commit on the next line.
                            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql.ToString(), parameters);
                            transaction.Commit();
                            return true;
                        }
                        catch
                        {
                            // Rollback and rethrow. The outer catch then shows the message and
                            // rethrows again, and finally releases the shop lock.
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
        #endregion
    }
}
