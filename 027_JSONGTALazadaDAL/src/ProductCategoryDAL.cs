/*
 * Stores and reads a shop's Lazada category tree in the shared SQLite database, scoping every row
 * by the shop's ShopSite value in the ShopIdentity column. Saving replaces the shop's whole set in
 * one transaction, flattening the tree depth-first into rows that each carry their own ParentId.
 * Reads map rows back into flat LazadaProductCategory objects through getCategoryList, and
 * GetCategroyPaths rebuilds one root-to-leaf chain by repeated id lookups. Each query opens its
 * own connection from CommonDBConnStr.
 */
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;


namespace JSON.GTA.Lazada.DAL
{
    public class ProductCategoryDAL : IProductCategoryDAL
    {
        /// <summary>
        /// Supplies CommonDBConnStr for connections and ShopSite, the value written to and filtered
        /// on in ShopIdentity.
        /// </summary>
        private OnlineShop CurrentShop { get; set; }

        internal ProductCategoryDAL(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            // Runs before any query so the tables exist; the helper skips it after the first
            // success for this connection string.
            DALHelper.EnsureSchema(currentShop.CommonDBConnStr);
        }

        /// <summary>
        /// Replaces the shop's categories: rows for this ShopIdentity are deleted, then the tree is
        /// inserted, all in one transaction that is rolled back if any step throws. A null or empty
        /// list commits with no rows left for the shop.
        /// </summary>
        public void SaveProductCategory(LazadaProductCategory[] categoryList)
        {
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                using (var tran = con.BeginTransaction())
                {
                    try
                    {
                        using (var command = new SQLiteCommand())
                        {
                            command.Connection = con;
                            command.Transaction = tran;

                            command.CommandText = "delete from LazadaCategoryType where ShopIdentity=@ShopIdentity;";
                            command.Parameters.Add(new SQLiteParameter("@ShopIdentity", DbType.String) { Value = this.CurrentShop.ShopSite });
                            command.ExecuteNonQuery();
                            // Drops the delete's parameter so the shared command starts the
                            // inserts empty.
                            command.Parameters.Clear();

                            this.SaveCategoryList(categoryList, command);
                            tran.Commit();
                        }
                    }
                    catch (Exception ex)
                    {

                        // Undoes the delete and any inserts already made, then rethrows.
                        tran.Rollback();
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts depth-first on the shared command and transaction, each category's row before
        /// its children: A with children B and C, where B has child D, is written A, B, D, C.
        /// ParentId is taken from each object as given, not from the enclosing call.
        /// </summary>
        private void SaveCategoryList(LazadaProductCategory[] categoryList, SQLiteCommand command)
        {
            if (categoryList != null)
            {
                foreach (var category in categoryList)
                {
                    command.CommandText = "insert into LazadaCategoryType (CategoryId,ParentId,ShopIdentity,CatetoryName,CatetoryCnName,Leaf,Var) VALUES" +
                                                "(@CategoryId,@ParentId,@ShopIdentity,@CatetoryName,@CatetoryCnName,@Leaf,@Var)";

                    // Parameters are cleared before each row, so the command holds one of each name.
                    command.Parameters.Clear();
                    command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int64) { Value = category.CategoryId });

                    command.Parameters.Add(new SQLiteParameter("@ParentId", DbType.Int64) { Value = category.ParentId });
                    command.Parameters.Add(new SQLiteParameter("@ShopIdentity", DbType.String) { Value = this.CurrentShop.ShopSite });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryName", DbType.String) { Value = category.CategoryName });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryCnName", DbType.String) { Value = category.CategoryCnName });
                    command.Parameters.Add(new SQLiteParameter("@Leaf", DbType.Boolean) { Value = category.Leaf });
                    command.Parameters.Add(new SQLiteParameter("@Var", DbType.Boolean) { Value = category.Var });

                    command.ExecuteNonQuery();
                    // Children may be null, which ends this branch.
                    this.SaveCategoryList(category.Children == null ? null : category.Children.ToArray(), command);
                }
            }
        }

        public LazadaProductCategory[] SelectProductCategoryName(params string[] name)
        {
            if (name == null)
            {
                return new List<LazadaProductCategory>().ToArray();
            }
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                try
                {
                    List<SQLiteParameter> paramList = new List<SQLiteParameter>();
                    List<string> nameKeys = new List<string>();
                    for (int i = 0; i < name.Length; i++)
                    {
                        nameKeys.Add("@Name" + i);
                        paramList.Add(new SQLiteParameter("@Name" + i, DbType.String) { Value = name[i] });
                    }
                    paramList.Add(new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite });
                    // Only the placeholder names enter the SQL text; the values travel as
                    // parameters.
                    string sql = string.Format(@"select * from LazadaCategoryType where  CatetoryName in ({0}) and ShopIdentity=@ShopIdentity", string.Join(",", nameKeys));

                    using (var command = con.CreateCommand())
                    {
                        using (var ds = DALHelper.GetDataSet(sql, command, paramList.ToArray(), CommandType.Text))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                List<LazadaProductCategory> list = new List<LazadaProductCategory>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    list.Add(this.getCategoryList(row));
                                }
                                return list.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    Console.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns every category of the shop as a flat array with no Children set here; an empty
        /// table gives an empty array, while any query error gives null instead of throwing.
        /// </summary>
        public LazadaProductCategory[] SelectProductCategory()
        {
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                try
                {
                    string sql = @"select * from LazadaCategoryType where ShopIdentity=@ShopIdentity";
                    SQLiteParameter[] param = { new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite } };
                    using (var command = con.CreateCommand())
                    {
                        using (var ds = DALHelper.GetDataSet(sql, command, param, CommandType.Text))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                List<LazadaProductCategory> list = new List<LazadaProductCategory>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    list.Add(this.getCategoryList(row));
                                }
                                return list.ToArray();
                            }
                        }
                    }
                }
                catch
                {
                    return null;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Maps one row to a new category object. ToString on a database NULL gives empty text, so
        /// the empty-text checks leave ParentId or CategoryId at the new object's value, while the
        /// null checks never skip a column. Ids go through Convert.ToInt32, so a stored value
        /// outside the Int32 range throws OverflowException.
        /// </summary>
        private LazadaProductCategory getCategoryList(DataRow dr)
        {
            LazadaProductCategory category = new LazadaProductCategory();
            if (dr["ParentId"].ToString() != null && dr["ParentId"].ToString() != "")
            {
                category.ParentId = Convert.ToInt32(dr["ParentId"].ToString());
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                category.CategoryId = Convert.ToInt32(dr["CategoryId"].ToString());
            }
            if (dr["CatetoryName"].ToString() != null)
            {
                category.CategoryName = Convert.ToString(dr["CatetoryName"].ToString());
            }
            if (dr["CatetoryCnName"].ToString() != null)
            {
                category.CategoryCnName = Convert.ToString(dr["CatetoryCnName"].ToString());
            }

            // Convert.ToBoolean on text accepts only True or False in any case, so Var and Leaf
            // must come back in that form; a NULL arrives as empty text and throws
            // FormatException.
            if (dr["Var"].ToString() != null)
            {
                category.Var = Convert.ToBoolean(dr["Var"].ToString());
            }

            if (dr["Leaf"].ToString() != null)
            {
                category.Leaf = Convert.ToBoolean(dr["Leaf"].ToString());
            }

            return category;
        }







        /// <summary>
        /// Looks up categories by id within the shop; a null or empty array returns an empty result
        /// without opening a connection. Errors are written to the console and rethrown, which
        /// GetCategroyPaths passes on to its caller.
        /// </summary>
        public LazadaProductCategory[] SelectProductCategoryName(params long[] categoryIds)
        {
            if (categoryIds == null || categoryIds.Length == 0)
            {
                return new List<LazadaProductCategory>().ToArray();
            }
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                try
                {
                    // The ids are numbers, so they are joined straight into the text: ids 12 and
                    // 34 give CategoryId in (12,34).
                    string sql = string.Format(@"select * from LazadaCategoryType where  CategoryId in ({0}) and ShopIdentity=@ShopIdentity", string.Join(",", categoryIds));
                    SQLiteParameter[] param = { new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite } };

                    using (var command = con.CreateCommand())
                    {
                        using (var ds = DALHelper.GetDataSet(sql, command, param, CommandType.Text))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                List<LazadaProductCategory> list = new List<LazadaProductCategory>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    list.Add(this.getCategoryList(row));
                                }
                                return list.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    Console.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// True when the shop has at least one stored category; any query error is reported as
        /// false, the same as an empty table.
        /// </summary>
        public bool CheckIsExistCategorys()
        {
            using (var con = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                con.Open();
                try
                {
                    string sql = @"select * from LazadaCategoryType where ShopIdentity=@ShopIdentity";
                    SQLiteParameter[] param = { new SQLiteParameter("@ShopIdentity", DbType.String) { Value = CurrentShop.ShopSite } };
                    using (var command = con.CreateCommand())
                    {
                        using (var ds = DALHelper.GetDataSet(sql, command, param, CommandType.Text))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                return dt.Rows.Count > 0 ? true : false;
                            }
                        }
                    }
                }
                catch
                {
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Builds the path from a category up to its root by looking up the id, then each ParentId
        /// in turn, linking each level as the only child of the one above. If category 30 has
        /// parent 20, 20 has parent 10 and 10 has parent 0, it queries 30, 20 and 10 and returns
        /// 10, whose Children holds 20, whose Children holds 30.
        /// </summary>
        public LazadaProductCategory GetCategroyPaths(long categoryId)
        {
            LazadaProductCategory preCategory = null;
            do
            {
                // The long overload is picked for both the id and ParentId. If no row is found,
                // the walk stops and returns the chain built so far, or null if there is none.
                LazadaProductCategory category = this.SelectProductCategoryName(preCategory == null ? categoryId : preCategory.ParentId).FirstOrDefault();
                if (category == null)
                {
                    break;
                }
                // The starting category gets no Children here; each higher level gets a new
                // one-item list holding the level below.
                if (preCategory != null)
                {
                    category.Children = new List<LazadaProductCategory>() { preCategory };
                }

                preCategory = category;

            }
            while (preCategory.ParentId != 0);
            // The loop stops at the first category whose ParentId is 0, which is treated as the
            // root, or at a missing row; a cycle in ParentId values would never end.
            return preCategory;
        }
    }
}
