/*
 * Stores and loads one shop's Shopee product listings in SQLite. The data sits in a main
 * ShopeeProductInfo table and four child tables (VariationInfo, AttributeInfo, LogisticsInfo,
 * WholesaleInfo), all linked by ProLocalId. Readers run multi-statement selects through
 * DALHelper.GetDataSet and copy each DataRow, field by field, into ShopeeProductSimply or
 * ShopeeProduct objects; full products also get their child rows. Writers wait on a per-shop
 * AutoResetEvent, work inside one transaction, and replace child rows by deleting and reinserting
 * them. Errors raised inside the try blocks are reported through
 * StaticConfiguration.DatabaseShowMessage and rethrown, so DeleteProduct given no ids is the only
 * path that returns false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// Implements IProductDAL for the single OnlineShop passed to the constructor. The instance
    /// caches no rows: each call opens its own connection, and the DataSets and DataTables it
    /// builds are disposed before it returns.
    /// </summary>
    public class ProductDAL : IProductDAL
    {
        /// <summary>
        /// Obtained from DALHelper by the shop's nickname and held for the life of the instance.
        /// Each write method calls WaitOne before it opens its transaction and Set in its finally
        /// block, so write methods on this instance run one at a time. The read methods never wait
        /// on it.
        /// </summary>
        private System.Threading.AutoResetEvent DBLock;
        /// <summary>
        /// Supplies two connection strings. The read methods open ProductConnectionString, while
        /// createSQLiteConnection and every error report use the ShopListing entry of Databases.
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Internal, so instances come from inside this assembly. Construction fetches the shared
        /// lock and runs the schema step before any query method can be called.
        /// </summary>
        internal ProductDAL(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;

            // This is the event that every write method below waits on and later sets, so it must
            // be fetched before any of them runs.
            DBLock = DALHelper.GetCurrentDBLock(currentShop.Nickname);
            // Runs ShopeeSchema.Ensure with ShopeeSchema.ProductSql against the ShopListing
            // database. The queries below name their tables and columns as literal text, so they
            // depend on the schema this call is given.
            ShopeeSchema.Ensure(currentShop.Databases[DatabaseType.ShopListing].ConnectionString, ShopeeSchema.ProductSql);
        }

        #region IProductDAL 成员

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="localId">本地产品ID</param>
        /// <returns></returns>
        public bool DeleteProduct(params int[] localId)
        {
            // Deletes one or more products and all of their child rows. The input check runs
            // before WaitOne, so a null or empty id array returns false without waiting on the
            // lock or opening a connection.
            if (localId == null || localId.Length == 0) return false;

            // The per-shop event serialises writers; only one save, update or delete for a shop
            // runs at a time. It is released in the finally block, or by beginLockedTransaction if
            // the database cannot be opened, so a failed write does not leave the shop locked.
            DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                // The transaction comes from BeginLockedTransaction, which is given DBLock; the
                // command below runs inside it on the same connection.
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // The ids are joined into a plain list for the IN clauses. Example: ids 3,
                        // 7 and 12 give "3,7,12", and that text fills every IN list in the batch
                        // below.
                        string ids = string.Join(",", localId);

                        // The five deletes are built into one batch: the product row and its rows
                        // in all four child tables are removed together, so none of the child
                        // tables keeps rows for a deleted product.
                        StringBuilder sbSql = new StringBuilder();
                        sbSql.AppendFormat("delete from ShopeeProductInfo where ProLocalId in ({0});", ids);
                        sbSql.AppendFormat("delete from VariationInfo where ProLocalId in ({0});", ids);
                        sbSql.AppendFormat("delete from AttributeInfo where ProLocalId in ({0});", ids);
                        sbSql.AppendFormat("delete from LogisticsInfo where ProLocalId in ({0});", ids);
                        sbSql.AppendFormat("delete from WholesaleInfo where ProLocalId in ({0});", ids);

                        using (SQLiteCommand cmd = new SQLiteCommand(sbSql.ToString(), connection, transaction))
                        {
                            // One ExecuteNonQuery runs the whole batch. An id with no rows matches
                            // nothing and raises no error, so it still ends in a commit and true.
                            cmd.ExecuteNonQuery();
                        }

                        // Committing makes all five deletes visible at once. After the input
                        // check, true is the only value the method returns, because every error is
                        // rethrown.
                        transaction.Commit();
                        return true;

                    }
                    catch (Exception ex)
                    {
                        // Rolling back undoes whichever of the five deletes had already run, so a
                        // product is never left without some of its child rows.
                        transaction.Rollback();
                        // The message is shown together with the ShopListing connection string.
                        // The bare throw that follows rethrows the exception with its original
                        // stack trace.
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        // Set runs whether the commit succeeded or failed, which releases the next
                        // writer waiting on this shop's event. The connection is then closed
                        // before the using blocks dispose the transaction and the connection.
                        DBLock.Set();
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new, unopened connection to the ShopListing database on each call. The caller
        /// owns it and disposes it through its using block. Only the write methods use this helper.
        /// </summary>
        private SQLiteConnection createSQLiteConnection()
        {
            return new SQLiteConnection(CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
        }

        #region GetAllProductSimplys

        /// <summary>
        /// Loads a light summary of every product from ShopeeProductInfo without reading the child
        /// tables. marks is the list of known marks used to resolve each row's stored Mark text;
        /// passing null leaves Marks unset.
        /// </summary>
        public ShopeeProductSimply[] GetAllProductSimplys(MemberMark[] marks)
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                // The connection is opened before the try block, so a failure to open propagates
                // without the DatabaseShowMessage report.
                conn.Open();
                try
                {
                    // Passes the open connection to the private overload, which builds and runs
                    // the query.
                    return GetAllProductSimplys(conn, marks);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                    // Rethrows the same exception object after the report, so the caller sees the
                    // failure and gets no partial array.
                    throw ex;
                }
                finally
                {
                    // Closes the connection on success and on failure; the using block then
                    // disposes it.
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Reads the whole table with one select and maps the rows in the order the DataTable holds
        /// them. An empty table gives an empty array, not null.
        /// </summary>
        private ShopeeProductSimply[] GetAllProductSimplys(SQLiteConnection connection, MemberMark[] marks)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("select * from ShopeeProductInfo ;");

            using (SQLiteCommand comm = connection.CreateCommand())
            {
                // DALHelper.GetDataSet runs the text through the given command. Tables[0] holds
                // the rows of the only select.
                using (DataSet ds = DALHelper.GetDataSet(sql.ToString(), comm, null))
                {
                    using (DataTable dtItem = ds.Tables[0])
                    {
                        List<ShopeeProductSimply> items = new List<ShopeeProductSimply>();
                        foreach (DataRow dr in dtItem.Rows)
                        {
                            // Each row is mapped on its own, and the same marks list is shared by
                            // every row.
                            items.Add(GetAllProductSimply(dr, marks));
                        }
                        return items.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Maps one ShopeeProductInfo row to a summary. A NULL cell turns into an empty string
        /// through ToString(). Numeric fields are therefore guarded by the empty-string test and
        /// keep their defaults when NULL, while text fields that are only tested against null
        /// receive an empty string.
        /// </summary>
        private ShopeeProductSimply GetAllProductSimply(DataRow dr, MemberMark[] marks)
        {
            ShopeeProductSimply product = new ShopeeProductSimply();

            // ProLocalId is converted from its text form to Int32. ProductId and CategoryId below
            // are converted to Int64.
            if (dr["ProLocalId"].ToString() != null && dr["ProLocalId"].ToString() != "")
                product.ProLocalId = Convert.ToInt32(dr["ProLocalId"].ToString());
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
                product.ProductId = Convert.ToInt64(dr["ProductId"].ToString());
            if (dr["Title"].ToString() != null)
                product.Subject = dr["Title"].ToString();
            // PushSites holds JSON produced by JsonConvert.SerializeObject in the save paths. A
            // stored "null" reads back as a null array.
            if (dr["PushSites"].ToString() != null)
                product.PushSites = JsonConvert.DeserializeObject<CnscProductPublishedResult[]>(dr["PushSites"].ToString());
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
                product.CategoryId = Convert.ToInt64(dr["CategoryId"].ToString());
            if (dr["CategoryName"].ToString() != null)
                product.CategoryName = dr["CategoryName"].ToString();

            // Only the first comma-separated URL becomes the summary image. Example: "a.jpg,b.jpg"
            // gives "a.jpg"; an empty column gives an empty string.
            if (dr["ImageUrls"].ToString() != null)
                product.Image = dr["ImageUrls"].ToString().Split(',')[0];

            // Price is parsed from text as a double and Stock as an Int32. Both keep their
            // defaults when the column is NULL.
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
                product.Price = Convert.ToDouble(dr["Price"].ToString());
            if (dr["Stock"].ToString() != null && dr["Stock"].ToString() != "")
                product.Stock = Convert.ToInt32(dr["Stock"].ToString());
            // ShipToDays converts the cell object directly instead of its text. The empty-string
            // test still skips NULL.
            if (dr["ShipToDays"].ToString() != null && dr["ShipToDays"].ToString() != "")
                product.ShipToDays = Convert.ToInt32(dr["ShipToDays"]);
            // BrandId is read as an Int32 here and in the full-product mapper, even though the
            // save paths bind it as Int64.
            if (dr["BrandId"].ToString() != null && dr["BrandId"].ToString() != "")
                product.BrandId = Convert.ToInt32(dr["BrandId"].ToString());
            if (dr["BrandName"].ToString() != null && dr["BrandName"].ToString() != "")
                product.BrandName = dr["BrandName"].ToString();
            if (dr["Sku"].ToString() != null)
                product.Sku = dr["Sku"].ToString();
            // Weight is divided by 1000 only when the stored value parses above zero. Example:
            // 1500 gives 1.5, while 0 or a negative value leaves Weight at its default. The
            // full-product mapper copies Weight without this scaling.
            if (dr["Weight"].ToString() != null && dr["Weight"].ToString() != "" && Convert.ToDouble(dr["Weight"].ToString()) > 0)
                product.Weight = Convert.ToDouble(dr["Weight"].ToString()) / 1000;
            // Status is skipped when NULL or blank. Otherwise its text is parsed as a byte, so it
            // has to lie between 0 and 255, and cast to ProductOnlineStatus. The save paths write
            // this column from OnlineStatus as DbType.Byte.
            if (dr["Status"] != DBNull.Value)
            {
                if (!string.IsNullOrWhiteSpace(dr["Status"]?.ToString()))
                    product.OnlineStatus = (ProductOnlineStatus)byte.Parse(dr["Status"].ToString());
            }
            // LocalStatus is parsed as a byte and Condition as an Int32, and each is cast to its
            // enum. These two fields have no empty-string guard.
            if (dr["LocalStatus"].ToString() != null)
                product.LocalStatus = (ProductLocalStatus)byte.Parse(dr["LocalStatus"].ToString());
            if (dr["Condition"].ToString() != null)
                product.Condition = (ProductConditionType)Int32.Parse(dr["Condition"].ToString());
            // Sales, Views, Likes and CmtCount convert the cell object to Int32 and keep zero when
            // the column is NULL.
            if (dr["Sales"].ToString() != null && dr["Sales"].ToString() != "")
                product.Sales = Convert.ToInt32(dr["Sales"]);
            if (dr["Views"].ToString() != null && dr["Views"].ToString() != "")
                product.Views = Convert.ToInt32(dr["Views"]);
            if (dr["Likes"].ToString() != null && dr["Likes"].ToString() != "")
                product.Likes = Convert.ToInt32(dr["Likes"]);

            // RatingStar is parsed with float.Parse. This mapper tests only against null, while
            // the full-product mapper also skips empty text.
            if (dr["RatingStar"].ToString() != null)
                product.RatingStar = float.Parse(dr["RatingStar"].ToString());
            if (dr["CmtCount"].ToString() != null && dr["CmtCount"].ToString() != "")
                product.CmtCount = Convert.ToInt32(dr["CmtCount"]);
            // DiscountId is read as an Int32, although the save paths bind it as Int64.
            if (dr["DiscountId"].ToString() != null && dr["DiscountId"].ToString() != "")
                product.DiscountId = Convert.ToInt32(dr["DiscountId"]);
            // Convert.ToDateTime accepts either a DateTime cell or date text. The three time
            // fields stay at their defaults when NULL.
            if (dr["OnlineCreateTime"].ToString() != null && dr["OnlineCreateTime"].ToString() != "")
                product.OnlineCreateTime = Convert.ToDateTime(dr["OnlineCreateTime"]);
            if (dr["OnlineUpdateTime"].ToString() != null && dr["OnlineUpdateTime"].ToString() != "")
                product.OnlineUpdateTime = Convert.ToDateTime(dr["OnlineUpdateTime"]);
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
                product.UpdateTime = Convert.ToDateTime(dr["UpdateTime"]);
            if (dr["ErrorMessage"].ToString() != null)
                product.ErrorMessage = dr["ErrorMessage"].ToString();
            // The summary keeps DiscountPrice as the raw column text, while the full-product
            // mapper parses the same column as a double.
            if (dr["DiscountPrice"].ToString() != null)
                product.DiscountPrice = dr["DiscountPrice"].ToString();
            // Currency is copied as text without a guard, so a NULL column gives an empty string.
            product.Currency = dr["Currency"]?.ToString();
            // VariationSkus is the comma-joined list of non-blank variation SKUs that the save
            // paths build, and it is copied back as text.
            if (dr["VariationSkus"]?.ToString() != null)
                product.VariationSkus = dr["VariationSkus"].ToString();
            // VariationAttrJson is deserialised into a read-only collection of
            // ShopeeVariationAttr. The insert path stores NULL when there are no attributes, and
            // the update path stores an empty string when VariationAttr is null.
            if (dr["VariationAttrJson"]?.ToString() != null)
                product.VariationAttr =
                    JsonConvert.DeserializeObject<ReadOnlyCollection<ShopeeVariationAttr>>(
                        dr["VariationAttrJson"].ToString());

            // Marks are resolved only when the row has non-blank Mark text and a marks list was
            // passed. Otherwise Marks keeps the value ShopeeProductSimply starts with.
            if (!string.IsNullOrWhiteSpace(dr["Mark"]?.ToString()) && marks != null)
            {
                string mark = dr["Mark"].ToString();
                // ContractHelper.GetMarks matches the stored mark text against the given list. The
                // result is wrapped in a new MarkCollection for this product.
                product.Marks = new MarkCollection(ContractHelper.GetMarks(mark, marks));
            }

            // SourceListJson is parsed only when it is non-blank. That also covers the empty
            // string that SaveProductSourceList and UpdateProduct write for a null list.
            if (!string.IsNullOrWhiteSpace(dr["SourceListJson"]?.ToString()))
            {
                product.SourceList =
                    JsonConvert.DeserializeObject<ShopeeProductSource[]>(dr["SourceListJson"].ToString());
            }
            // ThumbnailUrl, VideoUrl and VideoUploadId are copied as text, with NULL becoming an
            // empty string. The full-product mapper skips empty values for the first two.
            if (dr["ThumbnailUrl"].ToString() != null)
                product.ThumbnailUrl = dr["ThumbnailUrl"].ToString();
            if (dr["VideoUrl"].ToString() != null)
                product.VideoUrl = dr["VideoUrl"].ToString();
            if (dr["VideoUploadId"].ToString() != null)
                product.VideoUploadId = dr["VideoUploadId"].ToString();

            return product;
        }
        #endregion

        #region getAllProducts

        /// <summary>
        /// 获取所有产品
        /// </summary>
        /// <returns></returns>
        public ShopeeProduct[] GetAllProducts()
        {
            // Loads every product together with its variations, logistics, wholesale tiers and
            // attributes. No marks list is passed on, so Marks is never resolved on this path.
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                conn.Open();
                try
                {
                    return GetProducts(conn);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                    // Rethrows after the report, so a failed load never returns a partial array.
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Fetches all five tables whole in one batch of selects and joins them in memory. Each
        /// product row is matched to its child rows by ProLocalId through DataTable.Select, which
        /// searches every child table once per product.
        /// </summary>
        private ShopeeProduct[] GetProducts(SQLiteConnection connection)
        {
            StringBuilder sql = new StringBuilder();
            // The order of these selects fixes the table indexes used below: 0 products, 1
            // variations, 2 attributes, 3 logistics, 4 wholesale. Reordering the selects without
            // changing the indexes would map rows from the wrong tables.
            sql.AppendFormat("select * from ShopeeProductInfo ;");
            sql.AppendFormat("select * from VariationInfo ;");
            sql.AppendFormat("select * from AttributeInfo ;");
            sql.AppendFormat("select * from LogisticsInfo;");
            sql.AppendFormat("select * from WholesaleInfo ;");
            using (SQLiteCommand comm = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(sql.ToString(), comm, null))
                {
                    using (DataTable dtItem = ds.Tables[0])
                    using (DataTable dtVariation = ds.Tables[1])
                    using (DataTable dtAttribute = ds.Tables[2])
                    using (DataTable dtLogistics = ds.Tables[3])
                    using (DataTable dtWholesale = ds.Tables[4])
                    {
                        // Products keep the row order of ShopeeProductInfo. An empty main table
                        // gives an empty array, even if the child tables hold rows.
                        List<ShopeeProduct> items = new List<ShopeeProduct>();
                        foreach (DataRow dr in dtItem.Rows)
                        {
                            // GetProudcts is called without marks, so its marks parameter takes
                            // the default of null.
                            items.Add(GetProudcts(dr, dtVariation, dtAttribute, dtLogistics, dtWholesale));
                        }

                        return items.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// 获取店铺产品表
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="item"></param>
        private void GetShopeeProduct(DataRow dr, ShopeeProduct item, MemberMark[] marks)
        {
            // Fills the main-table fields of an existing ShopeeProduct from one row and leaves the
            // child collections to its callers. It reads more columns than the summary mapper,
            // including Detail, package sizes, flags and description data. It ends by rebuilding
            // DescriptionInfo from Detail for description types ordered below Mixed. Marks are
            // resolved only when the row's Mark text is non-blank and a marks list was passed.
            if (!string.IsNullOrWhiteSpace(dr["Mark"]?.ToString()) && marks != null)
            {
                string mark = dr["Mark"].ToString();
                item.Marks = new MarkCollection(ContractHelper.GetMarks(mark, marks));
            }
            // Status is skipped when NULL or blank, as in the summary mapper. Otherwise it is
            // parsed as a byte and cast to ProductOnlineStatus.
            if (dr["Status"] != DBNull.Value)
            {
                if (!string.IsNullOrWhiteSpace(dr["Status"]?.ToString()))
                    item.OnlineStatus = (ProductOnlineStatus)byte.Parse(dr["Status"].ToString());
            }
            if (dr["LocalStatus"] != null)
                item.LocalStatus = (ProductLocalStatus)byte.Parse(dr["LocalStatus"].ToString());
            // Condition is parsed as an Int32 and cast, while the save paths bind it as
            // DbType.Byte.
            if (dr["Condition"] != null)
                item.Condition = (ProductConditionType)System.Int32.Parse(dr["Condition"].ToString());
            if (dr["Title"].ToString() != null)
                item.Subject = dr["Title"].ToString();
            if (dr["PushSites"].ToString() != null)
                item.PushSites = JsonConvert.DeserializeObject<CnscProductPublishedResult[]>(dr["PushSites"].ToString());
            // Detail is copied as text, and the description fallback at the end of this method may
            // reuse it.
            if (dr["Detail"].ToString() != null)
                item.Detail = dr["Detail"].ToString();
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
                item.CategoryId = Convert.ToInt64(dr["CategoryId"]);
            if (dr["CategoryName"].ToString() != null)
                item.CategoryName = dr["CategoryName"].ToString();
            // ImageUrls is turned into image objects by GetImages, which also caps how many are
            // kept according to the shop's site.
            if (dr["ImageUrls"].ToString() != null)
                item.Images = GetImages(dr["ImageUrls"].ToString());
            // DiscountPrice is parsed as a double here, unlike the summary mapper, which keeps the
            // text.
            if (dr["DiscountPrice"].ToString() != null && dr["DiscountPrice"].ToString() != "")
                item.DiscountPrice = Convert.ToDouble(dr["DiscountPrice"]);
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
                item.Price = Convert.ToDouble(dr["Price"]);
            if (dr["Currency"].ToString() != null)
                item.Currency = dr["Currency"].ToString();
            if (dr["Stock"].ToString() != null && dr["Stock"].ToString() != "")
                item.Stock = Convert.ToInt32(dr["Stock"]);
            if (dr["Sku"].ToString() != null)
                item.Sku = dr["Sku"].ToString();
            // Weight is copied as stored, without the division by 1000 done in the summary mapper.
            if (dr["Weight"].ToString() != null && dr["Weight"].ToString() != "")
                item.Weight = Convert.ToDouble(dr["Weight"]);
            // The sizes in PackageLength1, PackageWidth1 and PackageHeight1 are read first and
            // then replaced by PackageLength, PackageWidth and PackageHeight when those parse
            // above zero. UpdateProduct writes the caller's sizes into the 1-suffixed columns and
            // sets the unsuffixed ones to 0. Example: PackageLength1 = 30 and PackageLength = 25
            // read as 25; after an update with 30 the unsuffixed column is 0, so 30 is read.
            if (dr["PackageLength1"].ToString() != null && dr["PackageLength1"].ToString() != "")
                item.PackageLength = Convert.ToDouble(dr["PackageLength1"]);
            if (dr["PackageWidth1"].ToString() != null && dr["PackageWidth1"].ToString() != "")
                item.PackageWidth = Convert.ToDouble(dr["PackageWidth1"]);
            if (dr["PackageHeight1"].ToString() != null && dr["PackageHeight1"].ToString() != "")
                item.PackageHeight = Convert.ToDouble(dr["PackageHeight1"]);
            if (dr["PackageLength"].ToString() != null && dr["PackageLength"].ToString() != "" && Convert.ToDouble(dr["PackageLength"]) > 0)
                item.PackageLength = Convert.ToDouble(dr["PackageLength"]);
            if (dr["PackageWidth"].ToString() != null && dr["PackageWidth"].ToString() != "" && Convert.ToDouble(dr["PackageWidth"]) > 0)
                item.PackageWidth = Convert.ToDouble(dr["PackageWidth"]);
            if (dr["PackageHeight"].ToString() != null && dr["PackageHeight"].ToString() != "" && Convert.ToDouble(dr["PackageHeight"]) > 0)
                item.PackageHeight = Convert.ToDouble(dr["PackageHeight"]);
            // Boolean flags are read only when the cell is not DBNull. Convert.ToBoolean accepts a
            // boolean cell or a numeric one, where any non-zero value means true.
            if (dr["IsPreorder"] != DBNull.Value && dr["IsPreorder"].ToString() != null)
                item.IsPreorder = Convert.ToBoolean(dr["IsPreorder"]);
            // ShipToDays, BrandId and BrandName follow the same empty-text guard as in the summary
            // mapper.
            if (dr["ShipToDays"].ToString() != null && dr["ShipToDays"].ToString() != "")
                item.ShipToDays = Convert.ToInt32(dr["ShipToDays"]);
            if (dr["BrandId"].ToString() != null && dr["BrandId"].ToString() != "")
                item.BrandId = Convert.ToInt32(dr["BrandId"].ToString());
            if (dr["BrandName"].ToString() != null && dr["BrandName"].ToString() != "")
                item.BrandName = dr["BrandName"].ToString();
            // VideoUrl and ThumbnailUrl are copied only when non-empty, so an empty column leaves
            // the product's initial value in place.
            if (dr["VideoUrl"].ToString() != null && dr["VideoUrl"].ToString() != "")
                item.VideoUrl = dr["VideoUrl"].ToString();
            // Duration is parsed from text as an Int32, and the save paths bind it as Int32.
            if (dr["Duration"].ToString() != null && dr["Duration"].ToString() != "")
                item.Duration = Convert.ToInt32(dr["Duration"].ToString());
            if (dr["ThumbnailUrl"].ToString() != null && dr["ThumbnailUrl"].ToString() != "")
                item.ThumbnailUrl = dr["ThumbnailUrl"].ToString();
            // VideoUploadId and SizeChart are copied as text, and NULL becomes an empty string.
            if (dr["VideoUploadId"].ToString() != null)
                item.VideoUploadId = dr["VideoUploadId"].ToString();
            if (dr["SizeChart"].ToString() != null)
                item.SizeChart = dr["SizeChart"].ToString();
            if (dr["IsSuppSizechart"] != DBNull.Value && dr["IsSuppSizechart"].ToString() != null)
                item.IsSuppSizechart = Convert.ToBoolean(dr["IsSuppSizechart"]);
            if (dr["IsVariation"] != DBNull.Value && dr["IsVariation"].ToString() != null)
                item.IsVariation = Convert.ToBoolean(dr["IsVariation"]);

            // The Sales, Views and Likes counters keep zero when their columns are NULL.
            if (dr["Sales"].ToString() != null && dr["Sales"].ToString() != "")
                item.Sales = Convert.ToInt32(dr["Sales"]);
            if (dr["Views"].ToString() != null && dr["Views"].ToString() != "")
                item.Views = Convert.ToInt32(dr["Views"]);
            if (dr["Likes"].ToString() != null && dr["Likes"].ToString() != "")
                item.Likes = Convert.ToInt32(dr["Likes"]);

            // RatingStar is parsed only when the text is non-empty.
            if (dr["RatingStar"].ToString() != null && dr["RatingStar"].ToString() != "")
                item.RatingStar = float.Parse(dr["RatingStar"].ToString());
            if (dr["CmtCount"].ToString() != null && dr["CmtCount"].ToString() != "")
                item.CmtCount = Convert.ToInt32(dr["CmtCount"]);
            if (dr["DiscountId"].ToString() != null && dr["DiscountId"].ToString() != "")
                item.DiscountId = Convert.ToInt32(dr["DiscountId"]);
            // The time fields convert the cell object, which may be a DateTime or date text.
            if (dr["OnlineCreateTime"].ToString() != null && dr["OnlineCreateTime"].ToString() != "")
                item.OnlineCreateTime = Convert.ToDateTime(dr["OnlineCreateTime"]);
            if (dr["OnlineUpdateTime"].ToString() != null && dr["OnlineUpdateTime"].ToString() != "")
                item.OnlineUpdateTime = Convert.ToDateTime(dr["OnlineUpdateTime"]);
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
                item.UpdateTime = Convert.ToDateTime(dr["UpdateTime"]);
            // ProLocalId is set here, and GetProudcts checks that it is non-zero before attaching
            // child rows.
            if (dr["ProLocalId"].ToString() != null && dr["ProLocalId"].ToString() != "")
                item.ProLocalId = Convert.ToInt32(dr["ProLocalId"]);
            // ProductId is converted to Int64. A NULL column, such as SaveProduct stores for a
            // ProductId of zero or less, leaves the property at its default.
            if (dr["ProductId"].ToString() != null && dr["ProductId"].ToString() != "")
                item.ProductId = Convert.ToInt64(dr["ProductId"]);

            // VariationAttrJson is passed to the deserialiser whenever the row has that column.
            // NULL and empty text both arrive as an empty string.
            if (dr["VariationAttrJson"].ToString() != null)
                item.VariationAttr =
                    JsonConvert.DeserializeObject<ReadOnlyCollection<ShopeeVariationAttr>>(
                        dr["VariationAttrJson"].ToString());
            // VariationIds receives the column text in every case, and that text is an empty
            // string when the column is NULL.
            if (dr["VariationIds"].ToString() != null || dr["VariationIds"].ToString() == "")
                item.VariationIds = dr["VariationIds"].ToString();
            if (dr["ErrorMessage"].ToString() != null)
                item.ErrorMessage = dr["ErrorMessage"].ToString();
            if (dr["ProductIdentity"].ToString() != null)
                item.ProductIdentity = dr["ProductIdentity"].ToString();
            // IsSingle is read like the other flags: only when the cell is not DBNull, with
            // non-zero numbers meaning true.
            if (dr["IsSingle"] != DBNull.Value && dr["IsSingle"].ToString() != null)
                item.IsSingle = Convert.ToBoolean(dr["IsSingle"]);
            if (dr["SourceListJson"].ToString() != null)
            {
                item.SourceList =
                    JsonConvert.DeserializeObject<ShopeeProductSource[]>(dr["SourceListJson"].ToString());
            }

            // DescriptionInfo holds the JSON written by the save paths. When NULL it arrives as an
            // empty string.
            if (dr["DescriptionInfo"].ToString() != null)
            {
                item.DescriptionInfo = JsonConvert.DeserializeObject<ReadOnlyCollection<ExtendedDescriptionMode>>(dr["DescriptionInfo"].ToString());
            }
            // DescriptionType is parsed as an int and cast to ProductDescriptionType. A NULL
            // column leaves the property at its default, and the fallback below then compares that
            // default.
            if (dr["DescriptionType"] != null && dr["DescriptionType"] != DBNull.Value)
            {
                item.DescriptionType = (ProductDescriptionType)int.Parse(dr["DescriptionType"].ToString());
            }
            // For any description type ordered below ProductDescriptionType.Mixed, the stored
            // DescriptionInfo is dropped. It is replaced by a single Text entry holding Detail, so
            // callers read description parts in one shape. Example: Detail "Cotton shirt" gives
            // one Text entry "Cotton shirt", whatever the DescriptionInfo column held.
            if (item.DescriptionType < ProductDescriptionType.Mixed)
            {
                ExtendedDescriptionMode[] descInfo = new[] {new ExtendedDescriptionMode
                {
                    FieldType = DescrFieldType.Text,
                    Text = item.Detail
                }};
                item.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(descInfo);
            }
        }

        /// <summary>
        /// Returns the stored DescriptionInfo of the given products, one list per matching row, in
        /// the order the reader yields the rows. That order need not follow proLocalIds, and ids
        /// without a row add nothing. DescriptionType is not read, so the Detail fallback of the
        /// full mapper does not happen here.
        /// </summary>
        public List<List<ExtendedDescriptionMode>> QueryDetail(params int[] proLocalIds)
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                conn.Open();

                try
                {
                    List<List<ExtendedDescriptionMode>> lstDescriptionInfos = new List<List<ExtendedDescriptionMode>>();
                    // The ids are joined into the IN list. Example: ids 4 and 9 give "... where
                    // ProLocalId in(4,9) ".
                    using (var comm = new SQLiteCommand("select DescriptionInfo from ShopeeProductInfo where ProLocalId in(" + string.Join(",", proLocalIds) + ") ", conn))
                    {
                        var rdr = comm.ExecuteReader();
                        while (rdr.Read())
                        {
                            // A NULL DescriptionInfo reads as an empty string and is still passed
                            // to the deserialiser, so every matching row adds one entry.
                            if (rdr["DescriptionInfo"].ToString() != null)
                            {
                                lstDescriptionInfos.Add(JsonConvert.DeserializeObject<List<ExtendedDescriptionMode>>(rdr["DescriptionInfo"].ToString()));
                            }
                        }
                    }
                    // The lists are returned only after the reader has consumed every row; any
                    // error goes through the catch block instead.
                    return lstDescriptionInfos;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Used by the load-all path, where each child table holds rows for every product, so each
        /// collection is filtered by this product's ProLocalId. When the row gives ProLocalId 0 the
        /// child lookups are skipped, and Variations, Logistics, Wholesales and Attributes keep the
        /// values ShopeeProduct starts with.
        /// </summary>
        private ShopeeProduct GetProudcts(
            DataRow dr, DataTable variationTable, DataTable attributeTable, DataTable logisticsTable,
            DataTable wholesaleTabel, MemberMark[] marks = null)
        {
            ShopeeProduct item = new ShopeeProduct();
            // The main fields must be filled first, because the ProLocalId check below reads the
            // value this call sets.
            GetShopeeProduct(dr, item, marks);
            if (item.ProLocalId != default(int))
            {
                GetShopeeVariation(variationTable, item);
                GetShopeeLogistics(logisticsTable, item);
                GetShopeeWholesale(wholesaleTabel, item);
                GetShopeeAttribute(attributeTable, item);
            }
            return item;
        }
        //产品图片
        private ShopeeProImage[] GetImages(string images)
        {
            // Splits a comma-joined URL list into image objects and keeps at most 9, or 20 when
            // AppContext.CurrentShop.ShopSite is TW or PH. Example: 25 URLs give 20 images on TW
            // and 9 elsewhere. Empty entries are not skipped, so an empty column gives one image
            // built from an empty string.
            List<ShopeeProImage> list = new List<ShopeeProImage>();
            int maxImgCount = 9;
            if (AppContext.CurrentShop.ShopSite == ShopSite.TW || AppContext.CurrentShop.ShopSite == ShopSite.PH)
            {
                maxImgCount = 20;
            }

            foreach (string image in images.Split(','))
            {
                // The cap is checked before each add, so the loop stops once the limit is reached
                // and the remaining URLs are dropped in their stored order.
                if (list.Count >= maxImgCount)
                    break;
                ShopeeProImage img = new ShopeeProImage(image);
                list.Add(img);
            }

            return list.ToArray();
        }
        /// <summary>
        /// 产品变种
        /// </summary>
        /// <param name="itemTable"></param>
        /// <param name="item"></param>
        private void GetShopeeVariation(DataTable itemTable, ShopeeProduct item)
        {
            // Collects this product's rows from the full VariationInfo table. Example: ProLocalId
            // 12 gives the filter ProLocalId='12'. No match gives an empty read-only collection,
            // never null.
            List<ShopeeVariation> lists = new List<ShopeeVariation>();
            DataRow[] drs = itemTable.Select("ProLocalId='" +  item.ProLocalId + "'", "ProLocalId");
            foreach (DataRow dr in drs)
            {
                lists.Add(GetVariationTable(dr));
            }
            item.Variations = new ReadOnlyCollection<ShopeeVariation>(lists);
        }

        /// <summary>
        /// 产品物流
        /// </summary>
        /// <param name="itemTable"></param>
        /// <param name="item"></param>
        private void GetShopeeLogistics(DataTable itemTable, ShopeeProduct item)
        {
            // Same filtering as for variations, applied to LogisticsInfo. No match gives an empty
            // array.
            List<ShopeeLogistics> lists = new List<ShopeeLogistics>();
            DataRow[] drs = itemTable.Select("ProLocalId='" + item.ProLocalId + "'", "ProLocalId");
            foreach (DataRow dr in drs)
            {
                lists.Add(GetLogisticsTable(dr));
            }
            item.Logistics = lists.ToArray();
        }

        /// <summary>
        /// 产品批发
        /// </summary>
        /// <param name="itemTable"></param>
        /// <param name="item"></param>
        private void GetShopeeWholesale(DataTable itemTable, ShopeeProduct item)
        {
            // Same filtering, applied to WholesaleInfo. The tiers come back in the order Select
            // returns them.
            List<ShopeeWholesale> lists = new List<ShopeeWholesale>();
            DataRow[] drs = itemTable.Select("ProLocalId='" + item.ProLocalId + "'", "ProLocalId");
            foreach (DataRow dr in drs)
            {
                lists.Add(GetWholesaleTable(dr));
            }
            item.Wholesales = lists.ToArray();
        }

        /// <summary>
        /// 产品属性
        /// </summary>
        /// <param name="itemTable"></param>
        /// <param name="item"></param>
        private void GetShopeeAttribute(DataTable itemTable, ShopeeProduct item)
        {
            // Same filtering, applied to AttributeInfo. Each row goes through GetAttributeTable,
            // which also reads the older single-value column.
            List<ShopeeAttribute> lists = new List<ShopeeAttribute>();
            DataRow[] drs = itemTable.Select("ProLocalId='" + item.ProLocalId + "'", "ProLocalId");
            foreach (DataRow dr in drs)
            {
                lists.Add(GetAttributeTable(dr));
            }
            item.Attributes = lists.ToArray();
        }
        #endregion

        #region getOneProduct
        /// <summary>
        /// 查询单个产品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ShopeeProduct GetOneProduct(int localId, MemberMark[] marks)
        {
            // Ids of zero or less throw ArgumentOutOfRangeException before any connection is
            // opened. A positive id with no row returns null instead.
            if (localId <= 0)
                throw new ArgumentOutOfRangeException("localId");

            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                conn.Open();
                try
                {
                    // marks is passed through, so on this path a product's Marks can be resolved.
                    return GetProduct(localId, conn, marks);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// Runs the same five selects as the load-all path, each narrowed to proLocalId, so the
        /// child tables already hold only this product's rows. The id is an int and is formatted
        /// straight into the text.
        /// </summary>
        private ShopeeProduct GetProduct(int proLocalId, SQLiteConnection connection, MemberMark[] marks)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("select * from ShopeeProductInfo where ProLocalId={0};", proLocalId);
            sql.AppendFormat("select * from VariationInfo where ProLocalId={0};", proLocalId);
            sql.AppendFormat("select * from AttributeInfo where ProLocalId={0};", proLocalId);
            sql.AppendFormat("select * from LogisticsInfo where ProLocalId={0};", proLocalId);
            sql.AppendFormat("select * from WholesaleInfo where ProLocalId={0};", proLocalId);
            using (SQLiteCommand comm = connection.CreateCommand())
            {
                using (DataSet ds = DALHelper.GetDataSet(sql.ToString(), comm, null))
                {
                    using (DataTable dtItem = ds.Tables[0])
                    using (DataTable dtVariation = ds.Tables[1])
                    using (DataTable dtAttribute = ds.Tables[2])
                    using (DataTable dtLogistics = ds.Tables[3])
                    using (DataTable dtWholesale = ds.Tables[4])
                    {
                        // The loop returns on its first row, so it works as first-or-null.
                        // ProLocalId is expected to match at most one row.
                        foreach (DataRow dr in dtItem.Rows)
                        {
                            return GetProudct(
                                dr, dtVariation, dtAttribute, dtLogistics, dtWholesale, marks);
                        }

                        return null;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike GetProudcts, this takes every row of each child table, with no filter and no
        /// ProLocalId check. It relies on the WHERE clauses in GetProduct; given unfiltered tables
        /// it would attach every product's children.
        /// </summary>
        private ShopeeProduct GetProudct(
            DataRow dr,
            DataTable variationTable,
            DataTable attributeTable,
            DataTable logisticsTable,
            DataTable wholesaleTabel,
            MemberMark[] marks = null)
        {
            ShopeeProduct item = new ShopeeProduct();
            List<ShopeeVariation> variations = new List<ShopeeVariation>();
            GetShopeeProduct(dr, item, marks);

            foreach (DataRow dr1 in variationTable.Rows)
            {
                variations.Add(GetVariationTable(dr1));
            }
            // Variations is wrapped read-only, as in the filtered path, while the other three
            // collections are plain arrays.
            item.Variations = new ReadOnlyCollection<ShopeeVariation>(variations);

            List<ShopeeLogistics> logistics = new List<ShopeeLogistics>();
            foreach (DataRow dr1 in logisticsTable.Rows)
            {
                logistics.Add(GetLogisticsTable(dr1));
            }
            item.Logistics = logistics.ToArray();

            List<ShopeeWholesale> wholesales = new List<ShopeeWholesale>();
            foreach (DataRow dr1 in wholesaleTabel.Rows)
            {
                wholesales.Add(GetWholesaleTable(dr1));
            }
            item.Wholesales = wholesales.ToArray();

            List<ShopeeAttribute> attributes = new List<ShopeeAttribute>();
            foreach (DataRow dr1 in attributeTable.Rows)
            {
                attributes.Add(GetAttributeTable(dr1));
            }
            item.Attributes = attributes.ToArray();
           
            return item;
        }

        //获取变种信息
        private ShopeeVariation GetVariationTable(DataRow dr)
        {
            // Maps one VariationInfo row. VariationId is read only when not DBNull, and Status is
            // parsed as an Int32 and cast to VariationStatus, while the save path binds it as a
            // byte.
            ShopeeVariation variation = new ShopeeVariation();
            if (dr["VariationId"] != DBNull.Value && dr["VariationId"].ToString() != null)
                variation.VariationId = Convert.ToInt64(dr["VariationId"]);
            if (dr["Name"] != null)
                variation.Name = dr["Name"].ToString();
            if (dr["Status"] != null)
                variation.Status = (VariationStatus)System.Int32.Parse(dr["Status"].ToString());
            if (dr["Sku"] != null)
                variation.Sku = dr["Sku"].ToString();
            // Stock has no empty-text guard, unlike Price and DiscountPrice below.
            if (dr["Stock"].ToString() != null)
                variation.Stock = Convert.ToInt32(dr["Stock"]);
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
                variation.Price = Convert.ToDouble(dr["Price"]);
            if (dr["DiscountPrice"].ToString() != null && dr["DiscountPrice"].ToString() != "")
                variation.DiscountPrice = Convert.ToDouble(dr["DiscountPrice"]);
            if (dr["OnlineCreateTime"].ToString() != null && dr["OnlineCreateTime"].ToString() != "")
                variation.OnlineCreateTime = Convert.ToDateTime(dr["OnlineCreateTime"]);
            if (dr["OnlineUpdateTime"].ToString() != null && dr["OnlineUpdateTime"].ToString() != "")
                variation.OnlineUpdateTime = Convert.ToDateTime(dr["OnlineUpdateTime"]);
            if (dr["UpdateTime"].ToString() != null && dr["UpdateTime"].ToString() != "")
                variation.UpdateTime = Convert.ToDateTime(dr["UpdateTime"]);
            // VariationValue1 and VariationValue2 stay at their defaults when blank, so
            // whitespace-only values do not survive a load.
            if (!string.IsNullOrWhiteSpace(dr["VariationValue1"].ToString()))
                variation.VariationValue1 = dr["VariationValue1"].ToString();
            if (!string.IsNullOrWhiteSpace(dr["VariationValue2"].ToString()))
                variation.VariationValue2 = dr["VariationValue2"].ToString();

            return variation;
        }

        //获取物流信息
        private ShopeeLogistics GetLogisticsTable(DataRow dr)
        {
            // Maps one LogisticsInfo row. LogisticsId is converted to Int64, IsEnabled and IsFree
            // are read only when not DBNull, and the two fees only when their text is non-empty.
            ShopeeLogistics logistics = new ShopeeLogistics();
            if (dr["LogisticsId"].ToString() != null)
                logistics.LogisticsId = Convert.ToInt64(dr["LogisticsId"]);
            if (dr["LogisticsName"].ToString() != null)
                logistics.LogisticsName = dr["LogisticsName"].ToString();
            if (dr["IsEnabled"] != DBNull.Value)
                logistics.IsEnabled = Convert.ToBoolean(dr["IsEnabled"]);
            if (dr["ShippingFee"].ToString() != null && dr["ShippingFee"].ToString() != "")
                logistics.ShippingFee = Convert.ToDouble(dr["ShippingFee"]);
            // SizeId is read only when not DBNull and otherwise keeps its default.
            if (dr["SizeId"] != DBNull.Value && dr["SizeId"].ToString() != null)
                logistics.SizeId = Convert.ToInt64(dr["SizeId"]);
            if (dr["IsFree"] != DBNull.Value)
                logistics.IsFree = Convert.ToBoolean(dr["IsFree"]);
            if (dr["EstimatedShippingFee"].ToString() != null && dr["EstimatedShippingFee"].ToString() != "")
                logistics.EstimatedShippingFee = Convert.ToDouble(dr["EstimatedShippingFee"]);

            return logistics;
        }

        //获取批发价
        private ShopeeWholesale GetWholesaleTable(DataRow dr)
        {
            // The Min and Max columns fill MinStock and MaxStock, and saveProductWholesaleInfo
            // writes them back under the same column names.
            ShopeeWholesale wholesale = new ShopeeWholesale();
            if (dr["Min"].ToString() != null)
                wholesale.MinStock = Convert.ToInt32(dr["Min"].ToString());
            if (dr["Max"].ToString() != null)
                wholesale.MaxStock = Convert.ToInt32(dr["Max"].ToString());
            // Price is the tier's price and keeps its default when the column is NULL.
            if (dr["Price"].ToString() != null && dr["Price"].ToString() != "")
                wholesale.Price = Convert.ToDouble(dr["Price"]);
            return wholesale;
        }

        //获取属性信息
        private ShopeeAttribute GetAttributeTable(DataRow dr)
        {
            // Maps one AttributeInfo row. AttrId is converted to Int64 before the values are read.
            ShopeeAttribute attribute = new ShopeeAttribute();
            if (dr["AttrId"].ToString() != null)
                attribute.AttrId = Convert.ToInt64(dr["AttrId"]);
            #region PFuilter兼容旧的数据表
            // Rows saved by this class keep a JSON array of values in AttrValues. Rows with that
            // column empty fall back to the single text in AttrValue, which becomes one
            // ShopeeAttributeValue with AttrValueId 0. The save path writes only AttrValues, so a
            // value read from AttrValue is stored in the JSON form the next time its product is
            // saved.
            if (!string.IsNullOrEmpty(dr["AttrValues"].ToString()))
            {
                attribute.SelectValues = JsonConvert.DeserializeObject<ReadOnlyCollection<ShopeeAttributeValue>>(dr["AttrValues"].ToString());
            }
            else if (dr["AttrValue"].ToString() != null)
            {
                var val = dr["AttrValue"].ToString();

                attribute.SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(new[]
                {
                    new ShopeeAttributeValue
                    {
                        AttrValueId = 0,
                        AttrValue = val
                    }
                });
            }
            #endregion
            // AttrType is copied as text, and IsRequired is converted from the cell's text only
            // when not DBNull.
            if (dr["AttrType"].ToString() != null)
                attribute.AttrType = dr["AttrType"].ToString();
            if (dr["IsRequired"] != DBNull.Value)
                attribute.IsRequired = Convert.ToBoolean(dr["IsRequired"].ToString());

            return attribute;
        }
        #endregion

        #region SaveProduct
        /// <summary>
        /// 保存产品信息
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool SaveProduct(ShopeeProduct product)
        {
            // A ProductId of zero or less is changed to null on the caller's object before
            // anything is written, so the new row stores NULL there.
            if (product.ProductId <= 0) product.ProductId = null;

            DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // The main row is written first because its insert gives product a new
                        // ProLocalId. Each later call reads product.ProLocalId only when it is
                        // made, so the four child saves key their rows on the new id.
                        this.saveProductShopeeProductInfo(transaction, product.ProLocalId, product);
                        this.saveProductVariationInfo(transaction, product.ProLocalId, product.Variations);
                        this.saveProductAttributeInfo(transaction, product.ProLocalId, product.Attributes);
                        this.saveProductLogisticsInfo(transaction, product.ProLocalId, product.Logistics);
                        this.saveProductWholesaleInfo(transaction, product.ProLocalId, product.Wholesales);

                        // Committing makes the new main row and all its child rows visible
                        // together. On success the caller's product holds the new ProLocalId and a
                        // fresh UpdateTime.
                        transaction.Commit();
                        return true;

                    }
                    catch (Exception ex)
                    {
                        // Rolling back discards the insert, so no rows are left behind. The
                        // ProLocalId already written to the caller's object is not reset.
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        // The event is released on every exit, so a failed save does not block
                        // later writes for this shop.
                        DBLock.Set();
                        //关闭数据库
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 更新产品信息
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool UpdateProduct(ShopeeProduct product)
        {
            // Unlike SaveProduct, the main row is updated in place and keeps its ProLocalId. The
            // four child tables are then replaced for that same id, all inside one locked
            // transaction.
            DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {

                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Package sizes go into the 1-suffixed columns, and the unsuffixed
                        // PackageLength, PackageWidth and PackageHeight are set to 0, so the
                        // reader falls back to the values written here. The WHERE clause matches
                        // on ProLocalId, so ProductId is overwritten with whatever the product
                        // holds, null included.
                        string sql = "update ShopeeProductInfo set ProductId=@ProductId,Status=@Status,LocalStatus=@LocalStatus,Condition=@Condition,Title=@Title,PushSites=@PushSites,Detail=@Detail,CategoryId=@CategoryId,CategoryName=@CategoryName,ImageUrls=@ImageUrls,DiscountPrice=@DiscountPrice,Price=@Price,Currency=@Currency,Stock=@Stock,Sku=@Sku,Weight=@Weight,PackageLength1=@PackageLength,PackageWidth1=@PackageWidth,PackageHeight1=@PackageHeight,PackageLength=0,PackageWidth=0,PackageHeight=0,ShipToDays=@ShipToDays,BrandId=@BrandId,BrandName=@BrandName,VideoUrl=@VideoUrl,ThumbnailUrl=@ThumbnailUrl,Duration=@Duration,SizeChart=@SizeChart,IsSuppSizechart=@IsSuppSizechart,IsVariation=@IsVariation,IsPreorder=@IsPreorder,Sales=@Sales,Views=@Views,Likes=@Likes,RatingStar=@RatingStar,CmtCount=@CmtCount,DiscountId=@DiscountId,OnlineCreateTime=@OnlineCreateTime,OnlineUpdateTime=@OnlineUpdateTime,UpdateTime=@UpdateTime,VariationAttrJson=@VariationAttrJson,VariationIds=@VariationIds,ErrorMessage=@ErrorMessage,ProductIdentity=@ProductIdentity,IsSingle=@IsSingle,VariationSkus=@VariationSkus,Mark=@Mark,SourceListJson=@SourceListJson,VideoUploadId=@VideoUploadId,DescriptionType=@DescriptionType,DescriptionInfo=@DescriptionInfo where ProLocalId=@ProLocalId";

                        string jmark = string.Empty;
                        if (product.Marks != null)
                        {
                            // Marks whose SeqId is 8 are dropped before the rest are joined into
                            // text by ContractHelper.marksJion. The insert path and setMark use
                            // the same filter, and a null Marks stores an empty string.
                            MemberMark[] keptMarks = product.Marks.Where(m => m.SeqId != 8).ToArray();
                            jmark = ContractHelper.marksJion(keptMarks);
                        }
                        // Null collections become an empty string for VariationAttrJson and
                        // SourceListJson and NULL for DescriptionInfo. A null Images stores an
                        // empty ImageUrls. VariationSkus joins only non-blank SKUs: "A1", " " and
                        // "B2" give "A1,B2".
                        SQLiteParameter[] parms = new SQLiteParameter[]{
                            new SQLiteParameter("@Mark", DbType.String){ Value = jmark },                           
                            new SQLiteParameter("@ProductId", DbType.Int64){ Value = product.ProductId },
                            new SQLiteParameter("@Status", DbType.Byte){ Value = product.OnlineStatus },
                            new SQLiteParameter("@LocalStatus", DbType.Byte){ Value = product.LocalStatus },                            
                            new SQLiteParameter("@Condition",DbType.Byte){ Value=product.Condition },
                            new SQLiteParameter("@Title", DbType.String){ Value = product.Subject },
                            new SQLiteParameter("@PushSites",DbType.String){Value=JsonConvert.SerializeObject(product.PushSites)},
                            new SQLiteParameter("@Detail", DbType.String){ Value = product.Detail },
                            new SQLiteParameter("@CategoryId",DbType.Int64){Value=product.CategoryId},
                            new SQLiteParameter("@CategoryName",DbType.String){Value=product.CategoryName},
                            new SQLiteParameter("@ImageUrls", DbType.String){ Value = string.Join(",",product.Images?.Select(o=>o.ImageUri) ?? new string[0]) },
                            new SQLiteParameter("@DiscountPrice", DbType.Double){ Value = product.DiscountPrice},
                            new SQLiteParameter("@Price", DbType.Double){ Value = product.Price },
                            new SQLiteParameter("@Currency",DbType.String){ Value = product.Currency },
                            new SQLiteParameter("@Stock", DbType.Int64){ Value = product.Stock },
                            new SQLiteParameter("@Sku", DbType.String){ Value = product.Sku },
                            new SQLiteParameter("@Weight", DbType.Double){ Value = product.Weight},
                            new SQLiteParameter("@PackageLength", DbType.Double){ Value = product.PackageLength },
                            new SQLiteParameter("@PackageWidth", DbType.Double){ Value =product.PackageWidth },
                            new SQLiteParameter("@PackageHeight", DbType.Double){ Value = product.PackageHeight },
                            new SQLiteParameter("@ShipToDays",DbType.Int64){ Value = product.ShipToDays },
                            new SQLiteParameter("@BrandId",DbType.Int64){Value=product.BrandId},
                            new SQLiteParameter("@BrandName" ,DbType.String){Value=product.BrandName},
                            new SQLiteParameter("@VideoUrl",DbType.String){Value=product.VideoUrl},
                            new SQLiteParameter("@ThumbnailUrl" ,DbType.String){Value=product.ThumbnailUrl},
                            new SQLiteParameter("@VideoUploadId" ,DbType.String){Value=product.VideoUploadId},
                            new SQLiteParameter("@Duration",DbType.Int32){Value=product.Duration},
                            new SQLiteParameter("@SizeChart",DbType.String, 200){Value=product.SizeChart},
                            new SQLiteParameter("@IsSuppSizechart",DbType.Boolean, 1){Value=product.IsSuppSizechart},
                            new SQLiteParameter("@IsVariation",DbType.Boolean, 1){Value=product.IsVariation},
                            new SQLiteParameter("@IsPreorder",DbType.Boolean, 1){Value=product.IsPreorder},
                            new SQLiteParameter("@Sales",DbType.Int64){Value=product.Sales},
                            new SQLiteParameter("@Views",DbType.Int64){Value=product.Views},
                            new SQLiteParameter("@Likes",DbType.Int64){Value=product.Likes},
                            new SQLiteParameter("@RatingStar",DbType.Double){Value=product.RatingStar},
                            new SQLiteParameter("@CmtCount",DbType.Int64){Value=product.CmtCount},
                            new SQLiteParameter("@DiscountId",DbType.Int64){Value=product.DiscountId},
                            new SQLiteParameter("@OnlineCreateTime",DbType.DateTime){Value=product.OnlineCreateTime},
                            new SQLiteParameter("@OnlineUpdateTime",DbType.DateTime){Value=product.OnlineUpdateTime},
                             new SQLiteParameter("@UpdateTime",DbType.DateTime){Value=product.UpdateTime=DateTime.Now},
                             new SQLiteParameter("@VariationAttrJson",DbType.String){Value=product.VariationAttr==null ? string.Empty:JsonConvert.SerializeObject(product.VariationAttr)},
                             new SQLiteParameter("@VariationIds",DbType.String){Value=product.VariationIds},
                             new SQLiteParameter("@ErrorMessage",DbType.String){Value=product.ErrorMessage},
                             new SQLiteParameter("@ProLocalId",DbType.Int64){Value=product.ProLocalId},
                             new SQLiteParameter("@ProductIdentity",DbType.String){Value=product.ProductIdentity},
                             new SQLiteParameter("@IsSingle",DbType.Boolean, 1){Value=product.IsSingle},
                             new SQLiteParameter("@VariationSkus",DbType.String){Value=product.Variations!=null? string.Join(",",product.Variations.Select(s=>s.Sku).Where(w=>!string.IsNullOrWhiteSpace(w))):string.Empty},
                             new SQLiteParameter("@SourceListJson",DbType.String){Value=product.SourceList==null? string.Empty:JsonConvert.SerializeObject(product.SourceList)},
                             new SQLiteParameter("@DescriptionInfo",DbType.String){Value=(product.DescriptionInfo==null?null:JsonConvert.SerializeObject(product.DescriptionInfo))},
                             new SQLiteParameter("@DescriptionType",DbType.Byte){Value = product.DescriptionType}

                        };
                        using (SQLiteCommand command = new SQLiteCommand(sql.ToString(), connection, transaction))
                        {
                            command.Parameters.AddRange(parms);
                            // Parameters bind by name, so their order in the array does not need
                            // to match the SQL text.
                            command.ExecuteNonQuery();
                        }

                        // Child rows are deleted and reinserted under the unchanged ProLocalId. A
                        // null collection clears that table for the product and inserts nothing.
                        this.saveProductVariationInfo(transaction, product.ProLocalId, product.Variations);
                        this.saveProductAttributeInfo(transaction, product.ProLocalId, product.Attributes);
                        this.saveProductLogisticsInfo(transaction, product.ProLocalId, product.Logistics);
                        this.saveProductWholesaleInfo(transaction, product.ProLocalId, product.Wholesales);

                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Rolling back restores the main row and every child table, but UpdateTime
                        // on the caller's object keeps the time it was set to.
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        //关闭数据库
                        connection.Close();
                    }
                }
            }
        }

        #region DAL-SaveProduct

        /// <summary>
        /// Deletes any row with localId, then inserts the product as a new row and writes the new
        /// rowid back to product.ProLocalId. The insert leaves ProLocalId out, so the database
        /// assigns the id and localId is not reused. A null product only deletes.
        /// </summary>
        private void saveProductShopeeProductInfo(SQLiteTransaction transaction, long localId, ShopeeProduct product)
        {
            using (SQLiteCommand command = new SQLiteCommand(string.Format("delete from ShopeeProductInfo where ProLocalId = {0};", localId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                if (product != null)
                {
                    // The select after the insert yields last_insert_rowid() once per table row.
                    // Every row carries the same value, and ExecuteScalar takes the first one.
                    command.CommandText = "insert into ShopeeProductInfo (ProductId,Status,LocalStatus,PushSites,Condition,Title,Detail,CategoryId,CategoryName,ImageUrls,DiscountPrice,Price,Currency,Stock,Sku,Weight,PackageLength1,PackageWidth1,PackageHeight1,ShipToDays,BrandId,BrandName,VideoUrl,ThumbnailUrl,Duration,SizeChart,IsSuppSizechart,IsVariation,IsPreorder,Sales,Views,Likes,RatingStar,CmtCount,DiscountId,OnlineCreateTime,OnlineUpdateTime,UpdateTime,VariationAttrJson,VariationIds,ErrorMessage,ProductIdentity,IsSingle,VariationSkus,Mark,SourceListJson,DescriptionInfo,DescriptionType) values (@ProductId,@Status,@LocalStatus,@PushSites,@Condition,@Title,@Detail,@CategoryId,@CategoryName,@ImageUrls,@DiscountPrice,@Price,@Currency,@Stock,@Sku,@Weight,@PackageLength,@PackageWidth,@PackageHeight,@ShipToDays,@BrandId,@BrandName,@VideoUrl,@ThumbnailUrl,@Duration,@SizeChart,@IsSuppSizechart,@IsVariation,@IsPreorder,@Sales,@Views,@Likes,@RatingStar,@CmtCount,@DiscountId,@OnlineCreateTime,@OnlineUpdateTime,@UpdateTime,@VariationAttrJson,@VariationIds,@ErrorMessage,@ProductIdentity,@IsSingle,@VariationSkus,@Mark,@SourceListJson,@DescriptionInfo,@DescriptionType); select last_insert_rowid() from ShopeeProductInfo;";

                    // Marks are filtered and joined exactly as in UpdateProduct, so the same Mark
                    // text results from either path.
                    string jmark = string.Empty;
                    if (product.Marks != null)
                    {
                        MemberMark[] keptMarks = product.Marks.Where(m => m.SeqId != 8).ToArray();
                        jmark = ContractHelper.marksJion(keptMarks);
                    }
                    command.Parameters.Add(new SQLiteParameter("@Mark", DbType.String) { Value = jmark });

                    // ProductId may be null at this point because of SaveProduct's check.
                    command.Parameters.Add(new SQLiteParameter("@ProductId", DbType.Int64) { Value = product.ProductId });
                    command.Parameters.Add(new SQLiteParameter("@Status", DbType.Byte) { Value = product.OnlineStatus });
                    command.Parameters.Add(new SQLiteParameter("@LocalStatus", DbType.Byte) { Value = product.LocalStatus });
                    command.Parameters.Add(new SQLiteParameter("@PushSites", DbType.String) { Value = JsonConvert.SerializeObject(product.PushSites) });
                    command.Parameters.Add(new SQLiteParameter("@Condition", DbType.Byte) { Value = product.Condition });
                    command.Parameters.Add(new SQLiteParameter("@Title", DbType.String) { Value = product.Subject });
                    command.Parameters.Add(new SQLiteParameter("@Detail", DbType.String) { Value = product.Detail });
                    command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int64) { Value = product.CategoryId });
                    command.Parameters.Add(new SQLiteParameter("@CategoryName", DbType.String) { Value = product.CategoryName });
                    // Image URIs are joined with commas, the form that GetImages and the summary
                    // mapper split apart again. A null Images stores an empty string.
                    command.Parameters.Add(new SQLiteParameter("@ImageUrls", DbType.String) { Value = string.Join(",", product.Images?.Select(o => o.ImageUri) ?? new string[0]) });
                    command.Parameters.Add(new SQLiteParameter("@DiscountPrice", DbType.Double) { Value = product.DiscountPrice });
                    command.Parameters.Add(new SQLiteParameter("@Price", DbType.Double) { Value = product.Price });
                    command.Parameters.Add(new SQLiteParameter("@Currency", DbType.String) { Value = product.Currency });
                    command.Parameters.Add(new SQLiteParameter("@Stock", DbType.Int64) { Value = product.Stock });
                    command.Parameters.Add(new SQLiteParameter("@Sku", DbType.String) { Value = product.Sku });
                    command.Parameters.Add(new SQLiteParameter("@Weight", DbType.Double) { Value = product.Weight });
                    // The caller's package sizes are bound to the 1-suffixed columns named in the
                    // INSERT, and the unsuffixed columns are not listed there.
                    command.Parameters.Add(new SQLiteParameter("@PackageLength", DbType.Double) { Value = product.PackageLength });
                    command.Parameters.Add(new SQLiteParameter("@PackageWidth", DbType.Double) { Value = product.PackageWidth });
                    command.Parameters.Add(new SQLiteParameter("@PackageHeight", DbType.Double) { Value = product.PackageHeight });
                    command.Parameters.Add(new SQLiteParameter("@ShipToDays", DbType.Int64) { Value = product.ShipToDays });
                    command.Parameters.Add(new SQLiteParameter("@BrandId", DbType.Int64) { Value = product.BrandId });
                    command.Parameters.Add(new SQLiteParameter("@BrandName", DbType.String) { Value = product.BrandName });
                    command.Parameters.Add(new SQLiteParameter("@VideoUrl", DbType.String) { Value = product.VideoUrl });
                    command.Parameters.Add(new SQLiteParameter("@ThumbnailUrl", DbType.String) { Value = product.ThumbnailUrl });
                    command.Parameters.Add(new SQLiteParameter("@Duration", DbType.Int32) { Value = product.Duration });
                    command.Parameters.Add(new SQLiteParameter("@SizeChart", DbType.String) { Value = product.SizeChart });
                    command.Parameters.Add(new SQLiteParameter("@IsSuppSizechart", DbType.Boolean) { Value = product.IsSuppSizechart });
                    command.Parameters.Add(new SQLiteParameter("@IsVariation", DbType.Boolean) { Value = product.IsVariation });
                    command.Parameters.Add(new SQLiteParameter("@IsPreorder", DbType.Boolean) { Value = product.IsPreorder });
                    command.Parameters.Add(new SQLiteParameter("@Sales", DbType.Int64) { Value = product.Sales });
                    command.Parameters.Add(new SQLiteParameter("@Views", DbType.Int64) { Value = product.Views });
                    command.Parameters.Add(new SQLiteParameter("@Likes", DbType.Int64) { Value = product.Likes });
                    command.Parameters.Add(new SQLiteParameter("@RatingStar", DbType.Double) { Value = product.RatingStar });
                    command.Parameters.Add(new SQLiteParameter("@CmtCount", DbType.Int64) { Value = product.CmtCount });
                    command.Parameters.Add(new SQLiteParameter("@DiscountId", DbType.Int64) { Value = product.DiscountId });
                    command.Parameters.Add(new SQLiteParameter("@OnlineCreateTime", DbType.DateTime) { Value = product.OnlineCreateTime });
                    command.Parameters.Add(new SQLiteParameter("@OnlineUpdateTime", DbType.DateTime) { Value = product.OnlineUpdateTime });
                    // VariationAttrJson is stored only for a non-empty collection; null or empty
                    // stores NULL, while UpdateProduct stores an empty string for null.
                    if (product.VariationAttr != null && product.VariationAttr?.Count > 0)
                        command.Parameters.Add(new SQLiteParameter("@VariationAttrJson", DbType.String) { Value = JsonConvert.SerializeObject(product.VariationAttr) });
                    else
                        command.Parameters.Add(new SQLiteParameter("@VariationAttrJson", DbType.String) { Value = null });
                    command.Parameters.Add(new SQLiteParameter("@VariationIds", DbType.String) { Value = product.VariationIds });
                    command.Parameters.Add(new SQLiteParameter("@ErrorMessage", DbType.String) { Value = product.ErrorMessage });
                    // UpdateTime is set to now on the product object as well as in the row, so the
                    // caller sees the saved time.
                    command.Parameters.Add(new SQLiteParameter("@UpdateTime", DbType.DateTime) { Value = product.UpdateTime = DateTime.Now });
                    command.Parameters.Add(new SQLiteParameter("@ProductIdentity", DbType.String) { Value = product.ProductIdentity });
                    command.Parameters.Add(new SQLiteParameter("@IsSingle", DbType.Boolean) { Value = product.IsSingle });
                    // VariationSkus joins the non-blank variation SKUs, as in UpdateProduct, but
                    // stores NULL when there are no variations instead of an empty string.
                    if (product.Variations != null && product.Variations.Any())
                        command.Parameters.Add(new SQLiteParameter("@VariationSkus", DbType.String) { Value = string.Join(",", product.Variations.Select(s => s.Sku).Where(w => !string.IsNullOrWhiteSpace(w))) });
                    else
                        command.Parameters.Add(new SQLiteParameter("@VariationSkus", DbType.String) { Value = null });
                    // SourceList is serialised only when IsEmptyAndGreaterThanZero returns true;
                    // otherwise NULL is stored.
                    if (product.SourceList != null && product.SourceList.IsEmptyAndGreaterThanZero())
                        command.Parameters.Add(new SQLiteParameter("@SourceListJson", DbType.String) { Value = JsonConvert.SerializeObject(product.SourceList) });
                    else
                        command.Parameters.Add(new SQLiteParameter("@SourceListJson", DbType.String) { Value = null });
                    // DescriptionInfo is serialised whenever it is non-null, and DescriptionType
                    // is stored beside it as a byte for the reader's fallback check.
                    if (product.DescriptionInfo != null)
                        command.Parameters.Add(new SQLiteParameter("@DescriptionInfo", DbType.String) { Value = JsonConvert.SerializeObject(product.DescriptionInfo) });
                    else
                        command.Parameters.Add(new SQLiteParameter("@DescriptionInfo", DbType.String) { Value = null });
                    command.Parameters.Add(new SQLiteParameter("@DescriptionType", DbType.Byte) { Value = product.DescriptionType });
                    command.CommandType = CommandType.Text;
                    // ExecuteScalar runs the insert and the trailing select, and Convert.ToInt32
                    // narrows the long rowid to the int ProLocalId that SaveProduct then uses for
                    // the child saves.
                    product.ProLocalId = Convert.ToInt32(command.ExecuteScalar());
                }
            }
        }

        // Variation相关的处理
        private void saveProductVariationInfo(SQLiteTransaction transaction, long localId, ReadOnlyCollection<ShopeeVariation> propertyList)
        {
            // Replaces the variations of localId. The delete runs first on this command, which is
            // then reused for the insert, with its parameters defined once and refilled for each
            // variation.
            using (SQLiteCommand command = new SQLiteCommand(string.Format("delete from VariationInfo where ProLocalId = {0};", localId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                //将VariationList添加到数据库
                if (propertyList != null)
                {
                    command.CommandText = "insert into VariationInfo (ProLocalId,VariationId,Name,VariationValue1,VariationValue2," +
                        "Status,Sku,Stock,Price,DiscountPrice,OnlineCreateTime,OnlineUpdateTime,UpdateTime) values " +
                        "(@ProLocalId,@VariationId,@Name,@VariationValue1,@VariationValue2,@Status,@Sku,@Stock,@Price,@DiscountPrice,@OnlineCreateTime,@OnlineUpdateTime,@UpdateTime)";

                    // ProLocalId is bound once for every row, so only the other parameters change
                    // from one variation to the next.
                    command.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.Int64) { Value = localId });
                    command.Parameters.Add(new SQLiteParameter("@VariationId", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@VariationValue1", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@VariationValue2", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@Status", DbType.Byte));
                    command.Parameters.Add(new SQLiteParameter("@Sku", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@Stock", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@Price", DbType.Double));
                    command.Parameters.Add(new SQLiteParameter("@DiscountPrice", DbType.Double));
                    command.Parameters.Add(new SQLiteParameter("@OnlineCreateTime", DbType.DateTime));
                    command.Parameters.Add(new SQLiteParameter("@OnlineUpdateTime", DbType.DateTime));
                    command.Parameters.Add(new SQLiteParameter("@UpdateTime", DbType.DateTime));

                    // Each iteration sets every per-row parameter before it executes, so no value
                    // carries over from the previous variation. An empty collection leaves the
                    // product with no variations.
                    for (int i = 0; i < propertyList.Count(); i++)
                    {
                        command.Parameters["@VariationId"].Value = propertyList[i].VariationId;
                        command.Parameters["@Name"].Value = propertyList[i].Name;
                        command.Parameters["@Status"].Value = propertyList[i].Status;
                        command.Parameters["@VariationValue1"].Value = propertyList[i].VariationValue1;
                        command.Parameters["@VariationValue2"].Value = propertyList[i].VariationValue2;
                        command.Parameters["@Sku"].Value = propertyList[i].Sku;
                        command.Parameters["@Stock"].Value = propertyList[i].Stock;
                        command.Parameters["@Price"].Value = propertyList[i].Price;
                        command.Parameters["@DiscountPrice"].Value = propertyList[i].DiscountPrice;
                        command.Parameters["@OnlineCreateTime"].Value = propertyList[i].OnlineCreateTime;
                        command.Parameters["@OnlineUpdateTime"].Value = propertyList[i].OnlineUpdateTime;
                        // UpdateTime is set to now on the caller's variation object and stored in
                        // the same step.
                        command.Parameters["@UpdateTime"].Value = propertyList[i].UpdateTime = DateTime.Now;

                        command.ExecuteNonQuery();
                    }
                }
            }

        }

        //属性
        private void saveProductAttributeInfo(SQLiteTransaction transaction, long localId, ShopeeAttribute[] propertyList)
        {
            // Replaces the attributes of localId with the same delete-then-reuse pattern. Each
            // SelectValues is written as JSON into AttrValues, and the older AttrValue column is
            // never written here.
            using (SQLiteCommand command = new SQLiteCommand(string.Format("delete from AttributeInfo where ProLocalId = {0};", localId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                //将AttributeList添加到数据库
                if (propertyList != null)
                {
                    command.CommandText = "insert into AttributeInfo (ProLocalId,AttrId,AttrValues,AttrType,IsRequired) values (@ProLocalId,@AttrId,@AttrValues,@AttrType,@IsRequired)";

                    command.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.Int64) { Value = localId });
                    command.Parameters.Add(new SQLiteParameter("@AttrId", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@AttrValues", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@AttrType", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@IsRequired", DbType.Boolean));

                    for (int i = 0; i < propertyList.Count(); i++)
                    {
                        command.Parameters["@AttrId"].Value = propertyList[i].AttrId;
                        // A null SelectValues serialises to the text null, which the reader passes
                        // to the JSON branch because it is not empty.
                        command.Parameters["@AttrValues"].Value = JsonConvert.SerializeObject(propertyList[i].SelectValues);
                        command.Parameters["@AttrType"].Value = propertyList[i].AttrType;
                        command.Parameters["@IsRequired"].Value = propertyList[i].IsRequired;

                        command.ExecuteNonQuery();
                    }
                }
            }

        }

        //物流
        private void saveProductLogisticsInfo(SQLiteTransaction transaction, long localId, ShopeeLogistics[] propertyList)
        {
            // Replaces the logistics rows of localId. All seven per-row values are refilled before
            // each insert.
            using (SQLiteCommand command = new SQLiteCommand(string.Format("delete from LogisticsInfo where ProLocalId = {0};", localId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                if (propertyList != null)
                {
                    command.CommandText = "insert into LogisticsInfo (ProLocalId,LogisticsId,LogisticsName,IsEnabled,ShippingFee,SizeId,IsFree,EstimatedShippingFee) values (@ProLocalId,@LogisticsId,@LogisticsName,@IsEnabled,@ShippingFee,@SizeId,@IsFree,@EstimatedShippingFee)";

                    command.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.Int64) { Value = localId });
                    command.Parameters.Add(new SQLiteParameter("@LogisticsId", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@LogisticsName", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("@IsEnabled", DbType.Boolean));
                    command.Parameters.Add(new SQLiteParameter("@ShippingFee", DbType.Double));
                    command.Parameters.Add(new SQLiteParameter("@SizeId", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@IsFree", DbType.Boolean));
                    command.Parameters.Add(new SQLiteParameter("@EstimatedShippingFee", DbType.Double));

                    for (int i = 0; i < propertyList.Count(); i++)
                    {
                        command.Parameters["@LogisticsId"].Value = propertyList[i].LogisticsId;
                        command.Parameters["@LogisticsName"].Value = propertyList[i].LogisticsName;
                        command.Parameters["@IsEnabled"].Value = propertyList[i].IsEnabled;
                        command.Parameters["@ShippingFee"].Value = propertyList[i].ShippingFee;
                        // SizeId, IsEnabled, IsFree and both fees come from the logistics object
                        // as they stand, and null or default values are stored unchanged.
                        command.Parameters["@SizeId"].Value = propertyList[i].SizeId;
                        command.Parameters["@IsFree"].Value = propertyList[i].IsFree;
                        command.Parameters["@EstimatedShippingFee"].Value = propertyList[i].EstimatedShippingFee;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        //批发价
        private void saveProductWholesaleInfo(SQLiteTransaction transaction, long localId, ShopeeWholesale[] propertyList)
        {
            // Replaces the wholesale tiers of localId. MinStock and MaxStock go into the Min and
            // Max columns that GetWholesaleTable reads.
            using (SQLiteCommand command = new SQLiteCommand(string.Format("delete from WholesaleInfo where ProLocalId = {0};", localId), transaction.Connection, transaction))
            {
                command.ExecuteNonQuery();
                if (propertyList != null)
                {
                    command.CommandText = "insert into WholesaleInfo (ProLocalId,Min,Max,Price) values (@ProLocalId,@Min,@Max,@Price)";

                    command.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.Int64) { Value = localId });
                    command.Parameters.Add(new SQLiteParameter("@Min", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@Max", DbType.Int64));
                    command.Parameters.Add(new SQLiteParameter("@Price", DbType.Double));

                    for (int i = 0; i < propertyList.Count(); i++)
                    {
                        command.Parameters["@Min"].Value = propertyList[i].MinStock;
                        command.Parameters["@Max"].Value = propertyList[i].MaxStock;
                        command.Parameters["@Price"].Value = propertyList[i].Price;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
        #endregion SaveProduct
        #endregion

        /// <summary>
        /// Rewrites only the PushSites column. The row is found by the online ProductId, not
        /// ProLocalId, so every row with that ProductId is updated, and rows whose ProductId is
        /// NULL cannot be reached this way.
        /// </summary>
        public bool SavePushSiteInfo(long productId, CnscProductPublishedResult[] results)
        {
            DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        string sql = "Update ShopeeProductInfo set PushSites=@PushSites where ProductId=@ProductId";

                        SQLiteParameter[] parms = new SQLiteParameter[]{                            
                            new SQLiteParameter("@ProductId", DbType.Int64){ Value = productId },                       
                            new SQLiteParameter("@PushSites",DbType.String){Value=JsonConvert.SerializeObject(results)}                     
                        };

                        using (SQLiteCommand command = new SQLiteCommand(sql, connection, transaction))
                        {
                            command.Parameters.AddRange(parms);
                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                        // Returns true even when no row matched productId, because the
                        // affected-row count is not read.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        //关闭数据库
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 设置标记
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public bool SetMark(Dictionary<long, IList<MemberMark>> dict)
        {
            // Applies all mark changes in one transaction. Each dictionary key is a ProLocalId
            // whose list replaces that product's Mark text, so one failing update rolls back every
            // entry. An empty dictionary commits nothing and returns true.
            DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        foreach (var kv in dict)
                        {
                            // Every update runs on the shared transaction, so none of the changes
                            // is visible until the commit below.
                            this.setMark(kv.Key, kv.Value, transaction);
                        }

                        transaction.Commit();
                        return true;

                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        //关闭数据库
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes one product's Mark text. A null list stores an empty string, which clears the
        /// marks, and marks whose SeqId is 8 are filtered out as in the save paths.
        /// </summary>
        private void setMark(long Id, IEnumerable<MemberMark> markList, SQLiteTransaction transaction)
        {
            string jmark = string.Empty;
            if (markList != null)
            {
                MemberMark[] keptMarks = markList.Where(m => m.SeqId != 8).ToArray();
                jmark = ContractHelper.marksJion(keptMarks);
            }

            // The id is formatted into the SQL text, while the mark text is bound through @Mark.
            using (SQLiteCommand command = new SQLiteCommand
                (string.Format("update ShopeeProductInfo set Mark=@Mark  where ProLocalId={0};", Id)
                , transaction.Connection,transaction))
            {
                command.Parameters.Add(new SQLiteParameter("@Mark", DbType.String) { Value = jmark });
                command.CommandType = CommandType.Text;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rewrites only SourceListJson for one ProLocalId. A null array stores an empty string,
        /// which the summary reader treats as having no source list.
        /// </summary>
        public bool SaveProductSourceList(int proLocalId, ShopeeProductSource[] results)
        {
            DBLock.WaitOne();
            using (SQLiteConnection connection = this.createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = connection.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        string sql = "Update ShopeeProductInfo set SourceListJson=@SourceListJson where ProLocalId=@ProLocalId";

                        SQLiteParameter[] parms = new SQLiteParameter[]{
                            new SQLiteParameter("@ProLocalId", DbType.Int64){ Value = proLocalId },
                            new SQLiteParameter("@SourceListJson",DbType.String){Value=results==null?string.Empty:JsonConvert.SerializeObject(results)}
                        };

                        using (SQLiteCommand command = new SQLiteCommand(sql, connection, transaction))
                        {
                            command.Parameters.AddRange(parms);
                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                        // True means the commit succeeded, even if no row had that ProLocalId.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.ShopListing].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        // The event is released on success and on failure, as in the other write
                        // methods.
                        DBLock.Set();
                        //关闭数据库
                        connection.Close();
                    }
                }
            }
        }
        #endregion
    }
}
