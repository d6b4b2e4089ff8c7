/*
 * Stores and looks up how a source product attribute, keyed by category, name, value and country
 * site, maps to a platform attribute, in a SQLite mapping database opened anew in each call. The
 * constructor can only be called from within the assembly. It takes a shop, fetches that shop's
 * database lock and applies the mapping schema before any method runs. SaveShopeeProductMapping
 * writes a full mapping inside a locked transaction and hands the statement to SaveCategoryList.
 * SaveShopeeProductsMapping records a source value with no target and refreshes its timestamp.
 * SelectShopeeProductMapping turns a matching row into an entity through GetProudcts, and
 * GethopeeProductMapping lists a name's matched values newest first.
 */
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// 产品属性匹配数据存取访问类
    /// </summary>
    public class ProductMapping : IProductMapping
    {
        /// <summary>
        /// 数据库访问锁
        /// </summary>
        private AutoResetEvent DBLock;

        /// <summary>
        /// 访问的店铺对象
        /// </summary>
        private OnlineShop CurrentShop { get; set; }

        /// <summary>
        /// 不准外部实例化
        /// </summary>
        /// <param name="currentShop">店铺</param>
        internal ProductMapping(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            // The lock is looked up by the shop's nickname; it is the one SaveShopeeProductMapping
            // waits on and releases.
            this.DBLock = DALHelper.GetCurrentDBLock(currentShop.Nickname);
            // Schema setup runs on every construction, so ShopeeSchema.MappingSql has been applied
            // to the mapping database before any query here touches shopeeAttributeMapping.
            ShopeeSchema.Ensure(DatabaseInfo.ShopeeMappingDB.ConnectionString, ShopeeSchema.MappingSql);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="shopeeProductMapping">属性匹配实体对象</param>
        public void SaveShopeeProductMapping(ShopeeProductMapping shopeeProductMapping)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.ShopeeMappingDB.ConnectionString))
            {
                // WaitOne blocks until the lock is signalled. The finally block calls Set, so
                // every exit path, including a failed write, hands the lock to the next waiter.
                DBLock.WaitOne();
                using (SQLiteTransaction trans = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand())
                        {
                            command.Connection = conn;
                            // Binding both the connection and the transaction makes
                            // SaveCategoryList's statement run inside this transaction.
                            command.Transaction = trans;

                            this.SaveCategoryList(shopeeProductMapping, command);
                            // Commit is reached only after the statement succeeds; an exception
                            // skips it and goes to the rollback.
                            trans.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the write is undone and the message is shown along with the
                        // mapping database's connection string. The exception is then rethrown, so
                        // callers still see it.
                        trans.Rollback(); 
                        StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.ShopeeMappingDB.ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 执行新增或替换属性匹配
        /// </summary>
        /// <param name="shopeeProductMapping">属性匹配实体对象</param>
        /// <param name="command">数据库命令对象</param>
        private void SaveCategoryList(ShopeeProductMapping shopeeProductMapping, SQLiteCommand command)
        {
            // Under SQLite's REPLACE, any existing row that conflicts with the new one on a
            // primary or unique key is removed before the insert, so saving the same key twice
            // leaves a single row with the latest target values. UpdateTime is not among the
            // columns written.
            command.CommandText = "replace  into shopeeAttributeMapping (ProductCategoryId,SourceAttrName,SourceAttrValue,TargetAttrId,TargetAttrValue,CountrySite) VALUES (@ProductCategoryId,@SourceAttrName,@SourceAttrValue,@TargetAttrId,@TargetAttrValue,@CountrySite)";
            command.Parameters.Add(new SQLiteParameter("@ProductCategoryId", DbType.Int64) { Value = shopeeProductMapping.ProductCategoryId });
            command.Parameters.Add(new SQLiteParameter("@SourceAttrName", DbType.String) { Value = shopeeProductMapping.SourceAttrName });
            command.Parameters.Add(new SQLiteParameter("@SourceAttrValue", DbType.String) { Value = shopeeProductMapping.SourceAttrValue });
            command.Parameters.Add(new SQLiteParameter("@TargetAttrId", DbType.Int64) { Value = shopeeProductMapping.TargetAttrId });
            command.Parameters.Add(new SQLiteParameter("@TargetAttrValue", DbType.String) { Value = shopeeProductMapping.TargetAttrValue });
            command.Parameters.Add(new SQLiteParameter("@CountrySite", DbType.String) { Value = shopeeProductMapping.CountrySite });
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// 查询实体
        /// </summary>
        /// <param name="productCategoryId">目录ID</param>
        /// <param name="sourceAttrName">属性名</param>
        /// <param name="sourceAttrValue">属性值</param>
        /// <param name="countrySite">国家站点</param>
        /// <returns></returns>
        public ShopeeProductMapping SelectShopeeProductMapping(long productCategoryId, string sourceAttrName, string sourceAttrValue, string countrySite)
        {
            // Validation runs before any connection is opened. A category id of 0 or below, or a
            // blank attribute name, throws ArgumentOutOfRangeException.
            if (productCategoryId <= 0)
            {
                throw new ArgumentOutOfRangeException("productCategoryId");
            }
            else if (string.IsNullOrWhiteSpace(sourceAttrName))
            {
                throw new ArgumentOutOfRangeException("sourceAttrName");
            }
            else if (string.IsNullOrWhiteSpace(sourceAttrName))
            {
                throw new ArgumentOutOfRangeException("sourceAttrValue");
            }

            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.ShopeeMappingDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    // All four key columns must match exactly for a row to be returned.
                    string sql = "Select * from shopeeAttributeMapping where ProductCategoryId=@ProductCategoryId and SourceAttrName=@SourceAttrName and SourceAttrValue=@SourceAttrValue and CountrySite=@CountrySite;";
                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.Parameters.Add(new SQLiteParameter("@ProductCategoryId", System.Data.DbType.Int64) { Value = productCategoryId });
                        command.Parameters.Add(new SQLiteParameter("@SourceAttrName", System.Data.DbType.String) { Value = sourceAttrName });
                        command.Parameters.Add(new SQLiteParameter("@SourceAttrValue", System.Data.DbType.String) { Value = sourceAttrValue });
                        command.Parameters.Add(new SQLiteParameter("@CountrySite", System.Data.DbType.String) { Value = countrySite });

                        // DALHelper.GetDataSet runs the query through the bound command, and only
                        // the first table of its result is read.
                        using (DataSet ds = DALHelper.GetDataSet(sql, command, null, CommandType.Text))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                // Starting from a blank entity means that no match returns an
                                // empty ShopeeProductMapping, not null. Callers must inspect its
                                // fields to tell a miss from a hit.
                                ShopeeProductMapping shopeeProductMapping = new ShopeeProductMapping();
                                // If several rows match, each one overwrites the previous entity,
                                // so the last row read wins.
                                foreach (DataRow dr in dt.Rows)
                                {
                                    shopeeProductMapping = GetProudcts(dr);
                                }
                                return shopeeProductMapping;

                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Query errors are shown with the connection string, then rethrown unchanged.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.ShopeeMappingDB.ConnectionString);
                    throw;
                }
            }
        }
        /// <summary>
        /// 产品属性实体
        /// </summary>
        /// <param name="dr">数据行</param>
        /// <returns></returns>
        private ShopeeProductMapping GetProudcts(System.Data.DataRow dr)
        {
            // A NULL column comes back as DBNull, whose ToString is an empty string. The
            // empty-string checks on the two integer columns therefore keep Convert.ToInt64 from
            // failing on NULL and leave those properties at their defaults.
            ShopeeProductMapping ShopeeProductMapping = new ShopeeProductMapping();

            if (dr["ProductCategoryId"].ToString() != null && dr["ProductCategoryId"].ToString() != "")
            {
                ShopeeProductMapping.ProductCategoryId = Convert.ToInt64(dr["ProductCategoryId"].ToString());
            }
            if (dr["SourceAttrName"].ToString() != null)
            {
                // For a NULL text column the property receives an empty string rather than null;
                // the same holds for the other text columns below.
                ShopeeProductMapping.SourceAttrName = dr["SourceAttrName"].ToString();
            }
            if (dr["SourceAttrValue"].ToString() != null)
            {
                ShopeeProductMapping.SourceAttrValue = dr["SourceAttrValue"].ToString();
            }
            if (dr["TargetAttrId"].ToString() != null && dr["TargetAttrId"].ToString() != "")
            {
                ShopeeProductMapping.TargetAttrId = Convert.ToInt64(dr["TargetAttrId"].ToString());
            }
            if (dr["TargetAttrValue"].ToString() != null)
            {
                ShopeeProductMapping.TargetAttrValue = dr["TargetAttrValue"].ToString();
            }
            if (dr["CountrySite"].ToString() != null)
            {
                ShopeeProductMapping.CountrySite = dr["CountrySite"].ToString();
            }
            return ShopeeProductMapping;


        }

        /// <summary>
        /// 确定不需要平台属性的匹配
        /// </summary>
        /// <param name="shopeeProductMapping">产品目录匹配实体</param>
        public void SaveShopeeProductsMapping(ShopeeProductMapping shopeeProductMapping)
        {
            // This method opens its own connection and does not wait on DBLock. Its statements run
            // without an explicit transaction.
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.ShopeeMappingDB.ConnectionString))
            {
                conn.Open();

                try
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.Parameters.Add(new SQLiteParameter("@ProductCategoryId", System.Data.DbType.Int64){Value = shopeeProductMapping.ProductCategoryId});
                        command.Parameters.Add(new SQLiteParameter("@SourceAttrName", System.Data.DbType.String){Value = shopeeProductMapping.SourceAttrName});
                        command.Parameters.Add(new SQLiteParameter("@SourceAttrValue", System.Data.DbType.String){Value = shopeeProductMapping.SourceAttrValue});
                        command.Parameters.Add(new SQLiteParameter("@CountrySite", System.Data.DbType.String){Value = shopeeProductMapping.CountrySite});
                        // The timestamp is taken once, so the update or the insert below stamps
                        // this same local time. GethopeeProductMapping sorts by this value.
                        command.Parameters.AddWithValue("@UpdateTime", DateTime.Now);

                        // Example: saving category 100, name "Brand", value "Acme", site "MY"
                        // first deletes any row such as (100, "Color", "Acme", "MY"), then counts
                        // rows for (100, "Brand", "Acme", "MY"). So one value is kept under only
                        // one attribute name per category and site.
                        command.CommandText = "delete from shopeeAttributeMapping where ProductCategoryId=@ProductCategoryId and SourceAttrValue=@SourceAttrValue and CountrySite=@CountrySite and SourceAttrName!=@SourceAttrName; select count(0) from shopeeAttributeMapping where ProductCategoryId=@ProductCategoryId and SourceAttrName=@SourceAttrName and CountrySite=@CountrySite and SourceAttrValue=@SourceAttrValue;";
                        // The cast assumes the scalar is the count from the second statement,
                        // returned by SQLite as a 64-bit integer; the delete produces no rows.
                        long count = (long)command.ExecuteScalar();
                        // An existing row only has its UpdateTime refreshed, which moves it to the
                        // front of GethopeeProductMapping's newest-first list. Its target columns
                        // are left as they are.
                        if (count > 0)
                        {
                            command.CommandText = "update shopeeAttributeMapping set UpdateTime=@UpdateTime where ProductCategoryId=@ProductCategoryId and SourceAttrName=@SourceAttrName and CountrySite=@CountrySite and SourceAttrValue=@SourceAttrValue; ";
                            command.ExecuteNonQuery();

                        }
                        else
                        {
                            // TargetAttrId and TargetAttrValue are not written, so a new row takes
                            // whatever the table defaults them to.
                            command.CommandText = "insert into  shopeeAttributeMapping (ProductCategoryId,SourceAttrName,SourceAttrValue,CountrySite,UpdateTime) values(@ProductCategoryId,@SourceAttrName,@SourceAttrValue,@CountrySite,@UpdateTime)";
                            command.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As in the other methods, the error is shown with the mapping database's
                    // connection string and then rethrown.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.ShopeeMappingDB.ConnectionString);//显示异常信息
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取已匹配的属性值，按更新时间倒序
        /// </summary>
        /// <param name="productCategoryId">类目Id</param>
        /// <param name="sourceAttrName">属性名</param>
        /// <param name="countrySite">国家站点</param>
        /// <returns></returns>
        public List<string> GethopeeProductMapping(long productCategoryId, string sourceAttrName, string countrySite)
        {
            // A category id of 0 or below, or a blank attribute name, throws
            // ArgumentOutOfRangeException before any connection is opened. countrySite is bound as
            // given.
            if (productCategoryId <= 0)
            {
                throw new ArgumentOutOfRangeException("productCategoryId");
            }
            else if (string.IsNullOrWhiteSpace(sourceAttrName))
            {
                throw new ArgumentOutOfRangeException("sourceAttrName");
            }

            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.ShopeeMappingDB.ConnectionString))
            {
                conn.Open();
                List<string> result = new List<string>();
                // Ordering by UpdateTime descending puts the values most recently refreshed by
                // SaveShopeeProductsMapping first.
                string sql = "select SourceAttrValue,UpdateTime from shopeeAttributeMapping where ProductCategoryId=@ProductCategoryId and SourceAttrName=@SourceAttrName and CountrySite=@CountrySite ORDER BY UpdateTime desc;";
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.Add(new SQLiteParameter("@ProductCategoryId", System.Data.DbType.Int64){Value = productCategoryId});
                    command.Parameters.Add(new SQLiteParameter("@SourceAttrName", System.Data.DbType.String){Value = sourceAttrName});
                    command.Parameters.Add(new SQLiteParameter("@CountrySite", System.Data.DbType.String){Value = countrySite});

                    using (var reader = command.ExecuteReader())
                    {
                        // Each matching row adds one value in query order. With no match, an empty
                        // list is returned, never null.
                        while (reader.Read())
                        {

                            result.Add(SqliteHelper.GetString(reader, "SourceAttrValue"));
                        }
                        return result;
                    }
                }
            }

        }

    }
}
