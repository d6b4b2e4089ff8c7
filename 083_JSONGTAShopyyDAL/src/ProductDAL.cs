/*
 * Stores and loads Shopyy products for one online shop in a SQLite products database, split across
 * three tables keyed by PId: ShopyyProductInfo holds one row per product, while SkuProperty and
 * ContactProduct hold its child rows. Reads run selects into a DataSet or reader and map each
 * column onto ShopyyProduct, ShopyySkuProperty, ShopyyContactProduct or the lighter
 * ShopyyProductSimply, leaving a property unset when its numeric or date column is empty. Save,
 * update and delete first wait on the shop's AutoResetEvent, then run inside a transaction,
 * replace child rows by deleting and reinserting them, and set the event again in finally. A
 * product whose SpecType is Single keeps its only SKU in the Single* properties in memory but as
 * one SkuProperty row on disk; both full read paths flatten it and both write paths expand it
 * back.
 */
using JSON.GTA.Ali.DAL;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;

namespace JSON.GTA.Shopyy.DAL
{
    /// <summary>
    /// Data access for the products of the shop passed to the constructor. Each public method opens
    /// its own connection, so instances hold no open connection between calls; the state they carry
    /// is the shop, its write lock and an image helper.
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        /// <summary>
        /// Gate for every write (delete, save, update). WaitOne blocks until the event is signalled
        /// and then resets it, so only one writer holding this event runs at a time; each write
        /// path calls Set in its finally block to let the next waiter in.
        /// </summary>
        private AutoResetEvent DBLock;

        /// <summary>
        /// Internal constructor, so instances are created from inside this assembly. The shop must
        /// be non-null, since its Nickname is read right away.
        /// </summary>
        internal ProductDAL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            // The lock is looked up by the shop's nickname rather than created here, so which
            // writers it serialises depends on what DALHelper.GetCurrentDBLock returns for that
            // nickname.
            DBLock = DALHelper.GetCurrentDBLock(currentShop.Nickname);
            // Built once per instance from the same shop and used only when reading product
            // details in GetUsedDetailByLocalIds.
            _imageHelper = new ImageHelper(currentShop);
        }

        /// <summary>
        /// The shop whose products database all connections point to; it can only be set by the
        /// constructor.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
            private set;
        }

        /// <summary>
        /// Deletes each listed product together with its SKU rows and contact rows in one
        /// transaction. It returns false without touching the lock or the database when no id is
        /// given, returns true after a commit, and on any error rolls back all three deletes and
        /// rethrows.
        /// </summary>
        public bool DeleteProduct(params int[] localId)
        {
            if ((localId == null) || (localId.Length == 0))
            {
                return false;
            }
            // The lock is taken before the connection opens. The finally block below releases it
            // after both commit and rollback, and beginLockedTransaction releases it if the
            // connection cannot be opened. A return before this line, such as the empty-input
            // case, must not reach the Set.
            DBLock.WaitOne();
            using (SQLiteConnection con = createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = con.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // The ids are ints, so the joined list holds only digits, minus signs and
                        // commas. For example, ids 3 and 7 give "3,7" and each statement ends in
                        // "in(3,7)"; an id with no rows simply deletes nothing.
                        var localIds = string.Join(",", localId);
                        StringBuilder deleteProductSql = new StringBuilder();
                        // All three DELETE statements go into one command text separated by
                        // semicolons, so one ExecuteNonQuery runs them all inside the same
                        // transaction. Either every table loses the product's rows or, on error,
                        // none does.
                        deleteProductSql.AppendFormat("Delete from ShopyyProductInfo where PId in({0});",localIds);
                        deleteProductSql.AppendFormat("Delete from SkuProperty where PId in({0});",localIds);
                        deleteProductSql.AppendFormat("Delete from ContactProduct where PId in({0})",localIds);
                        using (SQLiteCommand cmd = new SQLiteCommand(deleteProductSql.ToString(), con, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        // Commit happens before the finally block sets the lock, so the next
                        // writer sees the deleted rows.
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception e)
                    {
                        // Rollback undoes any of the three deletes that already ran. The error is
                        // then reported together with the products connection string and rethrown
                        // to the caller.
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        // The lock is set whether the transaction committed or rolled back;
                        // leaving this out would keep every later writer waiting in WaitOne.
                        DBLock.Set();
                        con.Close();
                    }
                }
            }    
        }

        /// <summary>
        /// Loads every product with its SKU and contact rows. It builds the connection from
        /// CurrentShop.ProductConnectionString, while the error report still names the products
        /// database's connection string. Errors are reported and rethrown, and the connection is
        /// closed either way.
        /// </summary>
        public ShopyyProduct[] GetAllProducts()
        {
            using (SQLiteConnection cnn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                cnn.Open();
                try
                {
                    return GetProducts(cnn);
                }
                catch (Exception e)
                {
                    StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw e;
                }
                finally
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// Reads all three tables in one batch on the caller's open connection and builds one
        /// ShopyyProduct per ShopyyProductInfo row. Child rows are matched to their product in
        /// memory instead of with one query per product.
        /// </summary>
        private ShopyyProduct[] GetProducts(SQLiteConnection connection)
        {
            StringBuilder strSql = new StringBuilder();
            // The three selects run as one command text. The code below relies on
            // DALHelper.GetDataSet putting their result sets into Tables[0], [1] and [2] in this
            // order.
            strSql.AppendFormat(@"select * from ShopyyProductInfo ;");
            strSql.AppendFormat(@"select * from SkuProperty ;");
            strSql.AppendFormat(@"select * from ContactProduct;");
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(strSql.ToString(), cmd, null, CommandType.Text))
                {
                    // Table 0 is the product rows, table 1 all SKU rows and table 2 all contact
                    // rows. Every product shares the two child tables, and each product filters
                    // them down to its own PId.
                    using (DataTable dt = ds.Tables[0])
                    using (DataTable dtSkuProperty = ds.Tables[1])
                    using (DataTable dtContactProduct = ds.Tables[2])
                    {
                        List<ShopyyProduct> listShopyyProduct = new List<ShopyyProduct>();
                        // The output has one entry per info row, in the order the select returned
                        // them; an empty table gives an empty array rather than null.
                        foreach (DataRow dataRow in dt.Rows)
                        {
                            listShopyyProduct.Add(GetProudcts(dataRow, dtSkuProperty, dtContactProduct));

                        }
                        return listShopyyProduct.ToArray();
                    }
                }
            }            
        }

        /// <summary>
        /// Builds one product from an info row and the full child tables. Child rows are looked up
        /// only when the row produced a non-zero ProLocalId, because the lookup filters by that id.
        /// </summary>
        private ShopyyProduct GetProudcts(DataRow dr, DataTable skuProperty, DataTable contactProduct)
        {
            ShopyyProduct shopyyProduct = new ShopyyProduct();
            GetShopyyProductInfo(dr, shopyyProduct);
            // ProLocalId is set from PId only when that column is non-empty, so a row without a
            // PId skips both child lookups and comes back without SKUs or contacts.
            if (shopyyProduct.ProLocalId != 0)
            {
                GetSkuProperty(skuProperty, shopyyProduct);
                GetContactProduct(contactProduct, shopyyProduct);
                // Flattens a single-spec product: the first SKU row's name, value, stock, barcode
                // and code are copied into the Single* properties and SkuPropertys is cleared. For
                // example, one row with SkuName "Color", SkuValue "Red" and SkuStock 5 gives
                // SingleSkuName "Color", SingleSkuValue "Red", SingleSkuStock 5 and SkuPropertys
                // null. Only row 0 is used, so any further rows are dropped from the result.
                if (shopyyProduct.SpecType == ProductSpecStatus.Single)
                {
                    if (shopyyProduct.SkuPropertys?.Count() > 0)
                    {
                        shopyyProduct.SingleSkuName = shopyyProduct.SkuPropertys[0].SkuName;
                        shopyyProduct.SingleSkuValue = shopyyProduct.SkuPropertys[0].SkuValue;
                        shopyyProduct.SingleSkuStock = shopyyProduct.SkuPropertys[0].SkuStock;
                        shopyyProduct.SingleSkuBarcode = shopyyProduct.SkuPropertys[0].SkuBarcode;
                        shopyyProduct.SingleSkuCode = shopyyProduct.SkuPropertys[0].SkuCode;
                        // SkuPropertys is set to null rather than left holding the one row, so
                        // callers of a single-spec product read only the Single* properties.
                        // SaveProduct and UpdateProduct rebuild the list from them.
                        shopyyProduct.SkuPropertys = null;
                    }
                }
            }
            return shopyyProduct;
        }

        /// <summary>
        /// Attaches the contact rows whose PId equals the product's ProLocalId, wrapped in a
        /// read-only collection. With no match, the product gets an empty collection, not null.
        /// </summary>
        private void GetContactProduct(DataTable contactProduct, ShopyyProduct item)
        {
            {
                List<ShopyyContactProduct> shopyyContactProducts = new List<ShopyyContactProduct>();
                // DataTable.Select takes a filter expression; for ProLocalId 12 the filter is
                // "PId='12'". The second argument sorts the matches by PId, and every match
                // carries that same PId.
                foreach (DataRow dataRow in contactProduct.Select("PId='" + item.ProLocalId + "'", "PId"))
                {
                    shopyyContactProducts.Add(GetShopyyContactProduct(dataRow));
                }
                // The list is wrapped rather than copied, and it is not used again after this
                // line, so the collection stays unchanged.
                item.ContactProducts = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyyContactProduct>(shopyyContactProducts);
            }
        }

        /// <summary>
        /// Same as the contact lookup, but for SKU rows; each match goes through the DataRow
        /// overload of GetSkuProperty, and no match gives an empty read-only collection.
        /// </summary>
        private void GetSkuProperty(DataTable skuProperty, ShopyyProduct item)
        {
            List<ShopyySkuProperty> skuPropertys = new List<ShopyySkuProperty>();
            foreach (DataRow dataRow in skuProperty.Select("PId='" + item.ProLocalId + "'", "PId"))
            {
                skuPropertys.Add(GetSkuProperty(dataRow));
            }
            item.SkuPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty>(skuPropertys);
        }

        /// <summary>
        /// Returns a lightweight summary of every product, read only from ShopyyProductInfo with no
        /// SKU or contact rows. The connection comes from createSQLiteConnection, and errors are
        /// reported and rethrown.
        /// </summary>
        public ShopyyProductSimply[] GetAllProSimplys()
        {
            using (SQLiteConnection cnn = createSQLiteConnection())
            {
                cnn.Open();
                try
                {
                    return GetAllProductSimplys(cnn);
                }
                catch (Exception e)
                {
                    StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw e;
                }
                finally
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// One select over the info table; each row becomes a ShopyyProductSimply, in the order
        /// returned, and an empty table gives an empty array.
        /// </summary>
        private ShopyyProductSimply[] GetAllProductSimplys(SQLiteConnection connection)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat(@"Select * from ShopyyProductInfo");
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(strSql.ToString(), cmd, null, CommandType.Text))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        List<ShopyyProductSimply> listShopyyProduct = new List<ShopyyProductSimply>();
                        foreach (DataRow dataRow in dt.Rows)
                        {
                            listShopyyProduct.Add(GetProductSimply(dataRow));

                        }
                        return listShopyyProduct.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Maps one info row onto the summary type. A NULL text column gives an empty string, since
        /// DBNull's ToString is empty, while numeric and date columns are parsed only when their
        /// text is non-empty, so NULL leaves those properties at their initial values.
        /// </summary>
        private ShopyyProductSimply GetProductSimply(DataRow dr)
        {
            ShopyyProductSimply pro_simply = new ShopyyProductSimply();
            // The Category column fills CategoryName here, while GetShopyyProductInfo puts the
            // same column into Category.
            if (dr["Category"].ToString() != null)
            {
                pro_simply.CategoryName = dr["Category"].ToString();
            }
            // CategoryId is read as Int64 here but as Int32 in GetShopyyProductInfo.
            // Convert.ToInt64(string) parses with the current culture and throws FormatException
            // on text that is not an integer.
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                pro_simply.CategoryId = Convert.ToInt64(dr["CategoryId"].ToString());
            }
            if (dr["VisitCounts"].ToString() != null && dr["VisitCounts"].ToString() != "")
            {
                pro_simply.VisitCounts = Convert.ToInt32(dr["VisitCounts"].ToString());
            }
            if (dr["CommentCounts"].ToString() != null && dr["CommentCounts"].ToString() != "")
            {
                pro_simply.CommentCounts = Convert.ToInt32(dr["CommentCounts"].ToString());
            }
            if (dr["BuyCounts"].ToString() != null && dr["BuyCounts"].ToString() != "")
            {
                pro_simply.BuyCounts = Convert.ToInt32(dr["BuyCounts"].ToString());
            }
            if (dr["ErrorMessage"].ToString() != null)
            {
                pro_simply.ErrorMessage = dr["ErrorMessage"].ToString();
            }
            if (dr["OtherImages"].ToString() != null)
            {
                // The summary keeps only the first comma-separated entry of OtherImages:
                // "a.jpg,b.jpg" gives "a.jpg", and an empty column gives "", because splitting ""
                // yields one empty entry.
                pro_simply.Image = dr["OtherImages"].ToString().Split(',')[0];
            }
            if (dr["WishListCounts"].ToString() != null && dr["WishListCounts"].ToString() != "")
            {
                pro_simply.WishListCounts = Convert.ToInt32(dr["WishListCounts"].ToString());
            }
            // Status columns are checked twice: DBNull is skipped first, then whitespace-only
            // text. The remaining text must parse as a byte (0 to 255) and is cast to the enum
            // without a range check, so "2" becomes (ProductLocalStatus)2 whether or not that
            // member is declared.
            if (dr["LocalStatus"] != DBNull.Value)
            {
                if (!string.IsNullOrWhiteSpace(dr["LocalStatus"]?.ToString()))
                {
                    pro_simply.LocalStatus = (ProductLocalStatus)byte.Parse(dr["LocalStatus"].ToString());
                }
            }
            if (dr["CreateTime"].ToString() != null && dr["CreateTime"].ToString() != "")
            {
                // Convert.ToDateTime(string) parses with the current culture, so dates must be
                // stored in a form that culture can read back.
                pro_simply.CreateTime = Convert.ToDateTime(dr["CreateTime"].ToString());
            }
            if (dr["RackStatus"] != DBNull.Value)
            {
                if (!string.IsNullOrWhiteSpace(dr["RackStatus"]?.ToString()))
                {
                    pro_simply.RackStatus = (ProductOnlineStatus)byte.Parse(dr["RackStatus"].ToString());
                }
            }
            if (dr["ModifyTime"].ToString() != null && dr["ModifyTime"].ToString() != "")
            {
                pro_simply.ModifyTime = Convert.ToDateTime(dr["ModifyTime"].ToString());
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                pro_simply.ProductId = Convert.ToInt64(dr["ProductId"].ToString());
            }
            if (dr["PId"].ToString() != null && dr["PId"].ToString() != "")
            {
                pro_simply.ProLocalId = Convert.ToInt32(dr["PId"].ToString());
            }
            // Boolean columns skip DBNull. Otherwise the column's text goes through
            // Convert.ToBoolean(string), which accepts only "True" or "False" in any case and
            // throws FormatException on any other text.
            if (dr["IsBookable"] != DBNull.Value && dr["IsBookable"].ToString() != null)
            {
                pro_simply.IsBookable = Convert.ToBoolean(dr["IsBookable"].ToString());
            }
            if (dr["IsDiyRemark"] != DBNull.Value && dr["IsDiyRemark"].ToString() != null)
            {
                pro_simply.IsDiyRemark = Convert.ToBoolean(dr["IsDiyRemark"].ToString());
            }
            if (dr["IsFreeShipping"] != DBNull.Value && dr["IsFreeShipping"].ToString() != null)
            {
                pro_simply.IsFreeShipping = Convert.ToBoolean(dr["IsFreeShipping"].ToString());
            }
            if (dr["StoreCode"].ToString() != null)
            {
                pro_simply.StoreCode = dr["StoreCode"].ToString();
            }
            if (dr["StockNums"].ToString() != null && dr["StockNums"].ToString() != "")
            {
                // The StockNums column fills the StockNum property on the summary, while the full
                // product uses StockNums.
                pro_simply.StockNum = Convert.ToInt32(dr["StockNums"].ToString());
            }
            if (dr["ProductName"].ToString() != null)
            {
                // The ProductName column becomes Subject, the same mapping the full product uses
                // and the one SaveProduct writes back.
                pro_simply.Subject = dr["ProductName"].ToString();
            }
            if (dr["LocalUpdateTime"].ToString() != null && dr["LocalUpdateTime"].ToString() != "")
            {
                pro_simply.LocalUpdateTime = Convert.ToDateTime(dr["LocalUpdateTime"].ToString());
            }
            if (dr["OfflineTime"].ToString() != null && dr["OfflineTime"].ToString() != "")
            {
                pro_simply.OfflineTime = Convert.ToDateTime(dr["OfflineTime"].ToString());
            }
            if (dr["Weight"].ToString() != null && dr["Weight"].ToString() != "")
            {
                pro_simply.Weight = Convert.ToDouble(dr["Weight"].ToString());
            }
            if (dr["ProductIdentity"].ToString() != null)
            {
                pro_simply.ProductIdentity = dr["ProductIdentity"].ToString();
            }
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
            {
                pro_simply.Price = Convert.ToDouble(dr["Price"].ToString());
            }
            if (dr["BrandName"].ToString() != null)
            {
                pro_simply.BrandName = dr["BrandName"].ToString();
            }
            if (dr["CommentValue"].ToString() != null && dr["CommentValue"].ToString() != "")
            {
                pro_simply.CommentValue = Convert.ToDouble(dr["CommentValue"].ToString());
            }
            if (dr["IsSaleMode"] != DBNull.Value && dr["IsSaleMode"].ToString() != null)
            {
                pro_simply.IsSaleMode = Convert.ToBoolean(dr["IsSaleMode"].ToString());
            }
            if (dr["OnlineTime"].ToString() != null && dr["OnlineTime"].ToString() != "")
            {
                pro_simply.OnlineTime = Convert.ToDateTime(dr["OnlineTime"].ToString());
            }
            if (dr["ProductSource"].ToString() != null)
            {
                pro_simply.ProductSource = dr["ProductSource"].ToString();
            }
            if (dr["SaleEndTime"].ToString() != null && dr["SaleEndTime"].ToString() != "")
            {
                pro_simply.SaleEndTime = Convert.ToDateTime(dr["SaleEndTime"].ToString());
            }
            if (dr["SaleStartTime"].ToString() != null && dr["SaleStartTime"].ToString() != "")
            {
                pro_simply.SaleStartTime = Convert.ToDateTime(dr["SaleStartTime"].ToString());
            }
            return pro_simply;
        }
        /// <summary>
        /// Loads one product with its SKU and contact rows by local id, or returns null when no
        /// info row has that PId. Negative ids are rejected before any connection opens; zero is
        /// allowed through.
        /// </summary>
        public ShopyyProduct GetOneProductByLocalId(int localId)
        {
            if (localId < 0)
            {
                // The exception carries the parameter name string exactly as given here.
                throw new ArgumentOutOfRangeException("localld");
            }
            using (SQLiteConnection cnn = createSQLiteConnection())
            {
                cnn.Open();
                try
                {
                    return GetProduct(localId, cnn);
                }
                catch (Exception e)
                {
                    StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw e;
                }
                finally
                {
                    cnn.Close();
                }
            }

        }

        /// <summary>
        /// Runs three selects, each filtered by the same PId, in one batch. Because localId is an
        /// int, the formatted id holds only digits or a leading minus sign.
        /// </summary>
        private ShopyyProduct GetProduct(int localId, SQLiteConnection connection)
        {
            StringBuilder strSql = new StringBuilder();
            // The table names are bracketed and each statement ends with a semicolon, so the three
            // result sets land in Tables[0] to [2] in this order, as in GetProducts.
            strSql.AppendFormat(@"select * from [ShopyyProductInfo] where PId={0};",localId);
            strSql.AppendFormat(@"select * from [SkuProperty] where PId={0};",localId);
            strSql.AppendFormat(@"select * from [ContactProduct] where PId={0};",localId);
            using(SQLiteCommand cmd = connection.CreateCommand())
            using (DataSet ds = DALHelper.GetDataSet(strSql.ToString(), cmd, null, CommandType.Text))
            {
                using (DataTable dt = ds.Tables[0])
                using (DataTable skuPropertyTable = ds.Tables[1])
                using (DataTable contactProduc = ds.Tables[2])
                {
                    // Returns the product built from the first matching info row; any further rows
                    // with the same PId are never read. An empty first table falls through to
                    // null.
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        return GetProudct(dataRow, skuPropertyTable, contactProduc);
                    }
                    return null;
                }
            }

        }

        /// <summary>
        /// Builds a full product from one info row and child tables that the query already filtered
        /// by PId, so every child row is taken as is. Unlike GetProudcts, no ProLocalId check comes
        /// first, because the rows were selected by id.
        /// </summary>
        private ShopyyProduct GetProudct(DataRow dr, DataTable skuPropertyTable, DataTable contactProduc)
        {
            ShopyyProduct shopyyProduct = new ShopyyProduct();
            GetShopyyProductInfo(dr, shopyyProduct);
            List<ShopyyContactProduct> shopyyContactProducts = new List<ShopyyContactProduct>();
            // No Select filter here: table 2 holds only rows for the requested PId. An empty table
            // still gives an empty read-only collection, not null.
            foreach (DataRow dataRow in contactProduc.Rows)
            {
                shopyyContactProducts.Add(GetShopyyContactProduct(dataRow));
            }
            shopyyProduct.ContactProducts = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyyContactProduct>(shopyyContactProducts);
            List<ShopyySkuProperty> skuPropertyList = new List<ShopyySkuProperty>();
            foreach (DataRow dataRow in skuPropertyTable.Rows)
            {
                skuPropertyList.Add(GetSkuProperty(dataRow));
            }
            shopyyProduct.SkuPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty>(skuPropertyList);
            // The same single-spec flattening as in GetProudcts: the first SKU row is copied into
            // the Single* properties and SkuPropertys becomes null; a single-spec product with no
            // SKU rows keeps its empty collection.
            if (shopyyProduct.SpecType == ProductSpecStatus.Single)
            {
                if (shopyyProduct.SkuPropertys?.Count() > 0)
                {
                    shopyyProduct.SingleSkuName = shopyyProduct.SkuPropertys[0].SkuName;
                    shopyyProduct.SingleSkuValue = shopyyProduct.SkuPropertys[0].SkuValue;
                    shopyyProduct.SingleSkuStock = shopyyProduct.SkuPropertys[0].SkuStock;
                    shopyyProduct.SingleSkuBarcode = shopyyProduct.SkuPropertys[0].SkuBarcode;
                    shopyyProduct.SingleSkuCode = shopyyProduct.SkuPropertys[0].SkuCode;
                    shopyyProduct.SkuPropertys = null;
                }
            }
            return shopyyProduct;
        }

        /// <summary>
        /// Maps one SkuProperty row. Text columns that are NULL arrive as "", and numeric and date
        /// columns are parsed only when non-empty, using the current culture.
        /// </summary>
        private ShopyySkuProperty GetSkuProperty(DataRow dr)
        {
            ShopyySkuProperty sku_property = new ShopyySkuProperty();
            if (dr["SkuName"].ToString() != null)
            {
                sku_property.SkuName = dr["SkuName"].ToString();
            }
            if (dr["SkuValue"].ToString() != null)
            {
                sku_property.SkuValue = dr["SkuValue"].ToString();
            }
            if (dr["SkuStock"].ToString() != null && dr["SkuStock"].ToString() != "")
            {
                sku_property.SkuStock = Convert.ToInt32(dr["SkuStock"].ToString());
            }
            if (dr["SkuPrice"].ToString() != null && dr["SkuPrice"].ToString() != "")
            {
                sku_property.SkuPrice = Convert.ToDouble(dr["SkuPrice"].ToString());
            }
            if (dr["SkuWeight"].ToString() != null && dr["SkuWeight"].ToString() != "")
            {
                sku_property.SkuWeight = Convert.ToDouble(dr["SkuWeight"].ToString());
            }
            if (dr["SkuCodeno"].ToString() != null)
            {
                sku_property.SkuCodeno = dr["SkuCodeno"].ToString();
            }
            if (dr["SkuBarcode"].ToString() != null)
            {
                sku_property.SkuBarcode = dr["SkuBarcode"].ToString();
            }
            if (dr["SkuImages"].ToString() != null)
            {
                // SkuImages is stored as text and wrapped in a ShopyyProImage on read;
                // SaveProductSkuProperty writes back the wrapper's ImageUri, or null when there is
                // no wrapper.
                sku_property.SkuImages = new ShopyyProImage(dr["SkuImages"].ToString());
            }
            // IsInstock skips DBNull; any other value's text must be "True" or "False" for
            // Convert.ToBoolean to accept it.
            if (dr["IsInstock"] != DBNull.Value && dr["IsInstock"].ToString() != null)
            {
                sku_property.IsInstock = Convert.ToBoolean(dr["IsInstock"].ToString());
            }
            if (dr["CreateTime"].ToString() != null && dr["CreateTime"].ToString() != "")
            {
                sku_property.CreateTime = Convert.ToDateTime(dr["CreateTime"].ToString());
            }
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
            {
                sku_property.UpdateTime = Convert.ToDateTime(dr["UpdateTime"].ToString());
            }
            if (dr["CostPrice"].ToString() != null && dr["CostPrice"].ToString() != "")
            {
                sku_property.CostPrice = Convert.ToDouble(dr["CostPrice"].ToString());
            }
            if (dr["MarketPrice"].ToString() != null && dr["MarketPrice"].ToString() != "")
            {
                sku_property.MarketPrice = Convert.ToDouble(dr["MarketPrice"].ToString());
            }
            if (dr["SkuCode"].ToString() != null)
            {
                sku_property.SkuCode = dr["SkuCode"].ToString();
            }
            // SkuStatus is parsed as an int and cast to ProductSkuStatus without a range check,
            // while the save path declares the parameter as DbType.Byte.
            if (dr["SkuStatus"].ToString() != null && dr["SkuStatus"].ToString() != "")
            {
                sku_property.SkuStatus = (ProductSkuStatus)int.Parse(dr["SkuStatus"].ToString());
            }
            return sku_property;
        }

        /// <summary>
        /// Maps one ContactProduct row. ContactType has no empty-value guard: its text must parse
        /// as a byte, so an empty or NULL column makes byte.Parse throw, which aborts the whole
        /// read.
        /// </summary>
        private ShopyyContactProduct GetShopyyContactProduct(DataRow dr)
        {
            ShopyyContactProduct contact_product = new ShopyyContactProduct();

            // The parsed byte is cast straight to ContactTypeEnum; for example "1" gives
            // (ContactTypeEnum)1.
            if (dr["ContactType"].ToString() != null)
            {
                contact_product.ContactType = (ContactTypeEnum)byte.Parse(dr["ContactType"].ToString());
            }
            if (dr["StoreSku"].ToString() != null)
            {
                contact_product.StoreSku = dr["StoreSku"].ToString();
            }
            if (dr["ProductName"].ToString() != null)
            {
                contact_product.ProductName = dr["ProductName"].ToString();
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                contact_product.ProductId = Convert.ToInt64(dr["ProductId"].ToString());
            }
            if (dr["Image"].ToString() != null)
            {
                contact_product.Image = dr["Image"].ToString();
            }
            return contact_product;
        }

        /// <summary>
        /// Copies every ShopyyProductInfo column onto an existing product. Both GetProudcts and
        /// GetProudct call it before they attach child rows. Any column missing from the row makes
        /// the indexer throw, so the table must carry every name used here, and the same set is
        /// written by SaveProduct and UpdateProduct.
        /// </summary>
        private void GetShopyyProductInfo(DataRow dr, ShopyyProduct shopyyProduct)
        {
            // Integer columns are converted only when their text is non-empty, so NULL leaves the
            // property at its initial value instead of throwing.
            if (dr["StoreId"].ToString() != null && dr["StoreId"].ToString() != "")
            {
                shopyyProduct.StoreId = Convert.ToInt32(dr["StoreId"].ToString());
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                shopyyProduct.ProductId = Convert.ToInt64(dr["ProductId"].ToString());
            }
            if (dr["GoodsTypeId"].ToString() != null && dr["GoodsTypeId"].ToString() != "")
            {
                shopyyProduct.GoodsTypeId = Convert.ToInt32(dr["GoodsTypeId"].ToString());
            }
            // The ProductName column fills Subject; the write paths bind Subject back to
            // ProductName.
            if (dr["ProductName"].ToString() != null)
            {
                shopyyProduct.Subject = dr["ProductName"].ToString();
            }
            if (dr["Category"].ToString() != null)
            {
                shopyyProduct.Category = dr["Category"].ToString();
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                shopyyProduct.CategoryId = Convert.ToInt32(dr["CategoryId"].ToString());
            }
            if (dr["CategoryPath"].ToString() != null)
            {
                shopyyProduct.CategoryPath = dr["CategoryPath"].ToString();
            }
            if (dr["BrandName"].ToString() != null)
            {
                shopyyProduct.BrandName = dr["BrandName"].ToString();
            }
            if (dr["BrandId"].ToString() != null && dr["BrandId"].ToString() != "")
            {
                shopyyProduct.BrandId = Convert.ToInt32(dr["BrandId"].ToString());
            }
            if (dr["StoreCode"].ToString() != null)
            {
                shopyyProduct.StoreCode = dr["StoreCode"].ToString();
            }
            if (dr["GroupCode"].ToString() != null)
            {
                shopyyProduct.GroupCode = dr["GroupCode"].ToString();
            }
            if (dr["GoodsTags"].ToString() != null)
            {
                shopyyProduct.GoodsTags = dr["GoodsTags"].ToString();
            }
            if (dr["Weight"].ToString() != null && dr["Weight"].ToString() != "")
            {
                shopyyProduct.Weight = Convert.ToDouble(dr["Weight"].ToString());
            }
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
            {
                shopyyProduct.Price = Convert.ToDouble(dr["Price"].ToString());
            }
            if (dr["MarketPrice"].ToString() != null && dr["MarketPrice"].ToString() != "")
            {
                shopyyProduct.MarketPrice = Convert.ToDouble(dr["MarketPrice"].ToString());
            }
            if (dr["CostPrice"].ToString() != null && dr["CostPrice"].ToString() != "")
            {
                shopyyProduct.CostPrice = Convert.ToDouble(dr["CostPrice"].ToString());
            }
            if (dr["StockNums"].ToString() != null && dr["StockNums"].ToString() != "")
            {
                shopyyProduct.StockNums = Convert.ToInt32(dr["StockNums"].ToString());
            }
            // RackStatus and LocalStatus are guarded against both DBNull and whitespace before
            // byte.Parse, and the byte is cast to the enum without a range check.
            if (dr["RackStatus"] != DBNull.Value)
            {
                if (!string.IsNullOrWhiteSpace(dr["RackStatus"]?.ToString()))
                {
                    shopyyProduct.RackStatus = (ProductOnlineStatus)byte.Parse(dr["RackStatus"].ToString());
                }
            }
            if (dr["LocalStatus"] != DBNull.Value)
            {
                if (!string.IsNullOrWhiteSpace(dr["LocalStatus"]?.ToString()))
                {
                    shopyyProduct.LocalStatus = (ProductLocalStatus)byte.Parse(dr["LocalStatus"].ToString());
                }
            }
            if (dr["Detail"].ToString() != null)
            {
                shopyyProduct.Detail = dr["Detail"].ToString();
            }
            if (dr["MiniDetail"].ToString() != null)
            {
                shopyyProduct.MiniDetail = dr["MiniDetail"].ToString();
            }
            if (dr["MainImage"].ToString() != null)
            {
                shopyyProduct.MainImage = dr["MainImage"].ToString();
            }
            // OtherImages is stored as one comma-joined string, as GetImage builds it. Each entry
            // becomes a ShopyyProImage, so "a.jpg,b.jpg" gives two images, and an empty column
            // gives one image made from "". An image URI that itself contains a comma comes back
            // as two entries.
            if (dr["OtherImages"].ToString() != null)
            {
                List<ShopyyProImage> shopyyImages = new List<ShopyyProImage>();
                foreach (string image in dr["OtherImages"].ToString().Split(','))
                {
                    shopyyImages.Add(new ShopyyProImage(image));
                }
                shopyyProduct.OtherImages = shopyyImages.ToArray();
            }
            if (dr["BuyCounts"].ToString() != null && dr["BuyCounts"].ToString() != "")
            {
                shopyyProduct.BuyCounts = Convert.ToInt32(dr["BuyCounts"].ToString());
            }
            if (dr["WishListCounts"].ToString() != null && dr["WishListCounts"].ToString() != "")
            {
                shopyyProduct.WishListCounts = Convert.ToInt32(dr["WishListCounts"].ToString());
            }
            if (dr["VisitCounts"].ToString() != null && dr["VisitCounts"].ToString() != "")
            {
                shopyyProduct.VisitCounts = Convert.ToInt32(dr["VisitCounts"].ToString());
            }
            if (dr["TitleSeo"].ToString() != null)
            {
                shopyyProduct.TitleSeo = dr["TitleSeo"].ToString();
            }
            if (dr["KeywordsSeo"].ToString() != null)
            {
                shopyyProduct.KeywordsSeo = dr["KeywordsSeo"].ToString();
            }
            if (dr["DescriptSeo"].ToString() != null)
            {
                shopyyProduct.DescriptSeo = dr["DescriptSeo"].ToString();
            }
            // SpecType decides whether the Single* flattening runs after this method returns, so a
            // NULL or empty column leaves SpecType at its initial value.
            if (dr["SpecType"].ToString() != null && dr["SpecType"].ToString() != "")
            {
                shopyyProduct.SpecType = (ProductSpecStatus)byte.Parse(dr["SpecType"].ToString());
            }
            if (dr["GoodsType"].ToString() != null)
            {
                shopyyProduct.GoodsType = dr["GoodsType"].ToString();
            }
            if (dr["MutiSpecImageName"].ToString() != null)
            {
                shopyyProduct.MutiSpecImageName = dr["MutiSpecImageName"].ToString();
            }
            if (dr["MutiSpecImages"].ToString() != null)
            {
                // MutiSpecImages holds JSON for an array. The write paths store
                // JsonConvert.SerializeObject of the property, so a null array is stored as the
                // text "null" and deserializes back to null.
                shopyyProduct.MutiSpecImages = JsonConvert.DeserializeObject<ShopyyMutiSpecImages[]>(dr["MutiSpecImages"].ToString());
            }
            if (dr["TemplatePage"].ToString() != null)
            {
                shopyyProduct.TemplatePage = dr["TemplatePage"].ToString();
            }
            if (dr["CommentCounts"].ToString() != null && dr["CommentCounts"].ToString() != "")
            {
                shopyyProduct.CommentCounts = Convert.ToInt32(dr["CommentCounts"].ToString());
            }
            // CommentValue is read with Convert.ToInt32, so its text must be a whole number, while
            // GetProductSimply reads the same column as a double.
            if (dr["CommentValue"].ToString() != null && dr["CommentValue"].ToString() != "")
            {
                shopyyProduct.CommentValue = Convert.ToInt32(dr["CommentValue"].ToString());
            }
            if (dr["IsDiyRemark"] != DBNull.Value && dr["IsDiyRemark"].ToString() != null)
            {
                shopyyProduct.IsDiyRemark = Convert.ToBoolean(dr["IsDiyRemark"].ToString());
            }
            if (dr["IsBookable"] != DBNull.Value && dr["IsBookable"].ToString() != null)
            {
                shopyyProduct.IsBookable = Convert.ToBoolean(dr["IsBookable"].ToString());
            }
            if (dr["IsSaleMode"] != DBNull.Value && dr["IsSaleMode"].ToString() != null)
            {
                shopyyProduct.IsSaleMode = Convert.ToBoolean(dr["IsSaleMode"].ToString());
            }
            if (dr["IsFreeShipping"] != DBNull.Value && dr["IsFreeShipping"].ToString() != null)
            {
                shopyyProduct.IsFreeShipping = Convert.ToBoolean(dr["IsFreeShipping"].ToString());
            }
            if (dr["LocalUpdateTime"].ToString() != null && dr["LocalUpdateTime"].ToString() != "")
            {
                shopyyProduct.LocalUpdateTime = Convert.ToDateTime(dr["LocalUpdateTime"].ToString());
            }
            if (dr["CreateTime"].ToString() != null && dr["CreateTime"].ToString() != "")
            {
                shopyyProduct.CreateTime = Convert.ToDateTime(dr["CreateTime"].ToString());
            }
            if (dr["OnlineTime"].ToString() != null && dr["OnlineTime"].ToString() != "")
            {
                shopyyProduct.OnlineTime = Convert.ToDateTime(dr["OnlineTime"].ToString());
            }
            if (dr["OfflineTime"].ToString() != null && dr["OfflineTime"].ToString() != "")
            {
                shopyyProduct.OfflineTime = Convert.ToDateTime(dr["OfflineTime"].ToString());
            }
            if (dr["ModifyTime"].ToString() != null && dr["ModifyTime"].ToString() != "")
            {
                shopyyProduct.ModifyTime = Convert.ToDateTime(dr["ModifyTime"].ToString());
            }
            if (dr["SaleStartTime"].ToString() != null && dr["SaleStartTime"].ToString() != "")
            {
                shopyyProduct.SaleStartTime = Convert.ToDateTime(dr["SaleStartTime"].ToString());
            }
            if (dr["SaleEndTime"].ToString() != null && dr["SaleEndTime"].ToString() != "")
            {
                shopyyProduct.SaleEndTime = Convert.ToDateTime(dr["SaleEndTime"].ToString());
            }
            if (dr["SpecialOfferId"].ToString() != null && dr["SpecialOfferId"].ToString() != "")
            {
                shopyyProduct.SpecialOfferId = Convert.ToInt32(dr["SpecialOfferId"].ToString());
            }
            if (dr["Discount"].ToString() != null)
            {
                shopyyProduct.Discount = dr["Discount"].ToString();
            }
            if (dr["OrdinaryProperty"].ToString() != null)
            {
                shopyyProduct.OrdinaryProperty = dr["OrdinaryProperty"].ToString();
            }
            if (dr["ProductSource"].ToString() != null)
            {
                shopyyProduct.ProductSource = dr["ProductSource"].ToString();
            }
            if (dr["ErrorMessage"].ToString() != null)
            {
                shopyyProduct.ErrorMessage = dr["ErrorMessage"].ToString();
            }
            if (dr["ProductIdentity"].ToString() != null)
            {
                shopyyProduct.ProductIdentity = dr["ProductIdentity"].ToString();
            }
            // PId becomes ProLocalId, the key that the child lookups, UpdateProduct and the child
            // save methods all use.
            if (dr["PId"].ToString() != null && dr["PId"].ToString() != "")
            {
                shopyyProduct.ProLocalId = Convert.ToInt32(dr["PId"].ToString());
            }
            if (dr["ListOrder"].ToString() != null && dr["ListOrder"].ToString() != "")
            {
                shopyyProduct.ListOrder = Convert.ToInt64(dr["ListOrder"].ToString());
            }
            // SkuOptions is deserialized only from non-empty text. SaveProduct stores NULL for an
            // empty list, while UpdateProduct can store the text "null", which deserializes to
            // null.
            if (dr["SkuOptions"].ToString() != null && dr["SkuOptions"].ToString() != "")
            {
                shopyyProduct.SkuOptions = JsonConvert.DeserializeObject<System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuOption>>(dr["SkuOptions"].ToString());
            }
        }

        /// <summary>
        /// Inserts the product as a new info row plus its SKU and contact rows in one transaction
        /// and returns true after commit. It changes the passed product: SkuPropertys is rebuilt
        /// for single-spec products, and ProLocalId is replaced by the new row's id. Any error
        /// rolls everything back and is rethrown.
        /// </summary>
        public bool SaveProduct(ShopyyProduct product)
        {
            DBLock.WaitOne();
            using (SQLiteConnection con = createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = con.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Expands a single-spec product into a one-row SKU list from the Single*
                        // properties, the reverse of the read-side flattening. Price, weight,
                        // images and dates of that row are left at the new object's values.
                        if (product.SpecType == ProductSpecStatus.Single)
                        {
                            List<ShopyySkuProperty> skuProperty = new List<ShopyySkuProperty>();
                            skuProperty.Add(new ShopyySkuProperty
                            {
                                SkuName = product.SingleSkuName,
                                SkuValue = product.SingleSkuValue,
                                SkuStock = product.SingleSkuStock,
                                SkuBarcode = product.SingleSkuBarcode,
                                SkuCode = product.SingleSkuCode
                            });
                            product.SkuPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty>(skuProperty);
                        }
                        // The info row must be written first: SaveProductShopyyProductInfo sets
                        // product.ProLocalId to the inserted row's id, and the two child saves
                        // below read that property, so their rows are keyed to the new id.
                        SaveProductShopyyProductInfo(transaction,product);
                        // Existing SKU rows for the id are deleted first; a null or empty list
                        // leaves the product with no SKU rows.
                        SaveProductSkuProperty(transaction, product.ProLocalId, product.SkuPropertys);
                        SaveProductContactProduct(transaction, product.ProLocalId, product.ContactProducts);

                        transaction.Commit();
                        return true;
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                        throw e;
                    }
                    finally
                    {
                        DBLock.Set();
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a product's contact rows: it deletes every row with the id, then inserts one
        /// row per contact on the same command. It runs only inside a caller's transaction, using
        /// that transaction's connection.
        /// </summary>
        private void SaveProductContactProduct(SQLiteTransaction transaction, int productId, System.Collections.ObjectModel.ReadOnlyCollection<ShopyyContactProduct> contactProducts)
        {
            // The id is an int, so interpolating it yields only digits or a leading minus sign.
            // This delete runs before any parameters are added to the command.
            using (SQLiteCommand cmd = new SQLiteCommand($"delete from ContactProduct where PId = {productId};", transaction.Connection, transaction))
            {
                cmd.ExecuteNonQuery();
                // A null or empty collection stops after the delete, which clears the product's
                // contacts.
                if( contactProducts != null && contactProducts.Count() > 0 )
                {
                    cmd.CommandText = "insert into ContactProduct (PId,ContactType,StoreSku,ProductName,ProductId,Image) values (@PId,@ContactType,@StoreSku,@ProductName,@ProductId,@Image)";
                    // The parameters are created once and reused: @PId keeps the same value for
                    // every row, and the loop reassigns only the other five values before each
                    // insert.
                    cmd.Parameters.Add(new SQLiteParameter("@PId", DbType.Int32) { Value = productId });
                    cmd.Parameters.Add(new SQLiteParameter("@ContactType", DbType.Byte));
                    cmd.Parameters.Add(new SQLiteParameter("@StoreSku", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@ProductName", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@ProductId", DbType.Int64));
                    cmd.Parameters.Add(new SQLiteParameter("@Image", DbType.String));
                    // One ExecuteNonQuery per contact, all in the caller's transaction, so a
                    // failure partway rolls back with the rest of the save.
                    foreach (ShopyyContactProduct contact in contactProducts)
                    {
                        cmd.Parameters["@ContactType"].Value = contact.ContactType;
                        cmd.Parameters["@StoreSku"].Value = contact.StoreSku;
                        cmd.Parameters["@ProductName"].Value = contact.ProductName;
                        cmd.Parameters["@ProductId"].Value = contact.ProductId;
                        cmd.Parameters["@Image"].Value = contact.Image;
                        cmd.ExecuteNonQuery();
                    }
                }  
            }
        }

        /// <summary>
        /// Returns the Detail text of the listed products after each passes through the image
        /// helper's ProccessDetailImage with true. It runs without the write lock and without a
        /// transaction, on its own connection.
        /// </summary>
        public List<string> GetUsedDetailByLocalIds(int[] localId)
        {
            using(SQLiteConnection connection = createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    // The ints are joined into the IN list: [4,9] gives "in (4,9)". A duplicate id
                    // still matches its row once, and without an ORDER BY the results need not
                    // follow the order of the input ids.
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select [Detail] from [ShopyyProductInfo] where [PId] in ({0})", string.Join(",", localId)).ToString(), connection))
                    using (SQLiteDataReader sqlReader = cmd.ExecuteReader())
                    {
                        List<string> resultDetail = new List<string>();
                        while (sqlReader.Read())
                        {
                            // A NULL Detail reaches the helper as "", since DBNull's ToString is
                            // empty; the list holds one entry per matched row.
                            resultDetail.Add( _imageHelper.ProccessDetailImage(sqlReader["Detail"].ToString(),true));
                        }
                        return resultDetail;
                    }
                }
                catch (Exception e)
                {
                    StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw e;
                }
                finally
                {
                    connection.Close();
                }   
            }
        }

        /// <summary>
        /// Replaces a product's SKU rows: it deletes all rows for the id, then inserts each SKU
        /// with the same reused command. A null or empty list leaves the product with none.
        /// </summary>
        private void SaveProductSkuProperty(SQLiteTransaction transaction, int productId, System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty> skuPropertys)
        {
            using (SQLiteCommand cmd = new SQLiteCommand($"delete from SkuProperty where PId = {productId};", transaction.Connection, transaction))
            {
                cmd.ExecuteNonQuery();
                if (skuPropertys != null && skuPropertys.Count() > 0)
                {
                    cmd.CommandText = "insert into SkuProperty (PId,SkuName,SkuValue,SkuStock,SkuPrice,SkuWeight,SkuCodeno,SkuBarcode,SkuImages,IsInstock,CreateTime,UpdateTime,CostPrice,MarketPrice,SkuCode,SkuStatus) values (@PId,@SkuName,@SkuValue,@SkuStock,@SkuPrice,@SkuWeight,@SkuCodeno,@SkuBarcode,@SkuImages,@IsInstock,@CreateTime,@UpdateTime,@CostPrice,@MarketPrice,@SkuCode,@SkuStatus)";
                    // As in the contact save, the parameters are added once after the delete. @PId
                    // is fixed for every row, and the other fifteen values are reassigned per SKU.
                    cmd.Parameters.Add(new SQLiteParameter("@PId", DbType.Int32) { Value = productId });
                    cmd.Parameters.Add(new SQLiteParameter("@SkuName", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuValue", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuStock", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuPrice", DbType.Double));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuWeight", DbType.Double));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuCodeno", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuBarcode", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuImages", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@IsInstock", DbType.Boolean));
                    cmd.Parameters.Add(new SQLiteParameter("@CreateTime", DbType.DateTime));
                    cmd.Parameters.Add(new SQLiteParameter("@UpdateTime", DbType.DateTime));
                    cmd.Parameters.Add(new SQLiteParameter("@CostPrice", DbType.Double));
                    cmd.Parameters.Add(new SQLiteParameter("@MarketPrice", DbType.Double));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuCode", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("@SkuStatus", DbType.Byte));
                    foreach (ShopyySkuProperty sku in skuPropertys)
                    {
                        cmd.Parameters["@SkuName"].Value = sku.SkuName;
                        cmd.Parameters["@SkuValue"].Value = sku.SkuValue;
                        cmd.Parameters["@SkuStock"].Value = sku.SkuStock;
                        cmd.Parameters["@SkuPrice"].Value = sku.SkuPrice;
                        cmd.Parameters["@SkuWeight"].Value = sku.SkuWeight;
                        cmd.Parameters["@SkuCodeno"].Value = sku.SkuCodeno;
                        cmd.Parameters["@SkuBarcode"].Value = sku.SkuBarcode;
                        // Only the wrapper's ImageUri is stored; a SKU without an image wrapper
                        // stores NULL.
                        cmd.Parameters["@SkuImages"].Value = sku.SkuImages?.ImageUri;
                        cmd.Parameters["@IsInstock"].Value = sku.IsInstock;
                        cmd.Parameters["@CreateTime"].Value = sku.CreateTime;
                        cmd.Parameters["@UpdateTime"].Value = sku.UpdateTime;
                        cmd.Parameters["@CostPrice"].Value = sku.CostPrice;
                        cmd.Parameters["@MarketPrice"].Value = sku.MarketPrice;
                        cmd.Parameters["@SkuCode"].Value = sku.SkuCode;
                        cmd.Parameters["@SkuStatus"].Value = sku.SkuStatus;
                        cmd.ExecuteNonQuery();
                    }
                }    
            }
        }

        /// <summary>
        /// Writes the product as a fresh info row: it deletes any row with the product's current
        /// ProLocalId, inserts all fields, and stores the inserted row's id back into
        /// product.ProLocalId.
        /// </summary>
        private void SaveProductShopyyProductInfo(SQLiteTransaction transaction, ShopyyProduct product)
        {
            // The delete uses the id the product had before this save, so a product saved again
            // replaces its old info row instead of adding a second one.
            using (SQLiteCommand cmd = new SQLiteCommand($"delete from ShopyyProductInfo where PId = {product.ProLocalId};", transaction.Connection, transaction))
            {
                cmd.ExecuteNonQuery();
                if (product != null)
                {
                    // The command text ends with a select of last_insert_rowid(). That select
                    // yields one row per table row, each with the same value, and ExecuteScalar
                    // reads the first, which is the id of the row just inserted on this
                    // connection.
                    cmd.CommandText = "insert into ShopyyProductInfo (StoreId,ProductId,GoodsTypeId,ProductName,Category,CategoryId,CategoryPath,BrandName,BrandId,StoreCode,GroupCode,GoodsTags,Weight,Price,MarketPrice,CostPrice,StockNums,RackStatus,LocalStatus,Detail,MiniDetail,MainImage,OtherImages,BuyCounts,WishListCounts,VisitCounts,TitleSeo,KeywordsSeo,DescriptSeo,SpecType,GoodsType,MutiSpecImageName,MutiSpecImages,TemplatePage,CommentCounts,CommentValue,IsDiyRemark,IsBookable,IsSaleMode,IsFreeShipping,LocalUpdateTime,CreateTime,OnlineTime,OfflineTime,ModifyTime,SaleStartTime,SaleEndTime,SpecialOfferId,Discount,OrdinaryProperty,ProductSource,ErrorMessage,ProductIdentity,ListOrder,SkuOptions) values(@StoreId,@ProductId,@GoodsTypeId,@ProductName,@Category,@CategoryId,@CategoryPath,@BrandName,@BrandId,@StoreCode,@GroupCode,@GoodsTags,@Weight,@Price,@MarketPrice,@CostPrice,@StockNums,@RackStatus,@LocalStatus,@Detail,@MiniDetail,@MainImage,@OtherImages,@BuyCounts,@WishListCounts,@VisitCounts,@TitleSeo,@KeywordsSeo,@DescriptSeo,@SpecType,@GoodsType,@MutiSpecImageName,@MutiSpecImages,@TemplatePage,@CommentCounts,@CommentValue,@IsDiyRemark,@IsBookable,@IsSaleMode,@IsFreeShipping,@LocalUpdateTime,@CreateTime,@OnlineTime,@OfflineTime,@ModifyTime,@SaleStartTime,@SaleEndTime,@SpecialOfferId,@Discount,@OrdinaryProperty,@ProductSource,@ErrorMessage,@ProductIdentity,@ListOrder,@SkuOptions);select last_insert_rowid() from ShopyyProductInfo;"; ;
                    cmd.Parameters.Add(new SQLiteParameter("@StoreId", DbType.Int32) { Value = product.StoreId });
                    cmd.Parameters.Add(new SQLiteParameter("@ProductId", DbType.Int64) { Value = product.ProductId });
                    cmd.Parameters.Add(new SQLiteParameter("@GoodsTypeId", DbType.Byte) { Value = product.GoodsTypeId });
                    cmd.Parameters.Add(new SQLiteParameter("@ProductName", DbType.String) { Value = product.Subject });
                    cmd.Parameters.Add(new SQLiteParameter("@Category", DbType.String) { Value = product.Category });
                    cmd.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int32) { Value = product.CategoryId });
                    cmd.Parameters.Add(new SQLiteParameter("@CategoryPath", DbType.String) { Value = product.CategoryPath });
                    cmd.Parameters.Add(new SQLiteParameter("@BrandName", DbType.String) { Value = product.BrandName });
                    cmd.Parameters.Add(new SQLiteParameter("@BrandId", DbType.Int32) { Value = product.BrandId });
                    cmd.Parameters.Add(new SQLiteParameter("@StoreCode", DbType.String) { Value = product.StoreCode });
                    cmd.Parameters.Add(new SQLiteParameter("@GroupCode", DbType.String) { Value = product.GroupCode });
                    cmd.Parameters.Add(new SQLiteParameter("@GoodsTags", DbType.String) { Value = product.GoodsTags });
                    cmd.Parameters.Add(new SQLiteParameter("@Weight", DbType.Double) { Value = product.Weight });
                    cmd.Parameters.Add(new SQLiteParameter("@Price", DbType.Double) { Value = product.Price });
                    cmd.Parameters.Add(new SQLiteParameter("@MarketPrice", DbType.Double) { Value = product.MarketPrice });
                    cmd.Parameters.Add(new SQLiteParameter("@CostPrice", DbType.Double) { Value = product.CostPrice });
                    cmd.Parameters.Add(new SQLiteParameter("@StockNums", DbType.Int32) { Value = product.StockNums });
                    cmd.Parameters.Add(new SQLiteParameter("@RackStatus", DbType.Byte) { Value = product.RackStatus });
                    cmd.Parameters.Add(new SQLiteParameter("@LocalStatus", DbType.Byte) { Value = product.LocalStatus });
                    cmd.Parameters.Add(new SQLiteParameter("@Detail", DbType.String) { Value = product.Detail });
                    cmd.Parameters.Add(new SQLiteParameter("@MiniDetail", DbType.String) { Value = product.MiniDetail });
                    cmd.Parameters.Add(new SQLiteParameter("@MainImage", DbType.String) { Value = product.MainImage });
                    cmd.Parameters.Add(new SQLiteParameter("@OtherImages", DbType.String) { Value = GetImage(product.OtherImages) });
                    cmd.Parameters.Add(new SQLiteParameter("@BuyCounts", DbType.Int32) { Value = product.BuyCounts });
                    cmd.Parameters.Add(new SQLiteParameter("@WishListCounts", DbType.Int32) { Value = product.WishListCounts });
                    cmd.Parameters.Add(new SQLiteParameter("@VisitCounts", DbType.Int32) { Value = product.VisitCounts });
                    cmd.Parameters.Add(new SQLiteParameter("@TitleSeo", DbType.String) { Value = product.TitleSeo });
                    cmd.Parameters.Add(new SQLiteParameter("@KeywordsSeo", DbType.String) { Value = product.KeywordsSeo });
                    cmd.Parameters.Add(new SQLiteParameter("@DescriptSeo", DbType.String) { Value = product.DescriptSeo });
                    cmd.Parameters.Add(new SQLiteParameter("@SpecType", DbType.Byte) { Value = product.SpecType });
                    cmd.Parameters.Add(new SQLiteParameter("@GoodsType", DbType.String) { Value = product.GoodsType });
                    cmd.Parameters.Add(new SQLiteParameter("@MutiSpecImageName", DbType.String) { Value = product.MutiSpecImageName });
                    cmd.Parameters.Add(new SQLiteParameter("@MutiSpecImages", DbType.String) { Value = JsonConvert.SerializeObject( product.MutiSpecImages) });
                    cmd.Parameters.Add(new SQLiteParameter("@TemplatePage", DbType.String) { Value = product.TemplatePage });
                    cmd.Parameters.Add(new SQLiteParameter("@CommentCounts", DbType.Int32) { Value = product.CommentCounts });
                    cmd.Parameters.Add(new SQLiteParameter("@CommentValue", DbType.Int32) { Value = product.CommentValue });
                    cmd.Parameters.Add(new SQLiteParameter("@IsDiyRemark", DbType.Boolean) { Value = product.IsDiyRemark });
                    cmd.Parameters.Add(new SQLiteParameter("@IsBookable", DbType.Boolean) { Value = product.IsBookable });
                    cmd.Parameters.Add(new SQLiteParameter("@IsSaleMode", DbType.Boolean) { Value = product.IsSaleMode });
                    cmd.Parameters.Add(new SQLiteParameter("@IsFreeShipping", DbType.Boolean) { Value = product.IsFreeShipping });
                    // LocalUpdateTime is always the time of this save, not the product's own
                    // value, whereas UpdateProduct writes the product's LocalUpdateTime unchanged.
                    cmd.Parameters.Add(new SQLiteParameter("@LocalUpdateTime", DbType.DateTime) { Value = DateTime.Now });
                    cmd.Parameters.Add(new SQLiteParameter("@CreateTime", DbType.DateTime) { Value = product.CreateTime });
                    cmd.Parameters.Add(new SQLiteParameter("@OnlineTime", DbType.DateTime) { Value = product.OnlineTime });
                    cmd.Parameters.Add(new SQLiteParameter("@OfflineTime", DbType.DateTime) { Value = product.OfflineTime });
                    cmd.Parameters.Add(new SQLiteParameter("@ModifyTime", DbType.DateTime) { Value = product.ModifyTime });
                    cmd.Parameters.Add(new SQLiteParameter("@SaleStartTime", DbType.DateTime) { Value = product.SaleStartTime });
                    cmd.Parameters.Add(new SQLiteParameter("@SaleEndTime", DbType.DateTime) { Value = product.SaleEndTime });
                    cmd.Parameters.Add(new SQLiteParameter("@SpecialOfferId", DbType.Int32) { Value = product.SpecialOfferId });
                    cmd.Parameters.Add(new SQLiteParameter("@Discount", DbType.String) { Value = product.Discount });
                    cmd.Parameters.Add(new SQLiteParameter("@OrdinaryProperty", DbType.String) { Value = product.OrdinaryProperty });
                    cmd.Parameters.Add(new SQLiteParameter("@ProductSource", DbType.String) { Value = product.ProductSource });
                    cmd.Parameters.Add(new SQLiteParameter("@ErrorMessage", DbType.String) { Value = product.ErrorMessage });
                    // Every save gives the row a new 32-character hex GUID without hyphens ("N"
                    // format), whatever the product's ProductIdentity was; the product object
                    // itself keeps its old value.
                    cmd.Parameters.Add(new SQLiteParameter("@ProductIdentity", DbType.String) { Value = Guid.NewGuid().ToString("N") });
                    cmd.Parameters.Add(new SQLiteParameter("@ListOrder", DbType.Int64) { Value = product.ListOrder });
                    // An empty or null SkuOptions collection is stored as NULL rather than as "[]"
                    // or "null", which matches the read side's skip on empty text.
                    if(product.SkuOptions != null && product.SkuOptions.Count() > 0)
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@SkuOptions", DbType.String) { Value = JsonConvert.SerializeObject(product.SkuOptions) });
                    }
                    else
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@SkuOptions", DbType.String) { Value = null });
                    }
                    cmd.CommandType = CommandType.Text;
                    // ExecuteScalar returns the 64-bit rowid boxed as an object; Convert.ToInt32
                    // narrows it, so a rowid above Int32.MaxValue would throw and roll back the
                    // whole save.
                    product.ProLocalId = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Overwrites the info row whose PId equals product.ProLocalId, then replaces its SKU and
        /// contact rows, all in one transaction. Unlike SaveProduct, it keeps the existing id,
        /// ProductIdentity and LocalUpdateTime from the product. It returns true after commit and
        /// rethrows after a rollback.
        /// </summary>
        public bool UpdateProduct(ShopyyProduct product)
        {
            DBLock.WaitOne();
            using (SQLiteConnection con = createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = con.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Every column except PId is set from the product, so the row ends up
                        // exactly matching the object, including fields the caller did not mean to
                        // change.
                        string strSql =  "Update ShopyyProductInfo set StoreId=@StoreId,ProductId=@ProductId,GoodsTypeId=@GoodsTypeId,ProductName=@ProductName,Category=@Category,CategoryId=@CategoryId,CategoryPath=@CategoryPath,BrandName=@BrandName,BrandId=@BrandId,StoreCode=@StoreCode,GroupCode=@GroupCode,GoodsTags=@GoodsTags,Weight=@Weight,Price=@Price,MarketPrice=@MarketPrice,CostPrice=@CostPrice,StockNums=@StockNums,RackStatus=@RackStatus,LocalStatus=@LocalStatus,Detail=@Detail,MiniDetail=@MiniDetail,MainImage=@MainImage,OtherImages=@OtherImages,BuyCounts=@BuyCounts,WishListCounts=@WishListCounts,VisitCounts=@VisitCounts,TitleSeo=@TitleSeo,KeywordsSeo=@KeywordsSeo,DescriptSeo=@DescriptSeo,SpecType=@SpecType,GoodsType=@GoodsType,MutiSpecImageName=@MutiSpecImageName,MutiSpecImages=@MutiSpecImages,TemplatePage=@TemplatePage,CommentCounts=@CommentCounts,CommentValue=@CommentValue,IsDiyRemark=@IsDiyRemark,IsBookable=@IsBookable,IsSaleMode=@IsSaleMode,IsFreeShipping=@IsFreeShipping,LocalUpdateTime=@LocalUpdateTime,CreateTime=@CreateTime,OnlineTime=@OnlineTime,OfflineTime=@OfflineTime,ModifyTime=@ModifyTime,SaleStartTime=@SaleStartTime,SaleEndTime=@SaleEndTime,SpecialOfferId=@SpecialOfferId,Discount=@Discount,OrdinaryProperty=@OrdinaryProperty,ProductSource=@ProductSource,ErrorMessage=@ErrorMessage,ProductIdentity=@ProductIdentity,ListOrder=@ListOrder,SkuOptions=@SkuOptions where PId=@PId";

                        // The same single-spec expansion as in SaveProduct, done before the SKU
                        // rows are replaced so the stored SKU row matches the Single* properties.
                        if (product.SpecType == ProductSpecStatus.Single)
                        {
                            List<ShopyySkuProperty> skuProperty = new List<ShopyySkuProperty>();
                            skuProperty.Add(new ShopyySkuProperty
                            {
                                SkuName = product.SingleSkuName,
                                SkuValue = product.SingleSkuValue,
                                SkuStock = product.SingleSkuStock,
                                SkuBarcode = product.SingleSkuBarcode,
                                SkuCode = product.SingleSkuCode
                            });
                            product.SkuPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty>(skuProperty);
                        }
                        // The parameters are matched by name, so their order in this array does
                        // not have to follow the SQL; @PId and @ListOrder come late. SkuOptions
                        // and MutiSpecImages are always serialized, so a null value is stored as
                        // the text "null".
                        SQLiteParameter[] param = { new SQLiteParameter("@StoreId", DbType.Int32) { Value = product.StoreId },
                    new SQLiteParameter("@ProductId", DbType.Int64) { Value = product.ProductId },  new SQLiteParameter("@GoodsTypeId", DbType.Int32) { Value = product.GoodsTypeId },  new SQLiteParameter("@ProductName", DbType.String) { Value = product.Subject },  new SQLiteParameter("@Category", DbType.String) { Value = product.Category },  new SQLiteParameter("@CategoryId", DbType.Int32) { Value = product.CategoryId },  new SQLiteParameter("@CategoryPath", DbType.String) { Value = product.CategoryPath },  new SQLiteParameter("@BrandName", DbType.String) { Value = product.BrandName },  new SQLiteParameter("@BrandId", DbType.Int32) { Value = product.BrandId },  new SQLiteParameter("@StoreCode", DbType.String) { Value = product.StoreCode },  new SQLiteParameter("@GroupCode", DbType.String) { Value = product.GroupCode },  new SQLiteParameter("@GoodsTags", DbType.String) { Value = product.GoodsTags },  new SQLiteParameter("@Weight", DbType.Double) { Value = product.Weight },  new SQLiteParameter("@Price", DbType.Double) { Value = product.Price },  new SQLiteParameter("@MarketPrice", DbType.Double) { Value = product.MarketPrice },  new SQLiteParameter("@CostPrice", DbType.Double) { Value = product.CostPrice },  new SQLiteParameter("@StockNums", DbType.Int32) { Value = product.StockNums },  new SQLiteParameter("@RackStatus", DbType.Byte) { Value = product.RackStatus },  new SQLiteParameter("@LocalStatus", DbType.Byte) { Value = product.LocalStatus },  new SQLiteParameter("@Detail", DbType.String) { Value = product.Detail },  new SQLiteParameter("@MiniDetail", DbType.String) { Value = product.MiniDetail },  new SQLiteParameter("@MainImage", DbType.String) { Value = product.MainImage },  new SQLiteParameter("@OtherImages", DbType.String) { Value = GetImage(product.OtherImages) },  new SQLiteParameter("@BuyCounts", DbType.Int32) { Value = product.BuyCounts },  new SQLiteParameter("@WishListCounts", DbType.Int32) { Value = product.WishListCounts },  new SQLiteParameter("@VisitCounts", DbType.Int32) { Value = product.VisitCounts },  new SQLiteParameter("@TitleSeo", DbType.String) { Value = product.TitleSeo },  new SQLiteParameter("@KeywordsSeo", DbType.String) { Value = product.KeywordsSeo },  new SQLiteParameter("@DescriptSeo", DbType.String) { Value = product.DescriptSeo },  new SQLiteParameter("@SpecType", DbType.Int32) { Value = product.SpecType },  new SQLiteParameter("@GoodsType", DbType.String) { Value = product.GoodsType },  new SQLiteParameter("@MutiSpecImageName", DbType.String) { Value = product.MutiSpecImageName },  new SQLiteParameter("@MutiSpecImages", DbType.String) { Value = JsonConvert.SerializeObject(product.MutiSpecImages) },  new SQLiteParameter("@TemplatePage", DbType.String) { Value = product.TemplatePage },  new SQLiteParameter("@CommentCounts", DbType.Int32) { Value = product.CommentCounts },  new SQLiteParameter("@CommentValue", DbType.Int32) { Value = product.CommentValue },  new SQLiteParameter("@IsDiyRemark", DbType.Boolean) { Value = product.IsDiyRemark },  new SQLiteParameter("@IsBookable", DbType.Boolean) { Value = product.IsBookable },  new SQLiteParameter("@IsSaleMode", DbType.Boolean) { Value = product.IsSaleMode },  new SQLiteParameter("@IsFreeShipping", DbType.Boolean) { Value = product.IsFreeShipping },  new SQLiteParameter("@LocalUpdateTime", DbType.DateTime) { Value = product.LocalUpdateTime },  new SQLiteParameter("@CreateTime", DbType.DateTime) { Value = product.CreateTime },  new SQLiteParameter("@OnlineTime", DbType.DateTime) { Value = product.OnlineTime },  new SQLiteParameter("@OfflineTime", DbType.DateTime) { Value = product.OfflineTime },  new SQLiteParameter("@ModifyTime", DbType.DateTime) { Value = product.ModifyTime },  new SQLiteParameter("@SaleStartTime", DbType.DateTime) { Value = product.SaleStartTime },  new SQLiteParameter("@SaleEndTime", DbType.DateTime) { Value = product.SaleEndTime },  new SQLiteParameter("@SpecialOfferId", DbType.Int32) { Value = product.SpecialOfferId },  new SQLiteParameter("@Discount", DbType.String) { Value = product.Discount },  new SQLiteParameter("@OrdinaryProperty", DbType.String) { Value = product.OrdinaryProperty },  new SQLiteParameter("@ProductSource", DbType.String) { Value = product.ProductSource },  new SQLiteParameter("@ErrorMessage", DbType.String) { Value = product.ErrorMessage },  new SQLiteParameter("@ProductIdentity", DbType.String) { Value = product.ProductIdentity },  new SQLiteParameter("@PId", DbType.Int32) { Value = product.ProLocalId }, new SQLiteParameter("@ListOrder", DbType.Int64) { Value = product.ListOrder }, new SQLiteParameter("@SkuOptions", DbType.String) { Value = JsonConvert.SerializeObject(product.SkuOptions) } };
                        using (SQLiteCommand cmd = new SQLiteCommand(strSql.ToString(), con, transaction))
                        {
                            cmd.Parameters.AddRange(param);
                            cmd.ExecuteNonQuery();
                        }
                        // The child rows are replaced only after the info update, inside the same
                        // transaction, so a failure in either child save also undoes the info
                        // update.
                        SaveProductSkuProperty(transaction, product.ProLocalId, product.SkuPropertys);
                        SaveProductContactProduct(transaction, product.ProLocalId, product.ContactProducts);

                        transaction.Commit();
                        return true;
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                        throw e;
                    }
                    finally
                    {
                        DBLock.Set();
                        con.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Joins the images' ImageUri values with commas for the OtherImages column; for example,
        /// images "a.jpg" and "b.jpg" give "a.jpg,b.jpg". A null or empty array gives null, so the
        /// column is stored as NULL rather than "".
        /// </summary>
        private string GetImage(ShopyyProImage[] images)
        {
            List<string> resultImage = new List<string>();
            if (images != null)
            {
                if(images.Count() != 0)
                {
                    foreach (var image in images)
                    {
                        resultImage.Add(image.ImageUri);
                    }
                }
            }
            // A non-empty array always adds at least one entry here, so null is returned only for
            // a null or empty input.
            if(resultImage?.Count() > 0)
            {
                return string.Join(",", resultImage);
            }
            return null;
        }

        /// <summary>
        /// Set once in the constructor for the current shop; GetUsedDetailByLocalIds is its only
        /// user.
        /// </summary>
        private ImageHelper _imageHelper;

        /// <summary>
        /// Returns a new, unopened connection to the shop's products database on each call. Read
        /// methods open it themselves, and the write methods hand it to BeginLockedTransaction; the
        /// caller owns and disposes it.
        /// </summary>
        private SQLiteConnection createSQLiteConnection()
        {
            return new SQLiteConnection(CurrentShop.Databases[DatabaseType.Products].ConnectionString);
        }
      
    }
}
