/*
 * Stores and reads each package's online-delivery logistics record in the AliOnlineDelivery2 table
 * of a shop's order database, including per-product declared amounts held as serialized
 * DeclareDetails text. Save writes one record, and Saves writes a list inside a single
 * transaction. Both use REPLACE INTO with the same columns and parameters. Read rebuilds one
 * AliOnlineDelivery by PackerId. Update spreads a packet's declared value over its products in
 * proportion to their counts, and SetPackageDeclareValue sums those amounts back onto each packet
 * of a list of orders. Each method reports database errors with the connection string and then
 * rethrows them.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 线上发货通信层
    /// </summary>
    public class OnlineDeliveryDAL : IOnlineDeliveryDAL
    {
        /// <summary>
        /// This is the one shared instance returned by Current. The class keeps no other fields, so
        /// every method works only from its arguments.
        /// </summary>
        private static readonly OnlineDeliveryDAL _current = new OnlineDeliveryDAL();

        /// <summary>
        /// 单利
        /// </summary>
        public static OnlineDeliveryDAL Current
        {
            get { return _current; }
        }

        /// <summary>
        /// 保存线上发货物流数据
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="value">对象</param>
        /// <returns></returns>
        public bool Save(OnlineShop currentShop, AliOnlineDelivery value)
        {
            // A null value is rejected before any parameter is built. That throw also passes
            // through the catch below, so it is reported like a database error and then rethrown.
            try
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Each parameter name matches a placeholder in the statement. DeclareProducts are
                // serialized into one text value, the IsRefund and PickupType enums are stored as
                // bytes, and LogisticsFeeCurrency goes to the FreightCurrency column. CreateTime
                // is the time of this call, so saving a package again gives its row a new
                // timestamp.
                SQLiteParameter[] parameters =
                {
                    new SQLiteParameter("@PackerId", DbType.Int64){Value=value.PackerId},
                    new SQLiteParameter("@Seller", DbType.String,50){Value=value.Seller},
                    new SQLiteParameter("@SellerPhone", DbType.String,100){Value=value.SellerPhone},
                    new SQLiteParameter("@WarehouseOrderId",DbType.Int64){Value=value.WarehouseOrderId},
                    new SQLiteParameter("@IntlTrackingNumber",DbType.String,50){Value=value.IntlTrackingNumber},
                    new SQLiteParameter("@IntlShippingWayId",DbType.String,100){Value=value.IntlShippingWayId},
                    new SQLiteParameter("@IntlShippingWayName",DbType.String,100){Value=value.IntlShippingWayName},
                    new SQLiteParameter("@IntlWarehouse",DbType.String,200){Value=value.IntlWarehouse},
                   new SQLiteParameter("@InlandTrackingNumber",DbType.String,50){Value=value.InlandTrackingNumber},
                   new SQLiteParameter("@InlandShippingWay",DbType.String,100){Value=value.InlandShippingWay},
                   new SQLiteParameter("@HasBattery",DbType.Boolean){Value=value.HasBattery},
                    new SQLiteParameter("@HasAneroidMarkup",DbType.Boolean){Value=value.HasAneroidMarkup},
                   new SQLiteParameter("@DeclareDetails",DbType.String){Value=SqliteHelper.ToSqlParamterValue(DeclareProduct.Serialize(value.DeclareProducts))}, 
                   new SQLiteParameter("@CreateTime",DbType.DateTime){Value=DateTime.Now},
                   new SQLiteParameter("@ChannelCode",DbType.String,63){Value=SqliteHelper.ToSqlParamterValue(value.ChannelCode)},
                    new SQLiteParameter("@LPNumber",DbType.String,63){Value=SqliteHelper.ToSqlParamterValue(value.LPNumber)},
                    new SQLiteParameter("@LogisticsFee",DbType.Double){Value=value.LogisticsFee},
                   new SQLiteParameter("@TradeOrderId",DbType.Int64){Value=value.TradeOrderId},
                    new SQLiteParameter("@PrintPresorting",DbType.Boolean){Value=value.PrintPresorting},
                    new SQLiteParameter("@PresortingCode",DbType.String,100){Value=SqliteHelper.ToSqlParamterValue(value.PresortingCode)},
                    new SQLiteParameter("@ZoningCode",DbType.String,20){Value=SqliteHelper.ToSqlParamterValue(value.ZoningCode)},
                    new SQLiteParameter("@SendAddressId",DbType.Int64){Value=value.SendAddressId},
                    new SQLiteParameter("@PickAddressId",DbType.Int64){Value=value.PickAddressId},
                    new SQLiteParameter("@RefundAddressId",DbType.Int64){Value=value.RefundAddressId},
                   new SQLiteParameter("@IsPickup",DbType.Boolean){Value=value.IsPickUp},
                    new SQLiteParameter("@IsRefund",DbType.Byte){Value=(byte)value.IsRefund},
                     new SQLiteParameter("@PickupType",DbType.Byte){Value=(byte)value.PickupType},
                     new SQLiteParameter("@FreightCurrency",DbType.String,20){Value=value.LogisticsFeeCurrency},
                };
                StringBuilder sb = new StringBuilder();
                // REPLACE INTO inserts the row. If the new row collides with an existing row on a
                // unique key of the table, SQLite deletes the existing row first, so the save
                // overwrites instead of failing.
                sb.AppendLine("REPLACE INTO [AliOnlineDelivery2] (");
                // Columns pair with VALUES by position. Keep this list in step with the VALUES
                // line, with the copy in Saves and with the columns that Read selects.
                sb.AppendLine("    [PackerId], [Seller], [SellerPhone], [WarehouseOrderId], [IntlTrackingNumber], [IntlShippingWayId], [IntlShippingWayName], [IntlWarehouse], [InlandTrackingNumber], [InlandShippingWay], [HasBattery],[HasAneroidMarkup], [ChannelCode], [LPNumber], [DeclareDetails], [CreateTime], [LogisticsFee], [TradeOrderId], [PrintPresorting], [PresortingCode], [ZoningCode], [SendAddressId], [PickAddressId], [RefundAddressId], [IsPickup], [IsRefund],[FreightCurrency],[PickupType]");
                sb.AppendLine(") Values ");
                sb.AppendLine("   (@PackerId , @Seller , @SellerPhone , @WarehouseOrderId , @IntlTrackingNumber , @IntlShippingWayId , @IntlShippingWayName , @IntlWarehouse , @InlandTrackingNumber , @InlandShippingWay , @HasBattery ,@HasAneroidMarkup, @ChannelCode , @LPNumber , @DeclareDetails , @CreateTime,  @LogisticsFee, @TradeOrderId , @PrintPresorting , @PresortingCode , @ZoningCode, @SendAddressId, @PickAddressId, @RefundAddressId, @IsPickup, @IsRefund,@FreightCurrency,@PickupType);");
          
                var i = SqliteHelper.ExecuteNonQuery(currentShop.OrderConnectionString, CommandType.Text,
                    sb.ToString(), parameters);
                // Any affected row count above zero counts as success.
                return i > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
        }


        /// <summary>
        /// Writes every item of values with one REPLACE command, on one connection and inside one
        /// transaction, so either all rows are committed or, after any failure, none are. Returns
        /// true after the commit. An empty list commits nothing and still returns true.
        /// </summary>
        public bool Saves(OnlineShop currentShop, List<AliOnlineDelivery> values)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("REPLACE INTO [AliOnlineDelivery2] (");
                        sb.AppendLine("    [PackerId], [Seller], [SellerPhone], [WarehouseOrderId], [IntlTrackingNumber], [IntlShippingWayId], [IntlShippingWayName], [IntlWarehouse], [InlandTrackingNumber], [InlandShippingWay], [HasBattery],[HasAneroidMarkup], [ChannelCode], [LPNumber], [DeclareDetails], [CreateTime], [LogisticsFee], [TradeOrderId], [PrintPresorting], [PresortingCode], [ZoningCode], [SendAddressId], [PickAddressId], [RefundAddressId], [IsPickup], [IsRefund],[FreightCurrency],[PickupType]");
                        sb.AppendLine(") Values ");
                        sb.AppendLine("   (@PackerId , @Seller , @SellerPhone , @WarehouseOrderId , @IntlTrackingNumber , @IntlShippingWayId , @IntlShippingWayName , @IntlWarehouse , @InlandTrackingNumber , @InlandShippingWay , @HasBattery ,@HasAneroidMarkup, @ChannelCode , @LPNumber , @DeclareDetails , @CreateTime,  @LogisticsFee, @TradeOrderId , @PrintPresorting , @PresortingCode , @ZoningCode, @SendAddressId, @PickAddressId, @RefundAddressId, @IsPickup, @IsRefund,@FreightCurrency,@PickupType);");

                        // The command is built once and bound to the transaction, and only its
                        // parameter values change from row to row.
                        using (SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), transaction.Connection, transaction))
                        {
                            try
                            {
                                // Parameters are created without values and filled per item in the
                                // loop. Their names must match the statement's placeholders and
                                // the list used in Save.
                                SQLiteParameter[] parameters =
                                {
                                    new SQLiteParameter("@PackerId", DbType.Int64),
                                    new SQLiteParameter("@Seller", DbType.String,50),
                                    new SQLiteParameter("@SellerPhone", DbType.String,100),
                                    new SQLiteParameter("@WarehouseOrderId",DbType.Int64),
                                    new SQLiteParameter("@IntlTrackingNumber",DbType.String,50),
                                    new SQLiteParameter("@IntlShippingWayId",DbType.String,100),
                                    new SQLiteParameter("@IntlShippingWayName",DbType.String,100),
                                    new SQLiteParameter("@IntlWarehouse",DbType.String,200),
                                   new SQLiteParameter("@InlandTrackingNumber",DbType.String,50),
                                   new SQLiteParameter("@InlandShippingWay",DbType.String,100),
                                   new SQLiteParameter("@HasBattery",DbType.Boolean),
                                    new SQLiteParameter("@HasAneroidMarkup",DbType.Boolean),
                                   new SQLiteParameter("@DeclareDetails",DbType.String),
                                   new SQLiteParameter("@CreateTime",DbType.DateTime),
                                   new SQLiteParameter("@ChannelCode",DbType.String,63),
                                    new SQLiteParameter("@LPNumber",DbType.String,63),
                                    new SQLiteParameter("@LogisticsFee",DbType.Double),
                                   new SQLiteParameter("@TradeOrderId",DbType.Int64),
                                    new SQLiteParameter("@PrintPresorting",DbType.Boolean),
                                    new SQLiteParameter("@PresortingCode",DbType.String,100),
                                    new SQLiteParameter("@ZoningCode",DbType.String,20),
                                    new SQLiteParameter("@SendAddressId",DbType.Int64),
                                    new SQLiteParameter("@PickAddressId",DbType.Int64),
                                    new SQLiteParameter("@RefundAddressId",DbType.Int64),
                                   new SQLiteParameter("@IsPickup",DbType.Boolean),
                                    new SQLiteParameter("@IsRefund",DbType.Byte),
                                   new SQLiteParameter("@PickupType",DbType.Byte),
                                      new SQLiteParameter("@FreightCurrency",DbType.String,20),
                                };
                                cmd.Parameters.AddRange(parameters);
                                // A null list throws inside this try, so the transaction is rolled
                                // back and the exception rethrown.
                                foreach (var value in values)
                                {
                                    cmd.Parameters["@PackerId"].Value = value.PackerId;
                                    cmd.Parameters["@Seller"].Value = value.Seller;
                                    cmd.Parameters["@SellerPhone"].Value = value.SellerPhone;
                                    cmd.Parameters["@WarehouseOrderId"].Value = value.WarehouseOrderId;
                                    cmd.Parameters["@IntlTrackingNumber"].Value = value.IntlTrackingNumber;
                                    cmd.Parameters["@IntlShippingWayId"].Value = value.IntlShippingWayId;
                                    cmd.Parameters["@IntlShippingWayName"].Value = value.IntlShippingWayName;
                                    cmd.Parameters["@IntlWarehouse"].Value = value.IntlWarehouse;
                                    cmd.Parameters["@InlandTrackingNumber"].Value = value.InlandTrackingNumber;
                                    cmd.Parameters["@InlandShippingWay"].Value = value.InlandShippingWay;
                                    cmd.Parameters["@HasBattery"].Value = value.HasBattery;
                                    cmd.Parameters["@HasAneroidMarkup"].Value = value.HasAneroidMarkup;
                                    // Declared products are serialized into one text value, as in
                                    // Save, so that Read and Update can deserialize them.
                                    cmd.Parameters["@DeclareDetails"].Value = SqliteHelper.ToSqlParamterValue(DeclareProduct.Serialize(value.DeclareProducts));
                                    // Each row gets the time at which it is written, so rows in
                                    // one batch can differ slightly in CreateTime.
                                    cmd.Parameters["@CreateTime"].Value = DateTime.Now;
                                    cmd.Parameters["@ChannelCode"].Value = SqliteHelper.ToSqlParamterValue(value.ChannelCode);
                                    cmd.Parameters["@LPNumber"].Value = SqliteHelper.ToSqlParamterValue(value.LPNumber);
                                    cmd.Parameters["@LogisticsFee"].Value = value.LogisticsFee;
                                    cmd.Parameters["@TradeOrderId"].Value = value.TradeOrderId;
                                    cmd.Parameters["@PrintPresorting"].Value = value.PrintPresorting;
                                    cmd.Parameters["@PresortingCode"].Value = SqliteHelper.ToSqlParamterValue(value.PresortingCode);
                                    cmd.Parameters["@ZoningCode"].Value = SqliteHelper.ToSqlParamterValue(value.ZoningCode);
                                    cmd.Parameters["@SendAddressId"].Value = value.SendAddressId;
                                    cmd.Parameters["@PickAddressId"].Value = value.PickAddressId;
                                    cmd.Parameters["@RefundAddressId"].Value = value.RefundAddressId;
                                    cmd.Parameters["@IsPickup"].Value = value.IsPickUp;
                                    // The enums are stored as their byte values, and Read turns
                                    // them back into enums.
                                    cmd.Parameters["@IsRefund"].Value = (byte)value.IsRefund;
                                    cmd.Parameters["@PickupType"].Value = (byte)value.PickupType;
                                    cmd.Parameters["@FreightCurrency"].Value = value.LogisticsFeeCurrency;
                                    cmd.ExecuteNonQuery();
                                }
                                // Commit is reached only after every row has executed without an
                                // exception.
                                transaction.Commit();
                                return true;
                            }
                            catch (Exception)
                            {
                                // Any failure undoes all rows already written in this batch, then
                                // rethrows to the outer catch for reporting.
                                transaction.Rollback();
                                throw;
                            }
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

        /// <summary>
        /// 读取线上发货包裹
        /// </summary>
        /// <param name="currentShop">当前店</param>
        /// <param name="packageId">包裹Id</param>
        /// <returns>发货数据对象</returns>
        public AliOnlineDelivery Read(OnlineShop currentShop, long packageId)
        {
            // Returns the AliOnlineDelivery stored for packageId, or null when no row matches.
            // Only the first row read is used. CreateTime is not selected, so it is not part of
            // the result.
            try
            {
                string sql =
                    string.Format(
                        "select [PackerId], [Seller], [SellerPhone], [WarehouseOrderId], [IntlTrackingNumber], [IntlShippingWayId], [IntlShippingWayName], [IntlWarehouse], [InlandTrackingNumber], [InlandShippingWay], [HasBattery],[HasAneroidMarkup], [ChannelCode], [LPNumber], [DeclareDetails], [LogisticsFee], [TradeOrderId], [PrintPresorting], [PresortingCode], [ZoningCode], [SendAddressId], [PickAddressId], [RefundAddressId],[IsPickup],[IsRefund],[FreightCurrency],[PickupType] from AliOnlineDelivery2 where PackerId = {0};",
                        packageId);
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                // Values are fetched by column name, but arguments follow the
                                // constructor's order. For example, Seller and SellerPhone come
                                // here after InlandShippingWay, unlike in the SELECT. Int64 fields
                                // get 0 as their default. IsRefund and PickupType are read as int
                                // with a default of 1, then converted to enums with Destroy and
                                // SelfSend passed as fallbacks.
                                return new AliOnlineDelivery(SqliteHelper.GetInt64(dr, "PackerId", 0),
                                    SqliteHelper.GetInt64(dr, "WarehouseOrderId", 0),
                                    SqliteHelper.GetString(dr, "IntlTrackingNumber"),
                                    SqliteHelper.GetString(dr, "IntlShippingWayId"),
                                    SqliteHelper.GetString(dr, "IntlShippingWayName"),
                                    SqliteHelper.GetString(dr, "IntlWarehouse"),
                                    SqliteHelper.GetString(dr, "InlandTrackingNumber"),
                                    SqliteHelper.GetString(dr, "InlandShippingWay"),
                                    SqliteHelper.GetString(dr, "Seller"), SqliteHelper.GetString(dr, "SellerPhone"),
                                    SqliteHelper.GetBoolean(dr, "HasBattery"),
                                    SqliteHelper.GetBoolean(dr, "HasAneroidMarkup"),
                                    SqliteHelper.GetString(dr, "ChannelCode"), SqliteHelper.GetString(dr, "LPNumber"),
                                    DeclareProduct.Deserialize(SqliteHelper.GetString(dr, "DeclareDetails")),
                                    SqliteHelper.GetDouble(dr, "LogisticsFee"), SqliteHelper.GetInt64(dr, "TradeOrderId", 0),
                                    SqliteHelper.GetBoolean(dr, "PrintPresorting"),
                                    SqliteHelper.GetString(dr, "PresortingCode"), SqliteHelper.GetString(dr, "ZoningCode"),
                                    SqliteHelper.GetInt64(dr, "SendAddressId", 0), SqliteHelper.GetInt64(dr, "PickAddressId", 0),
                                    SqliteHelper.GetInt64(dr, "RefundAddressId", 0),
                                    SqliteHelper.GetBoolean(dr, "IsPickup"),
                                    ConvertExt.ToEmun<UndeliverableDecision>(SqliteHelper.GetValue<int>(dr, "IsRefund", 1), UndeliverableDecision.Destroy),
                                    ConvertExt.ToEmun<PickupType>(SqliteHelper.GetValue<int>(dr, "PickupType", 1), PickupType.SelfSend),
                                    SqliteHelper.GetString(dr, "FreightCurrency"));
                            }
                            // A PackerId with no row yields null rather than an exception.
                            return null;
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

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="PacketData">数据对象</param>
        public void Update(OnlineShop currentShop, OrderPacketInfo PacketData)
        {
            // Rewrites the per-product declared amounts of one package so they follow
            // PacketData.DeclareValue. Nothing is written when no AliOnlineDelivery2 row exists
            // for PacketData.PackageID or when DeclareValue is zero.
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(currentShop.OrderConnectionString))
                {
                    connection.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(connection))
                    {
                        string strSql = string.Format("select * from AliOnlineDelivery2 where PackerId = {0};",
                            PacketData.PackageID);
                        cmd.CommandText = strSql;
                        var reader = cmd.ExecuteReader();
                        // The reader is closed before the same command is reused below for the
                        // update.
                        if (reader.Read())
                        {
                            if (PacketData.DeclareValue != 0)
                            {
                                // The stored details are read first because the product counts
                                // decide how the value is split.
                                var declareProducts = DeclareProduct.Deserialize(SqliteHelper.GetString(reader, "DeclareDetails"));
                                reader.Close();
                                // sum is the total unit count across all declared products of the
                                // package.
                                int sum = 0;
                                foreach (var declareProduct in declareProducts)
                                {
                                    sum += declareProduct.ProductNum;
                                }
                                // The per-unit amount is rounded to two decimals as text. For
                                // example, DeclareValue 10 over products with counts 1 and 2 gives
                                // sum 3, and 10/3 is formatted as "3.33".
                                string unitAmountText = (PacketData.DeclareValue/sum).ToString("0.00");
                                // Continuing the example, the products get 3.33 and 6.66, which
                                // total 9.99, so rounding can make the stored total differ
                                // slightly from DeclareValue.
                                for (int i = declareProducts.Count() - 1; i >= 0; i--)
                                {
                                    // Each product gets the per-unit amount times its count.
                                    declareProducts[i].ProductDeclareAmount = double.Parse(unitAmountText) * declareProducts[i].ProductNum;
                                }
                                // Only DeclareDetails is changed, and the row's other columns keep
                                // their values.
                                SQLiteParameter[] parameters =
                                {
                                    new SQLiteParameter("@DeclareDetails", DbType.String){Value=SqliteHelper.ToSqlParamterValue(DeclareProduct.Serialize(declareProducts)).ToString()}, 
                                    new SQLiteParameter("@PackerId",DbType.Int64){Value=PacketData.PackageID},
                                };
                                // The parameters are added to the same command that ran the
                                // select, which had none, and its text is then swapped to the
                                // update.
                                cmd.Parameters.AddRange(parameters);
                                cmd.CommandText =
                                    "update AliOnlineDelivery2 set DeclareDetails = @DeclareDetails where PackerId = @PackerId";
                                cmd.ExecuteNonQuery();
                                connection.Close();
                            }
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

        /// <summary>
        /// 设置包裹申报金额
        /// </summary>
        /// <param name="currentShop">当前店</param>
        /// <param name="datas">数据</param>
        /// <returns>已经是设置了申报金额的数据</returns>
        public List<AliOrder> SetPackageDeclareValue(OnlineShop currentShop, List<AliOrder> datas)
        {
            // Sets DeclareValue on every packet of every order in datas to the sum of the
            // ProductDeclareAmount values stored for that packet. It returns the same list,
            // changed in place.
            try
            {
                // The whole table is loaded once and then searched in memory for each packet,
                // instead of running one query per packet.
                const string strSql = @"select * from AliOnlineDelivery2";

                using (DataSet ds = SqliteHelper.ExecuteDataSet(currentShop.OrderConnectionString, CommandType.Text, strSql)
                    )
                {
                    DataTable dt = ds.Tables[0];

                    foreach (var aliOrder in datas)
                    {
                        foreach (var orderPacketInfo in aliOrder.OrderPacketInfoList)
                        {
                            double declareValue = 0;
                            // DataTable.Select filters by PackerId. If several rows match, all
                            // their amounts are added.
                            foreach (DataRow d in dt.Select("PackerId='" + orderPacketInfo.PackageID + "'"))
                            {
                                DeclareProduct[] declareProducts = DeclareProduct.Deserialize(d["DeclareDetails"].ToString());
                                // Details that deserialize to null add nothing to the total.
                                if (declareProducts != null)
                                    foreach (DeclareProduct dp in declareProducts)
                                    {
                                        declareValue += dp.ProductDeclareAmount;
                                    }
                            }
                            // Any earlier DeclareValue is overwritten, with 0 when no row or no
                            // amount is stored for the packet.
                            orderPacketInfo.DeclareValue = declareValue;
                        }
                    }
                }
                return datas;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, currentShop.OrderConnectionString);
                throw;
            }
        }
    }
}
