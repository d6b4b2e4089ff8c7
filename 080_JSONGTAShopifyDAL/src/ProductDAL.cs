/*
 * Reads, saves, updates and deletes Shopify products for one shop in a SQLite database that holds
 * three tables: ShopifyProductInfo, ShopifyVariant and ShopifyImage, linked by the PId column.
 * Reads run multi-statement SELECTs through DALHelper.GetDataSet and rebuild each ShopifyProduct
 * row by row. Variants are always loaded before images, because an image row that carries a
 * VLocalId is attached to its variant rather than to the product. Writes wait on the shop's
 * DBLock, run inside one transaction, and Set the lock again in their finally block. SaveProduct
 * and UpdateProduct replace a product's variant and image rows by deleting them and inserting them
 * again.
 */
namespace JSON.GTA.Shopify.DAL
{
    using JSON.GTA.Ali.DAL;
    using JSON.GTA.DAL;
    using JSON.GTA.Entity;
    using JSON.GTA.Shopify.Entity;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SQLite;
    using System.Linq;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Data access for Shopify products, bound to one OnlineShop for its whole life. Read methods
    /// open their own connection and do not touch DBLock; only DeleteProduct, SaveProduct and
    /// UpdateProduct wait on it.
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        /// <summary>
        /// Event obtained from DALHelper by the shop's Nickname. Each write method calls WaitOne
        /// before it starts and Set when it ends, so while one write runs here, other writers
        /// waiting on the same event stay blocked.
        /// </summary>
        private AutoResetEvent DBLock;
        /// <summary>
        /// Used only by GetUsedDetailByLocalIds, which runs each stored Detail through
        /// ProccessDetailImage.
        /// </summary>
        private ImageHelper _imageHelper;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前的店铺信息</param>
        internal ProductDAL(OnlineShop currentShop)
        {
            // Set first, because the next two lines read the shop from the constructor argument
            // and later methods read connection strings and ShopId from this property.
            this.CurrentShop = currentShop;
            // The lock is looked up by Nickname, so each DAL created for a shop with the same
            // nickname receives whatever event DALHelper returns for that name.
            this.DBLock = DALHelper.GetCurrentDBLock(currentShop.Nickname);
            // One helper per DAL instance, built from the same shop.
            this._imageHelper = new ImageHelper(currentShop);
        }

        /// <summary>
        /// 当前上下文的对应的店铺实体对象
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 根据编号删除ShopfiyProductInfo里的信息
        /// </summary>
        /// <param name="localId">编号数组</param>
        /// <returns>成功与否的标志</returns>
        public bool DeleteProduct(params int[] localId)
        {
            // Returns false without taking the lock, so callers cannot tell "nothing to delete"
            // apart from a failed delete by the return value alone; a real failure throws instead.
            if (localId == null || localId.Length == 0)
            {
                return false;
            }
            // WaitOne blocks until another writer of this shop calls Set. Every path after this
            // point releases the event: the finally block, even when the delete throws, or
            // beginLockedTransaction when the database cannot be opened.
            this.DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Joins the ids into an SQL list, e.g. { 3, 7 } becomes "3,7", which gives
                        // "where PId in(3,7)" in each statement below.
                        string strIds = string.Join(",", localId);
                        StringBuilder strCmd = new StringBuilder();
                        // All three statements go into one command, so product rows, variant rows
                        // and image rows for the ids are removed together and undone together on
                        // Rollback.
                        strCmd.AppendFormat("Delete from ShopifyProductInfo where PId in({0});", strIds);
                        strCmd.AppendFormat("Delete from ShopifyVariant where PId in({0});", strIds);
                        strCmd.AppendFormat("Delete from ShopifyImage where PId in({0})", strIds);
                        using (SQLiteCommand cmd = new SQLiteCommand(strCmd.ToString(), connection, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        // Reached only when every statement has run; an id that matches no row
                        // still returns true.
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        this.DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 获取所有的产品
        /// </summary>
        /// <returns>返回所有的产品</returns>
        public ShopifyProduct[] GetAllProducts()
        {
            // Uses ProductConnectionString, not the SQLite connection string that the write
            // methods and GetOneProductByLocalId use.
            using (SQLiteConnection connection = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                connection.Open();
                try
                {
                    // The connection has to be open here, because GetProducts only creates
                    // commands on it.
                    return this.GetProducts(connection);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }

            }
        }

        /// <summary>
        /// Loads every product with its variants and images in one round trip: three statements
        /// whose result sets arrive in the DataSet in statement order.
        /// </summary>
        private ShopifyProduct[] GetProducts(SQLiteConnection connection)
        {
            StringBuilder strCmd = new StringBuilder();
            strCmd.AppendFormat("select * from ShopifyProductInfo;");
            strCmd.AppendFormat("select * from ShopifyVariant;");
            strCmd.AppendFormat("select * from ShopifyImage;");
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                // Tables[0], [1] and [2] rely on the order of the three SELECTs above; reordering
                // the statements would swap which table each name below holds.
                using (DataSet ds = DALHelper.GetDataSet(strCmd.ToString(), cmd, null, CommandType.Text))
                {
                    using (DataTable dtShopifyProductINfo = ds.Tables[0])
                    {
                        using (DataTable dtShopifyVariant = ds.Tables[1])
                        {
                            using (DataTable dtShopifyimage = ds.Tables[2])
                            {
                                List<ShopifyProduct> shoifyProudcts = new List<ShopifyProduct>();
                                // The variant and image tables hold rows for all products; each
                                // call filters them by the current row's PId.
                                foreach (DataRow dr in dtShopifyProductINfo.Rows)
                                {
                                    shoifyProudcts.Add(this.GetProducts(dr, dtShopifyVariant, dtShopifyimage));
                                }
                                return shoifyProudcts.ToArray();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one product from its row, then pulls its variants and images out of the shared
        /// tables.
        /// </summary>
        private ShopifyProduct GetProducts(DataRow dr, DataTable shopifyVariant, DataTable shopifyImage)
        {
            ShopifyProduct product = new ShopifyProduct();
            this.GetShopifyProductInfo(dr, product);
            // LocalId stays 0 when the PId column is NULL, since GetShopifyProductInfo then skips
            // the assignment; such a product is returned without its variants or images being
            // loaded.
            if (product.LocalId != 0)
            {
                this.GetShopifyVariant(shopifyVariant, product);
                this.GetShopifyImage(shopifyImage, product);
            }
            return product;
        }

        /// <summary>
        /// Collects the product-level images; images that belong to a variant are attached to that
        /// variant inside GetImage and are left out of this array.
        /// </summary>
        private void GetShopifyImage(DataTable shopifyImage, ShopifyProduct product)
        {
            // DataTable.Select filter and sort, e.g. LocalId 12 gives the filter "PId='12'", which
            // keeps only rows of product 12, ordered by PId.
            DataRow[] shopifyimage = shopifyImage.Select("PId='" + product.LocalId + "'", "PId");
            List<ShopifyImage> images = new List<ShopifyImage>();
            foreach (DataRow dr in shopifyimage)
            {
                // A null result means the row was a variant image that GetImage has already
                // attached to the variant, so it is not added here.
                if (this.GetImage(dr, product) != null)
                {
                    images.Add(this.GetImage(dr, product));
                }
            }
            product.Images = images.ToArray();
        }

        /// <summary>
        /// Turns one ShopifyImage row into a ShopifyImage, or attaches it to a variant and returns
        /// null. product.Variants must already be filled, because the variant is looked up there.
        /// </summary>
        private ShopifyImage GetImage(DataRow dr, ShopifyProduct shopifyproduct)
        {
            string url = string.Empty;
            // A NULL column reads as DBNull, whose ToString is the empty string, so the "!= null"
            // half of each test is always true; only the empty check decides. Columns that are
            // NULL or empty leave the property at its default, here an empty URL.
            if (dr["ImageUrl"].ToString() != null && dr["ImageUrl"].ToString() != "")
            {
                url = dr["ImageUrl"].ToString();
            }
            ShopifyImage image = new ShopifyImage(url);

            if (dr["Position"].ToString() != null && dr["Position"].ToString() != "")
            {
                image.Position = Convert.ToInt32(dr["Position"].ToString());
            }
            if (dr["Width"].ToString() != null && dr["Width"].ToString() != "")
            {
                image.Width = Convert.ToInt32(dr["Width"].ToString());
            }
            if (dr["Height"].ToString() != null && dr["Height"].ToString() != "")
            {
                image.Height = Convert.ToInt32(dr["Height"].ToString());
            }
            if (dr["CreateTime"].ToString() != null && dr["CreateTime"].ToString() != "")
            {
                image.CreateTime = Convert.ToDateTime(dr["CreateTime"].ToString());
            }
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
            {
                image.UpdateTime = Convert.ToDateTime(dr["UpdateTime"].ToString());
            }
            if (dr["Alt"].ToString() != null && dr["Alt"].ToString() != "")
            {
                image.Alt = dr["Alt"].ToString();
            }
            if (dr["AdminGraphqlApiId"].ToString() != null && dr["AdminGraphqlApiId"].ToString() != "")
            {
                image.AdminGraphqlApiId = dr["AdminGraphqlApiId"].ToString();
            }
            // When VLocalId is set, the image goes to the variant whose VariantLocalId matches,
            // e.g. VLocalId 41 goes to the variant with VariantLocalId 41, and the method returns
            // null so that callers keep it out of product.Images. That variant has to be present
            // in product.Variants.
            if (dr["VLocalId"].ToString() != null && dr["VLocalId"].ToString() != "")
            {
                shopifyproduct.Variants.FirstOrDefault(o => o.VariantLocalId == Convert.ToInt32(dr["VLocalId"].ToString())).Image = image;
                return null;
            }

            return image;
        }

        /// <summary>
        /// Fills product.Variants from the shared variant table. Callers run this before
        /// GetShopifyImage, which needs the variants to attach variant images.
        /// </summary>
        private void GetShopifyVariant(DataTable shopifyVariant, ShopifyProduct product)
        {
            // Same string filter as for images: only rows whose PId equals the product's LocalId,
            // sorted by PId.
            DataRow[] shopifyVariants = shopifyVariant.Select("PId='" + product.LocalId + "'", "PId");
            List<ShopifyVariantInfo> vinfos = new List<ShopifyVariantInfo>();
            foreach (DataRow dr in shopifyVariants)
            {
                vinfos.Add(this.GetShopifyVariant(dr));
            }
            // Variants become a read-only wrapper over the new list; a product with no variant
            // rows gets an empty collection, not null.
            product.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(vinfos);
        }

        /// <summary>
        /// Maps one ShopifyVariant row. Each column is converted only when it is non-empty, so NULL
        /// columns leave the ShopifyVariantInfo defaults.
        /// </summary>
        private ShopifyVariantInfo GetShopifyVariant(DataRow dr)
        {
            ShopifyVariantInfo varinfo = new ShopifyVariantInfo();
            if (dr["VLocalId"].ToString() != null && dr["VLocalId"].ToString() != "")
            {
                // VariantLocalId is the key that GetImage matches against an image row's VLocalId.
                varinfo.VariantLocalId = Convert.ToInt32(dr["VLocalId"].ToString());
            }
            if (dr["VariantId"].ToString() != null && dr["VariantId"].ToString() != "")
            {
                varinfo.VariantId = Convert.ToInt64(dr["VariantId"].ToString());
            }
            if (dr["VariantName"].ToString() != null && dr["VariantName"].ToString() != "")
            {
                varinfo.VariantName = dr["VariantName"].ToString();
            }
            if (dr["InventoryQuantity"].ToString() != null && dr["InventoryQuantity"].ToString() != "")
            {
                varinfo.InventoryQuantity = Convert.ToInt32(dr["InventoryQuantity"].ToString());
            }
            if (dr["OldInventoryQuantity"].ToString() != null && dr["OldInventoryQuantity"].ToString() != "")
            {
                varinfo.OldInventoryQuantity = Convert.ToInt32(dr["OldInventoryQuantity"].ToString());
            }
            if (dr["InventoryPolicy"].ToString() != null && dr["InventoryPolicy"].ToString() != "")
            {
                // The column holds the enum's integer value; SaveProductShopifyVariant writes it
                // as a Byte, so values read back round-trip through that width.
                varinfo.InventoryPolicy = (ShopifyInventoryPolicy)Convert.ToInt32(dr["InventoryPolicy"].ToString());
            }
            if (dr["InventoryManagement"].ToString() != null && dr["InventoryManagement"].ToString() != "")
            {
                varinfo.InventoryManagement = dr["InventoryManagement"].ToString();
            }
            if (dr["OnlineCreateTime"].ToString() != null && dr["OnlineCreateTime"].ToString() != "")
            {
                varinfo.OnlineCreateTime = Convert.ToDateTime(dr["OnlineCreateTime"].ToString());
            }
            if (dr["OnlineUpdateTime"].ToString() != null && dr["OnlineUpdateTime"].ToString() != "")
            {
                varinfo.OnlineUpdateTime = Convert.ToDateTime(dr["OnlineUpdateTime"].ToString());
            }
            if (dr["RequiresShipping"].ToString() != null && dr["RequiresShipping"].ToString() != "")
            {
                // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case and
                // surrounding white space, so the column has to be stored as text in that form.
                varinfo.RequiresShipping = Convert.ToBoolean(dr["RequiresShipping"].ToString());
            }
            if (dr["PresentmentPrices"].ToString() != null && dr["PresentmentPrices"].ToString() != "")
            {
                varinfo.PresentmentPrices = dr["PresentmentPrices"].ToString();
            }
            if (dr["Taxable"].ToString() != null && dr["Taxable"].ToString() != "")
            {
                varinfo.Taxable = Convert.ToBoolean(dr["Taxable"].ToString());
            }
            if (dr["Grams"].ToString() != null && dr["Grams"].ToString() != "")
            {
                varinfo.Grams = Convert.ToInt32(dr["Grams"].ToString());
            }
            if (dr["FulfillmentService"].ToString() != null && dr["FulfillmentService"].ToString() != "")
            {
                varinfo.FulfillmentService = dr["FulfillmentService"].ToString();
            }
            if (dr["AdminGraphqlApiId"].ToString() != null && dr["AdminGraphqlApiId"].ToString() != "")
            {
                varinfo.AdminGraphqlApiId = dr["AdminGraphqlApiId"].ToString();
            }
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
            {
                varinfo.Price = Convert.ToDouble(dr["Price"].ToString());
            }
            if (dr["ComparePrice"].ToString() != null && dr["ComparePrice"].ToString() != "")
            {
                varinfo.ComparePrice = Convert.ToDouble(dr["ComparePrice"].ToString());
            }
            if (dr["Weight"].ToString() != null && dr["Weight"].ToString() != "")
            {
                varinfo.Weight = Convert.ToDouble(dr["Weight"].ToString());
            }
            if (dr["WeightUnit"].ToString() != null && dr["WeightUnit"].ToString() != "")
            {
                varinfo.WeightUnit = (ShopifyWeightUnit)Convert.ToInt32(dr["WeightUnit"].ToString());
            }
            if (dr["Sku"].ToString() != null && dr["Sku"].ToString() != "")
            {
                varinfo.Sku = dr["Sku"].ToString();
            }
            if (dr["Barcode"].ToString() != null && dr["Barcode"].ToString() != "")
            {
                varinfo.Barcode = dr["Barcode"].ToString();
            }
            if (dr["InventoryItemId"].ToString() != null && dr["InventoryItemId"].ToString() != "")
            {
                varinfo.InventoryItemId = Convert.ToInt64(dr["InventoryItemId"].ToString());
            }
            if (dr["Position"].ToString() != null && dr["Position"].ToString() != "")
            {
                varinfo.Position = Convert.ToInt32(dr["Position"].ToString());
            }
            return varinfo;
        }

        /// <summary>
        /// Copies the ShopifyProductInfo row into an existing product; both GetProducts and
        /// GetProudct call it before any variants or images are loaded.
        /// </summary>
        private void GetShopifyProductInfo(DataRow dr, ShopifyProduct product)
        {
            if (dr["PId"].ToString() != null && dr["PId"].ToString() != "")
            {
                // PId is the local primary key; it becomes LocalId, which the variant and image
                // lookups filter on.
                product.LocalId = Convert.ToInt32(dr["PId"].ToString());
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                product.ProductId = Convert.ToInt64(dr["ProductId"].ToString());
            }
            if (dr["ProductIdentity"].ToString() != null && dr["ProductIdentity"].ToString() != "")
            {
                product.ProductIdentity = dr["ProductIdentity"].ToString();
            }
            if (dr["Subject"].ToString() != null && dr["Subject"].ToString() != "")
            {
                product.Subject = dr["Subject"].ToString();
            }
            if (dr["ProductType"].ToString() != null && dr["ProductType"].ToString() != "")
            {
                product.ProductType = dr["ProductType"].ToString();
            }
            // ProudctSpec is read under that exact column name; the insert and update statements
            // use the same spelling.
            if (dr["ProudctSpec"].ToString() != null && dr["ProudctSpec"].ToString() != "")
            {
                product.ProudctSpec = (ProductSpecStatus)Convert.ToInt32(dr["ProudctSpec"].ToString());
            }
            if (dr["Detail"].ToString() != null && dr["Detail"].ToString() != "")
            {
                product.Detail = dr["Detail"].ToString();
            }
            if (dr["LocalStatus"].ToString() != null && dr["LocalStatus"].ToString() != "")
            {
                product.LocalStatus = (ProductLocalStatus)Convert.ToInt32(dr["LocalStatus"].ToString());
            }
            if (dr["OnlineStatus"].ToString() != null && dr["OnlineStatus"].ToString() != "")
            {
                product.OnlineStatus = (ShopifyProOnlineStatu)int.Parse(dr["OnlineStatus"].ToString());
            }
            // Price holds "min-max" as written by the save methods, e.g. "9.9-19.9" gives MinPrice
            // 9.9 and MaxPrice 19.9. The column has to contain a '-' for index [1] below to exist.
            if (dr["Price"].ToString().Split('-')[0] != null && dr["Price"].ToString().Split('-')[0] != "")
            {
                product.MinPrice = Convert.ToDouble(dr["Price"].ToString().Split('-')[0]);
            }
            if (dr["Price"].ToString().Split('-')[1] != null && dr["Price"].ToString().Split('-')[1] != "")
            {
                product.MaxPrice = Convert.ToDouble(dr["Price"].ToString().Split('-')[1]);
            }
            if (dr["Stock"].ToString() != null && dr["Stock"].ToString() != "")
            {
                product.Stock = Convert.ToInt32(dr["Stock"].ToString());
            }
            if (dr["Tags"].ToString() != null && dr["Tags"].ToString() != "")
            {
                product.Tags = dr["Tags"].ToString();
            }
            if (dr["Vendor"].ToString() != null && dr["Vendor"].ToString() != "")
            {
                product.Vendor = dr["Vendor"].ToString();
            }
            if (dr["PublishedScope"].ToString() != null && dr["PublishedScope"].ToString() != "")
            {
                product.PublishedScope = dr["PublishedScope"].ToString();
            }
            if (dr["OnlineCreateTime"].ToString() != null && dr["OnlineCreateTime"].ToString() != "")
            {
                product.OnlineCreateTime = Convert.ToDateTime(dr["OnlineCreateTime"].ToString());
            }
            if (dr["OnlineUpdateTime"].ToString() != null && dr["OnlineUpdateTime"].ToString() != "")
            {
                product.OnlineUpdateTime = Convert.ToDateTime(dr["OnlineUpdateTime"].ToString());
            }
            if (dr["ReleaseTime"].ToString() != null && dr["ReleaseTime"].ToString() != "")
            {
                product.ReleaseTime = Convert.ToDateTime(dr["ReleaseTime"].ToString());
            }
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
            {
                product.UpdateTime = Convert.ToDateTime(dr["UpdateTime"].ToString());
            }
            if (dr["Handle"].ToString() != null && dr["Handle"].ToString() != "")
            {
                product.Handle = dr["Handle"].ToString();
            }
            if (dr["TemplateSuffix"].ToString() != null && dr["TemplateSuffix"].ToString() != "")
            {
                product.TemplateSuffix = dr["TemplateSuffix"].ToString();
            }
            if (dr["AdminGraphqlApiId"].ToString() != null && dr["AdminGraphqlApiId"].ToString() != "")
            {
                product.AdminGraphqlApiId = dr["AdminGraphqlApiId"].ToString();
            }
            // VariantOptions is stored as JSON; variantOption turns text that cannot be parsed
            // into null rather than an error.
            if (dr["VariantOptions"].ToString() != null && dr["VariantOptions"].ToString() != "")
            {
                product.VariantOptions = this.variantOption(dr["VariantOptions"].ToString());
            }
            if (dr["ProductSource"].ToString() != null && dr["ProductSource"].ToString() != "")
            {
                product.ProductSource = dr["ProductSource"].ToString();
            } if (dr["ErrorMessage"].ToString() != null && dr["ErrorMessage"].ToString() != "")
            {
                product.ErrorMessage = dr["ErrorMessage"].ToString();
            }
            if (dr["CollectId"].ToString() != null && dr["CollectId"].ToString() != "")
            {
                product.CollectId = Convert.ToInt64(dr["CollectId"].ToString());
            }
            if (dr["CollectName"].ToString() != null && dr["CollectName"].ToString() != "")
            {
                product.CollectName = dr["CollectName"].ToString();
            }
        }

        /// <summary>
        /// 转换变体选项字段
        /// </summary>
        public ReadOnlyCollection<ShopifyVariantOption> variantOption(string str)
        {
            // Deserializes the JSON array into a read-only collection. The JSON text "null", which
            // SerializeObject writes for a null collection, yields null again.
            try
            {
                return JsonConvert.DeserializeObject<ReadOnlyCollection<ShopifyVariantOption>>(str);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取产品的简要信息
        /// </summary>
        public ShopifyProductSimply[] GetAllProSimplys()
        {
            // Uses ProductConnectionString, as GetAllProducts does.
            using (SQLiteConnection connection = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                connection.Open();
                try
                {
                    return this.GetShopifyProductSimply(connection);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }

            }
        }

        /// <summary>
        /// Builds a list-view summary of every product: one query for all products, then one extra
        /// query per product for its image.
        /// </summary>
        private ShopifyProductSimply[] GetShopifyProductSimply(SQLiteConnection connection)
        {
            StringBuilder strCmd = new StringBuilder();
            strCmd.AppendFormat("select * from ShopifyProductInfo");
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(strCmd.ToString(), cmd, null, CommandType.Text))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        List<ShopifyProductSimply> simplys = new List<ShopifyProductSimply>();
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Passes the open connection along, because GetProductSimply runs its
                            // own image query for each row.
                            simplys.Add(this.GetProductSimply(dr, connection));
                        }
                        return simplys.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Copies a subset of the product columns and picks a single image URL. Unlike
        /// GetShopifyProductInfo it does not read Detail, Tags or the variant data.
        /// </summary>
        private ShopifyProductSimply GetProductSimply(DataRow dr, SQLiteConnection connection)
        {
            ShopifyProductSimply simply = new ShopifyProductSimply();
            if (dr["PId"].ToString() != null && dr["PId"].ToString() != "")
            {
                simply.LocalId = Convert.ToInt32(dr["PId"].ToString());
            }
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
            {
                simply.ProductId = Convert.ToInt64(dr["ProductId"].ToString());
            }
            // These three text fields lack the empty-string check, so a NULL or empty column sets
            // them to "" rather than leaving the default.
            if (dr["ProductIdentity"].ToString() != null)
            {
                simply.ProductIdentity = dr["ProductIdentity"].ToString();
            }
            if (dr["Subject"].ToString() != null)
            {
                simply.Subject = dr["Subject"].ToString();
            }
            if (dr["ProductType"].ToString() != null)
            {
                simply.ProductType = dr["ProductType"].ToString();
            }
            if (dr["LocalStatus"].ToString() != null && dr["LocalStatus"].ToString() != "")
            {
                simply.LocalStatus = (ProductLocalStatus)Convert.ToInt32(dr["LocalStatus"].ToString());
            }
            if (dr["OnlineStatus"].ToString() != null && dr["OnlineStatus"].ToString() != "")
            {
                simply.OnlineStatus = (ShopifyProOnlineStatu)int.Parse(dr["OnlineStatus"].ToString());
            }
            // Same "min-max" split as in GetShopifyProductInfo; the Price column must contain a
            // '-'.
            if (dr["Price"].ToString().Split('-')[0] != null && dr["Price"].ToString().Split('-')[0] != "")
            {
                simply.MinPrice = Convert.ToDouble(dr["Price"].ToString().Split('-')[0]);
            }
            if (dr["Price"].ToString().Split('-')[1] != null && dr["Price"].ToString().Split('-')[1] != "")
            {
                simply.MaxPrice = Convert.ToDouble(dr["Price"].ToString().Split('-')[1]);
            }
            if (dr["Stock"].ToString() != null && dr["Stock"].ToString() != "")
            {
                simply.Stock = Convert.ToInt32(dr["Stock"].ToString());
            }
            if (dr["OnlineCreateTime"].ToString() != null && dr["OnlineCreateTime"].ToString() != "")
            {
                simply.OnlineCreateTime = Convert.ToDateTime(dr["OnlineCreateTime"].ToString());
            }
            if (dr["OnlineUpdateTime"].ToString() != null && dr["OnlineUpdateTime"].ToString() != "")
            {
                simply.OnlineUpdateTime = Convert.ToDateTime(dr["OnlineUpdateTime"].ToString());
            }
            if (dr["ReleaseTime"].ToString() != null && dr["ReleaseTime"].ToString() != "")
            {
                simply.ReleaseTime = Convert.ToDateTime(dr["ReleaseTime"].ToString());
            }
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
            {
                simply.UpdateTime = Convert.ToDateTime(dr["UpdateTime"].ToString());
            }
            if (dr["Vendor"].ToString() != null && dr["Vendor"].ToString() != "")
            {
                simply.Vendor = dr["Vendor"].ToString();
            }
            if (dr["ErrorMessage"].ToString() != null && dr["ErrorMessage"].ToString() != "")
            {
                simply.ErrorMessage = dr["ErrorMessage"].ToString();
            }
            // One query per product, so N products mean N + 1 queries on this connection.
            simply.Image = this.GetShopifyProductSimplyImage(connection, simply);

            return simply;
        }

        /// <summary>
        /// Returns the ImageUrl of the first ShopifyImage row for the product, or null when it has
        /// none. The query does not filter on VLocalId, so the first row may be a variant image.
        /// </summary>
        private string GetShopifyProductSimplyImage(SQLiteConnection connection, ShopifyProductSimply product)
        {
            StringBuilder strCmd = new StringBuilder();
            strCmd.AppendFormat("select * from ShopifyImage where  PId={0} ;", product.LocalId);
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(strCmd.ToString(), cmd, null, CommandType.Text))
                {
                    using (DataTable dt = ds.Tables[0])
                    {
                        // Returns from inside the loop, so only the first row returned by SQLite
                        // counts; the query has no ORDER BY.
                        foreach (DataRow dr in dt.Rows)
                        {
                            return this.GetProudct(dr);
                        }
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads ImageUrl from a row, returning "" when the column is NULL or empty, so callers get
        /// "" for a row without a URL and null only when there is no row at all.
        /// </summary>
        private string GetProudct(DataRow dr)
        {
            string imageUrl = string.Empty;
            if (dr["ImageUrl"].ToString() != null && dr["ImageUrl"].ToString() != "")
            {
                imageUrl = dr["ImageUrl"].ToString();
            }
            return imageUrl;
        }

        /// <summary>
        /// 根据编号获取产品
        /// </summary>
        /// <param name="localId">产品编号</param>
        /// <returns>返回一个产品</returns>
        public ShopifyProduct GetOneProductByLocalId(int localId)
        {
            // Only negative ids are rejected; 0 passes and simply finds no row unless a PId of 0
            // exists.
            if (localId < 0)
            {
                throw new ArgumentException("localld");
            }
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    // Returns null when no ShopifyProductInfo row has this PId.
                    return this.GetProduct(localId, connection);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Loads one product with the same three-statement pattern as GetProducts, but each
        /// statement is already filtered by PId, so the tables hold only this product's rows.
        /// </summary>
        private ShopifyProduct GetProduct(int localId, SQLiteConnection connection)
        {
            StringBuilder strCmd = new StringBuilder();
            strCmd.AppendFormat("select * from ShopifyProductInfo where  PId={0};", localId);
            strCmd.AppendFormat("select * from ShopifyVariant where  PId={0} ;", localId);
            strCmd.AppendFormat("select * from ShopifyImage where  PId={0} ;", localId);
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(strCmd.ToString(), cmd, null, CommandType.Text))
                {
                    using (DataTable dtProduct = ds.Tables[0])
                    {
                        using (DataTable dtVariant = ds.Tables[1])
                        {
                            using (DataTable dtImage = ds.Tables[2])
                            {
                                // At most one product row is expected; the loop returns on the
                                // first one, and an empty table falls through to null.
                                foreach (DataRow dr in dtProduct.Rows)
                                {
                                    return this.GetProudct(dr, dtVariant, dtImage);
                                }
                                return null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike GetProducts(DataRow, ...), this takes every row of the given tables without
        /// filtering, because GetProduct already limited them to one PId, and it loads variants
        /// even when LocalId is 0.
        /// </summary>
        private ShopifyProduct GetProudct(DataRow dr, DataTable shopifyVariant, DataTable shopifyImage)
        {
            ShopifyProduct product = new ShopifyProduct();
            this.GetShopifyProductInfo(dr, product);
            List<ShopifyVariantInfo> infos = new List<ShopifyVariantInfo>();
            // Variants are filled before the image loop below, since GetImage attaches variant
            // images by looking up product.Variants.
            foreach (DataRow drVariant in shopifyVariant.Rows)
            {
                infos.Add(this.GetShopifyVariant(drVariant));
            }
            product.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(infos);
            List<ShopifyImage> images = new List<ShopifyImage>();
            foreach (DataRow drImage in shopifyImage.Rows)
            {
                // Same test as in GetShopifyImage: a null result means the row was attached to a
                // variant.
                if (this.GetImage(drImage, product) != null)
                {
                    images.Add(this.GetImage(drImage, product));
                }
            }
            product.Images = images.ToArray();
            return product;
        }

        /// <summary>
        /// 根据产品编号获取产品
        /// </summary>
        /// <param name="localIds">产品编号数组</param>
        /// <returns>返回产品数组</returns>
        public ShopifyProduct[] GetOneProductByLocalId(int[] localIds)
        {
            // Rejects an empty array with ArgumentException; a null array makes Enumerable.Count
            // throw ArgumentNullException instead.
            if (localIds.Count() == 0)
            {
                throw new ArgumentException("locallds");
            }
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    List<ShopifyProduct> products = new List<ShopifyProduct>();
                    // Runs one three-statement query per id on the shared connection. The result
                    // keeps the input order, and an id with no row adds a null entry, so the array
                    // length always equals localIds.Length.
                    for (int i = 0; i < localIds.Length; i++)
                    {
                        products.Add(this.GetProduct(localIds[i], connection));
                    }
                    return products.ToArray();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 根据本地编号获取使用产品详情
        /// </summary>
        /// <param name="localId">本地编号数组</param>
        public List<string> GetUsedDetailByLocalIds(int[] localId)
        {
            // Returns one processed Detail string per matching row, in the order SQLite reads
            // them, which need not follow the order of the ids; ids without a row add nothing.
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    // The ids are joined into the IN list as in DeleteProduct, e.g. { 4, 9 } gives
                    // "in (4,9)".
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select [Detail] from [ShopifyProductInfo] where [PId] in ({0})", string.Join(",", localId)).ToString(), connection))
                    {
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            List<string> lstDetail = new List<string>();
                            while (reader.Read())
                            {
                                // Each Detail goes through ProccessDetailImage with true as its
                                // second argument before it is added; a NULL Detail is passed in
                                // as "".
                                lstDetail.Add(_imageHelper.ProccessDetailImage(reader["Detail"].ToString(), true));
                            }
                            return lstDetail;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 保存一个产品从原始产品信息中
        /// </summary>
        /// <param name="product">产品信息</param>
        /// <returns>返回是否保存成功的标志</returns>
        /// <remarks>在插入图片时要保存index  这样才能有主图和从图之分</remarks>
        public bool SaveProduct(ShopifyProduct product)
        {
            // A ProductId of 0 or less is turned into null, so the insert below stores NULL rather
            // than a non-positive id.
            if (product.ProductId <= 0)
                product.ProductId = null;
            this.DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Order matters: the info insert gives product.LocalId its new value, the
                        // variant insert needs that PId and gives each variant its VariantLocalId,
                        // and the image insert needs both ids.
                        SaveProductShopifyProductInfo(transaction, product);
                        SaveProductShopifyVariant(transaction, product.Variants, product.LocalId);
                        SaveProductShopifyImage(transaction, product);
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        this.DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the image rows stored under product.LocalId: product images are written with no
        /// VLocalId, then each variant's image is written with its VariantLocalId.
        /// </summary>
        private void SaveProductShopifyImage(SQLiteTransaction transaction, ShopifyProduct product)
        {
            // Existing rows for this PId are removed first, so images dropped from the product
            // disappear and the inserts do not create duplicates.
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("Delete from ShopifyImage where [PId]={0}", product.LocalId), transaction.Connection, transaction))
            {
                cmd.ExecuteNonQuery();
                // Inserts run only if there is at least one product image or one variant that
                // could carry an image; otherwise the delete above leaves no image rows.
                if (product != null && (product.Images?.Count() > 0 || product.Variants?.Count > 0))
                {
                    cmd.CommandText = "insert into ShopifyImage (PId,VLocalId,ImageUrl,Position,Width,Height,CreateTime,UpdateTime,Alt,AdminGraphqlApiId) values (@PId,@VLocalId,@ImageUrl,@Position,@Width,@Height,@CreateTime,@UpdateTime,@Alt,@AdminGraphqlApiId);";
                    SQLiteParameter[] cmdParameters = new SQLiteParameter[]{    
                                    new SQLiteParameter("@PId",DbType.Int32),
                                    new SQLiteParameter("@VLocalId",DbType.Int32),
                                    new SQLiteParameter("@ImageUrl",DbType.String),
                                    new SQLiteParameter("@Position",DbType.Int32),
                                    new SQLiteParameter("@Width",DbType.Int32),
                                    new SQLiteParameter("@Height",DbType.Int32),
                                    new SQLiteParameter("@CreateTime",DbType.DateTime),
                                    new SQLiteParameter("@UpdateTime",DbType.DateTime),
                                    new SQLiteParameter("@Alt",DbType.String),
                                    new SQLiteParameter("@AdminGraphqlApiId",DbType.String)
                                };
                    cmd.Parameters.AddRange(cmdParameters);
                    // @VLocalId is never assigned in this loop, so it keeps its initial value;
                    // running this loop before the variant loop keeps a variant's id from carrying
                    // over into product images. Each product image is thus read back as a product
                    // image, not a variant image.
                    for (int i = 0; i < product.Images?.Count(); i++)
                    {
                        cmd.Parameters["@PId"].Value = product.LocalId;
                        cmd.Parameters["@ImageUrl"].Value = product.Images[i].ImageUrl;
                        cmd.Parameters["@Position"].Value = product.Images[i].Position;
                        cmd.Parameters["@Width"].Value = product.Images[i].Width;
                        cmd.Parameters["@Height"].Value = product.Images[i].Height;
                        cmd.Parameters["@CreateTime"].Value = product.Images[i].CreateTime;
                        cmd.Parameters["@UpdateTime"].Value = product.Images[i].UpdateTime;
                        cmd.Parameters["@Alt"].Value = product.Images[i].Alt;
                        cmd.Parameters["@AdminGraphqlApiId"].Value = product.Images[i].AdminGraphqlApiId;
                        cmd.ExecuteNonQuery();
                    }
                    // Parameter values persist between executions, so every parameter used is set
                    // again for each variant image.
                    for (int i = 0; i < product.Variants?.Count; i++)
                    {
                        if (product.Variants[i].Image != null)
                        {
                            // A variant image without an ImageUrl is skipped, so it has no row and
                            // is not restored on the next read.
                            if (product.Variants[i].Image?.ImageUrl != null)
                            {
                                cmd.Parameters["@PId"].Value = product.LocalId;
                                cmd.Parameters["@VLocalId"].Value = product.Variants[i].VariantLocalId;
                                cmd.Parameters["@ImageUrl"].Value = product.Variants[i].Image.ImageUrl;
                                cmd.Parameters["@Position"].Value = product.Variants[i].Image.Position;
                                cmd.Parameters["@Width"].Value = product.Variants[i].Image.Width;
                                cmd.Parameters["@Height"].Value = product.Variants[i].Image.Height;
                                cmd.Parameters["@CreateTime"].Value = product.Variants[i].Image.CreateTime;
                                cmd.Parameters["@UpdateTime"].Value = product.Variants[i].Image.UpdateTime;
                                cmd.Parameters["@Alt"].Value = product.Variants[i].Image.Alt;
                                cmd.Parameters["@AdminGraphqlApiId"].Value = product.Variants[i].Image.AdminGraphqlApiId;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the variant rows of product LocalId and writes each new row id back into the
        /// variant's VariantLocalId.
        /// </summary>
        private void SaveProductShopifyVariant(SQLiteTransaction transaction, ReadOnlyCollection<ShopifyVariantInfo> variants, int LocalId)
        {
            // Deletes the variant rows stored under this LocalId before inserting the current set,
            // so the collection passed in becomes the full stored list.
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("Delete from ShopifyVariant where PId={0}", LocalId), transaction.Connection, transaction))
            {
                cmd.ExecuteNonQuery();
                if (variants != null && variants?.Count > 0)
                {
                    // The trailing select makes ExecuteScalar return the row id just inserted; the
                    // insert produces no result set, so the first value read comes from
                    // last_insert_rowid().
                    cmd.CommandText = "insert into ShopifyVariant (PId,VariantId,VariantName,InventoryQuantity,OldInventoryQuantity,InventoryPolicy,InventoryManagement,OnlineCreateTime,OnlineUpdateTime,RequiresShipping,PresentmentPrices,Taxable,Grams,FulfillmentService,AdminGraphqlApiId,Price,ComparePrice,Weight,WeightUnit,Sku,Barcode,InventoryItemId,Position) values (@PId,@VariantId,@VariantName,@InventoryQuantity,@OldInventoryQuantity,@InventoryPolicy,@InventoryManagement,@OnlineCreateTime,@OnlineUpdateTime,@RequiresShipping,@PresentmentPrices,@Taxable,@Grams,@FulfillmentService,@AdminGraphqlApiId,@Price,@ComparePrice,@Weight,@WeightUnit,@Sku,@Barcode,@InventoryItemId,@Position);select last_insert_rowid() from ShopifyVariant";
                    SQLiteParameter[] cmdParameters = new SQLiteParameter[]{
                                    new SQLiteParameter("@PId",DbType.Int32) {Value=LocalId},
                                    new SQLiteParameter("@VariantId",DbType.Int64),
                                    new SQLiteParameter("@VariantName",DbType.String),
                                    new SQLiteParameter("@InventoryQuantity",DbType.Int32),
                                    new SQLiteParameter("@OldInventoryQuantity",DbType.Int32),
                                    new SQLiteParameter("@InventoryPolicy",DbType.Byte),
                                    new SQLiteParameter("@InventoryManagement",DbType.String),
                                    new SQLiteParameter("@OnlineCreateTime",DbType.DateTime),
                                    new SQLiteParameter("@OnlineUpdateTime",DbType.DateTime),
                                    new SQLiteParameter("@RequiresShipping",DbType.Boolean),
                                    new SQLiteParameter("@PresentmentPrices",DbType.String),
                                    new SQLiteParameter("@Taxable",DbType.Boolean),
                                    new SQLiteParameter("@Grams",DbType.Int32),
                                    new SQLiteParameter("@FulfillmentService",DbType.String),
                                    new SQLiteParameter("@AdminGraphqlApiId",DbType.String),
                                    new SQLiteParameter("@Price",DbType.Double),
                                    new SQLiteParameter("@ComparePrice",DbType.Double),
                                    new SQLiteParameter("@Weight",DbType.Double),
                                    new SQLiteParameter("@WeightUnit",DbType.Byte),
                                    new SQLiteParameter("@Sku",DbType.String),
                                    new SQLiteParameter("@Barcode",DbType.String),
                                    new SQLiteParameter("@InventoryItemId",DbType.Int64),
                                    new SQLiteParameter("@Position",DbType.Int32)
                                };
                    cmd.Parameters.AddRange(cmdParameters);
                    for (int i = 0; i < variants.Count; i++)
                    {
                        cmd.Parameters["@VariantId"].Value = variants[i].VariantId;
                        cmd.Parameters["@VariantName"].Value = variants[i].VariantName;
                        cmd.Parameters["@InventoryQuantity"].Value = variants[i].InventoryQuantity;
                        cmd.Parameters["@OldInventoryQuantity"].Value = variants[i].OldInventoryQuantity;
                        cmd.Parameters["@InventoryPolicy"].Value = variants[i].InventoryPolicy;
                        cmd.Parameters["@InventoryManagement"].Value = variants[i].InventoryManagement;
                        cmd.Parameters["@OnlineCreateTime"].Value = variants[i].OnlineCreateTime;
                        cmd.Parameters["@OnlineUpdateTime"].Value = variants[i].OnlineUpdateTime;
                        cmd.Parameters["@RequiresShipping"].Value = variants[i].RequiresShipping;
                        cmd.Parameters["@PresentmentPrices"].Value = variants[i].PresentmentPrices;
                        cmd.Parameters["@Taxable"].Value = variants[i].Taxable;
                        cmd.Parameters["@Grams"].Value = variants[i].Grams;
                        cmd.Parameters["@FulfillmentService"].Value = variants[i].FulfillmentService;
                        cmd.Parameters["@AdminGraphqlApiId"].Value = variants[i].AdminGraphqlApiId;
                        cmd.Parameters["@Price"].Value = variants[i].Price;
                        cmd.Parameters["@ComparePrice"].Value = variants[i].ComparePrice;
                        cmd.Parameters["@Weight"].Value = variants[i].Weight;
                        cmd.Parameters["@WeightUnit"].Value = variants[i].WeightUnit;
                        cmd.Parameters["@Sku"].Value = variants[i].Sku;
                        cmd.Parameters["@Barcode"].Value = variants[i].Barcode;
                        cmd.Parameters["@InventoryItemId"].Value = variants[i].InventoryItemId;
                        cmd.Parameters["@Position"].Value = variants[i].Position;
                        cmd.CommandType = CommandType.Text;
                        // Writing VariantLocalId back here changes the caller's objects;
                        // SaveProductShopifyImage then uses these new ids to tie variant images to
                        // their variants. Variants saved twice get new ids each time.
                        variants[i].VariantLocalId = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the product row under its current LocalId and inserts it again; PId is not in
        /// the column list, so the new row gets a fresh id, which replaces product.LocalId.
        /// </summary>
        private void SaveProductShopifyProductInfo(SQLiteTransaction transaction, ShopifyProduct product)
        {
            // With LocalId 0 for a new product, the delete normally matches nothing and only the
            // insert takes effect.
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("Delete from ShopifyProductInfo where PId={0};", product.LocalId), transaction.Connection, transaction))
            {
                cmd.ExecuteNonQuery();
                if (product != null)
                {
                    // The trailing select returns last_insert_rowid(), read by ExecuteScalar below
                    // as the new PId.
                    cmd.CommandText = "insert into ShopifyProductInfo (StoreId,ProductId,ProductIdentity,Subject,ProductType,ProudctSpec,Detail,LocalStatus,OnlineStatus,Price,Stock,Tags,Vendor,PublishedScope,OnlineCreateTime,OnlineUpdateTime,ReleaseTime,UpdateTime,Handle,TemplateSuffix,AdminGraphqlApiId,VariantOptions,ProductSource,ErrorMessage,CollectId,CollectName) values (@StoreId,@ProductId,@ProductIdentity,@Subject,@ProductType,@ProudctSpec,@Detail,@LocalStatus,@OnlineStatus,@Price,@Stock,@Tags,@Vendor,@PublishedScope,@OnlineCreateTime,@OnlineUpdateTime,@ReleaseTime,@UpdateTime,@Handle,@TemplateSuffix,@AdminGraphqlApiId,@VariantOptions,@ProductSource,@ErrorMessage,@CollectId,@CollectName);select last_insert_rowid() from ShopifyProductInfo";
                    // Price is stored as MinPrice + "-" + MaxPrice, e.g. 9.9 and 19.9 give
                    // "9.9-19.9", the form the readers split on '-'. UpdateTime is set to
                    // DateTime.Now on the product and in the row by one assignment.
                    SQLiteParameter[] cmdParameters = new SQLiteParameter[]{
                                    new SQLiteParameter("@StoreId",DbType.Int32){Value=this.CurrentShop.ShopId},
                                    new SQLiteParameter("@ProductId",DbType.Int64){Value=product.ProductId},
                                    new SQLiteParameter("@ProductIdentity",DbType.String){Value=product.ProductIdentity},
                                    new SQLiteParameter("@Subject",DbType.String){Value=product.Subject},
                                    new SQLiteParameter("@ProductType",DbType.String){Value=product.ProductType},
                                    new SQLiteParameter("@ProudctSpec",DbType.Byte){Value=product.ProudctSpec},
                                    new SQLiteParameter("@Detail",DbType.String){Value=product.Detail},
                                    new SQLiteParameter("@LocalStatus",DbType.Byte){Value=product.LocalStatus},
                                    new SQLiteParameter("@OnlineStatus",DbType.Byte){Value=product.OnlineStatus},
                                    new SQLiteParameter("@Price",DbType.String){Value=product.MinPrice+"-"+product.MaxPrice},
                                    new SQLiteParameter("@Stock",DbType.Int32){Value=product.Stock},
                                    new SQLiteParameter("@Tags",DbType.String){Value=product.Tags},
                                    new SQLiteParameter("@Vendor",DbType.String){Value=product.Vendor},
                                    new SQLiteParameter("@PublishedScope",DbType.String){Value=product.PublishedScope},
                                    new SQLiteParameter("@OnlineCreateTime",DbType.DateTime){Value=product.OnlineCreateTime},
                                    new SQLiteParameter("@OnlineUpdateTime",DbType.DateTime){Value=product.OnlineUpdateTime},
                                    new SQLiteParameter("@ReleaseTime",DbType.DateTime){Value=product.ReleaseTime},
                                    new SQLiteParameter("@UpdateTime",DbType.DateTime){Value=product.UpdateTime=DateTime.Now},
                                    new SQLiteParameter("@Handle",DbType.String){Value=product.Handle},
                                    new SQLiteParameter("@TemplateSuffix",DbType.String){Value=product.TemplateSuffix},
                                    new SQLiteParameter("@AdminGraphqlApiId",DbType.String){Value=product.AdminGraphqlApiId},
                                    new SQLiteParameter("@VariantOptions",DbType.String){Value=JsonConvert.SerializeObject(product.VariantOptions)},
                                    new SQLiteParameter("@ProductSource",DbType.String){Value=product.ProductSource},
                                    new SQLiteParameter("@ErrorMessage",DbType.String){Value=product.ErrorMessage},
                                    new SQLiteParameter("@CollectId",DbType.String){Value=product.CollectId},
                                    new SQLiteParameter("@CollectName",DbType.String){Value=product.CollectName}
                                };
                    cmd.Parameters.AddRange(cmdParameters);
                    cmd.CommandType = CommandType.Text;
                    // Every later step of SaveProduct depends on this new LocalId, because
                    // variants and images are stored under it.
                    product.LocalId = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Creates a new, unopened connection from the shop's SQLite connection string; read
        /// methods open it themselves, while write methods pass it to BeginLockedTransaction.
        /// </summary>
        private SQLiteConnection createSQLiteConnection()
        {
            return new SQLiteConnection(this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
        }

        /// <summary>
        /// 根据ShopifyProductInfo表里的产品编号来更新产品信息
        /// </summary>
        /// <param name="product">产品信息</param>
        /// <returns>返回是否更新成功的标志</returns>
        /// <remarks>在插入图片时要保存index  这样才能有主图和从图之分</remarks>
        public bool UpdateProduct(ShopifyProduct product)
        {
            // Same locking pattern as SaveProduct, but the product row is updated in place, so
            // product.LocalId keeps its value.
            this.DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Every column is overwritten from the product, keyed by PId; if no row
                        // has that PId, the update changes nothing, yet the variant and image rows
                        // below are still written.
                        string strCmd = "update ShopifyProductInfo set StoreId=@StoreId,ProductId=@ProductId,ProductIdentity=@ProductIdentity,Subject=@Subject,ProductType=@ProductType,ProudctSpec=@ProudctSpec,Detail=@Detail,LocalStatus=@LocalStatus,OnlineStatus=@OnlineStatus,Price=@Price,Stock=@Stock,Tags=@Tags,Vendor=@Vendor,PublishedScope=@PublishedScope,OnlineCreateTime=@OnlineCreateTime,OnlineUpdateTime=@OnlineUpdateTime,ReleaseTime=@ReleaseTime,UpdateTime=@UpdateTime,Handle=@Handle,TemplateSuffix=@TemplateSuffix,AdminGraphqlApiId=@AdminGraphqlApiId,VariantOptions=@VariantOptions,ProductSource=@ProductSource,ErrorMessage=@ErrorMessage,CollectId=@CollectId,CollectName=@CollectName where PId=@PId;";
                        // Unlike SaveProduct, Price and Stock come from the variants: prices 9.9
                        // and 19.9 give "9.9-19.9", and quantities 3 and 5 give a Stock of 8.
                        // Product.MinPrice, MaxPrice and Stock are not used, so Variants must be
                        // set.
                        SQLiteParameter[] cmdParameters = new SQLiteParameter[]{
                                    new SQLiteParameter("@PId",DbType.Int32){Value=product.LocalId},
                                    new SQLiteParameter("@StoreId",DbType.Int32){Value=this.CurrentShop.ShopId},
                                    new SQLiteParameter("@ProductId",DbType.Int64){Value=product.ProductId},
                                    new SQLiteParameter("@ProductIdentity",DbType.String){Value=product.ProductIdentity},
                                    new SQLiteParameter("@Subject",DbType.String){Value=product.Subject},
                                    new SQLiteParameter("@ProductType",DbType.String){Value=product.ProductType},
                                    new SQLiteParameter("@ProudctSpec",DbType.Byte){Value=product.ProudctSpec},
                                    new SQLiteParameter("@Detail",DbType.String){Value=product.Detail},
                                    new SQLiteParameter("@LocalStatus",DbType.Byte){Value=product.LocalStatus},
                                    new SQLiteParameter("@OnlineStatus",DbType.Byte){Value=product.OnlineStatus},
                                    new SQLiteParameter("@Price",DbType.String){Value=product.Variants.Min(s=>s.Price)+"-"+product.Variants.Max(s=>s.Price)},
                                    new SQLiteParameter("@Stock",DbType.Int32){Value=product.Variants.Sum(s=>s.InventoryQuantity)},
                                    new SQLiteParameter("@Tags",DbType.String){Value=product.Tags},
                                    new SQLiteParameter("@Vendor",DbType.String){Value=product.Vendor},
                                    new SQLiteParameter("@PublishedScope",DbType.String){Value=product.PublishedScope},
                                    new SQLiteParameter("@OnlineCreateTime",DbType.DateTime){Value=product.OnlineCreateTime},
                                    new SQLiteParameter("@OnlineUpdateTime",DbType.DateTime){Value=product.OnlineUpdateTime},
                                    new SQLiteParameter("@ReleaseTime",DbType.DateTime){Value=product.ReleaseTime},
                                    new SQLiteParameter("@UpdateTime",DbType.DateTime){Value=product.UpdateTime=DateTime.Now},
                                    new SQLiteParameter("@Handle",DbType.String){Value=product.Handle},
                                    new SQLiteParameter("@TemplateSuffix",DbType.String){Value=product.TemplateSuffix},
                                    new SQLiteParameter("@AdminGraphqlApiId",DbType.String){Value=product.AdminGraphqlApiId},
                                    new SQLiteParameter("@VariantOptions",DbType.String){Value=JsonConvert.SerializeObject(product.VariantOptions)},
                                    new SQLiteParameter("@ProductSource",DbType.String){Value=product.ProductSource},
                                    new SQLiteParameter("@ErrorMessage",DbType.String){Value=product.ErrorMessage},
                                    new SQLiteParameter("@CollectId",DbType.String){Value=product.CollectId},
                                    new SQLiteParameter("@CollectName",DbType.String){Value=product.CollectName}
                                };
                        using (SQLiteCommand cmd = new SQLiteCommand(strCmd.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddRange(cmdParameters);
                            cmd.ExecuteNonQuery();
                        }
                        // Variants and images are replaced exactly as in SaveProduct: old rows for
                        // this PId are deleted, new rows are inserted, and the variants receive
                        // new VariantLocalIds before the images are written.
                        SaveProductShopifyVariant(transaction, product.Variants, product.LocalId);
                        SaveProductShopifyImage(transaction, product);
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.SQLite].ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        this.DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }
    }
}
