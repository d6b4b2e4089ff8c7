/*
 * Reads and writes one online shop's product records in SQLite: product lists with their sources
 * and business data, system and custom properties, marketing images, online state, deletion, and
 * reference and source items. CurrentShop must be assigned before any other member is used,
 * because its setter builds the image helper and fetches the shop's DBLock, and every connection
 * string comes from it. Methods that query directly open their own connection, report any
 * exception through StaticConfiguration.DatabaseShowMessage and rethrow it. Writers block on
 * DBLock.WaitOne first and call DBLock.Set in finally; most of them run inside a transaction from
 * BeginLockedTransaction, while the two online-state setters run without one. Readers never touch
 * the lock.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity;
using System.Data.Common;
using System.Data;
using JSON.GTA.API.Contract;
using Newtonsoft.Json;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Ali.DAL
{
    public partial class ProductDAL : IProductDAL, IBaseDAL
    {
        /// <summary>
        /// The shop whose databases every query uses; it must be set before any other member is
        /// called, since createSQLiteConnection, GetMaxProductLocalId and the image helper all read
        /// it.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get
            {
                // Returns the stored shop as is; this is null until the setter has been given a
                // shop.
                return _currentShop;
            }
            set
            {
                // The field is stored even for null, but the helper and lock below are rebuilt
                // only for a non-null shop, so assigning null keeps the previous shop's
                // ImageHelper and DBLock.
                _currentShop = value;
                if (value != null)
                {
                    // GetUsedDetailList relies on this helper to process detail images for the
                    // current shop.
                    _imageHelper = new ImageHelper(_currentShop);
                    // The lock comes from CommonDAL, looked up by the shop's nickname; every write
                    // method below waits on it and sets it again in its finally block.
                    DBLock = CommonDAL.GetCurrentDBLock(value.Nickname);
                }
            }
        }
        /// <summary>
        /// 创建数据库连接
        /// </summary>
        /// <returns>返回数据库连接</returns>
        private SQLiteConnection createSQLiteConnection()
        {
            // Returns a new, unopened connection to the database registered under
            // DatabaseType.MemberMark; each caller owns it and disposes it through using. A null
            // CurrentShop makes this throw.
            return new SQLiteConnection(CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
        }
        /// <summary>
        ///  获取产品列表
        /// </summary>
        /// <returns>返回产品列表model</returns>
        public List<AliProductItem> GetProductList(MemberMark[] marks)
        {
            // Loads the products over one open connection in three steps: the base rows filtered
            // by marks, then their source items, then their business data, the last two filled
            // into the same item objects, so the helper calls must stay in this order.
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    // The list built here is the one object the next two helpers add to and the
                    // one returned.
                    List<AliProductItem> items = getBasieProductList(conn, marks);
                    getProdcutSourceList(conn, items);
                    getAllProductBusinessInfo(conn, items);
                    return items;
                }
                catch (Exception ex)
                {
                    // Shows the message with the connection string for diagnosis; throw; then
                    // rethrows the original exception with its stack trace, and finally still
                    // closes the connection.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns the property lists that getProductPropertyList builds for the given local IDs,
        /// keyed by int; no DBLock is taken because nothing is written.
        /// </summary>
        public Dictionary<int, System.Collections.ObjectModel.ReadOnlyCollection<AliProductProperty>> GetSysProperties(params int[] localIDs)
        {
            try
            {
                using (SQLiteConnection conn = createSQLiteConnection())
                {
                    conn.Open();
                    return getProductPropertyList(conn, localIDs);
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                throw;
            }
        }

        /// <summary>
        /// Marks the product Modified unconditionally, stamps UPDATE_DATE and saves its system
        /// properties, all in one transaction, so a failed property save also undoes the state
        /// change. UpdateSysPropertiess differs only in writing Modified just when the product
        /// already has a PRODUCT_ID.
        /// </summary>
        public void UpdateSysProperties(int localID, System.Collections.ObjectModel.ReadOnlyCollection<AliProductProperty> propertyList)
        {
            // Blocks until the shop's lock is signalled; the matching Set in finally runs on
            // success and on failure, so an exception never leaves later writers waiting.
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // LOCAL_STATE is bound as a byte holding LocalState.Modifed, and
                        // UPDATE_DATE takes DateTime.Now, which is local time.
                        string productSql = "update ali_product set LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        SQLiteParameter[] localPramas = new SQLiteParameter[] {
                        new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){Value=localID},
                        new SQLiteParameter("@LOCAL_STATE",DbType.Byte){Value=(byte)LocalState.Modifed},
                        new SQLiteParameter("@UPDATE_DATE",DbType.DateTime){Value=DateTime.Now}
                    };
                        // The update runs on the same connection and transaction that
                        // saveProductPropertyList receives, so both commit or roll back together.
                        using (SQLiteCommand productCmd = new SQLiteCommand(productSql.ToString(), conn, tran))
                        {
                            productCmd.Parameters.AddRange(localPramas);
                            productCmd.ExecuteNonQuery();
                        }
                        saveProductPropertyList(tran, localID, propertyList);
                        // Commit comes only after both the state update and the property save have
                        // succeeded.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back before reporting leaves no half-written state; the
                        // exception is then rethrown to the caller.
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// Same steps as UpdateSysProperties, but the LOCAL_STATE written depends on whether the
        /// product already carries a PRODUCT_ID.
        /// </summary>
        public void UpdateSysPropertiess(int localID, System.Collections.ObjectModel.ReadOnlyCollection<AliProductProperty> propertyList)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Starts from default(LocalState) and becomes Modified only when a
                        // matching row has a PRODUCT_ID above zero. Example: a NULL PRODUCT_ID
                        // reads as 0 through ?? and the default state is written; PRODUCT_ID 12345
                        // gives Modified.
                        LocalState localState = default(LocalState);
                        #region 获取 上一次保存的状态是已上传数据
                        using (SQLiteCommand productCmd = new SQLiteCommand("select PRODUCT_ID from ali_product where PRO_LOCAL_ID= @PRO_LOCAL_ID;", conn, tran))
                        {
                            productCmd.Parameters.Add(new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = localID });
                            using (SQLiteDataReader reader = productCmd.ExecuteReader())
                            {
                                // With no row for localID the loop never runs, the default state
                                // stays, the update below matches no row, and
                                // saveProductPropertyList is still called.
                                while (reader.Read())
                                {
                                    // This GetInt64 overload takes a column name and yields a
                                    // nullable value, so ?? 0 turns a NULL column into 0.
                                    long productID = reader.GetInt64("PRODUCT_ID") ?? 0;
                                    if (productID > 0)
                                    {
                                        localState = LocalState.Modifed;
                                    }
                                }
                            }
                        }
                        #endregion
                        string productSql = "update ali_product set LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        SQLiteParameter[] localPramas = new SQLiteParameter[] {
                        new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){Value=localID},
                        new SQLiteParameter("@LOCAL_STATE",DbType.Byte){Value=(byte)localState},
                        new SQLiteParameter("@UPDATE_DATE",DbType.DateTime){Value=DateTime.Now}
                    };
                        using (SQLiteCommand productCmd = new SQLiteCommand(productSql.ToString(), conn, tran))
                        {
                            productCmd.Parameters.AddRange(localPramas);
                            productCmd.ExecuteNonQuery();
                        }
                        saveProductPropertyList(tran, localID, propertyList);
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// 更新产品主图
        /// </summary>
        /// <param name="localID"></param>
        /// <param name="marketings"></param>
        /// <returns></returns>
        public bool UpdateMarketingImage(int localID, CommonModel[] marketings)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Same rule as UpdateSysPropertiess: Modified only if the stored
                        // PRODUCT_ID is positive, otherwise default(LocalState).
                        LocalState localState = default(LocalState);
                        #region 获取 上一次保存的状态是已上传数据
                        using (SQLiteCommand productCmd = new SQLiteCommand("select PRODUCT_ID from ali_product where PRO_LOCAL_ID= @PRO_LOCAL_ID;", conn, tran))
                        {
                            productCmd.Parameters.Add(new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = localID });
                            using (SQLiteDataReader reader = productCmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    long productID = reader.GetInt64("PRODUCT_ID") ?? 0;
                                    if (productID > 0)
                                    {
                                        localState = LocalState.Modifed;
                                    }
                                }
                            }
                        }
                        #endregion
                        // MarketImages holds the whole array serialized to one JSON string by
                        // JsonConvert, so readers must deserialize it into the same shape; a null
                        // array is stored as the text null.
                        string productSql = "update ali_product set MarketImages=@MarketImages,LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        // LOCAL_STATE is bound here with DbType.Int32 and the enum value itself,
                        // not with the byte cast used in the UpdateSysProperties methods.
                        SQLiteParameter[] localPramas = new SQLiteParameter[] {
                            new SQLiteParameter("@MarketImages",DbType.String){Value=JsonConvert.SerializeObject(marketings)},
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){Value=localID},
                            new SQLiteParameter("@UPDATE_DATE",DbType.DateTime){Value=DateTime.Now},
                            new SQLiteParameter("@LOCAL_STATE",DbType.Int32){Value= localState},
                    };
                        using (SQLiteCommand productCmd = new SQLiteCommand(productSql.ToString(), conn, tran))
                        {
                            productCmd.Parameters.AddRange(localPramas);
                            productCmd.ExecuteNonQuery();
                        }
                        tran.Commit();
                        // Returns true only after Commit; any failure is rethrown, so the method
                        // never returns false.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// Overload taking the whole product: it serializes product.MarketImages and writes
        /// Modified back into product.LocalState when the row has a positive PRODUCT_ID; otherwise
        /// product.LocalState keeps its value while the database receives default(LocalState).
        /// </summary>
        public void UpdateMarketingImage(int localID, AliProduct product)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        LocalState localState = default(LocalState);
                        #region 获取 上一次保存的状态是已上传数据
                        using (SQLiteCommand productCmd = new SQLiteCommand("select PRODUCT_ID from ali_product where PRO_LOCAL_ID= @PRO_LOCAL_ID;", conn, tran))
                        {
                            productCmd.Parameters.Add(new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = localID });
                            using (SQLiteDataReader reader = productCmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    long productID = reader.GetInt64("PRODUCT_ID") ?? 0;
                                    if (productID > 0)
                                    {
                                        // The chained assignment keeps the in-memory product and
                                        // the value bound below in step.
                                        product.LocalState = localState = LocalState.Modifed;
                                    }
                                }
                            }
                        }
                        #endregion
                        string productSql = "update ali_product set MarketImages=@MarketImages,LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        SQLiteParameter[] localPramas = new SQLiteParameter[] {
                            new SQLiteParameter("@MarketImages",DbType.String){Value=JsonConvert.SerializeObject(product.MarketImages)},
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){Value=localID},
                            new SQLiteParameter("@UPDATE_DATE",DbType.DateTime){Value=DateTime.Now},
                            new SQLiteParameter("@LOCAL_STATE",DbType.Int32){Value= localState},
                    };
                        using (SQLiteCommand productCmd = new SQLiteCommand(productSql.ToString(), conn, tran))
                        {
                            productCmd.Parameters.AddRange(localPramas);
                            productCmd.ExecuteNonQuery();
                        }
                        // Nothing is returned; success is signalled only by the absence of an
                        // exception.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// Tells whether a row with this local ID exists; limit 1 stops the scan at the first
        /// match.
        /// </summary>
        public bool Exist(int localId)
        {
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select PRO_LOCAL_ID from ali_product where PRO_LOCAL_ID={0} limit 1;", localId), conn))
                    {
                        // ExecuteScalar gives null when the query returns no row, so any returned
                        // value counts as existing.
                        return cmd.ExecuteScalar() != null;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// Returns false without taking the lock for a null or empty list. With shiftDelete the
        /// products and their related rows are removed from seven tables; without it they are only
        /// marked Discard and stay in the database.
        /// </summary>
        public bool DeleteProductList(int[] productIDList, bool shiftDelete)
        {
            if (productIDList == null || productIDList.Length == 0)
            {
                return false;
            }
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Example: {3, 7} becomes "3,7", which is placed inside each IN (...)
                        // clause below.
                        string deleteIDList = string.Join(",", productIDList);
                        if (shiftDelete)
                        {
                            #region 移除数据
                            // All seven delete statements go into one command text run once inside
                            // the transaction, so either every table is cleaned or Rollback
                            // restores them all.
                            StringBuilder sql = new StringBuilder();
                            sql.AppendFormat("delete from AliProductProperty where ProductLocalId in ({0});", deleteIDList);
                            sql.AppendFormat("delete from AliProductCustomProperty where ProductLocalId in ({0});", deleteIDList);
                            sql.AppendFormat("delete from ali_product_sku where PRO_LOCAL_ID in ({0});", deleteIDList);
                            sql.AppendFormat("delete from ali_sku_property where PRO_LOCAL_ID in ({0});", deleteIDList);
                            sql.AppendFormat("delete from ali_product where PRO_LOCAL_ID in ({0});", deleteIDList);
                            sql.AppendFormat("delete from ProEverydayBusiness where ProductLocalID in ({0});", deleteIDList);
                            sql.AppendFormat("delete from ALI_PRODUCT_REFRENCE2 where ProLocalId in ({0});", deleteIDList);
                            //关联信息也要删除
                            using (SQLiteCommand productCmd = new SQLiteCommand(sql.ToString(), conn, tran))
                            {
                                productCmd.ExecuteNonQuery();
                            }
                            #endregion
                        }
                        else
                        {
                            // Soft delete: only LOCAL_STATE changes, to the numeric value of
                            // LocalState.Discard, so property, SKU and reference rows are kept.
                            using (SQLiteCommand productCmd = new SQLiteCommand(string.Format("update ali_product set LOCAL_STATE={0} where PRO_LOCAL_ID in ({1})", (int)LocalState.Discard, string.Join(",", productIDList)), conn, tran))
                            {
                                productCmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                        // true means the statements ran and committed; it does not report how many
                        // rows matched.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// 获取当前产品库产品最大的local Id 【网站___阿里】
        /// </summary>
        /// <returns>返回最大的local Id</returns>
        public int GetMaxProductLocalId()
        {
            // Uses CurrentShop.ProductConnectionString rather than the MemberMark connection
            // string the other methods use.
            using (var conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("select MAX(PRO_LOCAL_ID) from ALI_PRODUCT", conn))
                    {
                        // MAX over an empty table yields NULL, read as DBNull, so 0 is returned;
                        // otherwise the value goes through ToString and int.Parse, which throws if
                        // it lies outside the int range.
                        object ret = cmd.ExecuteScalar();
                        if (ret != null && ret != DBNull.Value)
                        {
                            return int.Parse(ret.ToString());
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 设置上架/下架状态  下架原因 【网站___阿里】
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool SetProductForOnlineOrOffline(AliProductItem product)
        {
            // Only products with a ProductId above zero are written; a null product or one with
            // ProductId 0 returns false without taking the lock.
            if (product != null && product.ProductId > 0)
            {
                DBLock.WaitOne();
                using (SQLiteConnection conn = createSQLiteConnection())
                {
                    try
                    {
                        conn.Open();
                        // Matches on PRODUCT_ID, not PRO_LOCAL_ID, and runs as a single statement
                        // with no transaction.
                        string productSql = "update ali_product set ONLINE_STATE=@ONLINE_STATE,WS_OFFLINE_DATE=@WS_OFFLINE_DATE,OFFLINE_REASON=@OFFLINE_REASON  where PRODUCT_ID=@PRODUCT_ID";
                        // Offline date and reason are converted by SqliteHelper.ToSqlParamterValue
                        // before binding, and the reason parameter is declared with size 50.
                        SQLiteParameter[] onlinePramas = new SQLiteParameter[] {
                            new SQLiteParameter("@PRODUCT_ID",DbType.Int64){Value=product.ProductId},
                            new SQLiteParameter("@ONLINE_STATE",DbType.Int64){Value=(int)product.OnlineState.Value},
                            new SQLiteParameter("@WS_OFFLINE_DATE",DbType.DateTime){Value=SqliteHelper.ToSqlParamterValue<DateTime>(product.WsOfflineDate)},
                            new SQLiteParameter("@OFFLINE_REASON",DbType.String,50){Value=SqliteHelper.ToSqlParamterValue(product.OfflineReason)}
                        };
                        using (SQLiteCommand cmd = new SQLiteCommand(productSql, conn))
                        {
                            cmd.Parameters.AddRange(onlinePramas);
                            // true when at least one row had the given PRODUCT_ID and was updated;
                            // no match gives false.
                            return cmd.ExecuteNonQuery() > 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        conn.Close();
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 设置上架/下架状态 【网站___阿里】
        /// </summary>
        /// <param name="productIds"></param>
        /// <param name="onlineStatus"></param>
        public void SetProductForOnlineStatus(long[] productIds, ProductOnlineState onlineStatus)
        {
            // An empty array is rejected with the same ArgumentNullException as null, before the
            // lock is taken.
            if (productIds == null || productIds.Length == 0)
            {
                throw new ArgumentNullException("productIds");
            }
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                try
                {
                    conn.Open();
                    string ids = string.Join(",", productIds);
                    // One update sets online_state to the enum's integer value for every listed
                    // product ID; with no transaction, that single statement applies on its own.
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("update ali_product set online_state={0} where product_id in ({1})", (int)onlineStatus, ids).ToString(), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    DBLock.Set();
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 根据产品LOCAL_ID 获取自定义属性 【网站___阿里】
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns>返回自定义属性名称列表</returns>
        public List<string> GetCustomPropertyNameListByLocalIds(int[] localIds)
        {
            // Null or empty input throws ArgumentNullException before any connection is opened.
            if (localIds == null || localIds.Length == 0)
            {
                throw new ArgumentNullException("localIds");
            }
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    string ids = string.Join(",", localIds);
                    // distinct collapses attribute names shared by several products, so each name
                    // appears once; without ORDER BY the list order is whatever SQLite returns.
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select distinct AttrName from AliProductCustomProperty where ProductLocalId in ({0})", ids).ToString(), conn))
                    {
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            List<string> usedDetailList = new List<string>();
                            while (dr.Read())
                            {
                                usedDetailList.Add(dr.GetString("AttrName"));
                            }
                            return usedDetailList;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 根据产品LOCAL_ID 获取已经使用的产品类目 【网站___阿里】
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns>返回产品类目列表</returns>
        public List<long> GetUsedCategoryList(int[] localIds)
        {
            // Shares its query with the parameterless overload through getUsedCategoryList.
            return getUsedCategoryList(localIds);
        }

        /// <summary>
        /// 获取已经使用的产品类目  【网站___阿里】
        /// </summary>
        /// <returns>返回产品类目列表</returns>
        public List<long> GetUsedCategoryList()
        {
            // Passes null instead of an ID list to the shared helper getUsedCategoryList.
            return getUsedCategoryList(null);
        }

        /// <summary>
        /// 根据ID列表获取详情列表
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public List<string> GetUsedDetailList(int[] localIds)
        {
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    // A null localIds makes string.Join throw inside the try, where it is reported
                    // and rethrown like any database error.
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select detail from ali_product where pro_local_id in ({0})", string.Join(",", localIds)).ToString(), conn))
                    {
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            List<string> usedDetailList = new List<string>();
                            while (dr.Read())
                            {
                                // Each detail passes through the shop's
                                // ImageHelper.ProccessDetailImage with true before it is added, so
                                // the list holds processed text, one entry per matching row.
                                usedDetailList.Add(_imageHelper.ProccessDetailImage(dr.GetString("detail"), true));
                            }
                            return usedDetailList;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 根据产品ID获取产品源头参考项 【网站___阿里】
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public AliProductSource[] GetProdcutSourceByProductId(long productId)
        {
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    // Builds the query for one product ID; every matching row becomes an
                    // AliProductSource through getProductSource.
                    StringBuilder sql = new StringBuilder();
                    sql.Append("select * FROM ALI_PRODUCT_SOURCE");
                    sql.AppendFormat(" where PRODUCTID={0};", productId);
                    using (SQLiteCommand cmd = new SQLiteCommand(sql.ToString(), conn))
                    {
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            List<AliProductSource> productSourceItemList = new List<AliProductSource>();
                            while (dr.Read())
                            {
                                productSourceItemList.Add(getProductSource(dr));
                            }
                            // No matching row yields an empty array, never null.
                            return productSourceItemList.ToArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 获取产品关联项
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public AliProductRefrence GetProductRefrenceByProductId(long productId)
        {
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    // Looks for a row in ALI_PRODUCT_REFRENCE2 first and reads from that table
                    // only when one exists; otherwise it falls back to ALI_PRODUCT_REFRENCE.
                    if (SqliteHelper.ExecuteScalar(conn, CommandType.Text, string.Format("select Id FROM ALI_PRODUCT_REFRENCE2 where PRODUCT_ID={0}", productId)) != null)//使用的是新的数据库结构表
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select * FROM ALI_PRODUCT_REFRENCE2 where PRODUCT_ID={0}", productId), conn))
                        {
                            using (SQLiteDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // Returns from inside the loop on the first row, so at most
                                    // one reference is built even if several rows share the
                                    // PRODUCT_ID.
                                    return getProductRefrence(dr);
                                }
                            }
                            return null;
                        }
                    }
                    else
                    {
                        // Fallback for products whose reference exists only in
                        // ALI_PRODUCT_REFRENCE; both branches build the result with
                        // getProductRefrence.
                        using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select * FROM ALI_PRODUCT_REFRENCE where PRODUCT_ID={0}", productId), conn))
                        {
                            using (SQLiteDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    return getProductRefrence(dr);
                                }
                            }
                        }
                    }
                    // Reached when the older table has no row either, so callers get null for a
                    // product with no reference.
                    return null;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 保存产品参考项
        /// </summary>
        /// <param name="productRefrence"></param>
        public void SaveProductRefrence(long productId, int ProLocalId, AliProductSource[] sources, AliProductRefrence productRefrence)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Reference and source list are saved in this order on one transaction; if
                        // either throws, Rollback discards both.
                        saveProductRefrence(tran, productId, ProLocalId, productRefrence);
                        saveProductSourceList(tran, productId, ProLocalId, sources);
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// Saves only the reference, with no source list, in its own locked transaction.
        /// </summary>
        public bool SaveProductRefrence(long productId, AliProductRefrence productRefrence)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Passes 0 as the local product ID and returns whatever
                        // saveProductRefrence reports once the transaction has committed.
                        bool ret = saveProductRefrence(tran, productId, 0, productRefrence);
                        tran.Commit();
                        return ret;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// 保存产品源头参考项
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="localId"></param>
        /// <param name="sources"></param>
        public void SaveProductSourceList(long productId, int localId, AliProductSource[] sources)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Wraps saveProductSourceList in its own locked transaction, so a failed
                        // save is rolled back and the stored sources stay as they were.
                        saveProductSourceList(tran, productId, localId, sources);
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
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
        /// Reads only the requested columns of one product: the DBName of each Field is joined into
        /// the select list, so fields named A and B give select A,B ... limit 1, and the table
        /// holds zero or one row.
        /// </summary>
        public DataTable GetDataForFiled(int id, Field[] fields)
        {
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(string.Format("select {1} from ALI_PRODUCT where PRO_LOCAL_ID = {0} limit 1", id, string.Join(",", fields.Select(f => f.DBName))), conn))
                    {
                        using (System.Data.DataTable dataTable = new DataTable())
                        {
                            // Fill runs the query and loads the named columns; a DBName that is
                            // not a column of ALI_PRODUCT makes the query fail, and the error is
                            // reported and rethrown.
                            adapter.Fill(dataTable);
                            return dataTable;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.MemberMark].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
    }
}
