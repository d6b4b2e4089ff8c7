/*
 * Writes order and order-product changes into the SQLite tables ALI_ORDER_INFO and
 * ALI_ORDER_PRODUCT, with every value bound through named parameters. updateBasisOrder runs one
 * UPDATE on a fixed set of order columns, matched on ORDER_ID, straight on the connection with no
 * transaction. updateOrder rewrites the whole order row with REPLACE inside a transaction. In that
 * same transaction it may also write the buyer, each product's basic fields, the package list and
 * the marks, so one failure undoes all of them. updateProBasicInfo has no transaction of its own
 * and must be given the caller's, while updateProUnitCost opens and commits its own transaction
 * around a full product-row UPDATE.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {
        /// <summary>
        /// Updates only the columns named in its SQL and leaves the others as stored: ID,
        /// MERGEFLAG, OWNID, the address and contact fields, buyer and phone data, IS_DELETE,
        /// LOCAL_REMARK, the message counters, Oaid and EuVat. It never inserts, so if no row has
        /// the order's ORDER_ID it writes nothing and returns false.
        /// </summary>
        private static bool updateBasisOrder(AliOrder order, SQLiteConnection connection)
        {
            // Parameters are matched to the SQL placeholders by name, so each name must appear
            // exactly as written in the statement below. Enum states are cast to int or byte so
            // they are stored as numbers. @NewOrderOnlineStatus has no DbType, so the provider
            // works out its type from the value, and @ORDER_ID is used only in the WHERE clause.
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@LOCALSTATE",DbType.Int64){Value=(int)order.LocalState},
                    new SQLiteParameter("@ORDER_ID", DbType.Int64,8){Value = order.OrderID },
                    new SQLiteParameter("@PRODUCT_AMOUNT", DbType.Double){Value = order.ProductAmount },
                    new SQLiteParameter("@SHIPPING_COST", DbType.Double){Value = order.ShippingCost },
                    new SQLiteParameter("@ADJUST_PRICE", DbType.Double){Value = order.AdjustPrice },
                    new SQLiteParameter("@ORDERAMOUNT", DbType.Double){Value = order.OrderAmount },
                    new SQLiteParameter("@ESCROW_FEE", DbType.Double){Value = order.EscrowFee },
                    new SQLiteParameter("@PAID_TO_YOU", DbType.Double){Value = order.PayToYou },
                    new SQLiteParameter("@RECEIVED_MONEY", DbType.Double){Value = order.PayAmount },
                    new SQLiteParameter("@PAYMENT_METHOD", DbType.String,100){Value = order.PaymentMethod },
                    new SQLiteParameter("@IBAN", DbType.String,100){Value = order.IBAN },
                    new SQLiteParameter("@ORDER_DATE_BEGIN", DbType.DateTime){Value = order.OrderBeginDate },
                    new SQLiteParameter("@PAYTIME", DbType.DateTime){Value = order.OrderPayTime },
                    new SQLiteParameter("@REFUNDDATE", DbType.DateTime){Value = order.RefundDate },
                    new SQLiteParameter("@EXPIREDDATE", DbType.DateTime){Value = order.ExpiredDate },
                    new SQLiteParameter("@REFUND_AMOUNT", DbType.Double){Value = order.RefundAmount },
                    new SQLiteParameter("@REFUND_REMARK", DbType.String,100){Value = order.RefundRemark },
                    new SQLiteParameter("@ORDER_ONLINE_STATUS", DbType.Int64){Value = (int)order.OrderState },
                    new SQLiteParameter("@NewOrderOnlineStatus"){Value = order.NewOrderOnlineState },
                    new SQLiteParameter("@SellerOperatorId",DbType.String){Value = order.SellerOperatorLoginId },
                    new SQLiteParameter("@SellerOperator",DbType.String){Value = order.SellerOperator },
                    new SQLiteParameter("@LOANSTATUS", DbType.Int64){Value = (int)order.LoanStatus },
                    new SQLiteParameter("@LOANTIME", DbType.DateTime){Value = order.LoanTime },
                    new SQLiteParameter("@LOANAMOUNT", DbType.Double){Value = order.LoanAmount },
                    new SQLiteParameter("@INITORDERAMOUNT", DbType.Double){Value = order.InitOrderAmount },
                    new SQLiteParameter("@FROZENSTATUS", DbType.Byte){Value = (byte)order.FrozenStatus },
                    new SQLiteParameter("@IssueStatus", DbType.Byte){Value = (byte)order.IssueStatus },
                    new SQLiteParameter("@FUNDSTATUS", DbType.Int64){Value = (int)order.FundStatus },
                    new SQLiteParameter("@SENDGOODSTIME", DbType.DateTime){Value = order.SendGoodsTime },
                    new SQLiteParameter("@OrderGmtReceived", DbType.DateTime){Value = order.OrderGmtReceived},
                    new SQLiteParameter("@OrderReceivedStatus", DbType.String, 300){Value = order.OrderReceivedStatus},
                    new SQLiteParameter("@GmtTradeEnd",DbType.DateTime){Value = order.GmtTradeEnd },
                    new SQLiteParameter("@GmtModified",DbType.DateTime){Value = order.GmtModified },
                    new SQLiteParameter("@Mome",DbType.String){Value = order.Memo },
                    new SQLiteParameter("@EstimateFreight",DbType.Double){Value = order.EstimateFreight },
                    new SQLiteParameter("@CurrencyCode",DbType.String,50){Value = order.CurrencyCode },
                    new SQLiteParameter("@Symbol",DbType.String){Value = order.Symbol },
                    new SQLiteParameter("@IsCod",DbType.Boolean){Value = order.IsCod},
                    new SQLiteParameter("@DutyCpf",DbType.String){Value = order.DutyCpf},
                    new SQLiteParameter("@TaxAmount",DbType.Decimal){Value = order.TaxAmount},
                    new SQLiteParameter("@NoTaxAmount",DbType.Decimal){Value = order.NoTaxAmount}
            };

            // The statement is made from constant fragments joined together, and every value comes
            // in as a parameter. Each SET item ends with a comma up to IsCod, and the last three
            // start with one instead. Dropping or doubling a comma when adding a column makes the
            // SQL invalid. The Memo property is stored in the column spelled Mome.
            int ret = SqliteHelper.ExecuteNonQuery(connection, CommandType.Text, "update ALI_ORDER_INFO set " +
                "LOCALSTATE = @LOCALSTATE," +
                "PRODUCT_AMOUNT = @PRODUCT_AMOUNT ," +
                "SHIPPING_COST = @SHIPPING_COST," +
                "ADJUST_PRICE = @ADJUST_PRICE," +
                "ORDERAMOUNT =@ORDERAMOUNT," +
                "ESCROW_FEE = @ESCROW_FEE," +
                "PAID_TO_YOU = @PAID_TO_YOU," +
                "RECEIVED_MONEY = @RECEIVED_MONEY," +
                "PAYMENT_METHOD = @PAYMENT_METHOD," +
                "IBAN = @IBAN," +
                "ORDER_DATE_BEGIN = @ORDER_DATE_BEGIN," +
                "PAYTIME = @PAYTIME," +
                "REFUNDDATE = @REFUNDDATE," +
                "EXPIREDDATE = @EXPIREDDATE," +
                "REFUND_AMOUNT = @REFUND_AMOUNT," +
                "REFUND_REMARK = @REFUND_REMARK," +
                "ORDER_ONLINE_STATUS = @ORDER_ONLINE_STATUS," +
                "NewOrderOnlineStatus=@NewOrderOnlineStatus," +
                "SellerOperatorId = @SellerOperatorId," +
                "SellerOperator = @SellerOperator," +
                "LOANSTATUS = @LOANSTATUS," +
                "LOANTIME = @LOANTIME," +
                "LOANAMOUNT = @LOANAMOUNT," +
                "INITORDERAMOUNT = @INITORDERAMOUNT," +
                "FROZENSTATUS = @FROZENSTATUS, " +
                "IssueStatus = @IssueStatus,"+
                "FUNDSTATUS = @FUNDSTATUS," +
                "SENDGOODSTIME = @SENDGOODSTIME," +
                "OrderGmtReceived=@OrderGmtReceived,"+
                "OrderReceivedStatus=@OrderReceivedStatus,"+
                "GmtTradeEnd=@GmtTradeEnd," +
                "EstimateFreight=@EstimateFreight,"+
                "CurrencyCode=@CurrencyCode,Symbol=@Symbol,"+
                "GmtModified=@GmtModified,"+
                "Mome=@Mome,"+
                "IsCod=@IsCod" +
                ",DutyCpf=@DutyCpf" +
                ",TaxAmount=@TaxAmount" +
                ",NoTaxAmount=@NoTaxAmount" +
                " where ORDER_ID = @ORDER_ID"
                , parameters);
            // ExecuteNonQuery's result is taken as the number of rows changed, so any match on
            // ORDER_ID counts as success. For example, 1 matching row gives true and 0 gives
            // false.
            return ret > 0;
        }

        /// <summary>
        /// 更新订单信息
        /// </summary>
        private bool updateOrder(AliOrder order, SQLiteConnection connection)
        {
            // Every write in this block uses this one transaction, including the buyer, product,
            // package and mark helpers. An exception in any of them therefore also undoes the
            // REPLACE of the order row. The using block disposes the transaction whether it was
            // committed or rolled back.
            using (SQLiteTransaction myTrans = connection.BeginTransaction())
            {
                try
                {
                    // REPLACE in SQLite deletes any existing row that conflicts on a unique or
                    // primary key and then inserts a new one. So every column that should keep a
                    // value has to be listed here and filled from the order object. An empty
                    // property on the object overwrites what was stored before.
                    var sbSql = new StringBuilder();
                    sbSql.Append("REPLACE into ALI_ORDER_INFO(");
                    // The column list and the placeholder list below must stay in the same order
                    // and have the same count. Adding a column means adding it to both strings and
                    // adding a matching parameter.
                    sbSql.Append(
                        " ID, MERGEFLAG, OWNID, LOCALSTATE, ORDER_ID, PRODUCT_AMOUNT, SHIPPING_COST, ADJUST_PRICE, ORDERAMOUNT, ESCROW_FEE, PAID_TO_YOU, RECEIVED_MONEY, PAYMENT_METHOD, IBAN, ORDER_DATE_BEGIN, PAYTIME, REFUNDDATE, EXPIREDDATE, REFUND_AMOUNT, REFUND_REMARK, ORDER_ONLINE_STATUS,NewOrderOnlineStatus, SellerOperatorId, SellerOperator, LOANSTATUS, LOANTIME, LOANAMOUNT, DETAILADDRESS, DETAILADDRESS1, CITY, PROVINCE, COUNTY, ZIP, CONTACTNAME, MOBILE, FAX, INITORDERAMOUNT, FROZENSTATUS, IssueStatus, FUNDSTATUS, SENDGOODSTIME,OrderGmtReceived,OrderReceivedStatus, BUYER_LOGINID, PHONE_COUNTRY, PHONE_AREA, PHONE_NUMBER, IS_DELETE, COUNTY_CODE, LOCAL_REMARK, MsgCount, MsgReadCount,GmtTradeEnd,EstimateFreight,CurrencyCode,Symbol,GmtModified,Mome,IsCod,DutyCpf,TaxAmount,NoTaxAmount,Oaid,EuVat "
                        );
                    sbSql.Append(") values (");
                    // Placeholders line up one to one with the column list above. For example, the
                    // fourth column LOCALSTATE takes the fourth value @LOCALSTATE.
                    sbSql.Append(
                        "@ID,@MERGEFLAG,@OWNID,@LOCALSTATE,@ORDER_ID,@PRODUCT_AMOUNT,@SHIPPING_COST,@ADJUST_PRICE,@ORDERAMOUNT,@ESCROW_FEE,@PAID_TO_YOU,@RECEIVED_MONEY,@PAYMENT_METHOD,@IBAN,@ORDER_DATE_BEGIN,@PAYTIME,@REFUNDDATE,@EXPIREDDATE,@REFUND_AMOUNT,@REFUND_REMARK,@ORDER_ONLINE_STATUS,@NewOrderOnlineStatus,@SellerOperatorId,@SellerOperator,@LOANSTATUS,@LOANTIME,@LOANAMOUNT,@DETAILADDRESS,@DETAILADDRESS1,@CITY,@PROVINCE,@COUNTY,@ZIP,@CONTACTNAME,@MOBILE,@FAX,@INITORDERAMOUNT,@FROZENSTATUS,@IssueStatus,@FUNDSTATUS,@SENDGOODSTIME,@OrderGmtReceived,@OrderReceivedStatus,@BUYER_LOGINID,@PHONE_COUNTRY,@PHONE_AREA,@PHONE_NUMBER,@IS_DELETE,@COUNTY_CODE,@LOCAL_REMARK,@MsgCount,@MsgReadCount,@GmtTradeEnd,@EstimateFreight,@CurrencyCode,@Symbol,@GmtModified,@Mome,@IsCod,@DutyCpf,@TaxAmount,@NoTaxAmount,@Oaid,@EuVat "
                        );
                    sbSql.Append("); ");

                    // Order inside this array does not matter because binding is by name; @Oaid
                    // sits among the address parameters yet fills the Oaid column near the end.
                    // When BuyerInfo is null, BUYER_LOGINID is stored as an empty string rather
                    // than left out. Column COUNTY takes the Country property and COUNTY_CODE
                    // takes CountryCode.
                    SQLiteParameter[] parameters = {
					new SQLiteParameter("@ID",DbType.Int64,8){Value = order.ID },
					new SQLiteParameter("@MERGEFLAG",DbType.Boolean,1){Value=order.MergeFlag},
					new SQLiteParameter("@OWNID",DbType.Int64){Value=order.OwnID},
					new SQLiteParameter("@LOCALSTATE",DbType.Int64){Value=(int)order.LocalState},
                    new SQLiteParameter("@ORDER_ID", DbType.Int64,8){Value = order.OrderID },
                    new SQLiteParameter("@PRODUCT_AMOUNT", DbType.Double){Value = order.ProductAmount },
                    new SQLiteParameter("@SHIPPING_COST", DbType.Double){Value = order.ShippingCost },
                    new SQLiteParameter("@ADJUST_PRICE", DbType.Double){Value = order.AdjustPrice },
                    new SQLiteParameter("@ORDERAMOUNT", DbType.Double){Value = order.OrderAmount },
                    new SQLiteParameter("@ESCROW_FEE", DbType.Double){Value = order.EscrowFee },
                    new SQLiteParameter("@PAID_TO_YOU", DbType.Double){Value = order.PayToYou },
                    new SQLiteParameter("@RECEIVED_MONEY", DbType.Double){Value = order.PayAmount },
                    new SQLiteParameter("@PAYMENT_METHOD", DbType.String,100){Value = order.PaymentMethod },
                    new SQLiteParameter("@IBAN", DbType.String,100){Value = order.IBAN },
                    new SQLiteParameter("@ORDER_DATE_BEGIN", DbType.DateTime){Value = order.OrderBeginDate },
                    new SQLiteParameter("@PAYTIME", DbType.DateTime){Value = order.OrderPayTime },
                    new SQLiteParameter("@REFUNDDATE", DbType.DateTime){Value = order.RefundDate },
                    new SQLiteParameter("@EXPIREDDATE", DbType.DateTime){Value = order.ExpiredDate },
                    new SQLiteParameter("@REFUND_AMOUNT", DbType.Double){Value = order.RefundAmount },
                    new SQLiteParameter("@REFUND_REMARK", DbType.String,100){Value = order.RefundRemark },
                    new SQLiteParameter("@ORDER_ONLINE_STATUS", DbType.Int64){Value = (int)order.OrderState },
                    new SQLiteParameter("@NewOrderOnlineStatus"){Value = order.NewOrderOnlineState },
                    new SQLiteParameter("@SellerOperatorId",DbType.String){Value = order.SellerOperatorLoginId },
                    new SQLiteParameter("@SellerOperator",DbType.String){Value = order.SellerOperator },
                    new SQLiteParameter("@LOANSTATUS", DbType.Int64){Value = (int)order.LoanStatus },
                    new SQLiteParameter("@LOANTIME", DbType.DateTime){Value = order.LoanTime },
                    new SQLiteParameter("@LOANAMOUNT", DbType.Double){Value = order.LoanAmount },
                    new SQLiteParameter("@DETAILADDRESS", DbType.String,500){Value = order.DetailAddress },
                    new SQLiteParameter("@DETAILADDRESS1", DbType.String,500){Value = order.DetailAddress1 },
                    new SQLiteParameter("@CITY", DbType.String,100){Value = order.City },
                    new SQLiteParameter("@Oaid", DbType.String,500){Value = order.Oaid },
                    new SQLiteParameter("@PROVINCE", DbType.String,100){Value = order.Province },
                    new SQLiteParameter("@COUNTY", DbType.String,100){Value = order.Country },
                    new SQLiteParameter("@ZIP", DbType.String,100){Value = order.ZIP },
                    new SQLiteParameter("@CONTACTNAME", DbType.String,500){Value = order.ContactName },
                    new SQLiteParameter("@MOBILE", DbType.String,500){Value = order.Mobile },
                    new SQLiteParameter("@FAX", DbType.String,500){Value = order.Fax },
                    new SQLiteParameter("@INITORDERAMOUNT", DbType.Double){Value = order.InitOrderAmount },
                    new SQLiteParameter("@FROZENSTATUS", DbType.Byte){Value = (byte)order.FrozenStatus },
                    new SQLiteParameter("@IssueStatus", DbType.Byte){Value = (byte)order.IssueStatus },
                    new SQLiteParameter("@FUNDSTATUS", DbType.Int64){Value = (int)order.FundStatus },
                    new SQLiteParameter("@SENDGOODSTIME", DbType.DateTime){Value = order.SendGoodsTime },
                    new SQLiteParameter("@OrderGmtReceived", DbType.DateTime){Value = order.OrderGmtReceived},
                    new SQLiteParameter("@OrderReceivedStatus", DbType.String, 300){Value = order.OrderReceivedStatus},
                    new SQLiteParameter("@BUYER_LOGINID", DbType.String,100){Value = order.BuyerInfo == null ? string.Empty : order.BuyerInfo.LoginId},
                    new SQLiteParameter("@PHONE_COUNTRY", DbType.String,100){Value = order.PhoneCountry},
                    new SQLiteParameter("@PHONE_AREA", DbType.String,100){Value = order.PhoneArea},
                    new SQLiteParameter("@PHONE_NUMBER", DbType.String,100){Value = order.PhoneNumber},
                    new SQLiteParameter("@IS_DELETE", DbType.Boolean){Value = order.IsDelete},
                    new SQLiteParameter("@COUNTY_CODE",DbType.String,20){Value = order.CountryCode},
                    new SQLiteParameter("@LOCAL_REMARK",DbType.String,1000){Value = order.LocalRemark},
                    new SQLiteParameter("@MsgCount",DbType.Int64){Value = order.MsgCount},
                    new SQLiteParameter("@MsgReadCount",DbType.Int64){Value = order.MsgReadCount},
                    new SQLiteParameter("@GmtTradeEnd",DbType.DateTime){Value = order.GmtTradeEnd },
                    new SQLiteParameter("@GmtModified",DbType.DateTime){Value = order.GmtModified },
                    new SQLiteParameter("@Mome",DbType.String){Value = order.Memo },
                    new SQLiteParameter("@EstimateFreight",DbType.Double){Value = order.EstimateFreight },
                    new SQLiteParameter("@CurrencyCode",DbType.String,50){Value = order.CurrencyCode },
                    new SQLiteParameter("@Symbol",DbType.String){Value = order.Symbol },
                    new SQLiteParameter("@IsCod",DbType.Boolean){Value = order.IsCod},
                    new SQLiteParameter("@DutyCpf",DbType.String){Value = order.DutyCpf},
                    new SQLiteParameter("@TaxAmount",DbType.Decimal){Value = order.TaxAmount},
                    new SQLiteParameter("@NoTaxAmount",DbType.Decimal){Value = order.NoTaxAmount},
                    new SQLiteParameter("@EuVat",DbType.Decimal){Value = order.EuVat}

            };

                    // The row count is not checked here. Success of the whole update is shown by
                    // reaching the commit without an exception.
                    SqliteHelper.ExecuteNonQuery(myTrans, CommandType.Text, sbSql.ToString(), parameters);

                    // The buyer, product and package data are written only when OwnOrder is null.
                    // When OwnOrder is set, only the order row and the marks are saved.
                    if (order.OwnOrder == null)
                    {
                        if (order.BuyerInfo != null)
                        {
                            // addOrUpdateBuyer is given both the connection and the open
                            // transaction, so its writes commit or roll back together with the
                            // order row.
                            addOrUpdateBuyer(order.BuyerInfo, connection, myTrans);
                        }

                        // OrderProducts is walked with no null check. A null list throws here,
                        // which sends control to the catch and rolls back everything done so far.
                        foreach (var op in order.OrderProducts)
                        {
                            // Only AlreadyTaxed, the image URL and the tags are rewritten for each
                            // product. The full product update is done separately by
                            // updateProUnitCost.
                            updateProBasicInfo(op, myTrans);
                        }
                        // Packages are saved under the order's local ID, not the ORDER_ID used by
                        // updateBasisOrder.
                        savePackageList(order.ID, order.OrderPacketInfoList, myTrans);
                    }

                    // Marks are saved whenever the list is present, whether or not OwnOrder is
                    // set. A null Marks list leaves the stored marks untouched.
                    if (order.Marks != null)
                    {
                        setMark(order.ID, order.Marks, myTrans);
                    }

                    // Commit only after every write has succeeded, so a reader never sees the
                    // order row without its buyer, products, packages and marks.
                    myTrans.Commit();
                    return true;
                }
                catch
                {
                    // The transaction is rolled back before the exception is passed on. A bare
                    // throw keeps the original exception and its stack trace for the caller.
                    myTrans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新订单产品的信息（基本信息）
        /// </summary>
        private static void updateProBasicInfo(AliOrderProduct orderProduct, SQLiteTransaction myTrans)
        {
            // The catch only rethrows, so any error goes to the caller. Within updateOrder that
            // leads to a rollback of the whole order save.
            try
            {
                // The UPDATE is matched on the product's local ID. If no row has that ID, nothing
                // is written and nothing reports it, because the row count is not read.
                var sbSql = new StringBuilder();
                sbSql.Append("update ALI_ORDER_PRODUCT set ");
                sbSql.Append(" AlreadyTaxed = @AlreadyTaxed,");
                sbSql.Append(" PRODUCT_IMAGE_URL = @PRODUCT_IMAGE_URL, ");
                sbSql.Append(" TAGS = @TAGS ");
                sbSql.Append(" where ID=@ID ");

                // Tags are stored as JSON text from Newtonsoft.Json, and a null Tags value is
                // stored as the text null. AlreadyTaxed is cast to byte so it is saved as a small
                // number.
                SQLiteParameter[] parameters = {
        
                   new SQLiteParameter("@ID", DbType.Int64,8){Value = orderProduct.ID },
                   new SQLiteParameter("@PRODUCT_IMAGE_URL", DbType.String,500){Value = orderProduct.ProductImageUrl },
                    new SQLiteParameter("@TAGS",DbType.String){Value = Newtonsoft.Json.JsonConvert.SerializeObject(orderProduct.Tags)},
                   new SQLiteParameter("@AlreadyTaxed",DbType.Byte){Value=(byte)orderProduct.AlreadyTaxed}
       
            };
                // The command runs under the transaction passed in, and this method neither
                // commits nor rolls back. The caller that opened the transaction decides the
                // outcome.
                SqliteHelper.ExecuteNonQuery(myTrans, CommandType.Text, sbSql.ToString(), parameters);
            }
            catch
            {
                // A plain rethrow passes the exception on unchanged so the caller's rollback still
                // happens.
                throw;
            }

        }

        /// <summary>
        /// 更新订单产品的单位运费信息
        /// </summary>
        private static bool updateProUnitCost(AliOrderProduct orderProduct, SQLiteConnection connection)
        {
            // This method opens its own transaction on the connection, unlike updateProBasicInfo,
            // which relies on its caller's. So its single UPDATE is committed on its own, apart
            // from any order-level save.
            using (SQLiteTransaction myTrans = connection.BeginTransaction())
            {
                try
                {
                    // Rewrites nearly every product column matched on ID, including ORDER_ID, so
                    // the row ends up under whatever OrderID the product object holds. Each
                    // fragment but the last ends with a comma. AfflicateFeeRate must stay last, or
                    // a comma must be added, before the WHERE clause.
                    var sbSql = new StringBuilder();
                    sbSql.Append("update ALI_ORDER_PRODUCT set ");
                    sbSql.Append(" ORDER_ID = @ORDER_ID , ");
                    sbSql.Append(" REMARK = @REMARK , ");
                    sbSql.Append(" LOGISTICS_NAME = @LOGISTICS_NAME , ");
                    sbSql.Append(" LOT_NUM = @LOT_NUM , ");
                    sbSql.Append(" TOTAL_AMOUNT = @TOTAL_AMOUNT , ");
                    sbSql.Append(" PRODUCT_SNAPURL = @PRODUCT_SNAPURL , ");
                    sbSql.Append(" SKU = @SKU , ");
                    sbSql.Append(" DELIVERYTIME = @DELIVERYTIME , ");
                    sbSql.Append(" PRODUCT_ID = @PRODUCT_ID , ");
                    sbSql.Append(" PRODUCT_IMAGE_PATH = @PRODUCT_IMAGE_PATH , ");
                    sbSql.Append(" PRODUCT_NAME = @PRODUCT_NAME , ");
                    sbSql.Append(" FREIGHTCOMMITDAY = @FREIGHTCOMMITDAY , ");
                    sbSql.Append(" STORECODE = @STORECODE , ");
                    sbSql.Append(" UNITPRICE = @UNITPRICE , ");
                    sbSql.Append(" QUANTITY = @QUANTITY , ");
                    sbSql.Append(" PRODUCT_UNIT = @PRODUCT_UNIT,");
                    sbSql.Append(" ChildId = @ChildId,");
                    sbSql.Append(" OrderSortId = @OrderSortId,");
                    sbSql.Append(" SellerOperator = @SellerOperator,");
                    sbSql.Append(" UnitWeight = @UnitWeight,");
                    sbSql.Append(" CategoryId = @CategoryId,");
                    sbSql.Append(" UnitCost = @UnitCost,");
                    sbSql.Append(" PackageWidth = @PackageWidth,");
                    sbSql.Append(" PackageLength = @PackageLength,");
                    sbSql.Append(" PackageHeight = @PackageHeight,");
                    sbSql.Append(" ENDeclareName = @ENDeclareName,");
                    sbSql.Append(" CHDeclareName = @CHDeclareName,");
                    sbSql.Append(" DeclaredValue = @DeclaredValue,");
                    sbSql.Append(" DeclaredWeight = @DeclaredWeight,");
                    sbSql.Append(" DeclareJson = @DeclareJson,");
                    sbSql.Append(" PRODUCT_IMAGE_URL = @PRODUCT_IMAGE_URL, ");
                    sbSql.Append(" TAGS = @TAGS, ");
                    sbSql.Append(" AfflicateFeeRate = @AfflicateFeeRate ");
                    sbSql.Append(" where ID=@ID ");

                    // Bound by name, so the order here need not follow the SET list.
                    // LOGISTICS_NAME becomes an empty string when Logistics is null.
                    // PRODUCT_IMAGE_PATH takes the relative image path, DeclareJson is built by
                    // GetJsonDeclare, and AfflicateFeeRate is bound as a string.
                    SQLiteParameter[] parameters = {
        
                   new SQLiteParameter("@ID", DbType.Int64,8){Value = orderProduct.ID },
                   new SQLiteParameter("@ORDER_ID", DbType.Int64,8){Value = orderProduct.OrderID },
                   new SQLiteParameter("@REMARK", DbType.String,500){Value = orderProduct.Remark },
                   new SQLiteParameter("@LOGISTICS_NAME", DbType.String,100){Value = orderProduct.Logistics==null?string.Empty:orderProduct.Logistics.ServiceName },
                   new SQLiteParameter("@LOT_NUM", DbType.Int64){Value = orderProduct.LotNum },
                   new SQLiteParameter("@TOTAL_AMOUNT", DbType.Double){Value = orderProduct.TotalAmount },
                   new SQLiteParameter("@PRODUCT_SNAPURL", DbType.String,500){Value = orderProduct.ProductSnapUrl },
                   new SQLiteParameter("@SKU", DbType.String,1000){Value = orderProduct.SKU },
                   new SQLiteParameter("@DELIVERYTIME", DbType.String,100){Value = orderProduct.DeliveryTime },
                   new SQLiteParameter("@PRODUCT_ID", DbType.Int64,8){Value = orderProduct.ProductID },
                   new SQLiteParameter("@PRODUCT_IMAGE_PATH", DbType.String,500){Value = orderProduct.ProductRelativeImagePath },
                   new SQLiteParameter("@PRODUCT_NAME", DbType.String,1000){Value = orderProduct.ProductName },
                   new SQLiteParameter("@FREIGHTCOMMITDAY", DbType.Int64){Value = orderProduct.FreightCommitDay },
                   new SQLiteParameter("@STORECODE", DbType.String,1000){Value = orderProduct.StoreCode },
                   new SQLiteParameter("@UNITPRICE", DbType.Double){Value = orderProduct.ProductUnitPrice },
                   new SQLiteParameter("@QUANTITY", DbType.Int64){Value = orderProduct.Quantity },
                   new SQLiteParameter("@PRODUCT_UNIT", DbType.String,30){Value = orderProduct.ProductUnit },
                   new SQLiteParameter("@PRODUCT_IMAGE_URL", DbType.String,500){Value = orderProduct.ProductImageUrl },
                   new SQLiteParameter("@ChildId",DbType.Int64){Value=orderProduct.ChildId},
                   new SQLiteParameter("@OrderSortId",DbType.Int32){Value=orderProduct.OrderSortId},
                   new SQLiteParameter("@SellerOperator",DbType.String,63){Value=orderProduct.SellerOperator},
                   new SQLiteParameter("@UnitWeight",DbType.Double){Value=orderProduct.UnitWeight},
                   new SQLiteParameter("@CategoryId",DbType.Int64){Value=orderProduct.CategoryId},
                   new SQLiteParameter("@UnitCost",DbType.Double){Value=orderProduct.UnitCost},
                   new SQLiteParameter("@PackageWidth",DbType.Int64){Value=orderProduct.PackageWidth},
                   new SQLiteParameter("@PackageLength",DbType.Int64){Value=orderProduct.PackageLength},
                   new SQLiteParameter("@PackageHeight",DbType.Int64){Value=orderProduct.PackageHeight},
                   new SQLiteParameter("@ENDeclareName",DbType.String,50){Value=orderProduct.ENDeclareName},
                   new SQLiteParameter("@CHDeclareName",DbType.String,50){Value=orderProduct.CHDeclareName},
                   new SQLiteParameter("@DeclaredValue",DbType.Double){Value=orderProduct.DeclaredValue},
                   new SQLiteParameter("@DeclaredWeight",DbType.Double){Value=orderProduct.DeclaredWeight},
                   new SQLiteParameter("@DeclareJson",DbType.String,1000){Value=orderProduct.GetJsonDeclare()},
                   new SQLiteParameter("@TAGS",DbType.String){Value = Newtonsoft.Json.JsonConvert.SerializeObject(orderProduct.Tags)},
                    new SQLiteParameter("@AfflicateFeeRate",DbType.String){Value = orderProduct.AfflicateFeeRate}
       
            };

                    // The affected-row count is not read, so an ID with no matching row still
                    // reaches the commit and returns true.
                    SqliteHelper.ExecuteNonQuery(myTrans, CommandType.Text, sbSql.ToString(), parameters);
                    // Committing makes this product update lasting on its own, whatever else
                    // happens to the order.
                    myTrans.Commit();
                    return true;
                }
                catch
                {
                    // Rolls back the single UPDATE and passes the original exception on to the
                    // caller.
                    myTrans.Rollback();
                    throw;
                }
            }

        }
    }
}
