/*
 * Stores a shop's product category tree and a set of reusable SKU properties in the SQLite
 * database named by the current shop's CommonDBConnStr. Each public method opens its own
 * connection. The two save methods run inside one transaction and pass a single SQLiteCommand down
 * to private helpers, which rewrite its text and parameters between statements, so the helpers
 * must run in the order the callers give. Categories are written as a tree by recursion but read
 * back as a flat list, and a category's path is rebuilt by walking ParentId links up to the root.
 * Most failures are reported through StaticConfiguration.DatabaseShowMessage and rethrown, but
 * SelectProductCategory, SelectProductCategoryName and CheckIsExistCategorys swallow errors and
 * return null or false.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Shopyy.DAL.Sqlite
{
   /// <summary>
   /// SQLite implementation of IProductCategoryDAL bound to one shop; every query uses that shop's
   /// CommonDBConnStr, and writes and path lookups use its ShopIdentity as the Identifier column
   /// value.
   /// </summary>
   public class ProductCategoryDAL: IProductCategoryDAL
    {
        /// <summary>
        /// 当前店铺
        /// </summary>
       private OnlineShop CurrentShop { get; set; }

        /// <summary>
        /// Internal, so instances can only be created inside this assembly; the shop passed here
        /// fixes the database and identifier for the object's whole lifetime.
        /// </summary>
        internal ProductCategoryDAL(OnlineShop currentShop)
        {
            
            CurrentShop = currentShop;
        }
        #region 保存商品分类
        /// <summary>
        /// 保存商品分类
        /// </summary>
        /// <param name="categoryList">分类集合</param>
        /// <returns></returns>
        public void SaveProductCategory(ProductCategory[] categoryList)
        {
            // A new connection per call; the using blocks dispose the transaction and connection
            // even when the catch rethrows.
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                using (SQLiteTransaction SQLiteTran = Conn.BeginTransaction())
                {
                    try
                    {
                        //不管什么情况下，都要创建一个SQLiteCommand对象
                        using (SQLiteCommand Command = new SQLiteCommand())
                        {
                            //设置当前将要对数据库发布的命令要在哪个连接上执行,到底是哪个SQLiteConnection
                            Command.Connection = Conn;
                            //设置要到什么地方去执行sql,数据库的连接，就是SQLiteConnection，或者是SQLiteTransaction
                            Command.Transaction = SQLiteTran;
                            // A null or empty list skips the delete, so the shop's existing
                            // categories stay as they are; the transaction is still committed with
                            // nothing written.
                            if (categoryList != null && categoryList != null && categoryList.Length > 0)
                            {
                                // The shop's whole category set is replaced, not merged: every old
                                // row for this Identifier is removed before the new tree is
                                // inserted, all inside the same transaction.
                                Command.CommandText = "DELETE from ShopyyCategoryType where Identifier=@Identifier";
                                Command.Parameters.Add(new SQLiteParameter("@Identifier", DbType.String) { Value = CurrentShop.ShopIdentity });
                                Command.ExecuteNonQuery();
                            }

                            // Inserts run on the same command, so they join the transaction above;
                            // if any insert fails, the delete is undone as well.
                            SaveCategoryList(Command, categoryList);

                            // Commit only after the whole tree is written; an exception before
                            // this point lands in the catch and rolls everything back.
                            SQLiteTran.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rollback restores the old categories, then the error is shown and
                        // rethrown with its original stack trace, so the caller still sees the
                        // failure.
                        SQLiteTran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw;
                    }
                    finally
                    {
                        Conn.Close();
                    }
                }
            }
        }
        /// <summary>
        /// 递归保存当前分类以及多级子分类
        /// </summary>
        /// <param name="command">当前SqlCommand对象</param>
        /// <param name="categoryList">要保存分类集合</param>
        private void SaveCategoryList(SQLiteCommand command, ProductCategory[] categoryList)
        {
            // Null ends the recursion, so a leaf category can leave ChildCategorys null.
            if (categoryList != null)
            {
                //保存分类
                foreach (ProductCategory group in categoryList)
                {
                    //SQL
                    command.CommandText = @"insert  into ShopyyCategoryType (CategoryId,ParentId,Identifier,CatetoryName,CatetoryCnName,Listorder,Title,Keywords,Descript) VALUES (@CategoryId,@ParentId,@Identifier,@CatetoryName,@CatetoryCnName,@Listorder,@Title,@Keywords,@Descript)";
                    command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int64) { Value = group.CategoryId });
                    command.Parameters.Add(new SQLiteParameter("@ParentId", DbType.Int64) { Value = group.ParentId });
                    command.Parameters.Add(new SQLiteParameter("@Identifier", DbType.String) { Value = CurrentShop.ShopIdentity });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryName", DbType.String) { Value = group.CatetoryName });
                    command.Parameters.Add(new SQLiteParameter("@CatetoryCnName", DbType.String) { Value = group.CatetoryCnName });
                    command.Parameters.Add(new SQLiteParameter("@Listorder", DbType.Int64) { Value = group.ListOrder });
                    command.Parameters.Add(new SQLiteParameter("@Title", DbType.String) { Value = group.SeoTitle });
                    command.Parameters.Add(new SQLiteParameter("@Keywords", DbType.String) { Value = group.SeoKeywords });
                    command.Parameters.Add(new SQLiteParameter("@Descript", DbType.String) { Value = group.SeoDescript });
                    // Each parent row is inserted before its children, depth first: a root A with
                    // children B and C, where B has child D, is written in the order A, B, D, C.
                    // The Identifier column always comes from CurrentShop, never from the category
                    // object.
                    command.ExecuteNonQuery();
                    //保存子分类
                    this.SaveCategoryList(command, group.ChildCategorys);
                }
            }
        }
        #endregion

        #region 获取分类
        /// <summary>
        /// 获取商品分类
        /// </summary>
        /// <param name="Identifier">标识</param>
        /// <returns></returns>
        public ProductCategory[] SelectProductCategory(string Identifier)
        {
            // Reads use CurrentShop only for the connection string; which shop's rows come back
            // depends on the Identifier argument.
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                try
                {
                    //SQL
                    string sql = @"select * from ShopyyCategoryType where Identifier=@Identifier";

                    //不管什么情况下，都要创建一个SQLiteCommand对象
                    using (SQLiteCommand Command = Conn.CreateCommand())
                    {
                        // The command comes from Conn.CreateCommand, so it is already tied to this
                        // open connection when handed to DALHelper.GetDataSet.
                        Command.Parameters.Add(new SQLiteParameter("@Identifier", DbType.String) { Value = Identifier });
                        //不管什么情况下，都要创建一个DataSet对象
                        using (DataSet ds = DALHelper.GetDataSet(sql, Command, null))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                //构造List
                                List<ProductCategory> list = new List<ProductCategory>();
                                //循环赋值
                                foreach (DataRow groupDr in dt.Rows) 
                                {
                                    // Rows are mapped one by one into a flat array; ChildCategorys
                                    // is not filled, so callers must rebuild the tree from
                                    // ParentId themselves.
                                    list.Add(getCategoryList(groupDr));
                                }
                                return list.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including an open or query error, is swallowed and turns into
                    // null rather than an empty array, so callers must check for null.
                    return null;
                }
                finally
                {
                    Conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns the shop's categories whose ids are in categoryId; the ids are joined into the
        /// IN list, so {3, 7} gives "CategoryId in (3,7)". Errors return null, as in
        /// SelectProductCategory.
        /// </summary>
        public ProductCategory[] SelectProductCategoryName(string Identifier,params long[] categoryId) {
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                try
                {
                    //SQL
                    string sql = string.Format(@"select * from ShopyyCategoryType where Identifier=@Identifier and CategoryId in ({0})", string.Join(",",categoryId));

                    //不管什么情况下，都要创建一个SQLiteCommand对象
                    using (SQLiteCommand Command = Conn.CreateCommand())
                    {
                        // Only Identifier is a bound parameter; the id list is already part of the
                        // SQL text built above.
                        Command.Parameters.Add(new SQLiteParameter("@Identifier", DbType.String) { Value = Identifier });
                        //不管什么情况下，都要创建一个DataSet对象
                        using (DataSet ds = DALHelper.GetDataSet(sql, Command, null))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                                //构造List
                                List<ProductCategory> list = new List<ProductCategory>();
                                //循环赋值
                                foreach (DataRow groupDr in dt.Rows)
                                {
                                    list.Add(getCategoryList(groupDr));
                                }
                                return list.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    return null;
                }
                finally
                {
                    Conn.Close();
                }
            }
        }
        /// <summary>
        /// Maps one ShopyyCategoryType row to a ProductCategory. A NULL column reads as an empty
        /// string through DBNull.ToString(), so the numeric fields keep their defaults on NULL,
        /// while the text fields become empty strings.
        /// </summary>
        private ProductCategory getCategoryList(DataRow dr)
        {
            //构造实体
            ProductCategory catelog = new ProductCategory();
            //赋值
            if (dr["ParentId"].ToString() != null && dr["ParentId"].ToString() != "")
            {
                // ParentId and CategoryId are converted with Convert.ToInt32, while ListOrder uses
                // Convert.ToInt64.
                catelog.ParentId = Convert.ToInt32(dr["ParentId"].ToString());
            }
            if (dr["CategoryId"].ToString() != null && dr["CategoryId"].ToString() != "")
            {
                catelog.CategoryId = Convert.ToInt32(dr["CategoryId"].ToString());
            }
            // The text is copied as read, so a NULL name arrives as "" rather than null.
            if (dr["CatetoryName"].ToString() != null)
            {
                catelog.CatetoryName = dr["CatetoryName"].ToString();
            }
            if (dr["CatetoryCnName"].ToString() != null)
            {
                catelog.CatetoryCnName = dr["CatetoryCnName"].ToString();
            }
            if (dr["Identifier"].ToString() != null)
            {
                catelog.Identifier = dr["Identifier"].ToString();
            }
            if (dr["ListOrder"].ToString() != null && dr["ListOrder"].ToString() != "")
            {
                catelog.ListOrder = Convert.ToInt64(dr["ListOrder"].ToString());
            }
            if (dr["Title"].ToString() != null)
            {
                catelog.SeoTitle= dr["Title"].ToString();
            }
            if (dr["Keywords"].ToString() != null)
            {
                catelog.SeoKeywords = dr["Keywords"].ToString();
            }
            if (dr["Descript"].ToString() != null)
            {
                catelog.SeoDescript = dr["Descript"].ToString();
            }           
            return catelog;
        }

        /// <summary>
        ///  判断当前是否存在分类，返回一个Boo类型的值
        /// </summary>
        /// <param name="Identifier">店铺标识</param>
        /// <returns></returns>
        public bool CheckIsExistCategorys(string Identifier)
        {
            // Answers whether the given shop has at least one stored category.
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                try
                {
                    //SQL
                    string sql = @"Select * from ShopyyCategoryType where Identifier=@Identifier ";

                    //不管什么情况下，都要创建一个SQLiteCommand对象
                    using (SQLiteCommand Command = Conn.CreateCommand())
                    {
                        Command.Parameters.Add(new SQLiteParameter("@Identifier", DbType.String) { Value = Identifier });
                        //不管什么情况下，都要创建一个DataSet对象
                        using (DataSet ds = DALHelper.GetDataSet(sql, Command, null))
                        {
                            using (DataTable dt = ds.Tables[0])
                            {
                               
                                // Any row count above zero means categories exist; all rows are
                                // loaded just to be counted.
                                if (dt.Rows.Count > 0)
                                {
                                    return true;
                                }
                                else 
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception also yields false, so "no categories" and "query failed" look
                    // the same to the caller.
                    return false;
                }
                finally
                {
                    Conn.Close();
                }
            }
        }

        #endregion

        #region 常用属性 

        #region 保存常用属性
        /// <summary>
        /// 保存常用属性
        /// </summary>
        /// <returns></returns>

        public void SaveCommonProperty(CommonSkuProperty property)
        {
            // Inserts or updates one common property and replaces its values, all in one
            // transaction.
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                using (SQLiteTransaction SQLiteTran = Conn.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand Command = new SQLiteCommand())
                        {
                            Command.Transaction = SQLiteTran;
                            Command.Connection = Conn;

                            // A PropertyId above zero is taken as an existing row; zero or a
                            // negative id means a new property.
                            if (property.PropertyId > 0)
                            {//如果有主键，就执行更新
                                // The update must come first, then the values; both branches end
                                // the same way, so the values are always saved against the id now
                                // on the object.
                                this.UpdateCommonSkuProperty(Command, property);
                                //保存属性值
                                this.SaveCommonSkuPropertyValue(Command, property);
                            }
                            else
                            {//如果没有主键执行才保存
                                // The insert writes the new database id back into
                                // property.PropertyId, which the value step right after needs; the
                                // caller's object is changed as a result.
                                this.SaveCommonSkuProperty(Command, property);
                                //保存属性值
                                this.SaveCommonSkuPropertyValue(Command, property);
                            }

                            // Property and values commit together; a failure in either is rolled
                            // back in the catch and rethrown.
                            SQLiteTran.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        SQLiteTran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw ex;
                    }
                    finally
                    {
                        Conn.Close();
                    }
                }
            }
        }
        /// <summary>
        /// 更新通用商品属性
        /// </summary>
        /// <param name="command"></param>
        /// <param name="property"></param>
        private void UpdateCommonSkuProperty(SQLiteCommand command, CommonSkuProperty property)
        {
            // Overwrites the name and the IsSystem flag of the row whose PropertyId matches; no
            // row is added if none matches.
            command.CommandText = "update CommonSkuProperty set PropertyName=@PropertyName,IsSystem=@IsSystem where PropertyId=@PropertyId";
            SQLiteParameter[] param = new SQLiteParameter[]{
                  new SQLiteParameter("@PropertyName",System.Data.DbType.String){Value=property.PropertyName},
                  new SQLiteParameter("@IsSystem",System.Data.DbType.Boolean){Value=property.IsSystem},
                  new SQLiteParameter("@PropertyId",System.Data.DbType.Int32){Value=property.PropertyId},
                };
            // The parameters are added to the shared command, whose collection is not cleared
            // here.
            command.Parameters.AddRange(param);
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// 保存商品属性值
        /// </summary>
        /// <param name="command"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        private void SaveCommonSkuPropertyValue(SQLiteCommand command, CommonSkuProperty property)
        {
            // Values are replaced only when some are supplied; a null or empty array leaves the
            // stored values unchanged, so it cannot be used to clear them.
            if (property.PropertyValues != null && property.PropertyValues.Length > 0)
            {
                // Every old value row of this property is removed first, so the inserts below make
                // the stored set equal to PropertyValues.
                command.CommandText = string.Format("delete from CommonSkuPropertyValue  where PropertyId={0}", property.PropertyId);
                command.ExecuteNonQuery();

                // One INSERT text is prepared once and run per value; only @PropertyValue and
                // @IsSelect change between runs.
                command.CommandText =
                  @"insert  into CommonSkuPropertyValue (PropertyId,PropertyValue,IsSelect) VALUES (@PropertyId,@PropertyValue,@IsSelect);";
                command.Parameters.Add(new SQLiteParameter("@PropertyId", DbType.Int32) { Value = property.PropertyId });
                command.Parameters.Add(new SQLiteParameter("@PropertyValue", DbType.String));
                command.Parameters.Add(new SQLiteParameter("@IsSelect", DbType.Boolean));

                // Each element becomes one row in array order; three values give three inserts,
                // all with the same PropertyId.
                foreach (CommonSkuPropertyValue kvp in property.PropertyValues)
                {
                    command.Parameters["@PropertyValue"].Value = kvp.PropertyValue;
                    command.Parameters["@IsSelect"].Value = kvp.IsSelect;
                    command.ExecuteNonQuery();
                }

            }
        }

        /// <summary>
        /// 保存常用商品属性
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private void SaveCommonSkuProperty(SQLiteCommand command, CommonSkuProperty property)
        {
            // The INSERT and a SELECT of last_insert_rowid() run as one batch on this connection.
            // Because the SELECT names a FROM table, it returns one identical row per table row,
            // and ExecuteScalar reads only the first.
            command.CommandText =
                  @"insert  into CommonSkuProperty (PropertyName,IsSystem) VALUES (@PropertyName,@IsSystem);select last_insert_rowid() from CommonSkuProperty;";
            command.Parameters.Add(new SQLiteParameter("@PropertyName", DbType.String) { Value = property.PropertyName });
            command.Parameters.Add(new SQLiteParameter("@IsSystem", DbType.Boolean) { Value = property.IsSystem });
            command.CommandType = CommandType.Text;
            // Stores the new rowid on the property; for example, after the fifth insert into an
            // empty table it becomes 5.
            property.PropertyId = Convert.ToInt32(command.ExecuteScalar());
        }

        #endregion

        #region 删除常用属性

        /// <summary>
        /// 删除常用属性
        /// </summary>
        /// <param name="propertyId">常用属性Id</param>
        /// <returns></returns>
        public bool DeleteCommonProperty(int propertyId)
        {
            // Removes the property row and all its values by id; it returns true whenever no
            // exception occurs, even if no row matched.
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                try
                {
                    //SQL
                    StringBuilder SQL = new StringBuilder();

                    // Both DELETE statements go into one command text and run with a single
                    // ExecuteNonQuery call.
                    SQL.AppendFormat("Delete from CommonSkuProperty where PropertyId={0};", propertyId);
                    SQL.AppendFormat("Delete from CommonSkuPropertyValue where PropertyId={0};", propertyId);

                    using (SQLiteCommand Command = new SQLiteCommand(SQL.ToString(), Conn))
                    {
                        Command.ExecuteNonQuery();
                    }
                    // Returning true here only means both statements ran; errors never return
                    // false but are shown and rethrown.
                    return true;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw ex;
                }
                finally
                {
                    Conn.Close();
                }
            }
        }
        #endregion

        #region 获取常用属性

        /// <summary>
        /// 获取常用属性
        /// </summary>
        /// <returns></returns>
        public CommonSkuProperty[] SelectCommonProperty()
        {
            // Loads every common property with its values; neither query filters by shop, so every
            // stored property is returned.
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                try
                {
                    //SQL
                    StringBuilder SQL = new StringBuilder();
                    // Two SELECTs in one batch; the code below expects them as Tables[0]
                    // (properties) and Tables[1] (values), in this order.
                    SQL.AppendFormat("select * from CommonSkuProperty ;");
                    SQL.AppendFormat("select * from CommonSkuPropertyValue ;");

                    //不管什么情况下，都要创建一个SqlCommand对象
                    using (SQLiteCommand Command = Conn.CreateCommand())
                    {
                        //不管什么情况下，都要创建一个DataSet对象
                        using (DataSet ds = DALHelper.GetDataSet(SQL.ToString(), Command, null))
                        {
                            // The value table is kept whole and filtered per property instead of
                            // being queried again for each one.
                            using (DataTable dt1 = ds.Tables[0])
                            using (DataTable dt2 = ds.Tables[1])
                            {
                                //构造List
                                List<CommonSkuProperty> list = new List<CommonSkuProperty>();
                                //循环赋值
                                foreach (DataRow groupDr in dt1.Rows)
                                {
                                    // Each property row is matched against the full value table;
                                    // with no properties the result is an empty array, not null.
                                    list.Add(GetCommonProperty(groupDr, dt2));
                                }
                                return list.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw ex;
                }
                finally
                {
                    Conn.Close();
                }
            }
        }

        /// <summary>
        /// 得到单个商品属性
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private CommonSkuProperty GetCommonProperty(DataRow dr, DataTable commonSkuPropertyValue)
        {
            //构造实体
            CommonSkuProperty commonSku = new CommonSkuProperty();
            //赋值
            if (dr["PropertyName"].ToString() != "")
            {
                // An empty or NULL name leaves PropertyName at its default.
                commonSku.PropertyName = dr["PropertyName"].ToString();
            }
            if (dr["IsSystem"] != DBNull.Value && dr["IsSystem"].ToString() != null)
            {
                commonSku.IsSystem = Convert.ToBoolean(dr["IsSystem"].ToString());
            }
            // PropertyId must be set before the value lookup below, because the filter uses it.
            if (dr["PropertyId"].ToString() != null && dr["PropertyId"].ToString() != "")
            {
                commonSku.PropertyId = Convert.ToInt32(dr["PropertyId"].ToString());
            }

            // DataTable.Select filters the value table in memory; for id 5 the expression is
            // "PropertyId='5'", and the matches are sorted by PropertyId before each is mapped.
            commonSku.PropertyValues = (from dr1 in commonSkuPropertyValue.Select("PropertyId='" + commonSku.PropertyId + "'", "PropertyId")
                                        select GetcommonSkuPropertyValue(dr1)).ToArray();

            return commonSku;
        }
        /// <summary>
        /// 得到属性值
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private CommonSkuPropertyValue GetcommonSkuPropertyValue(DataRow row)
        {
            // Maps one value row; an empty PropertyValue keeps the default, and IsSelect is parsed
            // with Convert.ToBoolean, which accepts only "True" or "False" text, ignoring case.
            CommonSkuPropertyValue commonSkuPropertyValue = new CommonSkuPropertyValue();
            if (row["PropertyValue"].ToString() != "")
            {
                commonSkuPropertyValue.PropertyValue = row["PropertyValue"].ToString();
            }
            if (row["IsSelect"] != DBNull.Value && row["IsSelect"].ToString() != null)
            {
                commonSkuPropertyValue.IsSelect = Convert.ToBoolean(row["IsSelect"].ToString());
            }
            return commonSkuPropertyValue;
        }
        #endregion
        #endregion

        #region 获取单个分类的路径
        /// <summary>
        /// Returns the names from the root down to categoryId, joined with commas; an unknown id
        /// gives an empty string.
        /// </summary>
        public string SelectProductPath(long categoryId) {
            // Starts empty so the first name written, the root's, is not preceded by a comma.
            string path = string.Empty;
            using (SQLiteConnection Conn = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                Conn.Open();
                try
                {
                    using (SQLiteCommand Command = Conn.CreateCommand())
                    {
                        // One command is reused through the whole recursive walk, and path is
                        // filled in place through ref.
                        ProductCategoryPath(Command, categoryId, ref  path);
                    }
                    return path;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw ex;
                }
                finally
                {
                    Conn.Close();
                }
            }
        }
        /// <summary>
        /// Looks up one category of the current shop and recurses to its parent before adding its
        /// own name, so ancestors come first in str.
        /// </summary>
        private void ProductCategoryPath(SQLiteCommand command, long categoryId, ref string str)
        {
            //SQL
            string Sqlstr = "Select [CatetoryName],[ParentId] from ShopyyCategoryType where categoryId=@CategoryId and Identifier=@Identifier";
            // Clearing is needed because the same command returns here at every level; without it
            // the previous level's parameters would still be attached.
            command.Parameters.Clear();
            command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.String) { Value = categoryId.ToString() });
            command.Parameters.Add(new SQLiteParameter("@Identifier", DbType.String) { Value = this.CurrentShop.ShopIdentity });
            using (DataSet ds = DALHelper.GetDataSet(Sqlstr, command, null))
            {
                using (DataTable dt = ds.Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Recursion stops at a ParentId of 0 or less. For 30 whose parent is 20,
                        // whose parent is 10 with parent 0, the names come out as "10's name,20's
                        // name,30's name". An empty ParentId makes long.Parse throw, which
                        // SelectProductPath shows and rethrows.
                        if (long.Parse(row["ParentId"].ToString()) > 0) {
                            ProductCategoryPath(command, long.Parse(row["ParentId"].ToString()), ref  str);
                        }
                        // The first name added, the root's, starts the string; a whitespace-only
                        // name also counts as empty here and would be overwritten by the next one.
                        if (string.IsNullOrWhiteSpace(str))
                        {
                            str = row["CatetoryName"].ToString();
                        }
                        else
                        {
                            // Deeper categories are appended after their ancestors with a comma
                            // and no space.
                            str = str + "," + row["CatetoryName"].ToString();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
