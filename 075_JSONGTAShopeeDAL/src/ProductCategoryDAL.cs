/*
 * Stores and reads a category tree in the ShopeeCategoryType table of the shop's common SQLite
 * database, reached through the OnlineShop given at construction. Saving clears one country's rows
 * and inserts the tree node by node, parents before children, inside one transaction. Both select
 * methods turn rows into flat arrays through getCategoryList, and if the table does not exist they
 * create it and run the query again. GetCategroyPaths calls SelectProductCategoryName once per
 * level to rebuild the chain from a category up to its root. Each public method opens its own
 * connection, so calls need no set order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// shopee types dal
    /// </summary>
    public class ProductCategoryDAL : IProductCategoryDAL
    {
        /// <summary>
        /// The delete and all inserts share one transaction, so a failure part way leaves the old
        /// rows in place. An empty array throws at categoryList[0] and a null one throws inside the
        /// try, so both roll back and rethrow with nothing changed.
        /// </summary>
        public void SaveProductCategory(ProductCategory[] categoryList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                conn.Open();
                using (SQLiteTransaction sqliteTrans = conn.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand sqliteCommand = new SQLiteCommand())
                        {
                            sqliteCommand.Connection = conn;
                            sqliteCommand.Transaction = sqliteTrans;
                            // Only rows with the first item's CountriesCode are deleted; items of
                            // other countries in the same array are inserted over their old rows
                            // without clearing them.
                            sqliteCommand.CommandText = "delete from ShopeeCategoryType where CountriesCode=@CountriesCode";
                            sqliteCommand.Parameters.Add(new SQLiteParameter("@CountriesCode", DbType.String) { Value = categoryList[0].CountriesCode });
                            sqliteCommand.ExecuteNonQuery();
                            sqliteCommand.Parameters.Clear();
                            SaveCategoryList(categoryList, sqliteCommand);
                            sqliteTrans.Commit();
                        }
                    }
                    catch
                    {
                        // Any failure, including a missing table or a duplicate key, is rethrown
                        // after rollback, so callers can tell that the save did not happen.
                        sqliteTrans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the tree depth first, each node before its children, recursing into
        /// ChildCategorys until a null list ends a branch. Example: a root with two children gives
        /// three inserts, the root first, then each child with its own subtree. A repeated
        /// CategoryId within one country breaks PK_CATEGORY and throws, which undoes the whole
        /// save.
        /// </summary>
        private void SaveCategoryList(ProductCategory[] categoryList, SQLiteCommand command)
        {
            if (categoryList != null)
            {
                foreach (var item in categoryList)
                {
                    command.CommandText = "insert  into ShopeeCategoryType (CategoryId,ParentId,CountriesCode,CatetoryName,CatetoryCnName,HasChildren,IsSuppSizechart) VALUES (@CategoryId,@ParentId,@CountriesCode,@CatetoryName,@CatetoryCnName,@HasChildren,@IsSuppSizechart)";
                    // Parameters are cleared before each row, so the command holds one of each name.
                    command.Parameters.Clear();
                    command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int64) { Value = item.CategoryId });
                    command.Parameters.Add(new SQLiteParameter("@ParentId", DbType.Int64) { Value = item.ParentId });
                    command.Parameters.Add(new SQLiteParameter("@CountriesCode", DbType.String) { Value = item.CountriesCode });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryName", DbType.String) { Value = item.CatetoryName });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryCnName", DbType.String) { Value = item.CatetoryCnName });
                    command.Parameters.Add(new SQLiteParameter("@HasChildren", DbType.Boolean) { Value = item.HasChildren });
                    command.Parameters.Add(new SQLiteParameter("@IsSuppSizechart", DbType.Boolean) { Value = item.IsSuppSizechart });
                    command.ExecuteNonQuery();
                    SaveCategoryList(item.ChildCategorys, command);
                }
            }
        }

        /// <summary>
        /// current shop
        /// </summary>
        private OnlineShop CurrentShop { get; set; }

        /// <summary>
        /// Internal, so instances come from code in this assembly such as DALFactory; the shop's
        /// CommonDBConnStr is used for every connection here.
        /// </summary>
        internal ProductCategoryDAL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// select category
        /// </summary>
        public ProductCategory[] SelectProductCategory(string countriesCode)
        {
            // Returns every category of the country as a flat array in the order SQLite yields
            // them; getCategoryList does not set ChildCategorys, so callers follow ParentId
            // themselves.
            List<ProductCategory> li = null;
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                // The loop repeats only after CreateOrderTables has created a missing table; the
                // retry reads the new, empty table and returns an empty array. Any other error is
                // printed and rethrown.
                while (true)
                {

                    try
                    {
                        string sql = "select * from ShopeeCategoryType where CountriesCode=@CountriesCode";
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            using (DataSet set = DALHelper.GetDataSet(sql, command, new SQLiteParameter[] { new SQLiteParameter("@CountriesCode", DbType.String) { Value = countriesCode } }, CommandType.Text))
                            {
                                using (DataTable dt = set.Tables[0])
                                {
                                    li = new List<ProductCategory>();
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        li.Add(getCategoryList(dr));
                                    }
                                    return li.ToArray();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This runs before the finally block closes the connection, so the table
                        // is created on the open connection; on the retry, the data adapter's Fill
                        // opens the closed connection again.
                        if (CreateOrderTables(ex.Message, connection))
                        {
                            continue;
                        }
                        Console.WriteLine(ex);
                        throw;
                    }
                    finally { connection.Close(); }
                }

            }
        }

        /// <summary>
        /// A DBNull cell becomes an empty string through ToString, so a null ParentId or CategoryId
        /// leaves that property at its default, and null text columns come back as empty strings,
        /// not null. Ids are parsed with Convert.ToInt32, so a stored id above Int32.MaxValue
        /// throws OverflowException.
        /// </summary>
        private ProductCategory getCategoryList(DataRow dr)
        {
            ProductCategory category = new ProductCategory();
            if (dr["ParentId"].ToString() != null && dr["ParentId"].ToString() != "")
            {
                category.ParentId = Convert.ToInt32(dr["ParentId"].ToString());
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                category.CategoryId = Convert.ToInt32(dr["CategoryId"].ToString());
            }

            if (dr["CountriesCode"].ToString() != null)
            {
                category.CountriesCode = dr["CountriesCode"].ToString();
            }
            if (dr["CatetoryName"].ToString() != null)
            {
                category.CatetoryName = dr["CatetoryName"].ToString();
            }
            if (dr["CatetoryCnName"].ToString() != null)
            {
                category.CatetoryCnName = dr["CatetoryCnName"].ToString();
            }
            // Convert.ToBoolean throws on DBNull, so a null cell is skipped and the property keeps
            // its default.
            if (dr["HasChildren"] != DBNull.Value && dr["HasChildren"].ToString() != null)
            {
                category.HasChildren = Convert.ToBoolean(dr["HasChildren"]);
            }
            if (dr["IsSuppSizechart"] != DBNull.Value && dr["IsSuppSizechart"].ToString() != null)
            {
                category.IsSuppSizechart = Convert.ToBoolean(dr["IsSuppSizechart"]);
            }
            return category;
        }

        public ProductCategory[] SelectProductCategoryName(string countryCode, params long[] categoryIds)
        {
            // Null or no ids return an empty array without opening the database.
            if ((categoryIds == null) || (categoryIds.Length == 0))
            {
                return new List<ProductCategory>().ToArray();
            }

            List<ProductCategory> li = null;
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                // Same retry as SelectProductCategory; here the using block alone closes the
                // connection.
                while (true)
                {

                    try
                    {
                        // The ids are longs, so joining them puts only digits, commas and minus
                        // signs into the SQL; only the country is bound as a parameter. Example:
                        // ids {12, 34} give CategoryId in (12,34). An id with no row is simply
                        // absent from the result.
                        string sql = string.Format("select * from ShopeeCategoryType where  CategoryId in ({0}) and CountriesCode=@CountriesCode", string.Join(",", categoryIds));
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            using (DataSet set = DALHelper.GetDataSet(sql, command, new SQLiteParameter[] { new SQLiteParameter("@CountriesCode", DbType.String) { Value = countryCode } }, CommandType.Text))
                            {
                                using (DataTable dt = set.Tables[0])
                                {
                                    li = new List<ProductCategory>();
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        li.Add(getCategoryList(dr));
                                    }
                                    return li.ToArray();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (CreateOrderTables(ex.Message, connection))
                        {
                            continue;
                        }
                        Console.WriteLine(ex);
                        throw;
                    }
                }

            }
        }


        /// <summary>
        /// Returns true only when the error text names the missing ShopeeCategoryType table and the
        /// create statement succeeded; any other message returns false so the caller rethrows. A
        /// failure while creating is printed and rethrown, which ends the caller's loop.
        /// </summary>
        private bool CreateOrderTables(string message, SQLiteConnection connection)
        {
            if (message.Contains("no such table: ShopeeCategoryType"))
            {
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand(this.CreateOrderTable(), connection))
                    {
                        command.ExecuteNonQuery();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// The primary key pairs CategoryId with CountriesCode, so an id may appear once per
        /// country, and inserting the same pair twice in SaveCategoryList fails.
        /// </summary>
        private String CreateOrderTable()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("CREATE TABLE [ShopeeCategoryType](");
            builder.AppendLine("	[CategoryId] integer not null,");
            builder.AppendLine("	[ParentId] integer, ");
            builder.AppendLine("	[CountriesCode] varchar(10) not null,");
            builder.AppendLine("	[CatetoryName] varchar(100), ");
            builder.AppendLine("	[CatetoryCnName] varchar(100), ");
            builder.AppendLine("	[HasChildren] bool, ");
            builder.AppendLine("	[IsSuppSizechart] bool, ");
            builder.AppendLine("	constraint [PK_CATEGORY] PRIMARY KEY ([CategoryId],[CountriesCode]) ");
            builder.AppendLine(");");
            return builder.ToString();
        }

        /// <summary>
        /// check is exist category
        /// </summary>
        public bool CheckIsExistCategorys(string countryCode)
        {
            // Any error, a missing table included, yields false rather than an exception, and
            // unlike the select methods this does not create the table. All matching rows are
            // loaded; only their count is used.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    string sql = "select * from ShopeeCategoryType where CountriesCode=@CountriesCode";
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        using (DataSet set = DALHelper.GetDataSet(sql, command, new SQLiteParameter[] { new SQLiteParameter("@CountriesCode", DbType.String) { Value = countryCode } }, CommandType.Text))
                        {
                            using (DataTable dt = set.Tables[0])
                            {
                                return dt.Rows.Count > 0;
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
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Walks up through ParentId until a node has ParentId 0 and returns the topmost node
        /// found. Example: 30 with parent 20, 20 with parent 10, 10 with parent 0 returns 10, whose
        /// only child is 20, whose only child is 30. Returns null if categoryId has no row for the
        /// country; a missing ancestor stops the walk at the highest node found.
        /// </summary>
        public ProductCategory GetCategroyPaths(long categoryId, string countryCode)
        {
            ProductCategory current = null;
            do
            {
                // The first pass looks up categoryId itself; later passes look up the previous
                // node's parent. A missing row stops the walk with the chain built so far, or null.
                var tempCurrent = SelectProductCategoryName(countryCode, current == null ? categoryId : current.ParentId).FirstOrDefault();
                if (tempCurrent == null)
                {
                    break;
                }
                if (current != null)
                {
                    // Each level gets just the node below it, so the result is a single path, not
                    // a subtree.
                    tempCurrent.ChildCategorys = new ProductCategory[] { current };
                }
                current = tempCurrent;
            } while (current.ParentId != 0);
            return current;
        }
    }
}
