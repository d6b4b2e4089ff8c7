/*
 * Reads and writes a product category tree kept in two SQLite tables of the current shop's common
 * database. ALI_PRODUCT_CATEGORY holds each id, leaf flag and encoded names, and
 * ALI_PRODUCT_CATEGORY_LEVEL links a category to its parent with an order number. CurrentShop must
 * be set first, because every call uses its CommonDBConnStr. Reads join both tables and map rows
 * through GetEntity, and GetAllCategories builds the whole tree in memory from parent id 0.
 * AddAllCategories walks a caller's tree and saves each sibling list in one transaction, with the
 * recordId field ensuring each list is saved once per walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 产品目录服务
    /// </summary>
    public class DALProductCategory
    {
        /// <summary>
        /// 获取当前的在线商城
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
            set;
        }

        /// <summary>
        /// 根据CategoryId查询目录
        /// </summary>
        /// <param name="categoryId">目录Id</param>
        /// <returns>目录</returns>
        public AliProductCategory GetCategory(long categoryId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The left join keeps a category that has no level row. Its parent and order
                // columns then come back null, so ParentCategoryId stays at its default. If
                // several level rows exist for the id, the descending order_Num sort decides which
                // one Rows[0] picks.
                strSql.Append("SELECT a.*,b.category_parentID,b.order_Num FROM ALI_PRODUCT_CATEGORY a left join ali_product_category_level b on a.category_id=b.CATEGORY_ID ");
                strSql.Append(" WHERE a.CATEGORY_ID=@CATEGORY_ID ");
                strSql.Append(" order by b.order_Num desc");
                SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64, 4)};
                parameters[0].Value = categoryId;


                DataSet ds = SqliteHelper.ExecuteDataSet(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters);
                // Returns null when the id is not in ALI_PRODUCT_CATEGORY.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    return GetEntity(dr);
                }
                return null;
            }
            catch (Exception exp)
            {
                // The error is shown and then rethrown. The other read and insert methods below
                // handle errors the same way, while UpdateCategory and EnsureChildCategoryLatest
                // return false instead.
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);
                throw;
            }
        }

        /// <summary>
        /// 获取子目录
        /// </summary>
        /// <param name="categoryId">目录Id</param>
        /// <returns>目录集合</returns>
        public IList<AliProductCategory> GetChildCategorys(long categoryId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT a.*,b.category_parentID,b.order_Num FROM ALI_PRODUCT_CATEGORY a left join ali_product_category_level b on a.category_id=b.CATEGORY_ID  ");
                // Filtering on b.category_parentID drops categories without a level row, so only
                // linked children are returned. An id with no children gives an empty list, not
                // null.
                strSql.Append(" WHERE b.category_parentID=@CATEGORY_ID ");
                // The highest order_Num comes first, which is the reverse of the 0-based order
                // EnsureChildCategoryLatest assigns. For example, a list saved as A, B, C with
                // numbers 0, 1, 2 reads back as C, B, A.
                strSql.Append(" order by b.order_Num desc");
                SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64, 4)};
                parameters[0].Value = categoryId;

                DataSet ds = SqliteHelper.ExecuteDataSet(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters);

                IList<AliProductCategory> lstCategory = new List<AliProductCategory>();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        AliProductCategory category = GetEntity(dr);
                        lstCategory.Add(category);
                    }
                }
                return lstCategory;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);
                throw;
            }
        }

        /// <summary>
        /// 转换ProductCategory实体
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private AliProductCategory GetEntity(DataRow dr)
        {
            try
            {
                // Each column is copied only when it is neither null nor empty text. DBNull
                // converts to an empty string, so missing joined columns leave the property at its
                // default. ORDER_NUM is selected by the callers but is not copied into OrderNum.
                AliProductCategory category = new AliProductCategory();
                if (dr["CATEGORY_ID"] != null && dr["CATEGORY_ID"].ToString() != "")
                {
                    // long.Parse throws on non-numeric text, and that exception leaves through the
                    // catch below unchanged.
                    category.ID = long.Parse(dr["CATEGORY_ID"].ToString());
                }

                if (dr["CATEGORY_ISLEAF"] != null && dr["CATEGORY_ISLEAF"].ToString() != "")
                {
                    // A flag of "1" or "true" in any letter case counts as a leaf. Any other
                    // non-empty text, such as "0", sets Isleaf to false.
                    if (dr["CATEGORY_ISLEAF"].ToString() == "1" || dr["CATEGORY_ISLEAF"].ToString().ToLower() == "true")
                    {
                        category.Isleaf = true;
                    }
                    else
                    {
                        category.Isleaf = false;
                    }
                }

                if (dr["category_parentID"] != null && dr["category_parentID"].ToString() != "")
                {
                    category.ParentCategoryId =long.Parse(dr["category_parentID"].ToString());
                }

                if (dr["NAME"] != null && dr["NAME"].ToString() != "")
                {
                    // The stored NAME text is turned into a per-language dictionary. The write
                    // paths use MultiLanguage.ConvertDicToString for the reverse step.
                    category.Names = MultiLanguage.ConvertStringToDic(dr["NAME"].ToString());
                }

                return category;
            }
            catch
            {
                throw;
            }
        }



        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool AddCategory(AliProductCategory category)
        {
            // Waits on the per-shop event that CommonDAL returns for the shop's Nickname, so two
            // AddCategory calls for the same shop cannot interleave the existence check and the
            // insert. The finally block signals the event again on every exit, including the early
            // false return and exceptions.
            System.Threading.AutoResetEvent resetEvents = CommonDAL.GetCurrentDBLock(this.CurrentShop.Nickname);

            resetEvents.WaitOne();
            try
            {
                // An id that is already present returns false and nothing is inserted, so this
                // method never overwrites a row. Existing rows go through UpdateCategory.
                if (ExistCategory(category.ID))
                {
                    return false;
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into ALI_PRODUCT_CATEGORY(");
                strSql.Append("CATEGORY_ID,CATEGORY_ISLEAF,NAME");
                strSql.Append(") values (");
                strSql.Append("@CATEGORY_ID,@CATEGORY_ISLEAF,@NAME");
                strSql.Append("); ");

                // Both inserts share one command text and one parameter set, so the category row
                // and its level row are written by a single ExecuteNonQuery. The call counts as
                // success when that reports more than zero.
                strSql.Append("INSERT INTO ALI_PRODUCT_CATEGORY_LEVEL ( ");
                strSql.Append(" CATEGORY_ID ,CATEGORY_PARENTID,ORDER_NUM ) ");
                strSql.Append(" VALUES (@CATEGORY_ID,@CATEGORY_PARENTID,@ORDER_NUM)");

                SQLiteParameter[] parameters = new SQLiteParameter[] 
                {
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64,8){Value=category.ID},
					new SQLiteParameter("@CATEGORY_ISLEAF", DbType.Boolean,1){Value=category.Isleaf},
					new SQLiteParameter("@NAME", DbType.String,2000){Value=MultiLanguage.ConvertDicToString( category.Names)},
                    new SQLiteParameter("@ORDER_NUM", DbType.Int64){Value=category.OrderNum},
                    new SQLiteParameter("@CATEGORY_PARENTID", DbType.Int64,8){Value=category.ParentCategoryId},
                };

                return SqliteHelper.ExecuteNonQuery(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters) > 0;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);
                throw;
            }
            finally
            {
                resetEvents.Set();
            }
        }

        /// <summary>
        /// 更新目录
        /// </summary>
        /// <param name="category">目录</param>
        /// <returns>true:更新成功,false:更新失败</returns>
        public bool UpdateCategory(AliProductCategory category)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Only the name and the leaf flag change. An existing level row keeps its old
                // parent and order.
                strSql.Append("update ALI_PRODUCT_CATEGORY set ");
                strSql.Append(" CATEGORY_ID = @CATEGORY_ID, ");
                strSql.Append(" NAME = @NAME, ");
                strSql.Append(" CATEGORY_ISLEAF = @CATEGORY_ISLEAF ");
                strSql.Append(" where CATEGORY_ID=@CATEGORY_ID  ");
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64,8){Value=category.ID},
					new SQLiteParameter("@NAME", DbType.String,2000){Value=MultiLanguage.ConvertDicToString( category.Names)},
					new SQLiteParameter("@CATEGORY_ISLEAF", DbType.Boolean,1){Value=category.Isleaf},
                };

                if (SqliteHelper.ExecuteNonQuery(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters) > 0)
                {
                    // A level row is added only when none exists. AddCategoryLevel binds its first
                    // argument to CATEGORY_ID and its second to CATEGORY_PARENTID, so passing
                    // category.ID and then ParentCategoryId links the category under its parent.
                    if (!ExistCategoryLevel(category.ID))
                    {
                        AddCategoryLevel(category.ID, category.ParentCategoryId, (int)category.OrderNum);
                    }
                    return true;
                }
                else
                {
                    // No row with this id means false, so this method never creates a missing
                    // category.
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the level insert, gives false without being
                // shown or rethrown.
                return false;
            }
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="categoryId">目录Id</param>
        /// <returns></returns>
        public bool ExistCategory(long categoryId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select count(1) from ALI_PRODUCT_CATEGORY");
                strSql.Append(" where ");
                strSql.Append(" CATEGORY_ID = @CATEGORY_ID  ");
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64,8){Value= categoryId},
                };

                // Counts rows with this key, and a count above zero means the category exists.
                return Convert.ToInt32(SqliteHelper.ExecuteScalar(CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters)) > 0;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);

                throw;
            }
        }

        /// <summary>
        /// 清空目录级别
        /// </summary>
        /// <param name="CategoryId">目录Id</param>
        /// <returns>false：删除失败,true:删除成功</returns>
        public bool DelCategoryLevel(long CategoryId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from ALI_PRODUCT_CATEGORY_LEVEL ");
                // Deletes the level rows whose parent is the given id, which detaches all of its
                // children. The category rows themselves, and the id's own link to its parent,
                // stay.
                strSql.Append(" where CATEGORY_PARENTID=@CATEGORY_ID ");
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    new SQLiteParameter("@CATEGORY_ID", DbType.Int64, 4)
                };
                parameters[0].Value = CategoryId;

                SqliteHelper.ExecuteNonQuery(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters);
                // Returns true whenever no exception occurs, even if nothing was deleted.
                return true;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);

                throw;
            }
        }

        /// <summary>
        /// 目录级别是否存在
        /// </summary>
        /// <param name="categoryId">目录Id</param>
        /// <returns></returns>
        public bool ExistCategoryLevel(long categoryId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" select count(1) from ALI_PRODUCT_CATEGORY_LEVEL ");
                strSql.Append(" where CATEGORY_ID=@CATEGORY_ID ");
                SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64,4)        };
                parameters[0].Value = categoryId;

                return Convert.ToInt32(SqliteHelper.ExecuteScalar(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters)) > 0;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);

                throw;
            }
        }

        /// <summary>
        /// 保存子目录
        /// </summary>
        /// <param name="categoryId">目录级别子目录Id</param>
        /// <param name="childCategorys">元数据（目录集合）</param>
        /// <returns>true:保存成功,false:保存失败</returns>
        public bool EnsureChildCategoryLatest(long categoryId, IList<AliProductCategory> childCategorys)
        {
            // A null or empty list returns false without opening a connection.
            if (childCategorys == null || childCategorys.Count == 0)
            {
                return false;
            }

            StringBuilder strSql = new StringBuilder();
            // REPLACE INTO overwrites any row that conflicts on a unique key and otherwise
            // inserts, so running this again with fresher data refreshes names and flags. Both
            // statements run for each child with one parameter set.
            strSql.Append("REPLACE  INTO ALI_PRODUCT_CATEGORY (CATEGORY_ID ,CATEGORY_ISLEAF ,NAME ) VALUES (@CATEGORY_ID,@CATEGORY_ISLEAF,@NAME);\r\n");
            strSql.Append("REPLACE  INTO ALI_PRODUCT_CATEGORY_LEVEL ( CATEGORY_ID ,CATEGORY_PARENTID ,ORDER_NUM ) VALUES (@CATEGORY_ID,@CATEGORY_PARENTID,@ORDER_NUM);\r\n");
            int tempOrderNum = 0;
            // Order numbers follow list position, starting at 0 for the first child. They are
            // written into the caller's own objects, so after the call each OrderNum reflects the
            // saved order.
            foreach (AliProductCategory category in childCategorys)
            {
                category.OrderNum = tempOrderNum;
                tempOrderNum++;
            }

            SQLiteConnection conn = new SQLiteConnection(CurrentShop.CommonDBConnStr);
            conn.Open();
            // All children of the list are written in one transaction. If any statement fails, the
            // rollback undoes every row of this list, the error is shown, and false is returned.
            // The connection is closed in finally either way.
            SQLiteTransaction transaction = conn.BeginTransaction();
            try
            {
                foreach (AliProductCategory category in childCategorys)
                {
                    SQLiteParameter[] parameters = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@CATEGORY_ID", DbType.Int64, 8){Value = category.ID},
                        new SQLiteParameter("@CATEGORY_ISLEAF", DbType.Int32){Value = (category.Isleaf ? 1 : 0)},
                        new SQLiteParameter("@NAME", DbType.String){Value = MultiLanguage.ConvertDicToString(category.Names)},
                        new SQLiteParameter("@CATEGORY_PARENTID", DbType.Int64, 8){Value = categoryId},
                        new SQLiteParameter("@ORDER_NUM", DbType.Int64){Value = category.OrderNum},
                    };
                    SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql.ToString(), parameters);
                }
                transaction.Commit();
                return true;
            }
            catch (Exception exp)
            {
                transaction.Rollback();
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);
                return false;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// 更新或者创建目录
        /// </summary>
        /// <param name="category">目录</param>
        /// <returns>true:成功,false:失败</returns>
        private bool EnsureCategory(AliProductCategory category)
        {
            // A null category returns false. An existing id is updated and a new one is added, and
            // AddCategory checks again under its lock in case the id appeared in between.
            if (category == null)
            {
                return false;
            }

            if (ExistCategory(category.ID))
            {
                return UpdateCategory(category);
            }
            else
            {
                return AddCategory(category);
            }
        }



        /// <summary>
        /// 增加目录级别
        /// </summary>
        /// <param name="parentCategoryId"></param>
        /// <param name="childCategoryId"></param>
        /// <param name="orderNum"></param>
        /// <returns></returns>
        public bool AddCategoryLevel(long parentCategoryId, long childCategoryId, int orderNum)
        {
            try
            {
                // Inserts one link row with a plain INSERT. UpdateCategory calls this only after
                // ExistCategoryLevel finds no row for the id.
                string strSql = "INSERT INTO ALI_PRODUCT_CATEGORY_LEVEL (CATEGORY_ID ,CATEGORY_PARENTID,ORDER_NUM ) VALUES (@CATEGORY_ID,@CATEGORY_PARENTID,@ORDER_NUM)";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
					new SQLiteParameter("@CATEGORY_ID", DbType.Int64, 8),
                    new SQLiteParameter("@ORDER_NUM", DbType.Int64),
                    new SQLiteParameter("@CATEGORY_PARENTID", DbType.Int64, 8),
                };
                parameters[0].Value = parentCategoryId;
                parameters[1].Value = orderNum;
                parameters[2].Value = childCategoryId;
                return SqliteHelper.ExecuteNonQuery(this.CurrentShop.CommonDBConnStr, CommandType.Text, strSql.ToString(), parameters) > 0;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.CurrentShop.CommonDBConnStr);

                throw;
            }
        }

        /// <summary>
        /// 序列化所有第一层目录
        /// </summary>
        /// <param name="categories">第一层目录集合</param>
        /// <returns>true:序列化成功,false：序列化失败</returns>
        public bool AddAllCategories(IList<AliProductCategory> categories)
        {
            // Clears recordId so that a fresh walk saves every sibling list again. The walk then
            // starts at parent id 0, the id GetAllCategories treats as the root level.
            recordId.Clear();
            return AddAllCategories(0, categories);
        }
        /// <summary>
        /// Holds the parent ids whose child list has already been saved in the current walk. It is
        /// shared by all calls on this instance and is cleared only by the one-argument
        /// AddAllCategories.
        /// </summary>
        List<long> recordId = new List<long>();

        /// <summary>
        /// 增加所有商品目录
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="categories"></param>
        /// <returns></returns>
        public bool AddAllCategories(long ID, IList<AliProductCategory> categories)
        {
            if (categories != null && categories.Count > 0)
            {
                foreach (AliProductCategory c in categories)
                {
                    // The whole sibling list is saved under ID on the first iteration, and
                    // recordId stops later iterations from saving it again. For example, roots A
                    // and B with parent 0 are both saved while visiting A, and visiting B only
                    // recurses.
                    if (!recordId.Contains(ID))
                    {
                        EnsureChildCategoryLatest(ID, categories);
                        recordId.Add(ID);
                    }
                    // Recurses into each child's own list with that child's id as the parent. A
                    // null or empty ChildCategories ends that branch.
                    AddAllCategories(c.ID, c.ChildCategories);
                }

            }
            return true;
        }

        /// <summary>
        /// 取得目录树结构
        /// </summary>
        /// <returns>目录树</returns>
        public IList<AliProductCategory> GetAllCategories()
        {
            try
            {
                IList<AliProductCategory> lstCategories = new List<AliProductCategory>();
                StringBuilder sb = new StringBuilder();
                sb.Append("select pc.*,pcl.[CATEGORY_PARENTID],pcl.ORDER_NUM ");
                sb.Append(" from ali_product_category pc  ");
                sb.Append(" left join ali_product_category_level  pcl  on pc.[CATEGORY_ID]=pcl.category_ID ");
                sb.Append(" order by  pcl.order_Num desc");


                // Loads every category with its link in one query, so the tree below is built from
                // this in-memory table with DataTable.Select and no further database trips.
                DataTable dt = SqliteHelper.ExecuteDataSet(CurrentShop.CommonDBConnStr, CommandType.Text, sb.ToString()).Tables[0];

                // Roots are rows whose parent is 0, sorted ascending by ORDER_NUM. A category with
                // no level row has a null parent and matches neither this filter nor the child
                // filter, so it appears nowhere in the tree.
                foreach (DataRow dr in dt.Select("CATEGORY_PARENTID=0", "ORDER_NUM"))
                {
                    AliProductCategory c = new AliProductCategory();
                    c = GetEntity(dr);
                    IList<AliProductCategory> childs = GetChildCategories(c.ID, dt);
                    // GetChildCategories returns null when there are no children, so a leaf ends
                    // up with ChildCategories null rather than an empty array.
                    if (childs == null)
                    {
                        c.ChildCategories = null;
                    }
                    else
                    {
                        c.ChildCategories = childs.ToArray();
                    }

                    lstCategories.Add(c);
                }

                return lstCategories;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, CurrentShop.CommonDBConnStr);
                throw;
            }
        }

        /// <summary>
        /// 递归查询
        /// </summary>
        /// <param name="categoryID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private IList<AliProductCategory> GetChildCategories(long categoryID, DataTable dt)
        {

            IList<AliProductCategory> childs = new List<AliProductCategory>();

            // No sort is given here, so children keep the table's row order, which the query set
            // to descending ORDER_NUM. Siblings saved as 0, 1, 2 therefore come back 2, 1, 0,
            // unlike the ascending roots.
            DataRow[] p_drs = dt.Select("CATEGORY_PARENTID=" + categoryID.ToString());

            if (p_drs.Length == 0)
            {
                return null;
            }

            foreach (DataRow ch_dr in p_drs)
            {
                AliProductCategory c = new AliProductCategory();
                c = GetEntity(ch_dr);
                // Recurses one tree level deeper, reusing the same in-memory table each time.
                IList<AliProductCategory> cchilds = GetChildCategories(c.ID, dt);
                if (cchilds == null)
                {
                    c.ChildCategories = null;
                }
                else
                {
                    c.ChildCategories = cchilds.ToArray();
                }
                childs.Add(c);
            }

            return childs;
        }


        /// <summary>
        /// 是否存在记录
        /// </summary>
        /// <returns></returns>
        public bool HasCategory()
        {
            try
            {
                // The query yields null when the table is empty and 1 otherwise, so the check
                // reads at most one row whatever the table size.
                string strSql = " select 1 from ali_product_category limit 1";
                object result = SqliteHelper.ExecuteScalar(CurrentShop.CommonDBConnStr, CommandType.Text, strSql);
                if (result == null)
                {
                    return false;
                }
                if (Convert.ToInt32(result) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, CurrentShop.CommonDBConnStr);

                throw;
            }
        }



    }
}
