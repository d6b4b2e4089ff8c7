/*
 * Stores Wish products and their variants in the shop's SQLite product database, and keeps customs
 * declaration data in a separate declare database and in the order table reached through
 * Helper.CreateConnection. Most public writes open their own connection and run one transaction,
 * which is committed on success or rolled back on failure; the error is then reported through
 * StaticConfiguration.DatabaseShowMessage and rethrown. DeleteVariants and SaveDeclareOrderInfo do
 * not use a transaction. A product row is written first because each variant row needs the
 * product's new SeqID. Reads run a two-statement batch that returns products and variants as two
 * tables, which GetOneProduct and GetProductVariants join in memory. JSON-valued columns such as
 * images, shipping settings, inventories and attributes are serialized on write and parsed on
 * read, with a regex fallback for image text stored with backing-field keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Wish.Entity;
using Newtonsoft.Json.Linq;
namespace JSON.GTA.Wish.DAL.Sqlite
{
    /// <summary>
    /// Implements IProductDAL over SQLite. Its only state is the shop it was built for, so one
    /// instance serves one shop's product data.
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        /// <summary>
        /// Calls WishSchema.Ensure three times, each with a connection string and its matching
        /// script: the shop's product database, the declare database and the shop's main database.
        /// All of this happens before any query method runs. currentShop is dereferenced at once,
        /// so passing null fails construction.
        /// </summary>
        public ProductDAL(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            WishSchema.Ensure(currentShop.ProductConnectionString, WishSchema.ProductSql);
            // The declare database's connection string comes from DatabaseInfo.WSDeclareDB rather
            // than from currentShop, unlike the other two.
            WishSchema.Ensure(DatabaseInfo.WSDeclareDB.ConnectionString, WishSchema.DeclareSql);
            WishSchema.Ensure(currentShop.Databases[DatabaseType.main].ConnectionString, WishSchema.MainSql);
        }
        public OnlineShop CurrentShop { get; private set; }

        #region IProduct Members

        /// <summary>
        /// Inserts one product and all its variants atomically. It returns true only after the
        /// commit; any failure rolls back, is reported and is rethrown, so false is never returned.
        /// On success product.ProductSeqID and every variant's SeqID hold the newly generated row
        /// ids.
        /// </summary>
        public bool SaveProduct(WishProduct product)
        {
            // Each call opens its own connection, and the transaction below spans the product
            // insert and every variant insert.
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        SaveProductData(product, trans);
                        trans.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes on the caller's transaction and never commits, so callers that loop over several
        /// products get all-or-nothing behaviour. When Shop is null, ShopSeqID is stored as 0 and
        /// ShopName as null; GetAllProduct later matches these rows through its extra 0 filter.
        /// product.Variants must be non-null, or the loop throws and the caller rolls back.
        /// </summary>
        private static void SaveProductData(WishProduct product, SQLiteTransaction transaction)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into WishProduct (");
                // The column list and the values list must stay aligned one-to-one. The
                // SQLiteParameter array below may be in any order because the values bind by name;
                // for example, IsEnabledUnit sits at a different position there than in this list.
                strSql.Append("ProductID,ShopSeqID,ShopName,Name,Description,ParentSku,NumSold,NumSaves,Tags,Brand,MainImage,ExtraImage,ProductLocaStatus,IsEnable,LocaUpdateTime,PrdocutErrorMessage,ReviewStatus,MaxQuantity,Category,Unit,ReferenceValue,IsPromoted,VideoUrl,Condition,DefaultShippingPrices,Msrp,FirstMileShippingRes,WarehouseToShippings,Currency,IsEnabledUnit,IsShowShipping,ProductIdentity,CategoryId,CategoryName,Attributes");
                strSql.Append(") values (");
                strSql.Append("@ProductID,@ShopSeqID,@ShopName,@Name,@Description,@ParentSku,@NumSold,@NumSaves,@Tags,@Brand,@MainImage,@ExtraImage,@ProductLocaStatus,@IsEnable,@LocaUpdateTime,@PrdocutErrorMessage,@ReviewStatus,@MaxQuantity,@Category,@Unit,@ReferenceValue,@IsPromoted,@VideoUrl,@Condition,@DefaultShippingPrices,@Msrp,@FirstMileShippingRes,@WarehouseToShippings,@Currency,@IsEnabledUnit,@IsShowShipping,@ProductIdentity,@CategoryId,@CategoryName,@Attributes); ");
                // last_insert_rowid() returns the rowid produced by the insert just above on this
                // connection. Selecting it from WishProduct yields one identical value per table
                // row, and ExecuteScalar keeps only the first. The table cannot be empty here
                // because the insert has just added a row.
                strSql.Append("select last_insert_rowid() from WishProduct;");
                // Complex members are stored as JSON text through ToJsonData, and the ?. operator
                // turns a null member into a null column value instead of an exception. Attributes
                // is serialized with Newtonsoft only when IsEmptyAndGreaterThanZero() holds;
                // otherwise null is stored.
                SQLiteParameter[] paras = new SQLiteParameter[]{
                    new SQLiteParameter("@ProductID",DbType.String){ Value=product.ProductID},
                    new SQLiteParameter("@ShopSeqID",DbType.Int32){ Value= product.Shop?.ShopSeqID??0},
                    new SQLiteParameter("@ShopName",DbType.String){ Value=product.Shop?.ShopName},
                    new SQLiteParameter("@Name",DbType.String){ Value=product.Name},
                    new SQLiteParameter("@Description",DbType.String){ Value=product.Description},
                    new SQLiteParameter("@ParentSku",DbType.String){ Value=product.ParentSku},
                    new SQLiteParameter("@NumSold",DbType.Int32){ Value=product.NumSold},
                    new SQLiteParameter("@NumSaves",DbType.Int32){ Value=product.NumSaves},
                    new SQLiteParameter("@Tags",DbType.String){ Value=product.Tags},
                    new SQLiteParameter("@Brand",DbType.String){ Value=product.Brand},
                    new SQLiteParameter("@MainImage",DbType.String){ Value=product.MainImage?.ToJsonData()},
                    new SQLiteParameter("@ExtraImage",DbType.String){ Value=product.ExtraImage?.ToJsonData() },
                    new SQLiteParameter("@ProductLocaStatus",DbType.String){ Value=product.ProductLocaStatus},
                    new SQLiteParameter("@IsEnable",DbType.Boolean){Value=product.IsEnable },
                    new SQLiteParameter("@LocaUpdateTime",DbType.DateTime){Value=product.LocaUpdateTime },
                    new SQLiteParameter("@PrdocutErrorMessage",DbType.String){Value=product.ProductErrorMessage },

                    new SQLiteParameter("@ReviewStatus",DbType.String){Value=product.ReviewStatus },
                    new SQLiteParameter("@MaxQuantity",DbType.Int64){Value=product.MaxQuantity },
                    new SQLiteParameter("@Category",DbType.String){Value=product.Category },
                    new SQLiteParameter("@Unit",DbType.String){Value=product.Unit },
                    new SQLiteParameter("@ReferenceValue",DbType.Int32){Value=product.ReferenceValue },
                    new SQLiteParameter("@IsPromoted",DbType.Boolean){Value=product.IsPromoted },
                    new SQLiteParameter("@IsEnabledUnit",DbType.Boolean){Value=product.IsEnabledUnit },
                    new SQLiteParameter("@VideoUrl",DbType.String){ Value=product.VideoUrl?.ToJsonData() },
                    new SQLiteParameter("@Condition",DbType.String){Value=product.Condition},
                    new SQLiteParameter("@DefaultShippingPrices",DbType.String){ Value=product.DefaultShippingPrices?.ToJsonData() },
                    new SQLiteParameter("@Msrp",DbType.Double){Value=product.Msrp },
                    new SQLiteParameter("@FirstMileShippingRes",DbType.String){ Value=product.FirstMileShippingRes?.ToJsonData() },
                    new SQLiteParameter("@WarehouseToShippings",DbType.String){ Value=product.WarehouseToShippings?.ToJsonData() },
                    new SQLiteParameter("@Currency",DbType.String){ Value=product.Currency },
                    new SQLiteParameter("@IsShowShipping",DbType.Boolean){ Value=product.IsShowShipping },
                    new SQLiteParameter("@ProductIdentity",DbType.String){ Value=product.ProductIdentity},
                    new SQLiteParameter("@CategoryId",DbType.Int64){ Value=product.CategoryId},
                    new SQLiteParameter("@CategoryName",DbType.String){ Value=product.CategoryName},
                    new SQLiteParameter("@Attributes",DbType.String){ Value=product.Attributes.IsEmptyAndGreaterThanZero()?Newtonsoft.Json.JsonConvert.SerializeObject(product.Attributes):null  }
                };

                // Binding both the connection and the transaction makes this insert part of the
                // caller's unit of work, so a later rollback undoes it.
                using var cmd = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction);
                cmd.CommandType = CommandType.Text;
                Helper.AddParameter(cmd, paras);
                //产品Seq ID
                product.ProductSeqID = Convert.ToInt64(cmd.ExecuteScalar());

                // Each variant is inserted with the product id just read back, and
                // SaveProductVariants stores the variant's own new SeqID in the object.
                foreach (var item in product.Variants)
                {
                    SaveProductVariants(item, product.ProductSeqID, transaction);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one variant row linked to productSeqID and reads the generated rowid back into
        /// variants.SeqID, the same way as for products. It serves first saves and the
        /// delete-and-reinsert path of UpdateProduct, so a variant written here always receives a
        /// new SeqID. QuantityValue is sent as Decimal, while GetProductVariant reads it back as a
        /// double.
        /// </summary>
        private static void SaveProductVariants(WishProductVariants variants, long productSeqID, SQLiteTransaction transaction)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into WishProductVariants (");
                strSql.Append("ProductSeqID,VariantsID,SKU,QuantityValue,Cost,Price,Color,Size,Enabled,Inventories,GTIN,LogisticsDetails");
                strSql.Append(") values (");
                strSql.Append("@ProductSeqID,@VariantsID,@SKU,@QuantityValue,@Cost,@Price,@Color,@Size,@Enabled,@Inventories,@GTIN,@LogisticsDetails); ");
                strSql.Append("select last_insert_rowid() from WishProductVariants;");
                SQLiteParameter[] paras = new SQLiteParameter[]{
                    new SQLiteParameter("@ProductSeqID",DbType.Int64){ Value=productSeqID },
                    new SQLiteParameter("@VariantsID",DbType.String){ Value=variants.VariantsID},
                    new SQLiteParameter("@SKU",DbType.String){ Value=variants.SKU},
                    new SQLiteParameter("@QuantityValue",DbType.Decimal){Value =variants.QuantityValue },
                    new SQLiteParameter("@Cost",DbType.Double){ Value=variants.Cost},
                    new SQLiteParameter("@Price",DbType.Double){ Value=variants.Price},
                    new SQLiteParameter("@Color",DbType.String){ Value=variants.Color},
                    new SQLiteParameter("@Size",DbType.String){ Value=variants.Size},
                    new SQLiteParameter("@Enabled",DbType.Boolean){ Value=variants.Enabled},
                    new SQLiteParameter("@Inventories",DbType.String){ Value=variants.Inventories.ToJsonData()},
                    new SQLiteParameter("@GTIN",DbType.String){ Value=variants.GTIN},
                    new SQLiteParameter("@LogisticsDetails",DbType.String){ Value=variants.LogisticsDetails.ToJsonData()},
                };

                // The command joins the caller's transaction, so each variant insert is undone
                // together with its product if anything later fails.
                using var cmd = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction);
                cmd.CommandType = CommandType.Text;
                Helper.AddParameter(cmd, paras);
                variants.SeqID = Convert.ToInt64(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads the products of the given shops together with their variants. When isAll is true,
        /// rows with ShopSeqID 0, which were saved without a shop, are included as well; when it is
        /// false, only rows of the listed shops are returned. For example, shops 3 and 7 with isAll
        /// true give "where ShopSeqID in(3,7,0)", and an empty array with isAll true gives "in(0)".
        /// wishShops must not be null.
        /// </summary>
        public WishProduct[] GetAllProduct(WishShop[] wishShops, bool isAll = true)
        {
            // The using declaration closes and disposes the connection when the method returns, so
            // no finally block is needed here.
            using var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop));
            con.Open();
            try
            {
                using var cmd = con.CreateCommand();
                var strSql = new StringBuilder();
                if (isAll)
                {
                    // The joined id text is blank when wishShops has no elements. In that case
                    // only the unassigned products with ShopSeqID 0 are selected.
                    if (!string.IsNullOrWhiteSpace(string.Join(",", wishShops.Select(s => s.ShopSeqID))))
                    {
                        strSql.AppendFormat("select * from WishProduct where ShopSeqID in({0},0);", string.Join(",", wishShops.Select(s => s.ShopSeqID)));
                    }
                    else
                    {
                        strSql.AppendFormat("select * from WishProduct where ShopSeqID in(0);");
                    }

                }
                else
                {
                    strSql.AppendFormat("select * from WishProduct where ShopSeqID in({0});", string.Join(",", wishShops.Select(s => s.ShopSeqID)));
                }
                // Variants are not filtered by shop. GetProductVariants later picks each product's
                // rows out of this full table, so variants of other shops are loaded but never
                // attached.
                strSql.Append("select * from WishProductVariants;");
                // Tables[0] and Tables[1] follow the order of the two select statements in the
                // batch, so the product query must stay before the variants query.
                using var tables = Helper.GetDataSet(strSql.ToString(), cmd, null);
                using var productTable = tables.Tables[0];
                using var variantsTable = tables.Tables[1];
                var list = new List<WishProduct>();
                foreach (DataRow row in productTable.Rows)
                {
                    // Each row is mapped with the full shop array so that its ShopSeqID can be
                    // resolved to a WishShop. Mapping errors are swallowed inside GetOneProduct,
                    // so a bad row produces a partly filled product rather than an exception.
                    list.Add(GetOneProduct(row, variantsTable, wishShops));
                }
                return list.ToArray();
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                throw ex;
            }
        }

        /// <summary>
        /// Reloads a single product and its variants by product.ProductSeqID. It returns a new
        /// object, or null when no row has that SeqID. For example, ProductSeqID 42 runs "select *
        /// from WishProduct where SeqID=42;" and then the variants query for ProductSeqID=42. The
        /// stored ShopSeqID is resolved only against product.Shop, so Shop is set only when they
        /// match.
        /// </summary>
        public WishProduct GetOneProduct(WishProduct product)
        {
            using var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop));
            con.Open();
            try
            {
                using var cmd = con.CreateCommand();
                var strSql = new StringBuilder();
                strSql.AppendFormat("select * from WishProduct where SeqID={0};", product.ProductSeqID);
                strSql.AppendFormat("select * from WishProductVariants where ProductSeqID={0};", product.ProductSeqID);
                using var tables = Helper.GetDataSet(strSql.ToString(), cmd, null);
                using var productTable = tables.Tables[0];
                using var variantsTable = tables.Tables[1];
                foreach (DataRow row in productTable.Rows)
                {
                    // Returns from the first row found; any further rows are ignored.
                    return GetOneProduct(row, variantsTable, new WishShop[] { product.Shop });
                }
                return null;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                throw ex;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// 获取当前产品表中最大的Id(用来在保存产品信息时,获取一个不等于现在表中Id的Id进行替换)
        /// </summary>
        /// <returns></returns>
        public int GetMaxProductLocalId()
        {
            // Connects with CurrentShop.ProductConnectionString directly, the same string the
            // constructor passed to WishSchema.Ensure, rather than through
            // Helper.CreateProductConnection.
            using (var con = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                con.Open();
                try
                {
                    using SQLiteCommand cmd = new SQLiteCommand("select MAX(SeqID) from WishProduct", con);
                    // MAX over an empty table yields NULL, which arrives as DBNull, so an empty
                    // WishProduct table returns 0. Otherwise the value is parsed as an int; a
                    // largest SeqID of 57 returns 57.
                    object val = cmd.ExecuteScalar();
                    if (val != null && val != System.DBNull.Value)
                    {
                        return int.Parse(val.ToString());
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                    throw ex;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Maps one WishProduct row to an object, attaching the shop from shops and the variants
        /// from variantsTable. The whole mapping sits in one try block with an empty catch. The
        /// first conversion that throws therefore skips every assignment after it, and the partly
        /// filled product is still returned. Because variants are attached last, any such failure
        /// also leaves Variants unset.
        /// </summary>
        private static WishProduct GetOneProduct(DataRow dr, DataTable variantsTable, WishShop[] shops)
        {
            var product = new WishProduct();
            try
            {
                // ToString on a DBNull value gives an empty string, so a NULL text column is read
                // as "" here. A NULL in a numeric column guarded only this way, such as NumSold or
                // SeqID, makes Convert throw and ends the mapping at that point.
                if (dr["Category"].ToString() != null)
                {
                    product.Category = dr["Category"].ToString();
                }
                if (dr["Currency"].ToString() != null)
                {
                    product.Currency = dr["Currency"].ToString();
                }
                if (dr["Unit"].ToString() != null)
                {
                    product.Unit = dr["Unit"].ToString();
                }
                if (dr["ProductIdentity"].ToString() != null)
                {
                    product.ProductIdentity = dr["ProductIdentity"].ToString();
                }
                // Boolean and numeric columns guarded by a DBNull check keep whatever value the
                // new WishProduct holds when the column is NULL.
                if (dr["IsEnabledUnit"] != DBNull.Value)
                {
                    product.IsEnabledUnit = Convert.ToBoolean(dr["IsEnabledUnit"]);
                }
                if (dr["ReferenceValue"] != DBNull.Value)
                {
                    product.ReferenceValue = Convert.ToInt32(dr["ReferenceValue"].ToString());
                }
                if (dr["IsPromoted"] != DBNull.Value)
                {
                    product.IsPromoted = Convert.ToBoolean(dr["IsPromoted"].ToString());
                }
                // VideoUrl has its own empty catch, so unparsable video JSON leaves VideoUrl unset
                // while the mapping continues. The JSON columns below have no such guard, and a
                // parse error there ends the mapping.
                if (!dr["VideoUrl"].ToString().IsEmpty())
                {
                    try
                    {
                        product.VideoUrl = dr["VideoUrl"].ToString().ToJsonData<Video>();
                    }
                    catch (Exception)
                    {
                    }
                }
                if (dr["Condition"].ToString() != null)
                {
                    // The raw column value is converted with ToEmun, passing
                    // ProductConditionEnum.New.
                    product.Condition = dr["Condition"].ToEmun(ProductConditionEnum.New);
                }
                if (!dr["DefaultShippingPrices"].ToString().IsEmpty())
                {
                    product.DefaultShippingPrices = dr["DefaultShippingPrices"].ToString().ToJsonData<List<DefaultShippingPrices>>();
                }
                if (dr["Msrp"] != DBNull.Value)
                {
                    product.Msrp = Convert.ToDouble(dr["Msrp"].ToString());
                }
                if (!dr["FirstMileShippingRes"].ToString().IsEmpty())
                {
                    product.FirstMileShippingRes = dr["FirstMileShippingRes"].ToString().ToJsonData<List<FirstMileShippingRes>>();
                }
                // Stored warehouse shipping settings are merged onto the country list from
                // WishConvertCountry.Load(). Each stored warehouse becomes a new
                // WarehouseToShipping with the same WarehouseId. If it had details, its
                // ShippingDetails becomes every loaded country, overlaid with stored values for
                // the same ApiCode. For example, stored ApiCode A with Price 5 and a load
                // returning A and B give A at Price 5 and B unchanged. A stored code that is
                // missing from the load is dropped.
                if (!string.IsNullOrWhiteSpace(dr["WarehouseToShippings"].ToString()))
                {
                    product.WarehouseToShippings = dr["WarehouseToShippings"].ToString().ToJsonData<WarehouseToShipping[]>();
                    if (product.WarehouseToShippings.IsEmptyAndGreaterThanZero())
                    {
                        var warehouseTos = new List<WarehouseToShipping>();
                        foreach (var item in product.WarehouseToShippings)
                        {
                            var warehouseTo = new WarehouseToShipping();
                            warehouseTo.WarehouseId = item.WarehouseId;
                            // A stored warehouse without shipping details is still added, but its
                            // ShippingDetails is not assigned.
                            if (item.ShippingDetails.IsEmptyAndGreaterThanZero())
                            {
                                warehouseTo.ShippingDetails = new List<CountryShipping>();
                                foreach (var ShippingDetail in WishConvertCountry.Load())
                                {
                                    if (item.ShippingDetails.FirstOrDefault(i => i.ApiCode == ShippingDetail.ApiCode) != null)
                                    {
                                        var ShippingDetailT = item.ShippingDetails.FirstOrDefault(i => i.ApiCode == ShippingDetail.ApiCode);
                                        ShippingDetail.IsEnabled = ShippingDetailT.IsEnabled;
                                        ShippingDetail.MaxDeliveryDays = ShippingDetailT.MaxDeliveryDays;
                                        // Nested overrides apply only when both the stored entry
                                        // and the loaded country have warehouses. Each stored
                                        // warehouse copies IsEnabled, MaxDeliveryDays and Price
                                        // onto the loaded warehouse with the same ApiCode; stored
                                        // warehouses with no loaded match are ignored.
                                        if (ShippingDetailT.Warehouses.IsEmptyAndGreaterThanZero() && ShippingDetail.Warehouses.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var Override in ShippingDetailT.Warehouses)
                                            {
                                                if (ShippingDetail.Warehouses.Contains(o => o.ApiCode == Override.ApiCode))
                                                {
                                                    ShippingDetail.Warehouses.FirstOrDefault(o => o.ApiCode == Override.ApiCode).IsEnabled = Override.IsEnabled;
                                                    ShippingDetail.Warehouses.FirstOrDefault(o => o.ApiCode == Override.ApiCode).MaxDeliveryDays = Override.MaxDeliveryDays;
                                                    ShippingDetail.Warehouses.FirstOrDefault(o => o.ApiCode == Override.ApiCode).Price = Override.Price;
                                                }
                                            }
                                        }
                                        // The country-level price is copied after the nested
                                        // overrides. The loaded country object itself is modified
                                        // and then added to the list.
                                        ShippingDetail.Price = ShippingDetailT.Price;
                                    }
                                    warehouseTo.ShippingDetails.Add(ShippingDetail);
                                }
                            }
                            warehouseTos.Add(warehouseTo);
                        }
                        // The rebuilt array replaces the deserialized one entirely, keeping the
                        // warehouses in their stored order.
                        product.WarehouseToShippings = warehouseTos.ToArray();
                    }
                }
                if (dr["CategoryId"].ToString() != null && dr["CategoryId"] != DBNull.Value)
                {
                    product.CategoryId = Convert.ToInt64(dr["CategoryId"]);
                }
                if (dr["CategoryName"].ToString() != null && dr["CategoryName"] != DBNull.Value)
                {
                    product.CategoryName = dr["CategoryName"].ToString();
                }
                if (dr["Attributes"].ToString() != null && dr["Attributes"] != DBNull.Value)
                {
                    // A NULL Attributes column skips this step, leaving Attributes unset;
                    // otherwise the JSON is deserialized with Newtonsoft into a WishAttribute
                    // array.
                    product.Attributes = Newtonsoft.Json.JsonConvert.DeserializeObject<WishAttribute[]>(dr["Attributes"].ToString());
                }

                // A ShopSeqID of 0 or NULL marks a product saved without a shop and yields a null
                // Shop. A positive id that is not in shops also yields null through
                // FirstOrDefault.
                if (dr["ShopSeqID"] != DBNull.Value && Convert.ToInt32(dr["ShopSeqID"]) > 0)
                {
                    product.Shop = shops.FirstOrDefault(s => s.ShopSeqID == Convert.ToInt32(dr["ShopSeqID"]));
                }
                else
                {
                    product.Shop = null;
                }
                if (dr["SeqID"].ToString() != null)
                {
                    product.ProductSeqID = Convert.ToInt64(dr["SeqID"]);
                }
                if (dr["ProductID"].ToString() != null)
                {
                    product.ProductID = dr["ProductID"].ToString();
                }
                if (dr["Name"].ToString() != null)
                {
                    product.Name = dr["Name"].ToString();
                }
                if (dr["Description"].ToString() != null)
                {
                    product.Description = dr["Description"].ToString();
                }
                if (dr["ParentSku"].ToString() != null)
                {
                    product.ParentSku = dr["ParentSku"].ToString();
                }
                if (dr["NumSold"].ToString() != null)
                {
                    product.NumSold = Convert.ToInt32(dr["NumSold"]);
                }
                if (dr["MaxQuantity"].ToString() != null)
                {
                    // MaxQuantity is read through the ToInt64 extension instead of Convert.
                    product.MaxQuantity = dr["MaxQuantity"].ToInt64();
                }
                if (dr["NumSaves"].ToString() != null)
                {
                    product.NumSaves = Convert.ToInt32(dr["NumSaves"]);
                }
                if (dr["Tags"].ToString() != null)
                {
                    product.Tags = dr["Tags"].ToString();
                }
                if (dr["Brand"].ToString() != null)
                {
                    product.Brand = dr["Brand"].ToString();
                }
                if (dr["IsShowShipping"] != DBNull.Value)
                {
                    product.IsShowShipping = Convert.ToBoolean(dr["IsShowShipping"]);
                }
                // This step must run after the WarehouseToShippings block, because
                // ConvertShippings writes prices into product.WarehouseToShippings as rebuilt
                // there.
                if (!string.IsNullOrWhiteSpace(dr["Shippings"].ToString()))
                {
                    ConvertShippings(dr["Shippings"].ToString(), product.WarehouseToShippings);
                }

                // Image columns hold either plain JSON from ToJsonData or text whose keys look
                // like <ImageUri>k__BackingField. For the second form the regex captures each
                // ImageUri value up to the next double quote, and the backslashes are then
                // stripped; for example, a captured img\/a.jpg becomes img/a.jpg.
                var regex = new System.Text.RegularExpressions.Regex("\"<ImageUri>k__BackingField\":\"([^\"]+)");

                if (!string.IsNullOrWhiteSpace(dr["MainImage"].ToString()) && dr["MainImage"] != DBNull.Value)
                {
                    // Text that contains k__BackingField but no ImageUri key leaves MainImage
                    // unset.
                    if (dr["MainImage"].ToString().Contains("k__BackingField"))
                    {
                        if (regex.IsMatch(dr["MainImage"].ToString()))
                        {
                            product.MainImage = WishProductImage.Create(regex.Match(dr["MainImage"].ToString()).Groups[1].Value.Replace("\\", ""));
                        }
                    }
                    else
                    {
                        product.MainImage = dr["MainImage"].ToString().ToJsonData<WishProductImage>();
                    }
                }

                // For ExtraImage every regex match is collected in order of appearance, and
                // WishProductImage.Create turns the list into the image array.
                if (!string.IsNullOrWhiteSpace(dr["ExtraImage"].ToString()) && dr["ExtraImage"] != DBNull.Value)
                {
                    if (dr["ExtraImage"].ToString().Contains("k__BackingField"))
                    {
                        if (regex.IsMatch(dr["ExtraImage"].ToString()))
                        {
                            var list = new List<string>();
                            foreach (System.Text.RegularExpressions.Match match in regex.Matches(dr["ExtraImage"].ToString()))
                            {
                                list.Add(match.Groups[1].Value.Replace("\\", ""));
                            }
                            product.ExtraImage = WishProductImage.Create(list);
                        }
                    }
                    else
                    {
                        product.ExtraImage = dr["ExtraImage"].ToString().ToJsonData<WishProductImage[]>();
                    }
                }
                if (dr["ProductLocaStatus"].ToString() != null)
                {
                    // Enum.Parse accepts the member name or its numeric text. An empty column
                    // makes it throw, which ends the mapping before ProductLocaStatus and
                    // everything after it, including Variants, is set.
                    product.ProductLocaStatus = (WSProductLocalStatus)Enum.Parse(typeof(WSProductLocalStatus), dr["ProductLocaStatus"].ToString());
                }
                if (dr["IsEnable"] != DBNull.Value)
                {
                    product.IsEnable = Convert.ToBoolean(dr["IsEnable"]);
                }
                if (dr["LocaUpdateTime"].ToString() != null)
                {
                    // Convert.ToDateTime throws on a NULL column, which likewise ends the mapping
                    // here.
                    product.LocaUpdateTime = Convert.ToDateTime(dr["LocaUpdateTime"]);
                }
                if (!string.IsNullOrWhiteSpace(dr["PrdocutErrorMessage"].ToString()) && dr["PrdocutErrorMessage"] != DBNull.Value)
                {
                    product.ProductErrorMessage = dr["PrdocutErrorMessage"].ToString();
                }
                // A blank review status maps to NotSubmit instead of reaching Enum.Parse.
                if (!string.IsNullOrWhiteSpace(dr["ReviewStatus"].ToString()) && dr["ReviewStatus"] != DBNull.Value)
                {
                    product.ReviewStatus = (ReviewStatusEnum)Enum.Parse(typeof(ReviewStatusEnum), dr["ReviewStatus"].ToString());
                }
                else
                {
                    product.ReviewStatus = ReviewStatusEnum.NotSubmit;
                }

                // Variants are looked up only for a positive ProductSeqID; otherwise Variants
                // keeps the value the new WishProduct gave it.
                if (product.ProductSeqID > 0)
                {
                    product.Variants = GetProductVariants(variantsTable, product);
                }
            }
            catch (Exception)
            {
            }
            return product;
        }

        private static string ImageToJson(WishProductImage image)
        {
            if (image != null)
            {
                return SerializeHelper.Serialize(image, SerializeType.Json);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads a JSON array of per-country entries and writes each entry's price into the
        /// matching country of the first warehouse's ShippingDetails. Every failure is swallowed,
        /// including malformed JSON, a missing key, or warehouseTos being null or empty. Entries
        /// handled before the failure keep the prices they set.
        /// </summary>
        private static void ConvertShippings(string str, WarehouseToShipping[] warehouseTos)
        {
            try
            {
                var jARR = JArray.Parse(str);
                if (jARR.Count > 0)
                {
                    foreach (var item in jARR)
                    {
                        // The stored integer is cast to ShippingCountryCode and compared with
                        // ApiCode through code.ToString(). A missing <CountryCode>k__BackingField
                        // or _shippingPrice key throws and stops the loop through the outer catch.
                        var code = (ShippingCountryCode)item["<CountryCode>k__BackingField"].Value<int>();
                        // Only the first warehouse receives these prices; any other warehouses are
                        // left as they are.
                        var shippingDetails = warehouseTos.FirstOrDefault().ShippingDetails;
                        if (shippingDetails.FirstOrDefault(o => o.ApiCode == code.ToString()) != null)
                        {
                            shippingDetails.FirstOrDefault(o => o.ApiCode == code.ToString()).Price = item["_shippingPrice"].Value<double>();
                        }
                    }
                }
            }
            catch
            {

            }

        }

        private static WishProductImage[] StringToImages(string images)
        {
            try
            {
                return SerializeHelper.DeserializeString<WishProductImage[]>(images, SerializeType.Json);
            }
            catch (Exception)
            {
                return WishProductImage.Create(images.Split(new char[] { '|' }).ToList());
            }
        }

        private static WishProductImage StringToImage(string image)
        {
            try
            {
                return SerializeHelper.DeserializeString<WishProductImage>(image, SerializeType.Json);
            }
            catch (Exception)
            {
                return WishProductImage.Create(image);
            }
        }

        /// <summary>
        /// Filters the preloaded variants table with a DataTable.Select expression such as
        /// "ProductSeqID=42" and maps each matching row. When nothing matches, it returns an empty
        /// array rather than null.
        /// </summary>
        private static WishProductVariants[] GetProductVariants(DataTable VariantsTable, WishProduct product)
        {
            IList<WishProductVariants> list = new List<WishProductVariants>();
            foreach (DataRow dr in VariantsTable.Select("ProductSeqID=" + product.ProductSeqID))
            {
                list.Add(GetProductVariant(dr, product));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Builds a variant owned by product from one row. This method has no catch, so a
        /// conversion error propagates to GetOneProduct, whose empty catch then leaves that product
        /// without any variants.
        /// </summary>
        private static WishProductVariants GetProductVariant(DataRow dr, WishProduct product)
        {
            var variants = new WishProductVariants(product);
            // QuantityValue is written as Decimal but read back here as a double.
            if (dr["QuantityValue"] != DBNull.Value)
            {
                variants.QuantityValue = Convert.ToDouble(dr["QuantityValue"]);
            }

            if (dr["Cost"] != DBNull.Value)
            {
                variants.Cost = Convert.ToDouble(dr["Cost"]);
            }

            if (!dr["Inventories"].ToString().IsEmpty())
            {
                variants.Inventories = dr["Inventories"].ToString().ToJsonData<List<Inventories>>();
            }
            if (!dr["LogisticsDetails"].ToString().IsEmpty())
            {
                variants.LogisticsDetails = dr["LogisticsDetails"].ToString().ToJsonData<LogisticsDetails>();
            }
            if (!dr["GTIN"].ToString().IsEmpty())
            {
                variants.GTIN = dr["GTIN"].ToString();
            }
            if (dr["SeqID"].ToString() != null)
            {
                variants.SeqID = Convert.ToInt32(dr["SeqID"]);
            }
            if (!dr["VariantsID"].ToString().IsEmpty())
            {
                variants.VariantsID = dr["VariantsID"].ToString();
            }
            if (dr["SKU"].ToString() != null)
            {
                variants.SKU = dr["SKU"].ToString();
            }
            // A blank Color or Size keeps the variant's default instead of becoming an empty
            // string.
            if (!string.IsNullOrWhiteSpace(dr["Color"].ToString()))
            {
                variants.Color = dr["Color"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dr["Size"].ToString()))
            {
                variants.Size = dr["Size"].ToString();
            }
            if (dr["Enabled"] != DBNull.Value)
            {
                variants.Enabled = Convert.ToBoolean(dr["Enabled"]);
            }
            // IsEmpty on the text form also guards against NULL, because DBNull converts to an
            // empty string.
            if (!dr["Price"].ToString().IsEmpty())
            {
                variants.Price = Convert.ToDouble(dr["Price"]);
            }
            if (!string.IsNullOrWhiteSpace(dr["VariantsErrorMessage"].ToString()) && dr["VariantsErrorMessage"] != DBNull.Value)
            {
                variants.VariantsErrorMessage = dr["VariantsErrorMessage"].ToString();
            }
            return variants;
        }

        /// <summary>
        /// Updates one product and fully replaces its variant rows in one transaction. The
        /// product's existing variants are deleted and each current variant is inserted again.
        /// Every variant therefore gets a new SeqID, and variants removed from product.Variants
        /// disappear from the table. Returns true after the commit; failures roll back, are
        /// reported and are rethrown.
        /// </summary>
        public bool UpdateProduct(WishProduct product)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        UpdateProduct(product, trans, false);
                        trans.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites every column of the WishProduct row whose SeqID equals product.ProductSeqID,
        /// then writes the variants in one of two ways. When isDeleteVariants is true, as in
        /// UpdateProducts, each variant is written with REPLACE under its own SeqID, and stored
        /// variants that are no longer in the list stay untouched. When it is false, as in
        /// UpdateProduct, the product's variant rows are deleted and then reinserted. An unknown
        /// SeqID updates no product row and raises no error.
        /// </summary>
        private static void UpdateProduct(WishProduct product, SQLiteTransaction transaction, bool isDeleteVariants = false)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update WishProduct set ");
                // Each column is paired with its parameter by name, so the order of the parameter
                // array below does not have to follow this list.
                strSql.Append("ShopSeqID=@ShopSeqID,ShopName=@ShopName,Name=@Name,Description=@Description,ParentSku=@ParentSku,NumSold=@NumSold,NumSaves=@NumSaves,Tags=@Tags,Brand=@Brand,MainImage=@MainImage,ExtraImage=@ExtraImage,ProductLocaStatus=@ProductLocaStatus,IsEnable=@IsEnable,LocaUpdateTime=@LocaUpdateTime,PrdocutErrorMessage=@PrdocutErrorMessage,ReviewStatus=@ReviewStatus,MaxQuantity=@MaxQuantity,Category=@Category,Unit=@Unit,ReferenceValue=@ReferenceValue,IsPromoted=@IsPromoted,VideoUrl=@VideoUrl,Condition=@Condition,DefaultShippingPrices=@DefaultShippingPrices,Msrp=@Msrp,FirstMileShippingRes=@FirstMileShippingRes,WarehouseToShippings=@WarehouseToShippings,Currency=@Currency,IsEnabledUnit=@IsEnabledUnit,IsShowShipping=@IsShowShipping,ProductID=@ProductID,ProductIdentity=@ProductIdentity,CategoryId=@CategoryId,CategoryName=@CategoryName,Attributes=@Attributes ");
                strSql.Append(" where SeqID=@SeqID; ");
                SQLiteParameter[] paras = new SQLiteParameter[]{
                    new SQLiteParameter("@ProductID",DbType.String){ Value=product.ProductID},
                    new SQLiteParameter("@SeqID",DbType.String){ Value=product.ProductSeqID},
                    new SQLiteParameter("@ShopSeqID",DbType.Int32){ Value= product.Shop?.ShopSeqID??0},
                    new SQLiteParameter("@ShopName",DbType.String){ Value=product.Shop?.ShopName},
                    new SQLiteParameter("@Name",DbType.String){ Value=product.Name},
                    new SQLiteParameter("@Description",DbType.String){ Value=product.Description},
                    new SQLiteParameter("@ParentSku",DbType.String){ Value=product.ParentSku},
                    new SQLiteParameter("@NumSold",DbType.Int32){ Value=product.NumSold},
                    new SQLiteParameter("@NumSaves",DbType.Int32){ Value=product.NumSaves},
                    new SQLiteParameter("@Tags",DbType.String){ Value=product.Tags},
                    new SQLiteParameter("@Brand",DbType.String){ Value=product.Brand},
                    new SQLiteParameter("@MainImage",DbType.String){ Value=product.MainImage?.ToJsonData()},
                    new SQLiteParameter("@ExtraImage",DbType.String){ Value=product.ExtraImage?.ToJsonData()},
                    new SQLiteParameter("@ProductLocaStatus",DbType.String){Value=product.ProductLocaStatus },
                    new SQLiteParameter("@IsEnable",DbType.Boolean){Value=product.IsEnable},
                    new SQLiteParameter("@LocaUpdateTime",DbType.DateTime){Value=product.LocaUpdateTime},
                    new SQLiteParameter("@PrdocutErrorMessage",DbType.String){Value=product.ProductErrorMessage},
                    new SQLiteParameter("@ReviewStatus",DbType.String){Value=product.ReviewStatus},
                    new SQLiteParameter("@MaxQuantity",DbType.Int64){Value=product.MaxQuantity},
                    new SQLiteParameter("@Category",DbType.String){Value=product.Category},
                    new SQLiteParameter("@Unit",DbType.String){Value=product.Unit},
                    new SQLiteParameter("@ReferenceValue",DbType.Int32){Value=product.ReferenceValue},
                    new SQLiteParameter("@IsPromoted",DbType.Boolean){Value=product.IsPromoted},
                    new SQLiteParameter("@IsEnabledUnit",DbType.Boolean){Value=product.IsEnabledUnit},
                    new SQLiteParameter("@VideoUrl",DbType.String){ Value=product.VideoUrl?.ToJsonData() },
                    new SQLiteParameter("@Condition",DbType.String){Value=product.Condition},
                    new SQLiteParameter("@DefaultShippingPrices",DbType.String){ Value=product.DefaultShippingPrices?.ToJsonData() },
                    new SQLiteParameter("@Msrp",DbType.Double){Value=product.Msrp },
                    new SQLiteParameter("@FirstMileShippingRes",DbType.String){ Value=product.FirstMileShippingRes?.ToJsonData() },
                    new SQLiteParameter("@WarehouseToShippings",DbType.String){ Value=product.WarehouseToShippings?.ToJsonData() },
                    new SQLiteParameter("@Currency",DbType.String){ Value=product.Currency },
                    new SQLiteParameter("@IsShowShipping",DbType.Boolean){ Value=product.IsShowShipping },
                    new SQLiteParameter("@ProductIdentity",DbType.String){ Value=product.ProductIdentity},
                    new SQLiteParameter("@CategoryId",DbType.Int64){ Value=product.CategoryId},
                    new SQLiteParameter("@CategoryName",DbType.String){ Value=product.CategoryName},
                    new SQLiteParameter("@Attributes",DbType.String){ Value=product.Attributes.IsEmptyAndGreaterThanZero()?Newtonsoft.Json.JsonConvert.SerializeObject(product.Attributes):null  }
                };

                using var cmd = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction);
                cmd.CommandType = CommandType.Text;
                Helper.AddParameter(cmd, paras);
                cmd.ExecuteNonQuery();

                // REPLACE keeps each variant's existing SeqID, which is why this path does not
                // delete the old rows first.
                if (isDeleteVariants)
                {
                    foreach (var item in product.Variants)
                    {
                        ReplaceProductVariants(item, product.ProductSeqID, transaction);
                    }
                }
                else
                {
                    // Passing true removes only the variant rows, so the product row just updated
                    // stays in place before the variants are inserted again.
                    deleteProduct(product, transaction, true);
                    foreach (var item in product.Variants)
                    {
                        SaveProductVariants(item, product.ProductSeqID, transaction);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool UpdateProductShipping(WishProduct product)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        try
                        {
                            StringBuilder strSql = new StringBuilder();
                            SQLiteParameter[] paras = new SQLiteParameter[]{
                                new SQLiteParameter("@SeqID",DbType.Int64){ Value=product.ProductSeqID}
                            };

                            using var cmd = new SQLiteCommand(strSql.ToString(), trans.Connection, trans);
                            cmd.CommandType = CommandType.Text;
                            Helper.AddParameter(cmd, paras);
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        trans.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each product's variant rows and then its product row, all in one transaction. A
        /// product with no stored row simply matches nothing and raises no error, and an empty
        /// array commits an empty transaction.
        /// </summary>
        public void DeleteProduct(WishProduct[] products)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        foreach (var product in products)
                        {
                            deleteProduct(product, trans);
                        }

                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the variant rows first and then, unless isOnlyVariants is true, the product row,
        /// sent as one batch on the caller's transaction. For ProductSeqID 42 the text is "delete
        /// from WishProductVariants where ProductSeqID=42;delete from WishProduct where SeqID=42;".
        /// </summary>
        private static void deleteProduct(WishProduct product, SQLiteTransaction transaction, bool isOnlyVariants = false)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("delete from WishProductVariants where ProductSeqID={0};", product.ProductSeqID);
            if (!isOnlyVariants)
            {
                strSql.AppendFormat("delete from WishProduct where SeqID={0};", product.ProductSeqID);
            }
            using var cmd = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction);
            cmd.CommandType = CommandType.Text;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes the one variant row that matches both its SeqID and its owner's ProductSeqID,
        /// without a transaction. A null OwnerProduct fails while the SQL text is being built,
        /// before anything runs. If no row matches both ids, nothing is deleted.
        /// </summary>
        public void DeleteVariants(WishProductVariants variants)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                try
                {
                    using var cmd = con.CreateCommand();
                    string strSql = string.Format("delete from WishProductVariants where SeqID={0} and ProductSeqID={1}", variants.SeqID, variants.OwnerProduct.ProductSeqID);
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = strSql;
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                    throw ex;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        private void ProductLoadTimeUpdate(WishProduct product, SQLiteTransaction transaction)
        {
            product.LocaUpdateTime = DateTime.Now;
            string strSql = "update WishProduct set LocaUpdateTime=@LocaUpdateTime where SeqID=@SeqID";
            SQLiteParameter[] paras = new SQLiteParameter[]{
                new SQLiteParameter("@LocaUpdateTime",DbType.DateTime){Value=product.LocaUpdateTime},
                new SQLiteParameter("@SeqID",DbType.Int64){Value=product.ProductSeqID}
            };
            using var cmd = new SQLiteCommand(strSql, transaction.Connection, transaction);
            cmd.CommandType = CommandType.Text;
            Helper.AddParameter(cmd, paras);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Sets IsEnable and a fresh LocaUpdateTime on the product row and, only if that row
        /// exists, the Enabled flag of every variant in product.Variants. All of this runs in one
        /// transaction. The in-memory LocaUpdateTime receives the same timestamp that was written,
        /// so the object matches the stored row.
        /// </summary>
        public void ProductEnableOrDisable(WishProduct product, bool isEnable)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        DateTime date = DateTime.Now;
                        string strSql = "update WishProduct set IsEnable=@IsEnable,LocaUpdateTime=@LocaUpdateTime where SeqID=@SeqID;";
                        SQLiteParameter[] paras = new SQLiteParameter[]{
                            new SQLiteParameter("@IsEnable",DbType.Boolean){Value=isEnable},
                            new SQLiteParameter("@LocaUpdateTime",DbType.DateTime){Value=date},
                            new SQLiteParameter("@SeqID",DbType.Int64){Value=product.ProductSeqID}
                        };
                        int val = 0;
                        using (var cmd = new SQLiteCommand(strSql, trans.Connection, trans))
                        {
                            cmd.CommandType = CommandType.Text;
                            Helper.AddParameter(cmd, paras);
                            val = cmd.ExecuteNonQuery();
                        }
                        // ExecuteNonQuery returns the number of affected rows. A count of 0 means
                        // no product has this SeqID, so the variants are skipped and the empty
                        // transaction commits.
                        if (val > 0)
                        {
                            product.LocaUpdateTime = date;
                            foreach (var item in product.Variants)
                            {
                                UpdateVariantsIsEnable(item, isEnable, trans);
                            }
                        }
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;

                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the stored Enabled flag of a single variant in its own transaction; the owning
        /// product row and its LocaUpdateTime stay unchanged.
        /// </summary>
        public void VariantsEnableOrDisable(WishProductVariants variants, bool isEnable)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        UpdateVariantsIsEnable(variants, isEnable, trans);
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;

                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Updates only the Enabled column by SeqID on the caller's transaction. The affected row
        /// count is not checked, so an unknown SeqID passes without error.
        /// </summary>
        private static void UpdateVariantsIsEnable(WishProductVariants variants, bool isEnable, SQLiteTransaction transaction)
        {
            var strSql = "update WishProductVariants set Enabled=@Enabled where SeqID=@SeqID;";
            SQLiteParameter[] paras = new SQLiteParameter[]{
                new SQLiteParameter("@Enabled",DbType.Boolean){Value=isEnable},
                new SQLiteParameter("@SeqID",DbType.Int64){Value=variants.SeqID}
            };
            using var cmd = new SQLiteCommand(strSql, transaction.Connection, transaction);
            cmd.CommandType = CommandType.Text;
            Helper.AddParameter(cmd, paras);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts all products and their variants in one transaction, so either every product is
        /// stored or, on any error, none is. Ids assigned to products before the failure stay set
        /// in the objects even though their rows are rolled back.
        /// </summary>
        public void SaveProducts(WishProduct[] products)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        foreach (var product in products)
                        {
                            SaveProductData(product, trans);
                        }
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts saveProducts first and then deletes delProducts, all in one transaction. The
        /// inserts overwrite each saved product's ProductSeqID. Each delete then uses whatever
        /// ProductSeqID its delProducts entry holds at that moment.
        /// </summary>
        public void BatchDeleteAndSave(WishProduct[] delProducts, WishProduct[] saveProducts)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        foreach (var product in saveProducts)
                        {
                            SaveProductData(product, trans);
                        }
                        foreach (var product in delProducts)
                        {
                            deleteProduct(product, trans);
                        }

                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Updates several products in one transaction through the REPLACE path for variants.
        /// Variants keep their SeqIDs, and stored variants missing from a product's list are not
        /// removed.
        /// </summary>
        public void UpdateProducts(WishProduct[] products)
        {
            using (var con = new SQLiteConnection(Helper.CreateProductConnection(CurrentShop)))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        foreach (var product in products)
                        {
                            UpdateProduct(product, trans, true);
                        }
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes a variant under its existing SeqID with SQLite REPLACE. A row that conflicts on a
        /// primary or unique key is deleted and the new row inserted; otherwise this is a plain
        /// insert. Unlike SaveProductVariants, a null Inventories or LogisticsDetails passes
        /// through ?. as a null value. The SeqID is not read back because the caller supplies it.
        /// </summary>
        private static void ReplaceProductVariants(WishProductVariants variants, long productSeqID, SQLiteTransaction transaction)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("replace into WishProductVariants(");
                strSql.Append("SeqID,ProductSeqID,VariantsID,SKU,QuantityValue,Cost,Price,Color,Size,Enabled,Inventories,GTIN,LogisticsDetails");
                strSql.Append(") values(");
                strSql.Append("@SeqID,@ProductSeqID,@VariantsID,@SKU,@QuantityValue,@Cost,@Price,@Color,@Size,@Enabled,@Inventories,@GTIN,@LogisticsDetails");
                strSql.Append(");");
                SQLiteParameter[] paras = new SQLiteParameter[]{
                    new SQLiteParameter("@SeqID",DbType.Int64){ Value=variants.SeqID},
                    new SQLiteParameter("@ProductSeqID",DbType.Int64){ Value=productSeqID },
                    new SQLiteParameter("@VariantsID",DbType.String){ Value=variants.VariantsID},
                    new SQLiteParameter("@SKU",DbType.String){ Value=variants.SKU},
                    new SQLiteParameter("@QuantityValue",DbType.Decimal){Value =variants.QuantityValue },
                    new SQLiteParameter("@Cost",DbType.Double){ Value=variants.Cost},
                    new SQLiteParameter("@Price",DbType.Double){ Value=variants.Price},
                    new SQLiteParameter("@Color",DbType.String){ Value=variants.Color},
                    new SQLiteParameter("@Size",DbType.String){ Value=variants.Size},
                    new SQLiteParameter("@Enabled",DbType.Boolean){ Value=variants.Enabled},
                    new SQLiteParameter("@Inventories",DbType.String){ Value=variants.Inventories?.ToJsonData() },
                    new SQLiteParameter("@GTIN",DbType.String){ Value=variants.GTIN},
                    new SQLiteParameter("@LogisticsDetails",DbType.String){ Value=variants.LogisticsDetails?.ToJsonData()},
                };

                using (var cmd = new SQLiteCommand(strSql.ToString(), transaction.Connection, transaction))
                {
                    cmd.CommandType = CommandType.Text;
                    Helper.AddParameter(cmd, paras);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 报关信息

        public List<ProductDeclare> LoadProductDeclare(List<string> listSku)
        {
            List<ProductDeclare> list = new List<ProductDeclare>();
            using (SQLiteConnection con = new SQLiteConnection(Helper.CreateShopDeclareConnection()))
            {
                con.Open();
                try
                {
                    using (SQLiteCommand cmd = con.CreateCommand())
                    {
                        string sql = string.Format("select * from [WishSDeclare] where 1=0");
                        cmd.CommandText = sql;
                        int i = 1;
                        foreach (string item in listSku)
                        {
                            sql += string.Format(" or SKU=@sku{0}", i);
                            // Parameters are numbered from 1 in step with the appended clauses, so
                            // @skuN always binds the Nth SKU of the list.
                            cmd.Parameters.AddWithValue("@sku" + i, item);
                            i++;
                        }

                        cmd.CommandText = sql;
                        var dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ProductDeclare item = new ProductDeclare();
                            // Columns are read by position, so this code relies on the first seven
                            // columns of WishSDeclare being SKU, price, weight, cost, trade name,
                            // CN trade name and remark. A NULL numeric column reads as an empty
                            // string and becomes 0.
                            item.SKU = dr[0].ToString();
                            item.DeclarePrice = Convert.ToDouble(dr[1].ToString() == "" ? "0" : dr[1].ToString());
                            item.DeclareWeight = Convert.ToDouble(dr[2].ToString() == "" ? "0" : dr[2].ToString());
                            item.DeclareCost = Convert.ToDouble(dr[3].ToString() == "" ? "0" : dr[3].ToString());
                            item.DeclareTradeName = dr[4].ToString();
                            item.DeclareTradeNameCN = dr[5].ToString();
                            item.DeclareRemark = dr[6].ToString();
                            list.Add(item);
                        }
                        cmd.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                    throw ex;
                }
                finally
                {
                    con.Close();
                }
            }

            return list;
        }

        /// <summary>
        /// Writes each declaration with REPLACE in one transaction, so a row that conflicts on a
        /// key of WishSDeclare is overwritten and the batch is all-or-nothing. One command object
        /// is reused for every item, with its text set again and Helper.AddParameter called once
        /// per item.
        /// </summary>
        public void SaveProductDeclare(ProductDeclare[] datas)
        {
            using (SQLiteConnection con = new SQLiteConnection(Helper.CreateShopDeclareConnection()))
            {
                con.Open();
                using (SQLiteTransaction trans = con.BeginTransaction())
                {
                    using (SQLiteCommand cmd = con.CreateCommand())
                    {
                        try
                        {
                            foreach (ProductDeclare d in datas)
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append($"replace into WishSDeclare(");
                                sb.Append($"SKU,DECLAREPRICE,DECLAREWEIGHT,DECLARECOST,DECLARETRADENAME,DECLARETRADENAMECN,DECLAREREMARK");
                                sb.Append($") values(");
                                sb.Append($"@SKU,@DECLAREPRICE,@DECLAREWEIGHT,@DECLARECOST,@DECLARETRADENAME,@DECLARETRADENAMECN,@DECLAREREMARK");
                                sb.Append($");");

                                // DeclarePrice, DeclareWeight and DeclareCost are compared with
                                // null, so a missing value is sent as 0.00 rather than left empty.
                                SQLiteParameter[] p = new SQLiteParameter[]{
                                new SQLiteParameter("@SKU",DbType.String,225){Value=d.SKU},
                                new SQLiteParameter("@DECLAREPRICE",DbType.Double){Value=(d.DeclarePrice==null? 0.00 : d.DeclarePrice)},
                                new SQLiteParameter("@DECLAREWEIGHT",DbType.Double){Value=(d.DeclareWeight==null? 0.00 : d.DeclareWeight)},
                                new SQLiteParameter("@DECLARECOST",DbType.Double){Value=(d.DeclareCost==null? 0.00 : d.DeclareCost)},
                                new SQLiteParameter("@DECLARETRADENAME",DbType.String,225){Value=d.DeclareTradeName},
                                new SQLiteParameter("@DECLARETRADENAMECN",DbType.String,225){Value=d.DeclareTradeNameCN},
                                new SQLiteParameter("@DECLAREREMARK",DbType.String,500){Value=d.DeclareRemark}
                            };

                                cmd.CommandType = CommandType.Text;
                                cmd.CommandText = sb.ToString();
                                Helper.AddParameter(cmd, p);
                                cmd.ExecuteNonQuery();
                            }
                            trans.Commit();
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                            throw ex;
                        }
                        finally
                        {
                            con.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first WishSDeclare row whose SKU equals the parameter, or null when there is
        /// none. Unlike LoadProductDeclare, it reads columns by name, and an empty or NULL number
        /// becomes 0.
        /// </summary>
        public ProductDeclare GetProductDeclareBySku(string sku)
        {
            using (SQLiteConnection con = new SQLiteConnection(Helper.CreateShopDeclareConnection()))
            {
                using (SQLiteCommand cmd = con.CreateCommand())
                {

                    con.Open();
                    cmd.CommandType = CommandType.Text;
                    SQLiteParameter[] parameters = new SQLiteParameter[]{
                        new SQLiteParameter("@SKU",DbType.String){Value=sku}
                    };
                    cmd.CommandText = string.Format("select * from [WishSDeclare] where SKU = @SKU");
                    Helper.AddParameter(cmd, parameters);
                    try
                    {
                        var dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ProductDeclare d = new ProductDeclare();
                            d.SKU = dr["SKU"].ToString();
                            d.DeclareCost = Convert.ToDouble(dr["DECLARECOST"].ToString() == "" ? "0" : dr["DECLARECOST"].ToString());
                            d.DeclarePrice = Convert.ToDouble(dr["DECLAREPRICE"].ToString() == "" ? "0" : dr["DECLAREPRICE"].ToString());
                            d.DeclareWeight = Convert.ToDouble(dr["DECLAREWEIGHT"].ToString() == "" ? "0" : dr["DECLAREWEIGHT"].ToString());
                            d.DeclareTradeName = dr["DECLARETRADENAME"].ToString();
                            d.DeclareTradeNameCN = dr["DECLARETRADENAMECN"].ToString();
                            d.DeclareRemark = dr["DECLAREREMARK"].ToString();

                            return d;
                        }
                        return null;
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Copies declaration values onto every WishOrderInfo row with the same sku, in the
        /// database reached through Helper.CreateConnection(CurrentShop). There is no transaction,
        /// so each update stands alone, and a failure partway leaves the earlier items updated
        /// before the error is reported and rethrown. A null price, weight or cost is written as 0,
        /// and a SKU with no order rows changes nothing.
        /// </summary>
        public void SaveDeclareOrderInfo(ProductDeclare[] datas)
        {
            using (SQLiteConnection con = new SQLiteConnection(Helper.CreateConnection(this.CurrentShop)))
            {
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    con.Open();
                    try
                    {
                        foreach (ProductDeclare d in datas)
                        {
                            StringBuilder sql = new StringBuilder();
                            sql.Append($"update [WishOrderInfo] set ");
                            sql.Append($" DeclarePrice = @DeclarePrice, ");
                            sql.Append($" DeclareWeight = @DeclareWeight, ");
                            sql.Append($" DeclareCost =@DeclareCost, ");
                            sql.Append($" DeclareTradeName=@DeclareTradeName, ");
                            sql.Append($" DeclareTradeNameCN=@DeclareTradeNameCN, ");
                            sql.Append($" DeclareRemark=@DeclareRemark ");
                            sql.Append($" where sku =@sku ;");

                            SQLiteParameter[] p = new SQLiteParameter[]
                            {
                                new SQLiteParameter("@DeclarePrice",DbType.Double){Value=(d.DeclarePrice==null? 0.00 : d.DeclarePrice)},
                                new SQLiteParameter("@DeclareWeight",DbType.Double){Value=(d.DeclareWeight==null? 0.00 : d.DeclareWeight)},
                                new SQLiteParameter("@DeclareCost",DbType.Double){Value=(d.DeclareCost==null? 0.00 : d.DeclareCost)},
                                new SQLiteParameter("@DeclareTradeName",DbType.String){Value=d.DeclareTradeName},
                                new SQLiteParameter("@DeclareTradeNameCN",DbType.String){Value=d.DeclareTradeNameCN},
                                new SQLiteParameter("@DeclareRemark",DbType.String){Value=d.DeclareRemark},
                                new SQLiteParameter("@sku",DbType.String,225){Value=d.SKU}
                            };

                            cmd.CommandType = CommandType.Text;
                            Helper.AddParameter(cmd, p);
                            // CommandText is set after the parameters are added; the parameters
                            // bind when ExecuteNonQuery runs, so this order has no effect.
                            cmd.CommandText = sql.ToString();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, con.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
