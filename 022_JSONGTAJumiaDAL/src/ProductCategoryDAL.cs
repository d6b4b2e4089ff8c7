/*
 * Stores and reads a shop's Jumia category tree in the JumiaCategoryType table of the shop's
 * common SQLite database, with every row tagged by the shop's ShopSite value. Saving replaces the
 * shop's rows inside one transaction, writing the tree depth-first through a single reused
 * command. Reads go through DALHelper.GetDataSet and map each row with getCategoryList. The read
 * methods differ in their filters and in whether an error is rethrown or turned into null or
 * false.
 */
using JSON.GTA.Entity;
using JSON.GTA.Jumia.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace JSON.GTA.Jumia.DAL
{
    public class ProductCategoryDAL : IProductCategoryDAL
    {
        /// <summary>
        /// Supplies both the connection string and the ShopSite value that limits every query to
        /// one shop.
        /// </summary>
        private OnlineShop CurrentShop { get; set; }
        internal ProductCategoryDAL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// The delete and all inserts share one transaction, so a failure anywhere leaves the
        /// shop's old rows in place. A null list commits with all of the shop's rows deleted.
        /// </summary>
        public void SaveProductCategory(JumiaProductCategorie[] categoryList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                conn.Open();
                using (SQLiteTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand())
                        {
                            command.Connection = conn;
                            command.Transaction = tran;
                            command.CommandText = "delete from JumiaCategoryType where ShopIdentity=@ShopIdentity;";
                            command.Parameters.Add(new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite });
                            command.ExecuteNonQuery();
                            SaveCategoryList(categoryList, command);
                            // Commit runs only after the whole tree, nested children included, has
                            // been inserted.
                            tran.Commit();
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure undoes the delete too and is rethrown to the caller.
                        tran.Rollback();
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// 执行操作的SQL
        /// </summary>
        private void SaveCategoryList(JumiaProductCategorie[] categoryList, SQLiteCommand command)
        {
            // Recursion is depth-first: each category is inserted before its Children. For a root
            // with two children the order is root, then the first child with its whole subtree,
            // then the second child. A null list or null Children ends that branch.
            if (categoryList != null)
            {
                foreach (JumiaProductCategorie category in categoryList)
                {
                    // ParentId is stored as given, which keeps each row's link to its parent's
                    // CategoryId in the flat table.
                    command.CommandText = "insert  into JumiaCategoryType (CategoryId,ParentId,ShopIdentity,CatetoryName,CatetoryCnName) VALUES (@CategoryId,@ParentId,@ShopIdentity,@CatetoryName,@CatetoryCnName)";
                    command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int64) { Value = category.CategoryId });
                    command.Parameters.Add(new SQLiteParameter("@ParentId", DbType.Int64) { Value = category.ParentId });
                    command.Parameters.Add(new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryName", DbType.String) { Value = category.Name });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryCnName", DbType.String) { Value = category.CnName });
                    command.ExecuteNonQuery();
                    // Children use the same command and transaction, so their inserts commit or
                    // roll back with the rest.
                    SaveCategoryList(category.Children, command);
                }
            }
        }
        /// <summary>
        /// 根据类别控制查询
        /// </summary>
        /// <returns></returns>
        public JumiaProductCategorie[] SelectProductCategoryName(params string[] name)
        {
            // Only a null array returns early. An empty array still reaches the query as "in ()",
            // which SQLite accepts and which matches no rows.
            if (name == null)
            {
                return new List<JumiaProductCategorie>().ToArray();
            }
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                conn.Open();
                try
                {
                    // Each name is bound as its own parameter, so IN matches any of the names.
                    string[] namePlaceholders = new string[name.Length];
                    List<SQLiteParameter> paramList = new List<SQLiteParameter>();
                    for (int i = 0; i < name.Length; i++)
                    {
                        // For names {"Phones","Books"} the placeholders are @CatetoryName0 and
                        // @CatetoryName1, giving "in (@CatetoryName0,@CatetoryName1)".
                        namePlaceholders[i] = "@CatetoryName" + i;
                        paramList.Add(new SQLiteParameter(namePlaceholders[i], DbType.String) { Value = name[i] });
                    }
                    var auctionIdss = string.Join(",", namePlaceholders);
                    string sql = "select * from JumiaCategoryType where  CatetoryName in (" + auctionIdss + ") and ShopIdentity=@ShopIdentity";
                    // The shop filter is added last; parameters bind by name, so their order in
                    // the list does not matter.
                    paramList.Add(new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite });
                    SQLiteParameter[] param = paramList.ToArray();
                    using (SQLiteCommand vCommand = conn.CreateCommand())
                    {
                        using (DataSet ds = DALHelper.GetDataSet(sql, vCommand, param, CommandType.Text))
                        {
                            // Fill places the single select's rows in Tables[0].
                            using (DataTable dtCheckItemsAndOperators = ds.Tables[0])
                            {
                                List<JumiaProductCategorie> checkItemsAndOperatorsEntityList = new List<JumiaProductCategorie>();
                                foreach (DataRow dr in dtCheckItemsAndOperators.Rows)
                                {
                                    checkItemsAndOperatorsEntityList.Add(getCategoryList(dr));
                                }
                                return checkItemsAndOperatorsEntityList.ToArray();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // The error is printed, passed with the connection string to
                    // StaticConfiguration.DatabaseShowMessage, then rethrown.
                    Console.WriteLine(e);
                    StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns all of the shop's stored categories as flat entities; Children is not rebuilt
        /// from ParentId.
        /// </summary>
        public JumiaProductCategorie[] SelectProductCategory()
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                conn.Open();
                try
                {
                    string sql = "select * from JumiaCategoryType where ShopIdentity=@ShopIdentity";
                    SQLiteParameter[] param = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite }
                    };
                    using (SQLiteCommand vCommand = conn.CreateCommand())
                    {
                        using (DataSet ds = DALHelper.GetDataSet(sql, vCommand, param, CommandType.Text))
                        {
                            using (DataTable dtCheckItemsAndOperators = ds.Tables[0])
                            {
                                List<JumiaProductCategorie> checkItemsAndOperatorsEntityList = new List<JumiaProductCategorie>();
                                foreach (DataRow dr in dtCheckItemsAndOperators.Rows)
                                {
                                    checkItemsAndOperatorsEntityList.Add(getCategoryList(dr));
                                }
                                return checkItemsAndOperatorsEntityList.ToArray();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Unlike the name and id lookups, a failure here yields null instead of an
                    // exception, so callers must check for null as well as an empty array.
                    return null;
                }
                finally
                {
                    // Close runs first on every path; the using block then disposes the
                    // connection.
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// Maps one row to an entity and leaves Children unset. DBNull.ToString returns an empty
        /// string, so a null id column is skipped and keeps the entity's default, and a null name
        /// column becomes an empty string rather than null.
        /// </summary>
        private JumiaProductCategorie getCategoryList(DataRow dr)
        {
            JumiaProductCategorie entity = new JumiaProductCategorie();
            if (dr["ParentId"].ToString() != null && dr["ParentId"].ToString() != "")
            {
                // Convert.ToInt32 parses the stored Int64 text, so an id above 2147483647 throws
                // an OverflowException.
                entity.ParentId = Convert.ToInt32(dr["ParentId"].ToString());
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                entity.CategoryId = Convert.ToInt32(dr["CategoryId"].ToString());
            }
            if (dr["CatetoryName"].ToString() != null)
            {
                entity.Name = dr["CatetoryName"].ToString();
            }
            if (dr["CatetoryCnName"].ToString() != null)
            {
                entity.CnName = dr["CatetoryCnName"].ToString();
            }
            return entity;
        }
        /// <summary>
        /// Looks up the shop's categories by id. Null or empty input returns an empty array without
        /// opening the database.
        /// </summary>
        public JumiaProductCategorie[] SelectProductCategoryName(params long[] categoryIds)
        {
            if (categoryIds == null || categoryIds.Length == 0)
            {
                return new List<JumiaProductCategorie>().ToArray();
            }
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                conn.Open();
                try
                {
                    // The long ids are joined straight into the SQL text; for {3,17} the filter
                    // becomes "in (3,17)". Only the shop value is a bound parameter.
                    string sql = string.Format("select * from JumiaCategoryType where  CategoryId in ({0}) and ShopIdentity=@ShopIdentity", string.Join(",", categoryIds));
                    SQLiteParameter[] param = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite }
                    };
                    using (SQLiteCommand vCommand = conn.CreateCommand())
                    {
                        using (DataSet ds = DALHelper.GetDataSet(sql, vCommand, param, CommandType.Text))
                        {
                            using (DataTable dtCheckItemsAndOperators = ds.Tables[0])
                            {
                                List<JumiaProductCategorie> checkItemsAndOperatorsEntityList = new List<JumiaProductCategorie>();
                                foreach (DataRow dr in dtCheckItemsAndOperators.Rows)
                                {
                                    checkItemsAndOperatorsEntityList.Add(getCategoryList(dr));
                                }
                                return checkItemsAndOperatorsEntityList.ToArray();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    StaticConfiguration.DatabaseShowMessage(e.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
            }
        }

        /// <summary>
        /// Tells whether the shop has any stored category rows. Any failure, including a missing
        /// table, answers false.
        /// </summary>
        public bool CheckIsExistCategorys()
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                conn.Open();
                try
                {
                    string sql = "select * from JumiaCategoryType where ShopIdentity=@ShopIdentity";
                    SQLiteParameter[] param = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite }
                    };
                    using (SQLiteCommand vCommand = conn.CreateCommand())
                    {
                        using (DataSet ds = DALHelper.GetDataSet(sql, vCommand, param, CommandType.Text))
                        {
                            using (DataTable dtCheckItemsAndOperators = ds.Tables[0])
                            {
                                // All of the shop's rows are loaded only to test whether the count
                                // is above zero.
                                return dtCheckItemsAndOperators.Rows.Count > 0;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
    }
}
