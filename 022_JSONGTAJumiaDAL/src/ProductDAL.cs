/*
 * Reads and writes products, with their variants and attributes, in the shop's MaterialCenter
 * SQLite database, mapping rows of the JumiaProudct, ProductVariant and ProductAttribute tables to
 * JumiaProduct and JumiaProductSimply objects. Each public method makes its own connection through
 * createSQLiteConnection. The read methods open that connection and load the tables they need in
 * one batched query into a DataSet, then join child rows to each product by ProLocalId. The write
 * methods first wait on the shop's DBLock event, run all their statements in one transaction, and
 * set the event again in finally whether they succeed or fail. Saving replaces a product row and
 * its children wholesale and writes the new row id back to ProLocalId before the children are
 * inserted, while updating keeps the id.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using JSON.GTA.Entity;
using System.Threading;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.DAL;

namespace JSON.GTA.Jumia.DAL
{
    /// <summary>
    /// 商品
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        /// <summary>
        /// Event obtained from DALHelper for the shop's nickname. Every write method waits on it
        /// before starting and sets it in its finally block, so writes through it run one after
        /// another. The read methods never touch it.
        /// </summary>
        private AutoResetEvent DBLock;

        /// <summary>
        /// Takes the lock by the shop's Nickname once, here. The shop's Databases map is read again
        /// on every later call, so it has to stay usable for the life of this object.
        /// </summary>
        internal ProductDAL(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            DBLock = DALHelper.GetCurrentDBLock(currentShop.Nickname);
        }

        /// <summary>
        /// Set only by the constructor. Supplies the connection string for every query and for
        /// every error report.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a new, unopened connection to the MaterialCenter database. The caller owns it
        /// and disposes it in its using block; the read methods open it themselves.
        /// </summary>
        private SQLiteConnection createSQLiteConnection()
        {
            return new SQLiteConnection(CurrentShop.Databases[JSON.GTA.Entity.DatabaseType.MaterialCenter].ConnectionString);
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        public bool DeleteProduct(params int[] localId)
        {

            // Null or empty input returns false at once, without waiting on the lock or creating a
            // connection.
            if (localId == null || localId.Length == 0)
            {
                return false;
            }

            // The lock is taken before the connection and transaction exist and is released only
            // in the finally block below.
            DBLock.WaitOne();
            using (SQLiteConnection connection = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Example: localId {3, 7} joins to "3,7", so each delete reads "... in
                        // (3,7)". The values are ints, so the joined text holds only digits, minus
                        // signs and commas.
                        string strLocalId = string.Join(",", localId);
                        StringBuilder sql = new StringBuilder();

                        // The three deletes share one command text and one transaction, so a
                        // product row and its variant and attribute rows are removed together or
                        // not at all.
                        sql.AppendFormat("Delete from JumiaProudct where LocalId in ({0});", strLocalId);
                        sql.AppendFormat("Delete from ProductVariant where ProLocalId in ({0});", strLocalId);
                        sql.AppendFormat("Delete from ProductAttribute where ProLocalId in ({0});", strLocalId);
                     
                        using (SQLiteCommand command = new SQLiteCommand(sql.ToString(), connection, tran))
                        {
                            command.ExecuteNonQuery();
                        }
                        // Returns true after the commit even when none of the ids matched a row.
                        tran.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The rollback undoes any delete that already ran. The message is then
                        // reported with the connection string, and the exception is rethrown to
                        // the caller.
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MaterialCenter].ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        // Setting the event in finally lets the next waiting writer proceed even
                        // after a failure. Without it, every later write would block forever on
                        // WaitOne.
                        DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 查询Jumia商品信息
        /// </summary>
        public JumiaProduct[] GetAllProducts()
        {
            // This read does not wait on DBLock. The connection is opened here because GetProducts
            // expects an open one.
            using (SQLiteConnection connection = createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    return GetProducts(connection);
                }
                catch (Exception ex)
                {
                    // The error is reported first and then rethrown, so callers still see the
                    // failure.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MaterialCenter].ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Sends three SELECTs as one batch. The code reads Tables[0], [1] and [2] as products,
        /// variants and attributes, so the order of the appended statements must stay in step with
        /// those indexes.
        /// </summary>
        private JumiaProduct[] GetProducts(SQLiteConnection connection)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("select * from JumiaProudct ;");
            sql.AppendFormat("select * from ProductVariant; ");
            sql.AppendFormat("select * from ProductAttribute;");
         
            using (SQLiteCommand command=connection.CreateCommand())
            using (DataSet dataSet = DALHelper.GetDataSet(sql.ToString(), command))
            using (DataTable jumiaProudct = dataSet.Tables[0])
            using (DataTable productVariant = dataSet.Tables[1])
            using (DataTable productAttribute = dataSet.Tables[2])
            {
                // Builds one JumiaProduct per product row, in the order the table returns them.
                // Each product's children are picked out of the full variant and attribute tables.
                List<JumiaProduct> jumiaProductList = new List<JumiaProduct>();
                foreach (DataRow dr in jumiaProudct.Rows)
                {
                    jumiaProductList.Add(GetjumiaProductList(dr, productVariant, productAttribute));
                }
                return jumiaProductList.ToArray();
            }
        }

        /// <summary>
        /// Fills the product fields from the row, then attaches children only when LocalId produced
        /// a non-zero id. A row with an empty LocalId keeps ProLocalId 0, and its ProductVariant
        /// and ProductAttrs stay as the new JumiaProduct had them.
        /// </summary>
        private JumiaProduct GetjumiaProductList(DataRow dr, DataTable productVariant, DataTable productAttribute)
        {
            JumiaProduct product = new JumiaProduct();
            GetJmiaProudct(dr, product);
            if (product.ProLocalId != 0)
            {
                GetproductVariant(productVariant, product);
                GetproductAttribute(productAttribute, product);
            }
            return product;
        }

        private void GetproductVariant(DataTable productVariant, JumiaProduct item)
        {
            // For product 5 the filter reads ProLocalId='5', sorted by ProLocalId. When no rows
            // match, the result is an empty array and the loop adds nothing.
            DataRow[] drproductVariant = productVariant.Select("ProLocalId='" + item.ProLocalId + "'", "ProLocalId");
            List<JumiaProductVariant> productVariants = new List<JumiaProductVariant>();
            if (drproductVariant.Length > 0)
            {
                foreach (DataRow var in drproductVariant)
                {
                    productVariants.Add(GetProductVariant(var));
                }
            }
            // The collection is always assigned, even when it is empty. GetAllProductSimplys
            // relies on this when it calls Count() on the result.
            item.ProductVariant = new System.Collections.ObjectModel.ReadOnlyCollection<JumiaProductVariant>(productVariants);
        }

        private void GetproductAttribute(DataTable productAttribute, JumiaProduct item)
        {
            // Same matching as for variants. ProductAttrs ends up as an empty array, not null,
            // when no attribute row matches.
            DataRow[] drproductAttribute = productAttribute.Select("ProLocalId='" + item.ProLocalId + "'", "ProLocalId");
            List<JumiaAttribute> attributes = new List<JumiaAttribute>();
            foreach (DataRow dr in drproductAttribute)
            {
                attributes.Add(GetproductAttribute(dr));
            }
            item.ProductAttrs = attributes.ToArray();
        }

        /// <summary>
        /// 获取Jumia商品列表
        /// </summary>
        public JumiaProductSimply[] GetAllProductSimplys()
        {
            // Builds the lighter summary rows on an opened connection. It reports any error and
            // then rethrows the same exception.
            using (SQLiteConnection connection = createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    return GetAllProductSimplys(connection);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MaterialCenter].ConnectionString);
                    throw;
                }
                finally
                {
                    connection.Close();
                }

            }
        }

        /// <summary>
        /// Only products and variants are loaded here. The summary rows carry no attributes.
        /// </summary>
        private JumiaProductSimply[] GetAllProductSimplys(SQLiteConnection connection)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("Select * from JumiaProudct;");
            sql.AppendFormat("Select * from ProductVariant;");
            using (SQLiteCommand command = connection.CreateCommand())
            using (DataSet dataSet = DALHelper.GetDataSet(sql.ToString(), command))
            using (DataTable dtJumiaProudct = dataSet.Tables[0])
            using (DataTable dtProductVariant = dataSet.Tables[1])
            {
                List<JumiaProductSimply> proVariantList = new List<JumiaProductSimply>();
                foreach (DataRow dr in dtJumiaProudct.Rows)
                {
                    // One summary per product row. Variants are matched per row against the whole
                    // ProductVariant table.
                    proVariantList.Add(GetAllProductSimplys(dr, dtProductVariant));
                }
                return proVariantList.ToArray();
            }
        }

        /// <summary>
        /// The scratch JumiaProduct only carries ProLocalId, so that GetproductVariant can be
        /// reused to collect this product's variants. It is never returned.
        /// </summary>
        private JumiaProductSimply GetAllProductSimplys(DataRow dr, DataTable productVariant)
        {
            JumiaProduct jumiaProduct = new JumiaProduct();
            JumiaProductSimply jumiaProudct = new JumiaProductSimply();
            // DBNull.ToString() gives an empty string, so the != "" test also skips NULL columns
            // and leaves the property at its default. When LocalId is empty, both objects keep id
            // 0 and the variant lookup below filters on ProLocalId='0'.
            if (dr["LocalId"].ToString() != null && dr["LocalId"].ToString() != "")
            {
                jumiaProudct.ProLocalId = Convert.ToInt32(dr["LocalId"].ToString());
                jumiaProduct.ProLocalId = Convert.ToInt32(dr["LocalId"].ToString());
            }
            if (dr["ProductIdentity"].ToString() != null && dr["ProductIdentity"].ToString() != "")
            {
                jumiaProudct.ProductIdentity = dr["ProductIdentity"].ToString();
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                jumiaProudct.ProductId = dr["ProductId"].ToString();
            }
            if (dr["ProductName"].ToString() != null && dr["ProductName"].ToString() != "")
            {
                jumiaProudct.Subject = dr["ProductName"].ToString();
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                jumiaProudct.CategoryId = Convert.ToInt64(dr["CategoryId"].ToString());
            }
            if (dr["PrimaryCategory"].ToString() != null && dr["PrimaryCategory"].ToString() != "")
            {
                jumiaProudct.PrimaryCategory = dr["PrimaryCategory"].ToString();
            }
            if (dr["Brand"].ToString() != null && dr["Brand"].ToString() != "")
            {
                jumiaProudct.Brand = dr["Brand"].ToString();
            }
            if (dr["Model"].ToString() != null && dr["Model"].ToString() != "")
            {
                jumiaProudct.Model = dr["Model"].ToString();
            }
            if (dr["ProductLine"].ToString() != null && dr["ProductLine"].ToString() != "")
            {
                jumiaProudct.ProductLine = dr["ProductLine"].ToString();
            }
            if (dr["Status"].ToString() != null && dr["Status"].ToString() != "")
            {
                // Status is stored as a number. It is parsed as an int, narrowed to a byte and
                // cast to the enum, so non-numeric text throws FormatException.
                jumiaProudct.OnlineStatus = (ProductOnlineStatus)(((byte)int.Parse(dr["Status"].ToString())));
            }
            if (dr["LocalStatus"].ToString() != null && dr["LocalStatus"].ToString() != "")
            {
                jumiaProudct.LocalStatus = (ProductLocalStatus)((byte)int.Parse((dr["LocalStatus"].ToString())));
            }
            if (dr["ErrorMessage"].ToString() != null && dr["ErrorMessage"].ToString() != "")
            {
                jumiaProudct.ErrorMessage = dr["ErrorMessage"].ToString();
            }
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
            {
                // The column value is unboxed directly, so it must come back as a DateTime; a text
                // value would throw InvalidCastException.
                jumiaProudct.UpdateTime = (DateTime)dr["UpdateTime"];
            }
            if (dr["Images"].ToString() != null && dr["Images"].ToString() != "")
            {
                // Only the first URI of the comma-separated list becomes the summary image; for
                // example, "a.jpg,b.jpg" gives a.jpg.
                jumiaProudct.Image = GetImages(dr["Images"].ToString()).FirstOrDefault()?.ImageUri;
            }
            // Always leaves a non-null ProductVariant on the scratch product, so the Count() below
            // is safe to call even with no matching rows.
            GetproductVariant(productVariant, jumiaProduct);
            if (jumiaProduct.ProductVariant.Count() != 0)
            {
                 // Sku joins every variant's SellerSku with semicolons, e.g. "A1;A2". Price is
                 // computed from the lowest and highest variant prices.
                 jumiaProudct.Sku = string.Join(";", jumiaProduct.ProductVariant.Select(t => t.SellerSku));
                 double minPrice = jumiaProduct.ProductVariant.Min(t => t.Price);
                 double maxPrice = jumiaProduct.ProductVariant.Max(t => t.Price);
                 // A zero difference means every variant has the same price. Prices 9.9 and 9.9
                 // give "9.90", while 10 and 12.5 give "10.00-12.50". With no variants, Sku and
                 // Price stay unset.
                 if (Math.Abs(maxPrice-minPrice)<=0)
                 jumiaProudct.Price= minPrice.ToString("0.00");
                 else
                     jumiaProudct.Price = minPrice.ToString("0.00")+"-"+ maxPrice.ToString("0.00");
            }
                
            return jumiaProudct;
        }

        /// <summary>
        /// 查询Jumia商品信息
        /// </summary>
        public JumiaProduct GetOneProduct(int localId)
        {
            using (SQLiteConnection connection = createSQLiteConnection())
            {
                // A negative id throws before the connection is opened. Zero is accepted and
                // returns null unless a row has LocalId 0.
                if (localId < 0)
                {
                    throw new ArgumentOutOfRangeException("localId");
                }
                connection.Open();
                try
                {
                    // Returns null when no product has this LocalId.
                    return GetAllProducts(localId, connection);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MaterialCenter].ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// All three SELECTs are filtered by localId in SQL, so every variant and attribute row in
        /// the result already belongs to this product. localId is an int, so the formatted text is
        /// only a number.
        /// </summary>
        private JumiaProduct GetAllProducts(int localId, SQLiteConnection connection)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("Select * from [JumiaProudct] where LocalId={0};", localId);
            sql.AppendFormat("Select * from [ProductVariant] where ProLocalId={0};", localId);
            sql.AppendFormat("Select * from [ProductAttribute] where ProLocalId={0};", localId);

            using (SQLiteCommand command = connection.CreateCommand())
            using (DataSet dataSet = DALHelper.GetDataSet(sql.ToString(), command))
            using (DataTable JumiaProduct = dataSet.Tables[0])
            using (DataTable ProductVariant = dataSet.Tables[1])
            using (DataTable ProductAttribute = dataSet.Tables[2])
            {
                // Only the first row is used. When nothing matches, the loop body never runs and
                // null is returned.
                foreach (DataRow dr in JumiaProduct.Rows)
                {
                    return GetProducts(dr, ProductVariant, ProductAttribute);
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike GetjumiaProductList, this method attaches every row of the given child tables
        /// without filtering. That is right only because GetAllProducts already filtered those
        /// tables by ProLocalId.
        /// </summary>
        private JumiaProduct GetProducts(DataRow dr, DataTable productVariant, DataTable productAttribute)
        {
            JumiaProduct product = new JumiaProduct();
            GetJmiaProudct(dr, product);
            List<JumiaProductVariant> variants = new List<JumiaProductVariant>();
            foreach (DataRow variantRow in productVariant.Rows)
            {
                variants.Add(GetProductVariant(variantRow));
            }
            product.ProductVariant = new System.Collections.ObjectModel.ReadOnlyCollection<JumiaProductVariant>(variants);
            List<JumiaAttribute> attributes = new List<JumiaAttribute>();
            foreach (DataRow attributeRow in productAttribute.Rows)
            {
                attributes.Add(GetproductAttribute(attributeRow));
            }
            product.ProductAttrs = attributes.ToArray();
            return product;
        }

        /// <summary>
        /// Maps one attribute row. An empty or NULL column leaves Name or AttrValue at the
        /// JumiaAttribute default.
        /// </summary>
        private JumiaAttribute GetproductAttribute(DataRow dr)
        {
            JumiaAttribute att = new JumiaAttribute();
            if (dr["AttrName"].ToString() != null && dr["AttrName"].ToString() != "")
            {
                att.Name = dr["AttrName"].ToString();
            }
            if (dr["AttrValue"].ToString() != null && dr["AttrValue"].ToString() != "")
            {
                att.AttrValue = dr["AttrValue"].ToString();
            }
            return att;
        }

        /// <summary>
        /// Maps one variant row, copying a column only when its text is non-empty; unset columns
        /// keep the JumiaProductVariant defaults. Numbers go through their string form and Convert,
        /// and SaleStartDate and SaleEndDate are unboxed directly, so those two need DateTime
        /// values.
        /// </summary>
        private JumiaProductVariant GetProductVariant(DataRow dr)
        {
            JumiaProductVariant variant = new JumiaProductVariant();
            if (dr["VariantLocalId"].ToString() != null && dr["VariantLocalId"].ToString() != "")
            {
                variant.VariantLocalId = Convert.ToInt32(dr["VariantLocalId"].ToString());
            }
            if (dr["Variation"].ToString() != null && dr["Variation"].ToString() != "")
            {
                variant.Variation = dr["Variation"].ToString();
            }
            if (dr["ShopSku"].ToString() != null && dr["ShopSku"].ToString() != "")
            {
                variant.ShopSku = dr["ShopSku"].ToString();
            }
            if (dr["SellerSku"].ToString() != null && dr["SellerSku"].ToString() != "")
            {
                variant.SellerSku = dr["SellerSku"].ToString();
            }
            if (dr["ISBNId"].ToString() != null && dr["ISBNId"].ToString() != "")
            {
                variant.ISBNId = dr["ISBNId"].ToString();
            }
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
            {
                variant.Price = Convert.ToDouble(dr["Price"].ToString());
            }
            if (dr["SalePrice"].ToString() != null && dr["SalePrice"].ToString() != "")
            {
                variant.SalePrice = Convert.ToDouble(dr["SalePrice"].ToString());
            }
            if (dr["Quantity"].ToString() != null && dr["Quantity"].ToString() != "")
            {
                variant.Quantity = Convert.ToInt32(dr["Quantity"].ToString());
            }
            if (dr["SaleStartDate"].ToString() != null && dr["SaleStartDate"].ToString() != "")
            {
                variant.SaleStartDate = (DateTime)dr["SaleStartDate"];
            }
            if (dr["SaleEndDate"].ToString() != null && dr["SaleEndDate"].ToString() != "")
            {
                variant.SaleEndDate = (DateTime)dr["SaleEndDate"];
            }
            if (dr["FobPrice"].ToString() != null && dr["FobPrice"].ToString() != "")
            {
                variant.FobPrice = Convert.ToDouble(dr["FobPrice"].ToString());
            }
            if (dr["FobSalePrice"].ToString() != null && dr["FobSalePrice"].ToString() != "")
            {
                variant.FobSalePrice = Convert.ToDouble(dr["FobSalePrice"].ToString());
            }
            if (dr["RealTimeStock"].ToString() != null && dr["RealTimeStock"].ToString() != "")
            {
                variant.RealTimeStock = Convert.ToInt32(dr["RealTimeStock"].ToString());
            }
            if (dr["ReservedStock"].ToString() != null && dr["ReservedStock"].ToString() != "")
            {
                variant.ReservedStock = Convert.ToInt32(dr["ReservedStock"].ToString());
            }
            if (dr["FulfillmentByNonSellable"].ToString() != null && dr["FulfillmentByNonSellable"].ToString() != "")
            {
                variant.FulfillmentByNonSellable = Convert.ToInt32(dr["FulfillmentByNonSellable"].ToString());
            }
            if (dr["Available"].ToString() != null && dr["Available"].ToString() != "")
            {
                variant.Available = Convert.ToInt32(dr["Available"].ToString());
            }
            if (dr["FulfillmentBySellable"].ToString() != null && dr["FulfillmentBySellable"].ToString() != "")
            {
                variant.FulfillmentBySellable = Convert.ToInt32(dr["FulfillmentBySellable"].ToString());
            }
            return variant;
        }

        /// <summary>
        /// Copies onto the given product every product column whose text is non-empty. Both the
        /// full-list read and the single-product read use it. Images becomes an array through
        /// GetImages, and Status and LocalStatus are parsed to int, narrowed to byte and cast to
        /// their enums.
        /// </summary>
        private void GetJmiaProudct(DataRow dr, JumiaProduct product)
        {

            if (dr["LocalId"].ToString() != null && dr["LocalId"].ToString() != "")
            {
                product.ProLocalId = Convert.ToInt32(dr["LocalId"].ToString());
            }
            if (dr["ProductIdentity"].ToString() != null && dr["ProductIdentity"].ToString() != "")
            {
                product.ProductIdentity = dr["ProductIdentity"].ToString();
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                product.ProductId = dr["ProductId"].ToString();
            }
            if (dr["ProductName"].ToString() != null && dr["ProductName"].ToString() != "")
            {
                product.Subject = dr["ProductName"].ToString();
            }
            if (dr["ProductLine"].ToString() != null && dr["ProductLine"].ToString() != "")
            {
                product.ProductLine = dr["ProductLine"].ToString();
            }
            if (dr["Brand"].ToString() != null && dr["Brand"].ToString() != "")
            {
                product.Brand = dr["Brand"].ToString();
            }
            if (dr["Model"].ToString() != null && dr["Model"].ToString() != "")
            {
                product.Model = dr["Model"].ToString();
            }

            if (dr["Images"].ToString() != null && dr["Images"].ToString() != "")
            {
                product.Images = GetImages(dr["Images"].ToString());
            }
            if (dr["PrimaryCategory"].ToString() != null && dr["PrimaryCategory"].ToString() != "")
            {
                product.PrimaryCategory = dr["PrimaryCategory"].ToString();
            }
            if (dr["Categories"].ToString() != null && dr["Categories"].ToString() != "")
            {
                product.Categories = dr["Categories"].ToString();
            }
            if (dr["TotalQuantity"].ToString() != null && dr["TotalQuantity"].ToString() != "")
            {
                product.TotalQuantity = Convert.ToInt32(dr["TotalQuantity"].ToString());
            }
            if (dr["Status"].ToString() != null && dr["Status"].ToString() != "")
            {
                product.OnlineStatus = (ProductOnlineStatus)(((byte)int.Parse(dr["Status"].ToString())));
            }
            if (dr["LocalStatus"].ToString() != null && dr["LocalStatus"].ToString() != "")
            {
                product.LocalStatus = (ProductLocalStatus)((byte)int.Parse((dr["LocalStatus"].ToString())));
            }
            if (dr["Description"].ToString() != null && dr["Description"].ToString() != "")
            {
                product.Description = dr["Description"].ToString();
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                product.CategoryId = Convert.ToInt64(dr["CategoryId"].ToString());
            }
            if (dr["ShortDescription"].ToString() != null && dr["ShortDescription"].ToString() != "")
            {
                product.ShortDescription = dr["ShortDescription"].ToString();
            }
            if (dr["Certifications"].ToString() != null && dr["Certifications"].ToString() != "")
            {
                product.Certifications = dr["Certifications"].ToString();
            }
           
            if (dr["ErrorMessage"].ToString() != null && dr["ErrorMessage"].ToString() != "")
            {
                product.ErrorMessage = dr["ErrorMessage"].ToString();
            }
            if (dr["Source"].ToString() != null && dr["Source"].ToString() != "")
            {
                product.Source = dr["Source"].ToString();
            }
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
            {
                product.UpdateTime = (DateTime)dr["UpdateTime"];
            }
            if (dr["RequestId"].ToString() != null && dr["RequestId"].ToString() != "")
            {
                product.RequestId = dr["RequestId"].ToString();
            }
        }

        /// <summary>
        /// Splits the comma-joined URI list that SaveJumiaProudct and UpdateProduct write. Example:
        /// "a.jpg,b.jpg" gives two images, and null, empty or whitespace gives null rather than an
        /// empty array. Split keeps empty segments, so "a.jpg,,b.jpg" yields three entries.
        /// </summary>
        private JumiaProImage[] GetImages(string images)
        {
            if (string.IsNullOrWhiteSpace(images))
            {
                return null;
            }
            List<JumiaProImage> imageList = new List<JumiaProImage>();
            foreach (string item in images.Split(','))
            {
                imageList.Add(new JumiaProImage(item));
            }
            return imageList.ToArray();
        }

        /// <summary>
        /// 保存商品数据
        /// </summary>
        public bool SaveProduct(JumiaProduct product)
        {
            // Same locking pattern as DeleteProduct: wait here, and set the event in the finally
            // block below.
            DBLock.WaitOne();
            using (SQLiteConnection connection = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // SaveJumiaProudct must run first. It reinserts the product row and writes
                        // the new id into product.ProLocalId, which the variant and attribute
                        // inserts then store as ProLocalId.
                        SaveJumiaProudct(product, tran);
                        SaveProductVariant(product, tran);
                        SaveProductAttribute(product, tran);

                        // All three steps commit together. Any exception rolls all of them back,
                        // including the deletes.
                        tran.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MaterialCenter].ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the product's attributes. It deletes every row for ProLocalId, then inserts one
        /// row per attribute on the same command, reusing its parameter objects and changing only
        /// the two value parameters each time. A null or empty ProductAttrs leaves the product with
        /// no attributes.
        /// </summary>
        private void SaveProductAttribute(JumiaProduct product, SQLiteTransaction transaction)
        {
            using (SQLiteCommand command = new SQLiteCommand(string.Format("Delete from ProductAttribute where ProLocalId={0};", product.ProLocalId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                if (product.ProductAttrs != null && product.ProductAttrs.Count() > 0)
                {
                    command.CommandText = "insert into ProductAttribute(ProLocalId,AttrName,AttrValue) values(@ProLocalId,@AttrName,@AttrValue)";
                    // ProLocalId is set once, before the loop, because every inserted row belongs
                    // to the same product.
                    command.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.String) { Value = product.ProLocalId });
                    command.Parameters.Add(new SQLiteParameter("@AttrName", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@AttrValue", DbType.String));
                    for (int i = 0; i < product.ProductAttrs.Count(); i++)
                    {
                        command.Parameters["@AttrName"].Value = product.ProductAttrs[i].Name;
                        command.Parameters["@AttrValue"].Value = product.ProductAttrs[i].AttrValue;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the product's variants in the same delete-then-insert way. One command is
        /// reused and its parameters are filled per variant. A null or empty ProductVariant leaves
        /// the product with no variants.
        /// </summary>
        private void SaveProductVariant(JumiaProduct product, SQLiteTransaction transaction)
        {
            using (SQLiteCommand command = new SQLiteCommand(string.Format("Delete from ProductVariant where ProLocalId={0};", product.ProLocalId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                if (product.ProductVariant != null && product.ProductVariant.Count() > 0)
                {
                    command.CommandText = "insert into ProductVariant (ProLocalId,Variation,ShopSku,SellerSku,ISBNId,Price,SalePrice,Quantity,SaleStartDate,SaleEndDate,FobPrice,FobSalePrice,RealTimeStock,ReservedStock,FulfillmentByNonSellable,Available,FulfillmentBySellable)" + " values "
                                          + "(@ProLocalId,@Variation,@ShopSku,@SellerSku,@ISBNId,@Price,@SalePrice,@Quantity,@SaleStartDate,@SaleEndDate,@FobPrice,@FobSalePrice,@RealTimeStock,@ReservedStock,@FulfillmentByNonSellable,@Available,@FulfillmentBySellable);";

                    command.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.String) { Value = product.ProLocalId });
                    command.Parameters.Add(new SQLiteParameter("@Variation", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@ShopSku", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@SellerSku", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@ISBNId", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@Price", DbType.Double));
                    command.Parameters.Add(new SQLiteParameter("@SalePrice", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@Quantity", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@SaleStartDate", DbType.DateTime));
                    command.Parameters.Add(new SQLiteParameter("@SaleEndDate", DbType.DateTime));
                    command.Parameters.Add(new SQLiteParameter("@FobPrice", DbType.Double));
                    command.Parameters.Add(new SQLiteParameter("@FobSalePrice", DbType.Double));
                    command.Parameters.Add(new SQLiteParameter("@RealTimeStock", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("@ReservedStock", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("@FulfillmentByNonSellable", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("@Available", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("@FulfillmentBySellable", DbType.Int32));

                    // Each pass overwrites every per-variant value parameter, so no value carries
                    // over from one variant into the next.
                    for (int i = 0; i < product.ProductVariant.Count(); i++)
                    {
                        command.Parameters["@Variation"].Value = product.ProductVariant[i].Variation;
                        command.Parameters["@ShopSku"].Value = product.ProductVariant[i].ShopSku;
                        command.Parameters["@SellerSku"].Value = product.ProductVariant[i].SellerSku;
                        command.Parameters["@ISBNId"].Value = product.ProductVariant[i].ISBNId;
                        command.Parameters["@Price"].Value = product.ProductVariant[i].Price;
                        command.Parameters["@SalePrice"].Value = product.ProductVariant[i].SalePrice;
                        command.Parameters["@Quantity"].Value = product.ProductVariant[i].Quantity;
                        command.Parameters["@SaleStartDate"].Value = product.ProductVariant[i].SaleStartDate;
                        command.Parameters["@SaleEndDate"].Value = product.ProductVariant[i].SaleEndDate;
                        command.Parameters["@FobPrice"].Value = product.ProductVariant[i].FobPrice;
                        command.Parameters["@FobSalePrice"].Value = product.ProductVariant[i].FobSalePrice;
                        command.Parameters["@RealTimeStock"].Value = product.ProductVariant[i].RealTimeStock;
                        command.Parameters["@ReservedStock"].Value = product.ProductVariant[i].ReservedStock;
                        command.Parameters["@FulfillmentByNonSellable"].Value = product.ProductVariant[i].FulfillmentByNonSellable;
                        command.Parameters["@Available"].Value = product.ProductVariant[i].Available;
                        command.Parameters["@FulfillmentBySellable"].Value = product.ProductVariant[i].FulfillmentBySellable;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the product row and all its children under the current ProLocalId, then inserts
        /// the product as a new row and reads its rowid back into product.ProLocalId. Example: a
        /// product saved with ProLocalId 5 loses row 5 and its children and comes back with
        /// whatever new id the insert received.
        /// </summary>
        private void SaveJumiaProudct(JumiaProduct product, SQLiteTransaction transaction)
        {
            using (SQLiteCommand command = new SQLiteCommand(string.Format("Delete from JumiaProudct where LocalId={0};Delete from ProductVariant where ProLocalId={0};Delete from ProductAttribute where ProLocalId={0};", product.ProLocalId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                // The type test passes for every non-null product, and product was already used
                // above, so the insert always runs here.
                if (product is JumiaProduct)
                {
                    // LocalId is not among the inserted columns. The trailing select returns
                    // last_insert_rowid(), the rowid of this insert on this connection, once per
                    // table row, and ExecuteScalar takes the first value.
                    command.CommandText = "insert into JumiaProudct (ProductIdentity,ProductId,ProductName,ProductLine,Brand,Model,Images,PrimaryCategory,CategoryId,Categories,TotalQuantity,TotalStok,Status,LocalStatus,Description,ShortDescription,Certifications,ErrorMessage,Source,UpdateTime,RequestId)" + " values "
                               + "(@ProductIdentity,@ProductId,@ProductName,@ProductLine,@Brand,@Model,@Images,@PrimaryCategory,@CategoryId,@Categories,@TotalQuantity,@TotalStok,@Status,@LocalStatus,@Description,@ShortDescription,@Certifications,@ErrorMessage,@Source,@UpdateTime,@RequestId);select last_insert_rowid() from JumiaProudct;";

                    command.Parameters.Add(new SQLiteParameter("@ProductIdentity", DbType.String) { Value = product.ProductIdentity });
                    command.Parameters.Add(new SQLiteParameter("@ProductId", DbType.String) { Value = product.ProductId });
                    command.Parameters.Add(new SQLiteParameter("@ProductName", DbType.String) { Value = product.Subject });
                    command.Parameters.Add(new SQLiteParameter("@ProductLine", DbType.String) { Value = product.ProductLine });
                    command.Parameters.Add(new SQLiteParameter("@Brand", DbType.String) { Value = product.Brand });
                    command.Parameters.Add(new SQLiteParameter("@Model", DbType.String) { Value = product.Model });
                    // A null or empty Images array stores NULL. Otherwise the URIs are joined with
                    // commas, the format GetImages splits back.
                    if (product.Images != null && product.Images.Count() > 0)
                    {
                        command.Parameters.Add(new SQLiteParameter("@Images", DbType.String) { Value = string.Join(",", product.Images.Select(o => o.ImageUri)) });
                    }
                    else
                    {
                        command.Parameters.Add(new SQLiteParameter("@Images", DbType.String) { Value = null });
                    }
                    command.Parameters.Add(new SQLiteParameter("@PrimaryCategory", DbType.String) { Value = product.PrimaryCategory });
                    command.Parameters.Add(new SQLiteParameter("@Categories", DbType.String) { Value = product.Categories });
                  
                    command.Parameters.Add(new SQLiteParameter("@TotalQuantity", DbType.Int32) { Value = product.TotalQuantity });
                    // TotalStok receives the same TotalQuantity value.
                    command.Parameters.Add(new SQLiteParameter("@TotalStok", DbType.Int32) { Value = product.TotalQuantity });
                    command.Parameters.Add(new SQLiteParameter("@Status", DbType.Byte) { Value = product.OnlineStatus });
                    command.Parameters.Add(new SQLiteParameter("@LocalStatus", DbType.Byte) { Value = product.LocalStatus });
                    command.Parameters.Add(new SQLiteParameter("@Description", DbType.String) { Value = product.Description });
                    command.Parameters.Add(new SQLiteParameter("@ShortDescription", DbType.String) { Value = product.ShortDescription });
                    command.Parameters.Add(new SQLiteParameter("@Certifications", DbType.String) { Value = product.Certifications });
                    command.Parameters.Add(new SQLiteParameter("@ErrorMessage", DbType.String) { Value = product.ErrorMessage });
                    command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.String) { Value = product.CategoryId });
                    command.Parameters.Add(new SQLiteParameter("@Source", DbType.String) { Value = product.Source?.ToString() });
                    // UpdateTime is always the local time of the save, not any value carried on
                    // the product.
                    command.Parameters.Add(new SQLiteParameter("@UpdateTime", DbType.DateTime) { Value = DateTime.Now });
                    command.Parameters.Add(new SQLiteParameter("@RequestId", DbType.String) { Value = product.RequestId });
                    command.CommandType = CommandType.Text;
                    // Convert.ToInt32 narrows the returned rowid and throws OverflowException for
                    // a value above int.MaxValue.
                    product.ProLocalId = Convert.ToInt32(command.ExecuteScalar());
                }

            }
        }

        /// <summary>
        /// 更新商品数据
        /// </summary>
        public bool UpdateProduct(JumiaProduct product)
        {
            // Unlike SaveProduct, the product keeps its LocalId. The row is updated in place by
            // @LocalId, then attributes and variants are replaced by delete-and-insert. An id with
            // no row updates nothing, yet the children are still written under that id and true is
            // returned.
            DBLock.WaitOne();
            using (SQLiteConnection connection = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // TotalStok is not in the SET list, so it keeps the value written at
                        // insert. UpdateTime is again set to the current local time.
                        string sql = "update JumiaProudct set ProductIdentity=@ProductIdentity,ProductId=@ProductId,ProductName=@ProductName,ProductLine=@ProductLine,Brand=@Brand,Model=@Model,Images=@Images,PrimaryCategory=@PrimaryCategory,CategoryId=@CategoryId,Categories=@Categories,TotalQuantity=@TotalQuantity,Status=@Status,LocalStatus=@LocalStatus,Description=@Description,ShortDescription=@ShortDescription,Certifications=@Certifications,ErrorMessage=@ErrorMessage,Source=@Source,UpdateTime=@UpdateTime,RequestId=@RequestId where LocalId=@LocalId;";
                        // @Images stores NULL only when Images is null. An empty array joins to an
                        // empty string, which GetImages later reads back as null.
                        SQLiteParameter[] pramas = {

                            new SQLiteParameter("@LocalId", DbType.Int32) { Value = product.ProLocalId },
                            new SQLiteParameter("@ProductIdentity", DbType.String) { Value = product.ProductIdentity },
                            new SQLiteParameter("@ProductId", DbType.String) { Value = product.ProductId },
                            new SQLiteParameter("@ProductName", DbType.String) { Value = product.Subject },
                              new SQLiteParameter("@ProductLine", DbType.String) { Value = product.ProductLine },
                            new SQLiteParameter("@Brand", DbType.String) { Value = product.Brand },
                            new SQLiteParameter("@Model", DbType.String) { Value = product.Model },
                            new SQLiteParameter("@Images", DbType.String) { Value = product.Images != null ? string.Join(",",product.Images.Select(o=>o.ImageUri)) : null },
                            new SQLiteParameter("@PrimaryCategory", DbType.String) { Value = product.PrimaryCategory },
                            new SQLiteParameter("@CategoryId", DbType.Int64) { Value = product.CategoryId },
                            new SQLiteParameter("@Categories", DbType.String) { Value = product.Categories },
                            new SQLiteParameter("@TotalQuantity", DbType.Int32) { Value = product.TotalQuantity },
                            new SQLiteParameter("@Status", DbType.Byte) { Value = product.OnlineStatus },
                            new SQLiteParameter("@LocalStatus", DbType.Byte) { Value = product.LocalStatus },
                            new SQLiteParameter("@Description", DbType.String) { Value = product.Description },
                            new SQLiteParameter("@ShortDescription", DbType.String) { Value = product.ShortDescription },
                            new SQLiteParameter("@Certifications", DbType.String) { Value = product.Certifications },
                 
                            new SQLiteParameter("@ErrorMessage", DbType.String) { Value = product.ErrorMessage },
                            new SQLiteParameter("@Source", DbType.String) { Value = product.Source?.ToString() },
                            new SQLiteParameter("@UpdateTime", DbType.DateTime) { Value = DateTime.Now },
                            new SQLiteParameter("@RequestId", DbType.String) { Value = product.RequestId },
                        };
                        using (SQLiteCommand command = new SQLiteCommand(sql.ToString(), connection, tran))
                        {
                            command.Parameters.AddRange(pramas);
                            command.ExecuteNonQuery();
                        }
                        // Both child saves reuse this transaction, so a failure in either one also
                        // rolls back the row update above.
                        SaveProductAttribute(product, tran);
                        SaveProductVariant(product, tran);
                        tran.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MaterialCenter].ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        // Released in finally for the same reason as in DeleteProduct: a write
                        // that fails must not leave later writers blocked.
                        DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }
    }
}
