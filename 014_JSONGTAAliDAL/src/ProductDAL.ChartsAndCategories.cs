/*
 * Reads and writes product-related SQLite tables: SKU properties found by definition name, SKU
 * image URLs, product size-chart ids, product videos, the category tree and car cascade data. Each
 * method opens its own connection and disposes it before returning. The connection comes from
 * createSQLiteConnection, from CurrentShop.ProductConnectionString, or from the MainDB string of a
 * shop passed in. The writers SaveCategoryList and UpdateCarCascadeDatas wait on the shared DBLock
 * and set it again in finally, so those two run one at a time. Most failures are shown through
 * StaticConfiguration.DatabaseShowMessage and rethrown. GetVideoList, GetCategory and
 * GetCategoryCount return an empty or default value instead, and SaveCategoryList shows the
 * message without rethrowing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Web;
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using VideoInfo = JSON.GTA.Entity.VideoInfo;

namespace JSON.GTA.Ali.DAL
{
    public partial class ProductDAL: IProductDAL
    {
        #region Get
        /// <summary>
        /// 通过属性名字搜索属性ID
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public List<long> SelectDEFINITION_NAME(string text)
        {
            try
            {
                using (var connection = createSQLiteConnection())
                {
                    connection.Open();
                    using (var cmd = new SQLiteCommand("select * from ALI_SKU_PROPERTY where DEFINITION_NAME like @DEFINITION_NAME", connection))
                    {
                        // The text is wrapped in % wildcards, so any DEFINITION_NAME containing it
                        // matches. An empty text matches every row with a non-null name, and % or
                        // _ typed in the text also act as wildcards.
                        cmd.Parameters.Add(new SQLiteParameter("@DEFINITION_NAME", System.Data.DbType.String) {Value="%"+text+"%" });
                        using (var reader = cmd.ExecuteReader())
                        {
                            var items = new List<long>();
                            while (reader.Read())
                            {
                                items.Add(reader.GetInt64("PRO_LOCAL_ID", 0));
                            }
                            // Several property rows can carry the same PRO_LOCAL_ID, so duplicates
                            // are dropped; ids 5, 7, 5 come back as 5 and 7 once each.
                            return items.Distinct().ToList();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MainDB].ConnectionString);
                // The message is shown first, then the bare throw passes the original exception
                // with its stack trace on to the caller.
                throw;
            }
        }

        /// <summary>
        /// 通过属性ID搜索相关链接
        /// </summary>
        /// <param name="seqId"></param>
        /// <returns></returns>
        public List<string> SelectSkuImagesById(int seqId)
        {
            try
            {
                using (var connection = createSQLiteConnection())
                {
                    connection.Open();
                    using (var cmd = new SQLiteCommand("select [SkuImageURL] from ALI_SKU_PROPERTY where PRO_LOCAL_ID = @Id", connection))
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@Id", System.Data.DbType.String) { Value = seqId });
                        using (var reader = cmd.ExecuteReader())
                        {
                            var items = new List<string>();
                            while (reader.Read())
                            {
                                // Each row's SkuImageURL text is parsed by getProductImages into
                                // image items, and only their ImageUri values are collected.
                                var skuImgItem = getProductImages(reader.GetString("SkuImageURL"), string.Empty);
                                // Items are added only when
                                // LinqExtension.IsEmptyAndGreaterThanZero accepts the parsed
                                // result; otherwise the row adds nothing.
                                if(LinqExtension.IsEmptyAndGreaterThanZero(skuImgItem))
                                    items.AddRange(skuImgItem.Select(o=>o.ImageUri).ToArray());
                            }
                            // The same image URL can appear under several rows with this id, and
                            // each URL is kept once.
                            return items.Distinct().ToList();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MainDB].ConnectionString);
                throw;
            }
        }

        /// <summary>
        /// 读取所有的尺码表
        /// </summary>
        /// <returns></returns>
        public IList<ProductSizeChart> ReadAllSizeChart()
        {
            try
            {
                // Selects every column of every ali_product row through
                // CurrentShop.ProductConnectionString, while errors are still reported with the
                // MainDB connection string.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("select * ");
                sb.Append(" FROM ali_product ");

                IList<ProductSizeChart> items = new System.Collections.Generic.List<ProductSizeChart>();
                var ds = SqliteHelper.ExecuteDataSet(CurrentShop.ProductConnectionString, System.Data.CommandType.Text, sb.ToString());
                // The null check only guards the loop. Tables[0] holds the single result set of
                // the select.
                if (ds != null)
                {
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        // Each product row yields one ProductSizeChart carrying only its
                        // SizeChartId, so the list has one entry per product; GetEntitySizeChart
                        // does not set CategoryId.
                        var entity = GetEntitySizeChart(dr);
                        items.Add(entity);
                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MainDB].ConnectionString);
                throw;
            }
        }
        /// <summary>
        /// 保存尺码表：每个尺码表写到其类目下的产品
        /// </summary>
        public void SaveAllSizeChart(IEnumerable<ProductSizeChart> items)
        {
            // All updates run in one transaction on the product database. An exception escapes
            // before Commit, so none of the item updates is committed.
            using (var conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction())
                {
                    foreach (var item in items)
                    {
                        // Each item rewrites SizeChartId on every product of its category. When
                        // two items share a CategoryId, the later one in the sequence wins.
                        SqliteHelper.ExecuteNonQuery(tran, System.Data.CommandType.Text, "update ali_product set SizeChartId=@SizeChartId where CATEGORY_ID=@CategoryId",
                            new SQLiteParameter("@SizeChartId", System.Data.DbType.Int64) { Value = item.SizeChartId },
                            new SQLiteParameter("@CategoryId", System.Data.DbType.Int64) { Value = item.CategoryId });
                    }
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Maps one row to a ProductSizeChart. An empty SizeChartId text, which a DBNull also
        /// produces through ToString, leaves the id unset; a null row yields null instead of an
        /// entity.
        /// </summary>
        private ProductSizeChart GetEntitySizeChart(System.Data.DataRow dr)
        {
            ProductSizeChart sizeChart = new ProductSizeChart();
            if (dr != null)
            {
                if (dr["SizeChartId"].ToString() != "")
                {
                    // long.Parse throws on non-numeric text, and that exception reaches the catch
                    // in ReadAllSizeChart.
                    sizeChart.SizeChartId = long.Parse(dr["SizeChartId"].ToString());
                }
                return sizeChart;
            }
            else
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Reads from the MainDB of the shop passed in, not CurrentShop, and uses only the first
        /// video in each product's JSON array.
        /// </summary>
        public List<VideoInfo> GetVideoList(OnlineShop onlineShop)
        {
            using (var connection = new SQLiteConnection(onlineShop.Databases[DatabaseType.MainDB].ConnectionString))
            {
                connection.Open();
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        // In effect this keeps every row whose videoinfos is not NULL, empty
                        // strings included; the whitespace check below removes those.
                        command.CommandText = "select videoinfos from ali_product where videoinfos is not null or  videoinfos<>''";
                        using (var da = new SQLiteDataAdapter(command))
                        {
                            var dt = new System.Data.DataTable();
                            da.Fill(dt);
                            var list = new List<VideoInfo>();
                            foreach (System.Data.DataRow item in dt.Rows)
                            {
                                var entity = new VideoInfo();
                                // A NULL column comes back from a DataRow as DBNull.Value, not
                                // null, so this check always passes. DBNull then becomes an empty
                                // string in the next check and is skipped there.
                                if (item["videoinfos"] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(item["videoinfos"]?.ToString() ?? ""))
                                    {
                                        // The column holds a JSON array of VideoInfo. For example,
                                        // [{"MediaId":"m1","PosterUrl":"p1"}] becomes an entry
                                        // with VideoUploadId m1 and ThumbnailUrl p1. A product
                                        // whose first element lacks either value is skipped, and
                                        // later elements are never read.
                                        var vedioInfo = JsonConvert.DeserializeObject<VideoInfo[]>(item["VideoInfos"].ToString());
                                        if (null != vedioInfo && vedioInfo.Count() > 0 && !string.IsNullOrWhiteSpace(vedioInfo[0].MediaId) && !string.IsNullOrWhiteSpace(vedioInfo[0].PosterUrl))
                                        {
                                            entity.VideoUploadId = vedioInfo[0].MediaId;
                                            entity.ThumbnailUrl = vedioInfo[0].PosterUrl;
                                            list.Add(entity);
                                        }
                                    }
                                }
                            }
                            return list;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including malformed JSON in a single row, discards the entries
                    // already collected and returns an empty list without reporting the error.
                    return new List<VideoInfo>();
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        #region 分类
        /// <summary>
        /// 读取分类列表
        /// </summary>
        /// <param name="langguage">语言</param>
        /// <returns></returns>
        public List<AliProductCategory> GetCategoryList(LanguageSwitcher langguage)
        {
            using (var connection=createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    // The inner join leaves out categories without a level row. Sorting by parent
                    // id and then ORDER_NUM brings siblings together in the order SaveCategoryList
                    // stored. The result is a flat list, with the tree kept only in
                    // ParentCategoryId.
                    using (var cmd = new SQLiteCommand("select C.[CATEGORY_ID],C.[NAME],C.[CATEGORY_ISLEAF],L.[CATEGORY_PARENTID],L.[ORDER_NUM] from ALI_PRODUCT_CATEGORY C,ALI_PRODUCT_CATEGORY_LEVEL L where C.CATEGORY_ID=L.CATEGORY_ID order by L.[CATEGORY_PARENTID],L.[ORDER_NUM]", connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            var list = new List<AliProductCategory>();
                            while (reader.Read())
                            {
                                var category = new AliProductCategory();
                                category.Language = langguage;
                                category.ID = reader.GetInt64("CATEGORY_ID", 0);
                                category.Isleaf = reader.GetBoolean("CATEGORY_ISLEAF", true);
                                // The stored NAME text is turned back into the Names dictionary by
                                // MultiLanguage.ConvertStringToDic, the counterpart of the
                                // ConvertDicToString call used when saving.
                                category.Names = MultiLanguage.ConvertStringToDic(reader.GetString("NAME"));

                                category.ParentCategoryId = reader.GetInt64("CATEGORY_PARENTID", 0);
                                // ORDER_NUM is narrowed to int; SaveCategoryList writes it from an
                                // int counter, so stored values fit.
                                category.OrderNum = (int)reader.GetInt64("ORDER_NUM");
                                list.Add(category);
                            }
                            return list;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MainDB].ConnectionString);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        public void SaveCategoryList(AliProductCategory[] categoryList)
        {
            // Waits for the shared DBLock before touching the connection. The finally block sets
            // it again, so a failed save still lets the next writer in.
            DBLock.WaitOne();
            using (var conn=createSQLiteConnection())
            {
                SQLiteTransaction tran = null;
                try
                {
                    conn.Open();
                    tran = conn.BeginTransaction();
                    using (var cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        cmd.Transaction = tran;
                        // Both tables are emptied before the whole tree is written again inside
                        // the same transaction, so a failing insert rolls back to the previous
                        // tree.
                        cmd.CommandText = "delete from ALI_PRODUCT_CATEGORY_LEVEL";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "delete from ALI_PRODUCT_CATEGORY";
                        cmd.ExecuteNonQuery();
                        // Top-level categories are stored with parent id 0.
                        SaveCategoryList(0, categoryList, cmd);
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // tran is still null when Open or BeginTransaction failed, hence the
                    // conditional rollback. The exception is only shown, not rethrown, so the
                    // method returns normally after a failure.
                    tran?.Rollback();
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MainDB].ConnectionString);
                }
                finally
                { 
                    DBLock.Set();                
                }
            }
        }
        /// <summary>
        /// 查找一个类目的ID是否已经存在
        /// </summary>
        public bool GetCategory(long categoryId)
        {
            using (var connection = createSQLiteConnection())
            {
                connection.Open();


                try
                {
                    using (var cmd = new SQLiteCommand("select count(*) from ALI_PRODUCT_CATEGORY where CATEGORY_ID=@CATEGORY_ID", connection))
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.Add(new SQLiteParameter("@CATEGORY_ID", System.Data.DbType.Int64) { Value = categoryId });
                        // count(*) for this id; anything above zero means the id is stored.
                        return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                    }
                }
                catch (Exception ex)
                {
                    // Any error, including a missing table, returns false, the same answer as an
                    // unknown id.
                    return false;
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Writes categories depth-first: a category's row and level row, then all its children,
        /// then its next sibling. Roots A and B with C under A give level rows (A, parent 0, order
        /// 0), (C, parent A, order 0), (B, parent 0, order 1). A null list or null ChildCategories
        /// ends that branch.
        /// </summary>
        private void SaveCategoryList(long parentCategoryId, AliProductCategory[] categoryList, SQLiteCommand command)
        {
            if (categoryList != null)
            {
                int i = 0;
                foreach (var c in categoryList)
                {
                    command.CommandText = "REPLACE  INTO ALI_PRODUCT_CATEGORY (CATEGORY_ID ,CATEGORY_ISLEAF ,NAME ) VALUES (@CATEGORY_ID,@CATEGORY_ISLEAF,@NAME);\r\n";
                    // The one command is reused for every statement, so its parameters are cleared
                    // before each new set is added.
                    command.Parameters.Clear();
                    command.Parameters.Add(new SQLiteParameter("@CATEGORY_ID", System.Data.DbType.Int64) { Value = c.ID });
                    command.Parameters.Add(new SQLiteParameter("@CATEGORY_ISLEAF", System.Data.DbType.Int32) { Value = c.Isleaf ? 1 : 0 });
                    command.Parameters.Add(new SQLiteParameter("@NAME", System.Data.DbType.String) { Value = MultiLanguage.ConvertDicToString(c.Names) });
                    command.ExecuteNonQuery();
                    // The sibling index overwrites OrderNum on the caller's objects, so after
                    // saving they hold the positions written to the database.
                    c.OrderNum = i;
                    command.CommandText = "REPLACE INTO ALI_PRODUCT_CATEGORY_LEVEL (CATEGORY_ID ,CATEGORY_PARENTID ,ORDER_NUM ) VALUES (@CATEGORY_ID,@CATEGORY_PARENTID,@ORDER_NUM);\r\n";
                    command.Parameters.Clear();
                    command.Parameters.Add(new SQLiteParameter("@CATEGORY_ID", System.Data.DbType.Int64) { Value = c.ID });
                    command.Parameters.Add(new SQLiteParameter("@CATEGORY_PARENTID", System.Data.DbType.Int64) { Value = parentCategoryId });
                    command.Parameters.Add(new SQLiteParameter("@ORDER_NUM", System.Data.DbType.Int32) { Value = c.OrderNum });
                    command.ExecuteNonQuery();
                    command.Parameters.Clear();
                    SaveCategoryList(c.ID, c.ChildCategories, command);
                    i++;
                }
            }
        }
        #endregion

        /// <summary>
        /// 读取分类个数
        /// </summary>
        public int GetCategoryCount()
        {
            using (var conn=createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    using (var cmd = new SQLiteCommand("select count(*) from ALI_PRODUCT_CATEGORY", conn))
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        return Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    // Any error returns 0, the same value as an empty table.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Stores the array, turned into JSON by LinqExtension.ToJsonData, in the CarCascadeDatas
        /// column of the product with this PRO_LOCAL_ID. It runs under DBLock and in its own
        /// transaction.
        /// </summary>
        public bool UpdateCarCascadeDatas(long localId, CarCascadeData[] CarCascadeDatas)
        {
            DBLock.WaitOne();
            using (var conn = createSQLiteConnection())
            {
                SQLiteTransaction tran = null;
                try
                {
                    conn.Open();
                    tran = conn.BeginTransaction();
                    string sql = "Update ALI_PRODUCT set CarCascadeDatas=@CarCascadeDatas where PRO_LOCAL_ID=@PRO_LOCAL_ID";
                    var parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@PRO_LOCAL_ID",System.Data.DbType.Int64){Value=localId},
                        new SQLiteParameter("@CarCascadeDatas", System.Data.DbType.String){Value=LinqExtension.ToJsonData(CarCascadeDatas)},
                    };
                    using (var command = new SQLiteCommand(sql, conn, tran))
                    {
                        command.Parameters.AddRange(parameters);
                        command.ExecuteNonQuery();
                    }
                    tran.Commit();
                    // Returns true even when no product has this id, since the affected row count
                    // is not checked; failures throw instead of returning false.
                    return true;
                }
                catch (Exception ex)
                {
                    // Rolls back only when the transaction was begun; the error is then shown and
                    // rethrown.
                    tran?.Rollback();
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MainDB].ConnectionString);
                    throw;
                }
                finally
                {
                    // DBLock is set even after a failure, so SaveCategoryList and later calls are
                    // not left waiting.
                    DBLock.Set();
                    conn.Close();
                }
            }
        }


    }
}
