/*
 * Reads and writes a product category tree, per-category attribute templates, per-category SKU
 * strings and national quote templates. Most of this data lives in the SQLite database named by
 * CurrentShop.CommonDBConnStr, and most public methods open their own connection for one call. The
 * tree is stored flat across two tables: ALI_PRODUCT_CATEGORY holds each category's id, leaf flag,
 * names and features, and ALI_PRODUCT_CATEGORY_LEVEL holds its parent id and sibling order.
 * Readers join the two tables back together, and the path lookups follow parent links until they
 * reach a parent of 0. National quote templates are kept through
 * ApiClient.GetGtaTemplateInfoClient(). Rows still in the local AliNationalQuoteTemplate table are
 * pushed to that client, and then deleted locally, whenever all templates are listed.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using JSON.GTA.Ali.Entity;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using T = JSON.GTA.Ali.Entity;

#endregion

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Every connection string comes from CurrentShop, so it must be set before any database call;
    /// the constructor sets it.
    /// </summary>
    public   class ProductCategoryDAL : IProductCategoryDAL
    {
        /// <summary>
        /// Static, so one list is shared by every instance in the process, whatever CurrentShop
        /// each instance holds. Only GetCategoryCacheList assigns it. Nothing in this class clears
        /// it, so SaveCategoryList does not refresh it.
        /// </summary>
        private static List<AliProductCategory> categoryList;

        public ProductCategoryDAL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// 根据ID获取子节点集合
        /// </summary>
        /// <returns></returns>
        public List<AliProductCategory> GetLeafCategoryListByIds(params long[] categoryIds)
        {
            // A null or empty id set returns a fresh empty list without opening a connection.
            if (categoryIds == null || categoryIds.Length == 0)
            {
                return new List<AliProductCategory>();
            }
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    // The ids are joined into the IN list; for example {5, 9} gives "CATEGORY_ID
                    // in (5,9)". Only rows with CATEGORY_ISLEAF = 1 match, so non-leaf ids are
                    // dropped silently. There is no ORDER BY, so the result order is not tied to
                    // the input order.
                    using (SQLiteCommand command = new SQLiteCommand("select * from ALI_PRODUCT_CATEGORY "
                        + $"where CATEGORY_ISLEAF = 1 and CATEGORY_ID in ({string.Join(",", categoryIds)})", connection))
                    {
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            // getLeafCategoryList reads only id, leaf flag, names and features, so
                            // ParentCategoryId and OrderNum keep their default values in this
                            // result.
                            return getLeafCategoryList(dataReader);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is reported together with the connection string, and then the
                    // same exception is passed on to the caller unchanged.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// The first call loads the list through the parameterless GetCategoryList and keeps it in
        /// the static field. Later calls return that same list instance, so a change one caller
        /// makes to the list is seen by every later caller. If the load throws, the field stays
        /// null and the next call tries the load again.
        /// </summary>
        public List<AliProductCategory> GetCategoryCacheList()
        {
            return categoryList ?? (categoryList =
                GetCategoryList());
        }
        /// <summary>
        /// 获取目录列表
        /// </summary>
        /// <returns></returns>
        public List<AliProductCategory> GetCategoryList()
        {
            // Returns a flat list. ChildCategories is not filled, and a caller builds the tree
            // from ParentCategoryId and OrderNum.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();

                try
                {

                    // The inner join drops any category that has no level row. Sorting by parent
                    // and then by order groups siblings together, with parent-0 roots first. For
                    // example, rows (id 10, parent 0, order 1), (id 3, parent 0, order 0) and (id
                    // 20, parent 10, order 0) come out as 3, 10, 20.
                    using (SQLiteCommand command = new SQLiteCommand("select C.[CATEGORY_ID],C.[NAME],C.Features,"
                   + "C.[CATEGORY_ISLEAF],L.[CATEGORY_PARENTID],L.[ORDER_NUM] from ALI_PRODUCT_CATEGORY C,ALI_PRODUCT_CATEGORY_LEVEL L "
                  + "where C.CATEGORY_ID=L.CATEGORY_ID order by L.[CATEGORY_PARENTID],L.[ORDER_NUM]", connection))
                    {
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            return getCategoryList(dataReader);
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 是否品类是车型级联的类目
        /// </summary>
        public bool IsCarCascade(long categoryId)
        {
            // Looks up the category's Features JSON and reports whether AE_FEATURE_CAR_TYPE holds
            // "car" or "motor". An unknown id, blank features, a missing key or any other value
            // gives false. Features text that JObject.Parse rejects throws, and that exception is
            // reported and rethrown.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();

                try
                {

                    using (SQLiteCommand command = new SQLiteCommand("select Features from ALI_PRODUCT_CATEGORY "
                   + "where CATEGORY_ID=@CATEGORY_ID", connection))
                    {
                        command.Parameters.AddWithValue("@CATEGORY_ID", categoryId);
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            // If several rows come back, the first one that matches returns true.
                            // Rows that do not match are skipped, and the loop goes on to the next
                            // row.
                            while (dataReader.Read())
                            {
                                var currentFeatures = SqliteHelper.GetString(dataReader, "Features");
                                if (!string.IsNullOrWhiteSpace(currentFeatures))
                                {
                                    var currentFeaturesObject = JObject.Parse(currentFeatures);
                                    // Value<string> gives null for a missing key, and null matches
                                    // neither literal, so such a category counts as not cascaded.
                                    if (currentFeaturesObject?.Value<string>("AE_FEATURE_CAR_TYPE") == "car"
                                        || currentFeaturesObject?.Value<string>("AE_FEATURE_CAR_TYPE") == "motor")
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// 获取目录列表
        /// </summary>
        /// <returns></returns>
        public List<AliProductCategory> GetCategoryList(LanguageSwitcher langguage)
        {
            // Runs the same join and sort as the parameterless overload, but maps the rows itself
            // so each item gets Language from the argument. Its result is never cached.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();

                try
                {

                    using (SQLiteCommand command = new SQLiteCommand("select C.[CATEGORY_ID],C.[NAME],C.Features,"
                  + "C.[CATEGORY_ISLEAF],L.[CATEGORY_PARENTID],L.[ORDER_NUM] from ALI_PRODUCT_CATEGORY C,ALI_PRODUCT_CATEGORY_LEVEL L "
                 + "where C.CATEGORY_ID=L.CATEGORY_ID order by L.[CATEGORY_PARENTID],L.[ORDER_NUM]", connection))
                    {
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            // This local variable hides the static cache field, so this overload
                            // leaves the cache untouched.
                            List<AliProductCategory> categoryList = new List<AliProductCategory>();
                            while (dataReader.Read())
                            {
                                // ORDER_NUM is read as a 64-bit value and then narrowed to int
                                // with an unchecked cast. A value outside the int range wraps
                                // around instead of throwing.
                                categoryList.Add(new AliProductCategory()
                                {
                                    Language = langguage,
                                    ID = SqliteHelper.GetInt64(dataReader, "CATEGORY_ID", 0),
                                    Isleaf = SqliteHelper.GetBoolean(dataReader, "CATEGORY_ISLEAF", true),
                                    Names = MultiLanguage.ConvertStringToDic(SqliteHelper.GetString(dataReader, "NAME")),
                                    Features= SqliteHelper.GetString(dataReader, "Features"),
                                    ParentCategoryId = SqliteHelper.GetInt64(dataReader, "CATEGORY_PARENTID", 0),
                                    OrderNum = (int)SqliteHelper.GetInt64(dataReader, "ORDER_NUM", 0),
                                });
                            }
                            return categoryList;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        #region 同步信息
        /// <summary>
        /// Any exception, such as a missing table, yields 0, so a caller cannot tell an empty table
        /// from a failed query.
        /// </summary>
        public int GetCategoryCount()
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();

                try
                {
                    using (SQLiteCommand Command = new SQLiteCommand("select count(*) from ALI_PRODUCT_CATEGORY", connection))
                    {
                        Command.CommandType = CommandType.Text;

                        // ExecuteScalar returns the count boxed, and Convert.ToInt32 turns it into
                        // the int result.
                        return Convert.ToInt32(Command.ExecuteScalar());
                    }
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Replaces the whole stored tree in one transaction. It deletes all level rows, then all
        /// category rows, and then writes the new tree recursively. On any failure the transaction
        /// is rolled back, so the previous tree stays in place. The error is reported but not
        /// rethrown, so the caller gets no sign of the failure.
        /// </summary>
        public void SaveCategoryList(AliProductCategory[] categoryList)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand())
                        {
                            command.Connection = connection;
                            command.Transaction = transaction;
                            command.CommandText = "delete from ALI_PRODUCT_CATEGORY_LEVEL";
                            command.ExecuteNonQuery();
                            command.CommandText = "delete from ALI_PRODUCT_CATEGORY";
                            command.ExecuteNonQuery();
                            // Top-level categories are written with parent 0. GetCategroyPaths and
                            // getInitialCategoryID both treat parent 0 as the stopping point.
                            SaveCategoryList(0, categoryList, command);
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the tree depth-first, reusing the single command passed in, which is bound to the
        /// caller's transaction. Parameters are cleared before each statement so none carry over
        /// from the previous row. A null child array ends that branch.
        /// </summary>
        private void SaveCategoryList(long parentCategoryId, AliProductCategory[] categoryList, SQLiteCommand command)
        {
            if (categoryList == null) return;

            var index = 0;

            foreach (var category in categoryList)
            {
                command.Parameters.Clear();
                // REPLACE INTO means a category id that repeats in the input overwrites the
                // earlier row instead of failing. The id and leaf flag (1 or 0) are formatted
                // inline. The names dictionary goes through MultiLanguage.ConvertDicToString and
                // then CommonDAL.ReplaceString before being placed in single quotes. Features is
                // bound as a parameter, and null is stored as an empty string.
                command.CommandText = string.Format("REPLACE  INTO ALI_PRODUCT_CATEGORY (CATEGORY_ID ,CATEGORY_ISLEAF ,NAME,Features ) VALUES ({0},{1},'{2}',@Features);\r\n",
category.ID, category.Isleaf ? 1 : 0,
DAL.CommonDAL.ReplaceString(MultiLanguage.ConvertDicToString(category.Names)));
                command.Parameters.AddWithValue("@Features", category.Features ?? string.Empty);
                command.ExecuteNonQuery();

                // This overwrites OrderNum on the caller's own object with its position among its
                // siblings, so the input order becomes the stored order. For example, children [A,
                // B, C] are stored as 0, 1 and 2 whatever OrderNum they arrived with.
                category.OrderNum = index;                
                command.Parameters.Clear();
                command.CommandText = string.Format("REPLACE INTO ALI_PRODUCT_CATEGORY_LEVEL (CATEGORY_ID ,CATEGORY_PARENTID ,ORDER_NUM ) VALUES ({0},{1},{2});\r\n",
category.ID, parentCategoryId, category.OrderNum);
                command.ExecuteNonQuery();

                // The recursion happens before the index is incremented, so the children are
                // numbered from 0 on their own. The recursion depth equals the depth of the tree.
                SaveCategoryList(category.ID, category.ChildCategories, command);

                index++;
            }
        }
        #endregion



        /// <summary>
        /// Every call reads this property when it opens a connection, so changing it sends later
        /// calls to another database. The static category cache is not reset when it changes.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a single-branch chain from the root down to categoryId and returns the root.
        /// Example: if 30 has parent 20 and 20 has parent 0, the first pass loads 30. The second
        /// pass loads 20 and sets its ChildCategories to [30]. Because 20's parent is 0 the loop
        /// stops, and it returns 20 → 30. An id with no row makes getCategoryPaths return null, and
        /// reading ParentCategoryId on null then throws. That exception is reported and rethrown.
        /// </summary>
        public AliProductCategory GetCategroyPaths(long categoryId)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    AliProductCategory category = null;
                    do
                    {
                        // The first pass looks up categoryId itself; each later pass looks up the
                        // parent of the node found in the pass before.
                        var result = getCategoryPaths(category == null ? categoryId : category.ParentCategoryId, connection);
                        if (category != null)
                        {
                            // Each ancestor is given only the one child on the path, not all of
                            // its real children.
                            result.ChildCategories = new AliProductCategory[] { category };
                        }
                        category = result;
                    } while (category.ParentCategoryId != 0);
                    return category;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the caller's already open connection. The id is bound as an Int64 parameter. The
        /// join with the level table means a category without a level row is not found, and only
        /// the first matching row is used.
        /// </summary>
        private AliProductCategory getCategoryPaths(long categoryId, SQLiteConnection connection)
        {
            using (SQLiteCommand command = new SQLiteCommand("select C.[CATEGORY_ID],C.[NAME],C.Features,"
                + "C.[CATEGORY_ISLEAF],L.[CATEGORY_PARENTID],L.[ORDER_NUM] from ALI_PRODUCT_CATEGORY C,ALI_PRODUCT_CATEGORY_LEVEL L "
               + "where C.CATEGORY_ID=@CategoryId and C.CATEGORY_ID=L.CATEGORY_ID ", connection))
            {
                command.Parameters.Add(new SQLiteParameter("@CategoryId", System.Data.DbType.Int64) { Value = categoryId });
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    return getCategoryList(dataReader).FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// Columns are read by name, so this mapper works with the "select *" reader as long as
        /// those four columns exist.
        /// </summary>
        private List<AliProductCategory> getLeafCategoryList(SQLiteDataReader dataReader)
        {
            List<AliProductCategory> categoryList = new List<AliProductCategory>();
            while (dataReader.Read())
            {
                categoryList.Add(new AliProductCategory()
                {
                    ID = SqliteHelper.GetInt64(dataReader, "CATEGORY_ID", 0),
                    Isleaf = SqliteHelper.GetBoolean(dataReader, "CATEGORY_ISLEAF", true),
                    Names = MultiLanguage.ConvertStringToDic(SqliteHelper.GetString(dataReader, "NAME")),
                    Features = SqliteHelper.GetString(dataReader, "Features"),
                });
            }
            return categoryList;
        }
        /// <summary>
        /// The row mapper shared by GetCategoryList() and getCategoryPaths. The reader must expose
        /// all six named columns, including the two from the level table.
        /// </summary>
        private List<AliProductCategory> getCategoryList(SQLiteDataReader dataReader)
        {
            List<AliProductCategory> categoryList = new List<AliProductCategory>();
            while (dataReader.Read())
            {
                categoryList.Add(new AliProductCategory()
                {
                    ID = SqliteHelper.GetInt64(dataReader, "CATEGORY_ID", 0),
                    Isleaf = SqliteHelper.GetBoolean(dataReader, "CATEGORY_ISLEAF", true),
                    Names = MultiLanguage.ConvertStringToDic(SqliteHelper.GetString(dataReader, "NAME")),
                    ParentCategoryId = SqliteHelper.GetInt64(dataReader, "CATEGORY_PARENTID", 0),
                    OrderNum = (int)SqliteHelper.GetInt64(dataReader, "ORDER_NUM", 0),
                    Features = SqliteHelper.GetString(dataReader, "Features"),
                });
            }
            return categoryList;
        }
        /// <summary>
        /// Returns every attribute template row for all categories, each decoded by
        /// getAllProAttrTemplate.
        /// </summary>
        public CategoryProAttrTemplate[] GetAllProAttrTemplate()
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand("select * from ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE;", connection))
                    {
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            return getAllProAttrTemplate(dataReader);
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
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// For each row, TEMPLATE_TYPE chooses how the CATEGORYATTRIBUTE text is decoded. Product
        /// templates fill CategoryAttribute and leave CustomProperties null, and every other type
        /// does the reverse. If decoding throws, the text is instead split on '*' into separate
        /// AliProductProperty JSON pieces. That result always goes into CategoryAttribute, whatever
        /// the type.
        /// </summary>
        private CategoryProAttrTemplate[] getAllProAttrTemplate(SQLiteDataReader reader)
        {
            List<CategoryProAttrTemplate> templateList = new List<CategoryProAttrTemplate>();
            while (reader.Read())
            {
                CategoryProAttrTemplate time = new CategoryProAttrTemplate();
                time.CategoryId = SqliteHelper.GetInt64(reader, "CATEGORYID", 0);
                time.TemplateName = SqliteHelper.GetString(reader, "TEMPLATENAME");
                time.UpdateTime = SqliteHelper.GetDateTime(reader, "UPDATETIME");
                var proAttrjson = SqliteHelper.GetString(reader, "CATEGORYATTRIBUTE");
                time.TemplateType = SqliteHelper.GetValue<int>(reader, "TEMPLATE_TYPE", 0); ;
                // The int is cast to byte before it becomes the enum, and in an unchecked context
                // the value wraps, so 256 becomes 0.
                var templatetype = (T.TemplateType)(byte)time.TemplateType;
                try
                {
                    if (templatetype == T.TemplateType.Product)
                    {
                        var linqResult = SerializeHelper.DeserializeString<List<AliProductProperty>>(proAttrjson);
                        // ReadOnlyCollection throws ArgumentNullException when given null. So if
                        // DeserializeString returns null, the code lands in the catch block and
                        // the '*'-split fallback runs.
                        time.CategoryAttribute = new System.Collections.ObjectModel.ReadOnlyCollection<AliProductProperty>(linqResult);
                        time.CustomProperties = null;
                    }
                    else
                    {
                        var linqResult = SerializeHelper.DeserializeString<List<AliProductCustomProperty>>(proAttrjson);
                        time.CustomProperties = new System.Collections.ObjectModel.ReadOnlyCollection<AliProductCustomProperty>(linqResult);
                        time.CategoryAttribute = null;
                    }
                }
                catch
                {
                    List<AliProductProperty> linqResult = new List<AliProductProperty>();
                    // For example, "{a}*{b}*junk" yields the two properties that deserialize. The
                    // piece that fails is skipped by the empty inner catch.
                    foreach (var proAttr in proAttrjson.Split('*'))
                    {
                        try
                        {
                            linqResult.Add(SerializeHelper.DeserializeString<AliProductProperty>(proAttr));
                        }
                        catch { }
                    }
                    time.CategoryAttribute = new System.Collections.ObjectModel.ReadOnlyCollection<AliProductProperty>(linqResult);
                }
                templateList.Add(time);
            }
            return templateList.ToArray();
        }


        /// <summary>
        /// Renames the templates of one category whose name equals oldName. The category id is
        /// formatted inline and both names are bound as parameters. It returns true even when no
        /// row matched, because the affected-row count is ignored. On an exception there is no
        /// Commit, so the using block disposes the transaction uncommitted, and the error is
        /// reported and rethrown.
        /// </summary>
        public bool UpdateTemplateName(long cateGoryId, string oldName, string newName)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.AppendFormat("update  ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE  set  TEMPLATENAME=@newName where TEMPLATENAME=@oldName and CATEGORYID={0}", cateGoryId);
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddWithValue("@newName", newName);
                            cmd.Parameters.AddWithValue("@oldName", oldName);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Filters by TEMPLATE_TYPE instead of category id, so one call renames every template of
        /// that type named oldName, across all categories.
        /// </summary>
        public bool UpdateTemplateName(string oldName, string newName, int templatetype)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.AppendFormat("update  ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE  set  TEMPLATENAME=@newName where TEMPLATENAME=@oldName and TEMPLATE_TYPE={0}", templatetype);
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddWithValue("@newName", newName);
                            cmd.Parameters.AddWithValue("@oldName", oldName);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Matches rows by old name and TemplateType across all categories, and writes the new name
        /// and the serialized attributes. CategoryId and UpdateTime on the template are not
        /// written.
        /// </summary>
        public bool UpdateTemplate(CategoryProAttrTemplate template, string oldName)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        string categoryAttrJson = "";
                        // Only a Product template with a non-null CategoryAttribute serializes
                        // CategoryAttribute. Every other template must carry CustomProperties,
                        // because calling ToList on null throws.
                        if (template.CategoryAttribute != null && template.TemplateType == (int)T.TemplateType.Product)
                        {
                            categoryAttrJson = SerializeHelper.Serialize(template.CategoryAttribute.ToList());
                        }
                        else
                        {
                            categoryAttrJson = SerializeHelper.Serialize(template.CustomProperties.ToList());
                        }
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.AppendFormat("update  ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE  set  TEMPLATENAME=@TEMPLATENAME,CATEGORYATTRIBUTE= @CATEGORYATTRIBUTE  where TEMPLATENAME=@oldTEMPLATENAME and TEMPLATE_TYPE=@TEMPLATE_TYPE");
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddWithValue("@TEMPLATENAME", template.TemplateName);
                            cmd.Parameters.AddWithValue("@oldTEMPLATENAME", oldName);
                            cmd.Parameters.AddWithValue("@TEMPLATE_TYPE", template.TemplateType);
                            cmd.Parameters.AddWithValue("@CATEGORYATTRIBUTE", categoryAttrJson);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the template with this category id and name. It returns true even when no row
        /// was deleted.
        /// </summary>
        public bool DeleteProAttrTemplate(long CategoryId, string TemplateName)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.AppendFormat("delete from   ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE where CATEGORYID={0} and TEMPLATENAME=@TemplateName", CategoryId);
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddWithValue("@TemplateName", TemplateName);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// 根据模板名称和模板类型，删除模板
        /// </summary>
        public bool DeleteProAttrTemplate(string TemplateName, T.TemplateType templateType)
        {
            // Deletes every template with this type and name, whatever category it belongs to, and
            // returns true even when nothing matched.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.AppendFormat("delete from   ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE where TEMPLATE_TYPE={0} and TEMPLATENAME=@TemplateName", (int)templateType);
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddWithValue("@TemplateName", TemplateName);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the template row with REPLACE INTO, so a row that conflicts on one of the
        /// table's unique constraints is overwritten instead of raising an error. The attribute
        /// JSON follows the same rule as UpdateTemplate: Product templates with a non-null
        /// CategoryAttribute use CategoryAttribute, and all others need CustomProperties.
        /// </summary>
        public bool AddProAttrTemplate(CategoryProAttrTemplate template)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.Append("REPLACE into ALI_PRODUCT_CATEGORYATTRIBUTE_TEMPLATE(");
                        sqlBuilder.Append("CATEGORYID,TEMPLATENAME,CATEGORYATTRIBUTE,UPDATETIME,TEMPLATE_TYPE");
                        sqlBuilder.Append(")values(");
                        sqlBuilder.Append("@CATEGORYID,@TEMPLATENAME,@CATEGORYATTRIBUTE,@UPDATETIME,@TEMPLATE_TYPE");
                        sqlBuilder.Append(")");
                        StringBuilder proAttrJson = new StringBuilder();
                        if (template.CategoryAttribute != null && template.TemplateType == (int)T.TemplateType.Product)
                        {
                            proAttrJson.Append(SerializeHelper.Serialize(template.CategoryAttribute.ToList()));
                        }
                        else
                        {
                            proAttrJson.Append(SerializeHelper.Serialize(template.CustomProperties.ToList()));
                        }

                        // UPDATETIME takes the template's own UpdateTime rather than the current
                        // clock. TemplateType is passed in its string form, for example "1".
                        SQLiteParameter[] sqlParameters = {
                                new SQLiteParameter("@CATEGORYID",DbType.Int64){ Value=template.CategoryId},
                                new SQLiteParameter("@TEMPLATENAME",DbType.String){ Value=template.TemplateName},
                              new SQLiteParameter("@CATEGORYATTRIBUTE",DbType.String){ Value=proAttrJson.ToString()},
                              new SQLiteParameter("@TEMPLATE_TYPE",DbType.Byte){ Value=template.TemplateType.ToString()},
                              new SQLiteParameter("@UPDATETIME",DbType.DateTime){ Value=template.UpdateTime}
                        };
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddRange(sqlParameters);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Unlike the update and delete methods, this rolls back explicitly before
                        // reporting and rethrowing.
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }

        }

        /// <summary>
        /// 保存类目占位符
        /// </summary>
        public bool AddProSku(long categoryID, string Sku)
        {
            // Stores one SKU string for a category with REPLACE INTO, so a row that conflicts on a
            // unique constraint is overwritten. GetProSkuByCategoryID reads it back.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {

                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        StringBuilder sqlBuilder = new StringBuilder();
                        sqlBuilder.Append("REPLACE into ALI_PRODUCT_CATEGORYSKU(");
                        sqlBuilder.Append("CATEGORYID,SKU");
                        sqlBuilder.Append(")values(");
                        sqlBuilder.Append("@CATEGORYID,@SKU");
                        sqlBuilder.Append(")");

                        SQLiteParameter[] sqlParameters = {
                                new SQLiteParameter("@CATEGORYID",DbType.Int64){ Value=categoryID},
                              new SQLiteParameter("@SKU",DbType.String){ Value=Sku},
                    };
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection, transaction))
                        {
                            cmd.Parameters.AddRange(sqlParameters);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                        throw;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }

        }

        /// <summary>
        /// Returns the SKU of the first row for the category, or null when there is no row. A
        /// stored NULL comes back as an empty string, because DBNull.ToString() returns "".
        /// </summary>
        public string GetProSkuByCategoryID(long categoryID)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand(string.Format("select * from ALI_PRODUCT_CATEGORYSKU where CATEGORYID={0};", categoryID), connection))
                    {
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // Returning inside the loop means only the first row is ever read.
                                return dataReader["SKU"].ToString(); ;
                            }
                        }
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        //查询所有国家报价模板
        public NewNationQuoteTemplate[] GetAllNationQuoteTemplate()
        {
            // First moves every local template row to the template service. Each row is serialized
            // in full, with null fields left out, as TemContext. The local row is deleted only
            // when Save returns true, so a failed row stays and is tried again on the next call.
            // Then it fetches all service templates of this type, sorted by name, and decodes each
            // one.
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    var loaclProducts = GetProducts(connection);//当前本地的模板数据
                    // The migration runs only when IsEmptyAndGreaterThanZero() returns true for
                    // the local array.
                    if (loaclProducts.IsEmptyAndGreaterThanZero())
                    {
                        var isSaveLocal = true;
                        foreach (var item in loaclProducts)
                        {
                            var templateInfo = new GtaTemplateInfo { Name = item.TempName, TemType = JSON.GTA.API.Contract.TemplateType.AliNationalQuoteTemplate, TemContext = Newtonsoft.Json.JsonConvert.SerializeObject(item, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }) };
                            isSaveLocal = ApiClient.GetGtaTemplateInfoClient().Save(templateInfo);
                            if (isSaveLocal) delete(item.SeqId, connection);
                        }
                    }
                    var gtaTemInfos = ApiClient.GetGtaTemplateInfoClient().GetInfos(JSON.GTA.API.Contract.TemplateType.AliNationalQuoteTemplate)?.OrderBy(s => s.Name);
                    var returnArray = new List<NewNationQuoteTemplate>();
                    if (gtaTemInfos.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in gtaTemInfos)
                        {
                            var tempInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<NewNationQuoteTemplate>(item.TemContext);
                            // The service record's Id and Name replace whatever the content holds.
                            // For example, a local row with SeqId 7 that the service stored as Id
                            // 42 comes back with SeqId 42, the value that
                            // UpdateNationQuoteTemplate and DeleteNationQuoteTemplate expect.
                            tempInfos.SeqId = item.Id;
                            tempInfos.TempName = item.Name;
                            returnArray.Add(tempInfos);
                        }
                    }
                    return returnArray.ToArray();
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// 查询本地保存得国家报价模板数据
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private NewNationQuoteTemplate[] GetProducts(SQLiteConnection connection)
        {
            // Reads the whole local table into a DataTable on the caller's open connection and
            // maps each row with GetProudcts.
            var queryStrB = new StringBuilder();
            queryStrB.AppendFormat("select * from [AliNationalQuoteTemplate];");
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = queryStrB.ToString();

                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    var prouducts = new List<NewNationQuoteTemplate>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        prouducts.Add(GetProudcts(dr));
                    }

                    return prouducts.ToArray();
                }
            }
        }
        private NewNationQuoteTemplate GetProudcts(DataRow dr)
        {
            // Each column is copied only when its text is non-empty. A NULL column turns into ""
            // and leaves the property at its default. Bool columns must read as "True" or "False"
            // for Convert.ToBoolean, and ConfigurationType is cast to the enum without checking it
            // against the defined values. Attrs holds a JSON array of NationQuoteAttrTemplate.
            NewNationQuoteTemplate poductModel = new NewNationQuoteTemplate();
            if ((dr["SeqId"].ToString() != null) && (dr["SeqId"].ToString() != ""))
            {
                poductModel.SeqId = Convert.ToInt32(dr["SeqId"].ToString());
            }
            if ((dr["CategoryId"].ToString() != null) && (dr["CategoryId"].ToString() != ""))
            {
                poductModel.CategoryId = Convert.ToInt64(dr["CategoryId"].ToString());
            }
            if ((dr["CategoryName"].ToString() != null) && (dr["CategoryName"].ToString() != ""))
            {
                poductModel.CategoryName = dr["CategoryName"].ToString();
            }
            if ((dr["TempName"].ToString() != null) && (dr["TempName"].ToString() != ""))
            {
                poductModel.TempName = dr["TempName"].ToString();
            }
            if ((dr["ConfigurationType"].ToString() != null) && (dr["ConfigurationType"].ToString() != ""))
            {
                poductModel.ConfigurationType = (NationalQuoteConfigurationType)Convert.ToInt32(dr["ConfigurationType"].ToString());
            }
            if ((dr["IsSelectCategory"].ToString() != null) && (dr["IsSelectCategory"].ToString() != ""))
            {
                poductModel.IsSelectCategory = Convert.ToBoolean(dr["IsSelectCategory"].ToString());
            }
            if ((dr["IsConverPrice"].ToString() != null) && (dr["IsConverPrice"].ToString() != ""))
            {
                poductModel.IsConverPrice = Convert.ToBoolean(dr["IsConverPrice"].ToString());
            }
            if ((dr["Attrs"].ToString() != null) && (dr["Attrs"].ToString() != ""))
            {
                poductModel.Attrs = JsonConvert.DeserializeObject<NationQuoteAttrTemplate[]>(dr["Attrs"].ToString());
            }
            return poductModel;
        }
        public bool DeleteNationQuoteTemplate(int seqId)
        {
            // Deletes only from the template service; the local AliNationalQuoteTemplate table is
            // not touched.
            return ApiClient.GetGtaTemplateInfoClient().Delete(seqId);
        }
        //删除本地模板或者转移的模板数据
        private bool delete(int seqId, SQLiteConnection connection)
        {
            // Runs on the caller's connection with no transaction, so the delete takes effect at
            // once. It returns true whenever the statement does not throw, even when no row
            // matched.
            var sqlBuilder = new StringBuilder();
            sqlBuilder.AppendFormat("delete from   [AliNationalQuoteTemplate] where [SeqId]={0} ", seqId);
            using (SQLiteCommand cmd = new SQLiteCommand(sqlBuilder.ToString(), connection))
            {
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        //添加国家报价模板
        public bool AddNationQuoteTemplate(NewNationQuoteTemplate template)
        {
            // Sends the whole template as TemContext, with null fields left out. No Id is set, so
            // the service decides the new record's identity.
            var templateInfo = new GtaTemplateInfo { Name = template.TempName, TemType = JSON.GTA.API.Contract.TemplateType.AliNationalQuoteTemplate, TemContext = Newtonsoft.Json.JsonConvert.SerializeObject(template, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }) };
            return ApiClient.GetGtaTemplateInfoClient().Save(templateInfo);
        }

        /// <summary>
        /// Inserts one local row and reads the new rowid back into product.SeqId; a null product
        /// does nothing. Parameters are added without being cleared, so the command must arrive
        /// with none. ExecuteScalar takes the first value, which is last_insert_rowid().
        /// </summary>
        private void SaveCategoryList(NewNationQuoteTemplate product, SQLiteCommand command)
        {
            if (product != null)
            {
                command.CommandText = "insert into AliNationalQuoteTemplate (CategoryId,CategoryName,TempName,ConfigurationType,IsConverPrice,IsSelectCategory,Attrs)"
                    + " values (@CategoryId,@CategoryName,@TempName,@ConfigurationType,@IsConverPrice,@IsSelectCategory,@Attrs);select last_insert_rowid() from AliNationalQuoteTemplate;";
                command.Parameters.Add(new SQLiteParameter("@CategoryId", DbType.Int64) { Value = product.CategoryId });
                command.Parameters.Add(new SQLiteParameter("@CategoryName", DbType.String) { Value = SqliteHelper.ToSqlValue(product.CategoryName) });
                command.Parameters.Add(new SQLiteParameter("@TempName", DbType.String) { Value = product.TempName });
                command.Parameters.Add(new SQLiteParameter("@ConfigurationType", DbType.Byte) { Value = product.ConfigurationType });
                command.Parameters.Add(new SQLiteParameter("@IsSelectCategory", DbType.Boolean) { Value = product.IsSelectCategory });
                command.Parameters.Add(new SQLiteParameter("@IsConverPrice", DbType.Boolean) { Value = product.IsConverPrice });
                command.Parameters.Add(new SQLiteParameter("@Attrs", DbType.String) { Value = JsonConvert.SerializeObject(product.Attrs) });
                command.CommandType = CommandType.Text;
                product.SeqId = Convert.ToInt32(command.ExecuteScalar());
            }
        }

        //更新国家报价模板
        public bool UpdateNationQuoteTemplate(NewNationQuoteTemplate template)
        {
            // The service record is picked by Id = SeqId, so the template must carry the Id that
            // GetAllNationQuoteTemplate assigned.
            var templateInfo = new GtaTemplateInfo { Id = template.SeqId, Name = template.TempName, TemType = JSON.GTA.API.Contract.TemplateType.AliNationalQuoteTemplate, TemContext = Newtonsoft.Json.JsonConvert.SerializeObject(template, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }) };
            return ApiClient.GetGtaTemplateInfoClient().Update(templateInfo);
        }

        /// <summary>
        /// Returns the id of the root ancestor of categoryid, using one command for the whole walk
        /// up the tree.
        /// </summary>
        public long GetInitialCategoryID(long categoryid)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CurrentShop.CommonDBConnStr))
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand("", connection))
                    {
                        return getInitialCategoryID(command, categoryid);

                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.CommonDBConnStr);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Overwrites CommandText on the shared command and recurses once per level. Example: if 30
        /// has parent 20 and 20 has parent 0, it returns 20. An id that has no level row makes
        /// ExecuteScalar return null, so ToString throws, and the public caller reports and
        /// rethrows that exception.
        /// </summary>
        public long getInitialCategoryID(SQLiteCommand command, long categoryid)
        {


            command.CommandText = String.Format("select CATEGORY_PARENTID from ALI_PRODUCT_CATEGORY_LEVEL where CATEGORY_ID={0}", categoryid);
            var parentId = long.Parse(command.ExecuteScalar().ToString());

            if (parentId != 0)
            {
                return getInitialCategoryID(command, parentId);
            }
            else
            {
                return categoryid;
            }
        }
    }
}
