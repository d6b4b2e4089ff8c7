/*
 * Loads and updates order data for one online shop in its SQLite databases. SetOrderInfo builds a
 * full order step by step: the order header joined with the buyer row, then its products (gathered
 * from child orders when the order is merged), then its packets with their products, and finally a
 * fresh buyer record. The other methods write back product source links, packet shipping fields,
 * receipt marks, weights, delivery times and message counters. Each method locks on the shop
 * object and reports any database error through StaticConfiguration.DatabaseShowMessage before
 * rethrowing it. The two batch packet updates run inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;

using HtmlAgilityPack;

using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
namespace JSON.GTA.Ali.DAL
{
    public partial class MSOrderDAL : IMSOrderDAL
    {

        /// <summary>
        /// Fills aliOrder in stages, and each stage depends on the one before. The header comes
        /// first, then the products, which packet products are matched against. Next come the
        /// packets, whose IDs drive the packet-product query, and last the full buyer record.
        /// Queries go to the order database, except the logistics list, which comes from the shop's
        /// common database.
        /// </summary>
        public void SetOrderInfo(OnlineShop currentShop, AliOrder aliOrder, MemberMark[] markArray)
        {
            // Locking on the shop instance means that any two of these methods given the same
            // OnlineShop object run one at a time in this process. Separate instances for the same
            // shop do not block each other.
            lock (currentShop)
            {

                // The header is looked up by the local auto ID (ID). The product query below uses
                // OrderID instead, so both values must already be set on the incoming order.
                string where = string.Format(" where ID={0}", aliOrder.ID);

                // LEFT JOIN keeps the order row even when no buyer row matches its BUYER_LOGINID;
                // the person columns then come back as DBNull for getEntity to handle.
                string sqlOrder = "SELECT  person.LOGINID,person.FIRSTNAME,person.LASTNAME,person.COUNTRY,person.EMAIL,person.GroupId,person.BlackListCount,person.AccountLevel,info.* FROM ALI_ORDER_INFO info LEFT JOIN ali_buyer_personinfo person on info.BUYER_LOGINID == person.LOGINID " + where;

                try
                {
                    using (DataSet orderDS = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, sqlOrder))
                    {
                        using (DataTable orderDT = orderDS.Tables[0])
                        {
                            if (orderDT != null)
                            {
                                // Only the first matching row is used. getEntity's return value
                                // replaces the local aliOrder, so every later step works on the
                                // object it returns.
                                aliOrder = getEntity(currentShop, orderDT.Rows[0], aliOrder, markArray);
                            }
                        }
                    }


                    var productList = new List<AliOrderProduct>();
                    // A merged order has no product rows of its own. Its products are the
                    // concatenation of its child orders' products, in the order getOrder returns
                    // the children.
                    if (aliOrder.MergeFlag)
                    {
                        // getOrder is given the merged order's auto ID as a long, so ID must
                        // convert cleanly with Convert.ToInt64.
                        aliOrder.ChildOrders = getOrder(currentShop, Convert.ToInt64(aliOrder.ID)).ToArray();
                        foreach (AliOrder order in aliOrder.ChildOrders)
                        {
                            productList.AddRange(order.OrderProducts);
                        }
                        aliOrder.OrderProducts = productList.ToArray();
                    }
                    else
                    {

                        // Unmerged orders read their products directly, matched on order_id
                        // against the order's OrderID.
                        string sqlOrderProduct = string.Format("select * from ali_order_product where order_id={0}", aliOrder.OrderID);
                        using (DataSet orderProductDS = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, sqlOrderProduct))
                        {
                            foreach (DataRow orderProductRow in orderProductDS.Tables[0].Rows)
                            {
                                // No packet context is passed here (the third argument is null),
                                // because these rows describe the order's own products rather than
                                // packet contents.
                                productList.Add(getEntityProduct(orderProductRow, aliOrder
                                  , null
                                    ));
                            }
                            aliOrder.OrderProducts = productList.ToArray();
                        }
                    }
                   //获取所有的快递方式信息
                    var allDescLogistics = new DALLogistics() { ConnectionString = currentShop.CommonDBConnStr }.GetAllLogistics().ToList();

                    // The list is cleared first so that setOrderPacketInfoList alone decides the
                    // packets. The loops below read it without a null check, so that call must
                    // leave a non-null list, even an empty one.
                    aliOrder.OrderPacketInfoList = null;
                    // Packets are linked to the order through order_autoID, which holds the
                    // order's local ID, not its OrderID.
                    var packetSql = string.Format("select * from ali_order_packet where order_autoID={0}", aliOrder.ID);
                    using (DataSet orderPacketDS = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, packetSql))
                    {
                        DataTable orderPacketDT = orderPacketDS.Tables[0];
                        // The full logistics list is passed along so that each packet's stored
                        // logistics names can be resolved against it.
                        setOrderPacketInfoList(aliOrder, orderPacketDT.Select(), allDescLogistics);
                    }
                    // Collects distinct package IDs so the packet-product query names each one
                    // once. For example, packets with IDs 5, 5 and 9 give the list "5,9".
                    var packageIds = new List<long>();
                    foreach (var item in aliOrder.OrderPacketInfoList)
                    {
                        if (item != null && !packageIds.Contains(item.PackageID))
                        {
                            packageIds.Add(item.PackageID);
                        }
                    }
                    // A single IN query loads the products for all packets. Its rows are then
                    // split per packet in memory instead of querying once per packet.
                    var packetProductSql = string.Format("select * from ali_packet_product where packet_id in ({0})", string.Join(",", packageIds));
                    using (DataSet packetProductDS = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, packetProductSql))
                    {
                        DataTable orderPacketDT = packetProductDS.Tables[0];
                        foreach (var item in aliOrder.OrderPacketInfoList)
                        {
                            // DataTable.Select filters the already loaded rows by packet_id, so
                            // each packet only sees its own product rows.
                            var dataRows = orderPacketDT.Select("packet_id='" + item.PackageID + "'");
                            // The order's product array is passed in so that packet product rows
                            // can be matched to order products, which is why products must be
                            // loaded before packets.
                            item.PacketOrderProductList = getPacketOrderProduct(currentShop, item, dataRows, aliOrder.OrderProducts).ToArray();
                        }
                    }


                
                    // The joined buyer columns only cover a few fields. When a buyer is present it
                    // is reloaded from its own table, so the full record replaces the partial one.
                    // If no row matches, the joined data stays.
                    if (aliOrder.BuyerInfo != null)
                    {
                        // A null LoginId is sent as an empty string, so the query still runs and
                        // simply matches whatever rows have an empty LOGINID.
                        var sql = " select * from ali_buyer_personinfo where LOGINID=@LOGINID";
                        var sqlPara = new SQLiteParameter[]{
                            new SQLiteParameter("@LOGINID",DbType.String){Value=aliOrder.BuyerInfo.LoginId ?? string.Empty}
                        };
                        using (DataSet buyerInfoDs = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, sql, sqlPara))
                        {
                            using (DataTable buyerInfoDt = buyerInfoDs.Tables[0])
                            {
                                if (buyerInfoDt.Rows.Count > 0)
                                {
                                    aliOrder.BuyerInfo = getEntityPersonInfo(currentShop, buyerInfoDt.Rows[0]);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is shown together with the connection string in use, and the
                    // bare throw keeps the original stack trace for the caller.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新产品产品链接
        /// </summary>
        public bool UpdateProductSoureUrl(OnlineShop currentShop, AliOrderProduct pop, string sourceUrl)
        {
            // A null product returns false without touching either database. Every other path
            // either returns true or throws.
            if (pop == null)
                return false;

            // The two updates below target different databases (product and order) and are not
            // wrapped in one transaction. If the second one fails, the change to ali_product stays
            // in place.
            lock (currentShop)
            {
                try
                {
                    ///修改产品库的产品链接
                    string sqlProdctUrl = "update ali_product set source =@source  where  product_id=@product_id";
                    // product_id identifies the product in the product catalogue, while the order
                    // update below uses the order product row's own ID.
                    SQLiteParameter[] parameters = new SQLiteParameter[]{
                        new SQLiteParameter("@source",DbType.String,500){Value=sourceUrl},
                        new SQLiteParameter("@product_id",DbType.Int64,8){Value=pop.ProductID}
                    };
                    // The number of affected rows is ignored, so a product_id with no catalogue
                    // row still goes on to the order update.
                    SqliteHelper.ExecuteNonQuery(currentShop.ProductConnectionString, CommandType.Text, sqlProdctUrl, parameters);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.ProductConnectionString);
                    throw;
                }

                ///修改订单产品的产品链接
                try
                {
                    // Only this one order product row is changed; other orders holding the same
                    // product keep their old SOURCE_URL.
                    string sqlOrderProductSourceUrl = "update ali_order_product set SOURCE_URL=@SOURCE_URL where ID=@ID";
                    SQLiteParameter[] oderPrams = new SQLiteParameter[] 
                    {
                        new SQLiteParameter("@SOURCE_URL",DbType.String,500){Value=sourceUrl},
                        new SQLiteParameter("@ID",DbType.Int64,8){Value=pop.ID}
                    };
                    SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sqlOrderProductSourceUrl, oderPrams);
                    // true means the order update ran without error, not that any row matched.
                    return true;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取全部已经生成过的海外购买家信息
        /// </summary>
        public IList<BuyerPersonInfo> GetAllBuyerPersonInfo(OnlineShop currentShop)
        {
            // With no buyer rows the method returns this empty list rather than null.
            IList<BuyerPersonInfo> result = new List<BuyerPersonInfo>();
            string sql = "select * from ali_buyer_personinfo";

            lock (currentShop)
            {
                try
                {
                    // "Read Only=True;" is appended directly to the stored connection string, so
                    // that string is expected to end with a semicolon for the keyword to parse as
                    // its own setting.
                    using (DataSet ds = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString + "Read Only=True;", CommandType.Text, sql))
                    {
                        using (DataTable dt = ds.Tables[0])
                        {
                            foreach (DataRow item in dt.Rows)
                            {
                                // Each row goes through getEntityPersonInfo, the same mapper
                                // SetOrderInfo uses for buyers, so both paths build buyers the
                                // same way.
                                result.Add(getEntityPersonInfo(currentShop, item));
                            }
                        }
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }


        /// <summary>
        /// Overwrites the shipping fields of one packet row, found by PACKAGEID, in a single
        /// parameterized update. Returns true when at least one row matched and false when no
        /// packet has that ID. packageCode is used only for logging.
        /// </summary>
        public bool UpdatePackageInfo(
            OnlineShop currentShop
            , long packageId
            , string packageCode
            , string trackingNumber
            , string logisticsCompany
            , string logisticsWayDisplayName
            , string logisticsWayServiceName
            , string logisticsMemo
            , string trackingWebsite
            , double? weight
            , double? freight
            , double declareValue
            , string postAccountId
            , string postAccountName
            , string postAccountAddress
            , string returnPostOffice
            , string drpError
            , string freightCurrency
            , string logisticsCarrier
            , DateTime trackingExpirationTime
            , string actualCarrier
            )
        {
            lock (currentShop)
            {
                try
                {
                    // The log entry is written before the update runs, so it appears even when the
                    // update fails or matches nothing.
                    LoggerInfo("更新包裹信息", 0, packageCode);
                    // Every listed column is always assigned. Unlike UpdatePackageInfos, this
                    // method has no optional columns: passing null replaces the stored value
                    // rather than keeping it.
                    var sql = "update ALI_ORDER_PACKET set TRACKINGNUMBER=@TRACKINGNUMBER,THIRDPARTY_LOGISTICS=@THIRDPARTY_LOGISTICS,LOGISTICS_DISPLAY_NAME=@LOGISTICS_DISPLAY_NAME,LOGISTICS_SERVICE_NAME=@LOGISTICS_SERVICE_NAME,MEMO=@MEMO,TRACKING_WEBSITE=@TRACKING_WEBSITE,WEIGHT=@WEIGHT,FREIGHT=@FREIGHT,LogisticsCarrier=@LogisticsCarrier,DeclareValue = @DeclareValue,PostAccountId=@PostAccountId,PostAccountName=@PostAccountName,PostAccountAddress=@PostAccountAddress,ReturnPostOffice=@ReturnPostOffice,FreightCurrency=@FreightCurrency,TrackingExpirationTime=@TrackingExpirationTime,ActualCarrier=@ActualCarrier where PACKAGEID=@PACKAGEID";
                    // Parameter sizes cap the declared length of each string column value, for
                    // example 20 for FreightCurrency and 1000 for the tracking website and
                    // carriers.
                    var sqlPara = new SQLiteParameter[]{
                        new SQLiteParameter("@PACKAGEID",DbType.Int64){Value=packageId},
                        new SQLiteParameter("@TRACKINGNUMBER",DbType.String,100){Value=trackingNumber},
                        new SQLiteParameter("@THIRDPARTY_LOGISTICS",DbType.String,100){Value=logisticsCompany},
                        new SQLiteParameter("@LOGISTICS_DISPLAY_NAME",DbType.String,100){Value=logisticsWayDisplayName},
                        new SQLiteParameter("@LOGISTICS_SERVICE_NAME",DbType.String,100){Value=logisticsWayServiceName},
                        new SQLiteParameter("@MEMO",DbType.String,500){Value=logisticsMemo},
                        new SQLiteParameter("@TRACKING_WEBSITE",DbType.String,1000){Value=trackingWebsite},
                        new SQLiteParameter("@LogisticsCarrier",DbType.String,1000){Value=logisticsCarrier},
                        new SQLiteParameter("@WEIGHT",DbType.Double){Value=weight},
                        new SQLiteParameter("@FREIGHT",DbType.Double){Value=freight},
                        new SQLiteParameter("@DeclareValue",DbType.Double){Value=declareValue},
                        new SQLiteParameter("@PostAccountId",DbType.String,50){Value=postAccountId},
                        new SQLiteParameter("@PostAccountName",DbType.String,200){Value=postAccountName},
                        new SQLiteParameter("@PostAccountAddress",DbType.String,500){Value=postAccountAddress},
                        new SQLiteParameter("@ReturnPostOffice",DbType.String,200){Value=returnPostOffice},
                        new SQLiteParameter("@FreightCurrency",DbType.String,20){Value=freightCurrency},
                        new SQLiteParameter("@TrackingExpirationTime",DbType.DateTime){Value=trackingExpirationTime},
                        new SQLiteParameter("@ActualCarrier",DbType.String,1000){Value =actualCarrier}
                    };
                    // ExecuteNonQuery returns the affected row count, so true means at least one
                    // row had this PACKAGEID.
                    return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql, sqlPara) > 0;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新报关包裹信息
        /// </summary>
        public bool UpdatePackageInfos(OnlineShop onlineShop, OrderPacketInfo[] orderPackets, bool isUpdatePackPro = true)
        {
            lock (onlineShop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(onlineShop.OrderConnectionString))
                    {
                        // The connection is opened here rather than through SqliteHelper because
                        // the transaction must span both batch commands on the same connection.
                        conn.Open();
                        using (SQLiteTransaction sqlTran = conn.BeginTransaction())
                        {
                            try
                            {
                                // sqlText gathers one UPDATE per packet and updatePacksql one
                                // UPDATE per packet product. Each statement ends with a semicolon
                                // so they can run as one command text.
                                StringBuilder sqlText = new StringBuilder();
                                StringBuilder updatePacksql = new StringBuilder();
                              
                                foreach (var item in orderPackets)
                                {
                                    // Logging reads item.ShipOrder.ID and its products, so every
                                    // packet passed in must have ShipOrder set.
                                    LoggerInfo("更新包裹信息,是否更新包裹产品：" + isUpdatePackPro + " ", item.ShipOrder.ID
                                    , item.PackageCode, item.ShipOrder.OrderProducts, item.PacketOrderProductList);
                                    sqlText.Append(@"update ALI_ORDER_PACKET set ");
                                    sqlText.Append(@"TRACKINGNUMBER=" + SqliteHelper.ToSqlValue(item.TrackingNumber) + @",");
                                    // Optional columns are only written when a value is present;
                                    // otherwise the stored value is left unchanged. This applies
                                    // to OldTrackingNumber here, and to the delivery time,
                                    // logistics names, weight and freight below.
                                    if (!string.IsNullOrWhiteSpace(item.OldTrackingNumber))
                                    {
                                        sqlText.Append(@"OldTrackingNumber=" + SqliteHelper.ToSqlValue(item.OldTrackingNumber) + @",");
                                    }
                                    sqlText.Append(@"THIRDPARTY_LOGISTICS=" + SqliteHelper.ToSqlValue(item.ThirdpartyLogistics) + @",");
                                    if (item.LogisticsOnlineDeliveryTime != null)
                                    {
                                        // Dates are written as quoted text in "yyyy-MM-dd
                                        // HH:mm:ss" form, for example '2000-01-02 03:04:05',
                                        // rather than being bound as parameters.
                                        sqlText.Append(@"LOGISTICS_ONLINEDELIVERYTIME='" + item.LogisticsOnlineDeliveryTime?.ToString("yyyy-MM-dd HH:mm:ss") + @"',");
                                    }
                                    sqlText.Append(@"TrackingExpirationTime='" + item.TrackingExpirationTime.ToString("yyyy-MM-dd HH:mm:ss") + @"',");
                                    // Display and service names are only overwritten when a
                                    // Logistics object is attached, so a packet without one keeps
                                    // its stored names.
                                    if(item.Logistics!=null)
									{
										sqlText.Append(@"LOGISTICS_DISPLAY_NAME=" + SqliteHelper.ToSqlValue(item.Logistics?.DisplayName) + @",");
										sqlText.Append(@"LOGISTICS_SERVICE_NAME=" + SqliteHelper.ToSqlValue(item.Logistics?.ServiceName) + @",");
									}

                                    sqlText.Append(@"MEMO=" + SqliteHelper.ToSqlValue(item.Memo) + @",");
                                    sqlText.Append(@"TRACKING_WEBSITE=" + SqliteHelper.ToSqlValue(item.TrackingWebsite) + @",");
                                    sqlText.Append(@"LogisticsCarrier=" + SqliteHelper.ToSqlValue(item.LogisticsCarrier) + @",");

                                    if (item.Weight != null)
                                    {
                                        // Numbers are written with invariant culture formatting,
                                        // not through ToSqlValue.
                                        sqlText.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, @"WEIGHT={0},", item.Weight);
                                    }

                                    if (item.Freight != null)
                                    {
                                        sqlText.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, @"FREIGHT={0},", item.Freight);
                                    }

                                    // Under a culture with a comma decimal separator, 1.5 would be
                                    // written as 1,5. The comma would then split the value,
                                    // leaving a stray "5" where the next assignment should start,
                                    // which breaks the statement. Invariant formatting always
                                    // writes 1.5.
                                    sqlText.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, @"DeclareValue = {0},", item.DeclareValue);
                                    sqlText.Append(@"PostAccountId=" + SqliteHelper.ToSqlValue(item.PostAccountId) + @",");
                                    sqlText.Append(@"PostAccountName=" + SqliteHelper.ToSqlValue(item.PostAccountName) + @",");
                                    sqlText.Append(@"PostAccountAddress=" + SqliteHelper.ToSqlValue(item.PostAccountAddress) + @",");
                                    sqlText.Append(@"ReturnPostOffice=" + SqliteHelper.ToSqlValue(item.ReturnPostOffice) + @", ");
                                    sqlText.Append(@"SUBMIT_SUCCESS_ORDERS=" + SqliteHelper.ToSqlValue(item.SubmitSuccessOrders) + @", ");
                                    sqlText.Append(@"ERROR_MESSAGE=" + SqliteHelper.ToSqlValue(item.ErrorMessage) + @", ");
                                    // Booleans are stored as 1 or 0.
                                    sqlText.AppendFormat(@"IsReceipt={0}, ", item.IsReceipt ? 1 : 0);
                                    sqlText.AppendFormat(@"ISSUBMIT={0}, ", item.IsSubmit ? 1 : 0);
                                    sqlText.Append(@"FreightCurrency=" + SqliteHelper.ToSqlValue(item.FreightCurrency) + @", ");
                                    // ActualCarrier is the last assignment and so has no trailing
                                    // comma. Every optional column above ends with a comma, so
                                    // they can be left out without leaving a dangling separator
                                    // before WHERE.
                                    sqlText.Append(@"ActualCarrier=" + SqliteHelper.ToSqlValue(item.ActualCarrier) + @" ");
                                    // The WHERE clause keys on PACKAGEID, so a packet whose ID has
                                    // no row adds nothing and raises no error.
                                    sqlText.AppendFormat(@"where PACKAGEID={0}; ", item.PackageID);
                                    //修改包裹产品信息

                                    if (isUpdatePackPro)
                                    {
                                        // When isUpdatePackPro is true, each packet's
                                        // PacketOrderProductList is walked without a null check,
                                        // so callers must supply that list.
                                        foreach (var packetOrderProduct in item.PacketOrderProductList)
                                        {
                                            // Only the IsSubmitSuccess flag of each packet product
                                            // row is written, keyed on that row's own Id.
                                            updatePacksql.Append($"update ALI_PACKET_PRODUCT set IsSubmitSuccess={(packetOrderProduct.IsSubmitSuccess ? 1 : 0)} where Id={packetOrderProduct.ID};");
                                        }
                                    }
                                }

                                // The packet batch runs before the product batch, and both share
                                // sqlTran, so a failure in either one rolls back the other.
                                using (SQLiteCommand command = new SQLiteCommand(sqlText.ToString(), conn, sqlTran))
                                {
                                    command.CommandType = CommandType.Text;
                                    command.ExecuteNonQuery();
                                }

                                // The product batch is skipped entirely when isUpdatePackPro is
                                // false, even if it happens to be empty.
                                if (isUpdatePackPro)
                                {
                                    using (SQLiteCommand command = new SQLiteCommand(updatePacksql.ToString(), conn, sqlTran))
                                    {
                                        command.CommandType = CommandType.Text;
                                        command.ExecuteNonQuery();
                                    }
                                }

                                sqlTran.Commit();
                                return true;
                            }
                            catch (Exception)
                            {
                                // Rolling back here undoes every statement in both batches. The
                                // exception then reaches the outer handler, which reports it and
                                // rethrows.
                                sqlTran.Rollback();
                                throw;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, onlineShop.OrderConnectionString);
                    throw;
                }
            }
        }


        /// <summary>
        /// Writes only the IsReceipt flag (1 or 0) for each given packet, in one batch inside one
        /// transaction. All the flags are saved together or none are. Returns true on commit and
        /// throws on any error.
        /// </summary>
        public bool UpdatePackageInfosReceiptMark(OnlineShop onlineShop, OrderPacketInfo[] orderPackets)
        {
            lock (onlineShop)
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(onlineShop.OrderConnectionString))
                    {
                        conn.Open();
                        using (SQLiteTransaction sqlTran = conn.BeginTransaction())
                        {
                            try
                            {
                                StringBuilder sqlText = new StringBuilder();

                                foreach (var item in orderPackets)
                                {
                                    // Every packet is logged before its statement is added, and
                                    // ShipOrder must be set for the logging to work.
                                    LoggerInfo("更新包裹信息,是否更新包裹产品：" + item.IsReceipt + " ", item.ShipOrder.ID
                                    , item.PackageCode, item.ShipOrder.OrderProducts, item.PacketOrderProductList);
                                    sqlText.Append(@"update ALI_ORDER_PACKET set ");
                                    // No other columns appear in this statement, so every other
                                    // packet field stays as stored.
                                    sqlText.AppendFormat(@"IsReceipt={0}  ", item.IsReceipt ? 1 : 0);
                                    sqlText.AppendFormat(@" where PACKAGEID={0}; ", item.PackageID);
                                }

                                // The whole batch runs as one command, one UPDATE per packet
                                // separated by semicolons.
                                using (SQLiteCommand command = new SQLiteCommand(sqlText.ToString(), conn, sqlTran))
                                {
                                    command.CommandType = CommandType.Text;
                                    command.ExecuteNonQuery();
                                }
                                sqlTran.Commit();
                                return true;
                            }
                            catch (Exception)
                            {
                                // Rollback leaves all receipt flags as they were before the call,
                                // whichever statement failed.
                                sqlTran.Rollback();
                                throw;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, onlineShop.OrderConnectionString);
                    throw;
                }
            }
        }


        /// <summary>
        /// Sets only WEIGHT for one packet by PACKAGEID and returns true when a row matched.
        /// packageCode is not used in the update.
        /// </summary>
        public bool UpdatePackageWeight(
            OnlineShop currentShop
            , long packageId
            , string packageCode
            , double? weight
            )
        {
            lock (currentShop)
            {
                try
                {
                    // Leaving every other column out of the update means the packet's tracking and
                    // freight data are not touched.
                    var sql = "update ALI_ORDER_PACKET set WEIGHT=@WEIGHT where PACKAGEID=@PACKAGEID";
                    var sqlPara = new SQLiteParameter[]{
                        new SQLiteParameter("@PACKAGEID",DbType.Int64){Value=packageId},
                        new SQLiteParameter("@WEIGHT",DbType.Double){Value=weight},
                    };
                    // false means no packet row has this PACKAGEID; database errors are reported
                    // and rethrown rather than turned into false.
                    return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql, sqlPara) > 0;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }


        /// <summary>
        /// Sets the packet's online delivery time from a bound DateTime parameter.
        /// UpdatePackageInfos writes the same column as formatted text instead.
        /// </summary>
        public bool UpdatePackageLogisticsDeliveryTime(
          OnlineShop currentShop
          , long packageId
          , DateTime deliveryTime
          )
        {
            lock (currentShop)
            {
                try
                {
                    var sql = "update ALI_ORDER_PACKET set LOGISTICS_ONLINEDELIVERYTIME=@LOGISTICS_ONLINEDELIVERYTIME where PACKAGEID=@PACKAGEID  ";
                    var sqlPara = new SQLiteParameter[] {
                         new SQLiteParameter("@PACKAGEID",DbType.Int64){Value=packageId},
                         new SQLiteParameter("@LOGISTICS_ONLINEDELIVERYTIME",DbType.DateTime){Value=deliveryTime}
                     };
                    // true when a packet with this PACKAGEID exists and was updated.
                    return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql, sqlPara) > 0;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stores the message total and the read count on the order header. The row is matched on
        /// ORDER_ID, the order's number, not its local ID.
        /// </summary>
        public bool UpdateOrderMsgCount(OnlineShop currentShop, long orderId, int count, int readCount)
        {
            lock (currentShop)
            {
                try
                {
                    var sql = "update ALI_ORDER_INFO set MsgCount=@MsgCount,MsgReadCount=@MsgReadCount where ORDER_ID=@OrderId;";
                    // Both counts are int values bound as Int64, so any int value fits.
                    var sqlPara = new SQLiteParameter[] {
                         new SQLiteParameter("@OrderId",DbType.Int64){Value=orderId},
                         new SQLiteParameter("@MsgCount",DbType.Int64){Value=count},
                         new SQLiteParameter("@MsgReadCount",DbType.Int64){Value=readCount}
                     };
                    // false means no ALI_ORDER_INFO row had this ORDER_ID.
                    return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql, sqlPara) > 0;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stores the same two counters on the buyer record, matched by login ID. Every order for
        /// that buyer shares this one row.
        /// </summary>
        public bool UpdateBuyerMsgCount(OnlineShop currentShop, string buyerId,int count, int readCount)
        {
            lock (currentShop)
            {
                try
                {
                    var sql = "update ALI_BUYER_PERSONINFO set MsgCount=@MsgCount,MsgReadCount=@MsgReadCount where LOGINID=@LoginId;";
                    // The login ID parameter is declared with size 50.
                    var sqlPara = new SQLiteParameter[] {
                         new SQLiteParameter("@LoginId",DbType.String,50){Value=buyerId},
                         new SQLiteParameter("@MsgCount",DbType.Int64){Value=count},
                         new SQLiteParameter("@MsgReadCount",DbType.Int64){Value=readCount}
                     };
                    // false means no buyer row had this LOGINID; no row is inserted in that case.
                    return SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text, sql, sqlPara) > 0;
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
