/*
 * Reads and writes product data for the ALI shop in local SQLite databases: translated subjects
 * kept per locale, title diagnosis results, mappings from source images to uploaded image URLs,
 * product error states, national quote settings, and the shop's promise, freight and product-group
 * templates. Each method that writes blocks on DBLock first and signals it again in a finally
 * block. The read methods open their own connection without waiting on DBLock. The public methods
 * report a failure through StaticConfiguration.DatabaseShowMessage and then rethrow it.
 * SaveProductSubject and UpdateTitleDiagnosis also record an API marker on the product through
 * TranslationApiNameAdd, using the same open connection.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.MelroDex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    ///     ALI产品DAL
    /// </summary>
    public partial class ProductDAL : IProductDAL
    {
        #region IAliProductDAL 成员

        /// <summary>
        ///     保存翻译后的产品标题
        /// </summary>
        /// <param name="localID"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public bool SaveProductSubject(int localID, Locale locale, String subject)
        {
            // Both arguments are checked before DBLock is taken, so a call with a non-positive id
            // or a blank subject throws without ever blocking.
            if (localID <= 0)
            {
                throw new ArgumentOutOfRangeException("localID");
            }
            if (String.IsNullOrWhiteSpace(subject))
            {
                throw new ArgumentNullException("subject");
            }
            // Blocks until DBLock is signalled. The finally block below signals it again, so every
            // path that leaves the try, including a thrown exception, releases it.
            DBLock.WaitOne();
            using (var conn = createSQLiteConnection())
            {
                try
                {
                    conn.Open();
                    List<CommonModel> oSubjectList = null;
                    String oLocale = "";
                    String localeStr = locale.ToString();
                    // Reads the stored subject list for each locale, plus the product's own
                    // Locale, so the new text can be merged into the list instead of replacing the
                    // other translations.
                    using (var cmd = new SQLiteCommand(@"select SubjectList,Locale from ali_product where PRO_LOCAL_ID= @PRO_LOCAL_ID;", conn))
                    {
                        cmd.Parameters.AddWithValue("@PRO_LOCAL_ID", localID);
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                string subjectListJson = reader.GetString("SubjectList");
                                // Locale is read only when a subject list exists. Otherwise
                                // oLocale stays empty and oSubjectList stays null, and the
                                // SUBJECT-only update below is used.
                                if (!String.IsNullOrWhiteSpace(subjectListJson))
                                {
                                    oSubjectList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CommonModel>>(subjectListJson);
                                    oLocale = reader.GetString("Locale");
                                    // Merge rule: an entry whose Name equals locale.ToString()
                                    // gets its Value replaced, and if there is none a new entry is
                                    // appended. For example, with [{A,"x"},{B,"y"}], saving "z"
                                    // for B gives [{A,"x"},{B,"z"}], while saving for C adds a
                                    // third entry.
                                    if (oSubjectList != null)
                                    {
                                        CommonModel tempChoose = oSubjectList?.FirstOrDefault(s => s.Name == localeStr);
                                        if (tempChoose != null)
                                        {
                                            tempChoose.Value = subject;
                                        }
                                        else
                                        {
                                            oSubjectList.Add(new CommonModel(localeStr, subject));
                                        }
                                    }
                                }
                            }
                            reader.Close();
                        }
                    }

                    StringBuilder sqlStr;
                    // Picks one of three UPDATE statements. With a non-empty list, SubjectList is
                    // always rewritten. SUBJECT is also rewritten only when the requested locale
                    // equals the product's stored Locale.
                    if ((oSubjectList?.Count ?? 0) > 0)
                    {
                        // Example: if the product's Locale is A and a translation for B is saved,
                        // only SubjectList changes and SUBJECT keeps the A text. Saving for A
                        // updates both columns. With no list, or no row for localID, only SUBJECT
                        // is targeted, and with no row the update matches nothing and the method
                        // returns false.
                        if (oLocale != localeStr)
                        {
                            sqlStr = new StringBuilder(@"update ali_product set SubjectList = @SubjectList,LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;");
                        }
                        else
                        {
                            sqlStr = new StringBuilder(@"update ali_product set SUBJECT = @SUBJECT,SubjectList = @SubjectList,LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;");
                        }
                    }
                    else
                    {
                        sqlStr = new StringBuilder(@"update ali_product set SUBJECT = @SUBJECT,LOCAL_STATE=@LOCAL_STATE,UPDATE_DATE=@UPDATE_DATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;");
                    }

                    // One parameter set serves all three statement forms. Whichever form runs,
                    // LOCAL_STATE becomes Exported and UPDATE_DATE becomes the local current time.
                    SQLiteParameter[] parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@SUBJECT", DbType.String) { Value = subject },
                        new SQLiteParameter("@SubjectList", DbType.String) { Value = Newtonsoft.Json.JsonConvert.SerializeObject(oSubjectList) },
                        new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = localID },
                        new SQLiteParameter("@LOCAL_STATE", DbType.Byte) { Value = (byte)JSON.GTA.Ali.Entity.LocalState.Exported},
                        new SQLiteParameter("@UPDATE_DATE", DbType.DateTime) { Value = DateTime.Now },
                    };

                    //添加翻译API Name
                    TranslationApiNameAdd(conn, APiNameEnum.Translation, localID);

                    // By this point the Translation marker has already been attempted on this
                    // connection. The return value reflects only this update: true when at least
                    // one row changed.
                    using (var cmd = new SQLiteCommand(sqlStr.ToString(), conn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        return cmd.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is shown together with the products connection string and then
                    // rethrown unchanged, so callers still see the original exception.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw;
                }
                finally
                {
                    // DBLock is signalled before the connection is closed. The using block
                    // disposes the connection as well.
                    DBLock.Set();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 更新标题诊断结果
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="diagnosisTitle"></param>
        public void UpdateTitleDiagnosis(long productId, DiagnosisTitle diagnosisTitle)
        {
            // Same locking pattern as SaveProductSubject: block on DBLock here and signal it in
            // finally.
            DBLock.WaitOne();
            using (var conn = createSQLiteConnection())
            {
                try
                {
                    conn.Open();
                    // Stores the whole DiagnosisTitle as JSON. The affected row count is not
                    // checked, so an unknown productId returns normally with nothing written.
                    StringBuilder sqlStr = new StringBuilder(@"update ali_product set TitleDiagnosis = @TitleDiagnosis where PRO_LOCAL_ID= @PRO_LOCAL_ID;");

                    SQLiteParameter[] parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@TitleDiagnosis", DbType.String) { Value = Newtonsoft.Json.JsonConvert.SerializeObject(diagnosisTitle) },
                        new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = productId }
                    };

                    using (var cmd = new SQLiteCommand(sqlStr.ToString(), conn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        // The TitleDiagnosis marker is added only after this update returns
                        // without throwing.
                        cmd.ExecuteNonQuery();
                    }

                    //添加诊断标题API接口
                    this.TranslationApiNameAdd(conn, APiNameEnum.TitleDiagnosis, productId);
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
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
        /// 添加APIName标记
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="aPiNameEnum"></param>
        private void TranslationApiNameAdd(SQLiteConnection conn, APiNameEnum aPiNameEnum, long productId)
        {
            //添加翻译API Name
            try
            {
                // Any error in this helper, including unreadable JSON or a missing row, is dropped
                // by the empty catch, so the caller's own update carries on regardless. The id is
                // formatted into the SELECT text, while the later UPDATE on this same command
                // binds parameters.
                using (var command = new SQLiteCommand(string.Format("select TranslationApiName from ali_product where PRO_LOCAL_ID={0};", productId), conn))
                {
                    // A DBNull column becomes an empty string and so an empty list. If no row
                    // matches, ExecuteScalar returns null, ToString throws, and the catch ends the
                    // helper without writing anything.
                    string tempApiName = command.ExecuteScalar().ToString();
                    List<APiNameEnum> aPiNames = new List<APiNameEnum>();
                    if (!String.IsNullOrWhiteSpace(tempApiName))
                    {
                        aPiNames = JsonConvert.DeserializeObject<List<APiNameEnum>>(tempApiName);
                    }
                    // Keeps the list free of duplicates. For example, stored [Translation] plus
                    // Translation writes nothing, while stored [Translation] plus TitleDiagnosis
                    // writes [Translation, TitleDiagnosis].
                    if (!aPiNames.Contains(aPiNameEnum))
                    {
                        aPiNames.Add(aPiNameEnum);
                        // The SELECT command is reused for the UPDATE. The SELECT had no
                        // parameters, so the collection holds only the two added here.
                        command.CommandText = @"update ali_product set TranslationApiName = @TranslationApiName where PRO_LOCAL_ID= @PRO_LOCAL_ID; ";
                        SQLiteParameter[] parameters = new SQLiteParameter[] {
                            new SQLiteParameter("@TranslationApiName", DbType.String) { Value = Newtonsoft.Json.JsonConvert.SerializeObject(aPiNames) },
                            new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = productId }
                        };
                        command.Parameters.AddRange(parameters);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 保存图片记录
        /// </summary>
        /// <param name="sourceKey"></param>
        /// <param name="smtUrl"></param>
        /// <returns></returns>
        public bool SaveImgRecord(string sourceKey, string smtUrl)
        {
            // Image records live in the ImgRecord database, not the products database, but writing
            // to them still waits on the same DBLock.
            DBLock.WaitOne();
            using (var conn = new SQLiteConnection(this.CurrentShop.Databases[DatabaseType.ImgRecord].ConnectionString))
            {
                try
                {
                    conn.Open();
                    // Parsing happens before the insert, so a smtUrl that is not an absolute URI
                    // throws UriFormatException and nothing is saved.
                    Uri uri = new Uri(smtUrl);
                    // SmtImgKey stores only the URI's AbsolutePath (no scheme, host or query
                    // string). QureyImgRecord later matches an alicdn.com address on that path
                    // even when its host or query differs.
                    String sqlStr = @"insert into ProductImgRecords (SourceKey,SmtUrl,CreateTime,SmtImgKey) values (@SourceKey,@SmtUrl,@CreateTime,@SmtImgKey);";
                    SQLiteParameter[] parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@SourceKey", DbType.String) { Value =sourceKey },
                        new SQLiteParameter("@SmtUrl", DbType.String) { Value = smtUrl },
                        new SQLiteParameter("@CreateTime") { Value = DateTime.Now },
                        new SQLiteParameter("@SmtImgKey") {Value=uri.AbsolutePath }
                    };
                    using (SQLiteCommand cmd = new SQLiteCommand(sqlStr.ToString(), conn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        // True when the row was inserted. A constraint error on the table surfaces
                        // through the catch and is rethrown.
                        return cmd.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.ImgRecord].ConnectionString);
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
        /// 通过源图片查询对应淘宝图片
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public String QureyImgRecord(string key)
        {
            // Opened before the try, so a failure to open is not passed to DatabaseShowMessage. A
            // failure while building or running the query is.
            using (var conn = new SQLiteConnection(this.CurrentShop.Databases[DatabaseType.ImgRecord].ConnectionString))
            {
                conn.Open();
                try
                {
                    string tempKey = null;
                    // Only keys containing "http" whose host contains "alicdn.com" get a path key.
                    // Any other key is matched only against SourceKey and SmtUrl. A null key
                    // throws inside the try and is reported and rethrown.
                    if (key.Contains("http"))
                    {
                        Uri uri = new Uri(key);
                        if (uri.Host.Contains("alicdn.com"))
                        {
                            tempKey = uri.AbsolutePath;
                        }
                    }
                    StringBuilder query = new StringBuilder();
                    // The key is compared against both SourceKey and SmtUrl, so a caller can pass
                    // either the original source or an already-uploaded URL and get the uploaded
                    // SmtUrl back in both cases.
                    query.Append("select SmtUrl from ProductImgRecords where SourceKey=@SourceKey or SmtUrl=@SourceKey ");
                    if (!String.IsNullOrWhiteSpace(tempKey))
                    {
                        query.Append(" or SmtImgKey=@SmtImgKey ");
                    }
                    // There is no ORDER BY, so when several rows match, SQLite decides which
                    // single row is returned.
                    query.Append(" limit 1;");// limit 1我们就假设只返回一个。因为现在还没有对使用一次的图片做小浪标记
                    // @SmtImgKey is always bound, with a null value when no path key was derived,
                    // even when the query text does not use it.
                    SQLiteParameter[] parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@SourceKey", DbType.String) { Value = key },
                        new SQLiteParameter("@SmtImgKey", DbType.String) { Value = tempKey }
                    };
                    using (SQLiteCommand cmd = new SQLiteCommand(query.ToString(), conn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        // Returns null when no record matches.
                        return cmd.ExecuteScalar()?.ToString();
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.ImgRecord].ConnectionString);
                    throw;
                }
            }
        }

        /// <summary>
        /// 通过淘宝图片链接删除图片记录
        /// </summary>
        /// <param name="smtUrl"></param>
        /// <returns></returns>
        public bool DeleteImgRecord(String smtUrl)
        {
            // Waits on DBLock like the other writers. The finally here only signals it, and the
            // using block disposes the connection.
            DBLock.WaitOne();
            using (var conn = new SQLiteConnection(this.CurrentShop.Databases[DatabaseType.ImgRecord].ConnectionString))
            {
                try
                {
                    conn.Open();
                    // Removes every record with that exact SmtUrl. Returns true if at least one
                    // row was deleted.
                    String sqlStr = @"delete from ProductImgRecords where SmtUrl=@SmtUrl;";
                    SQLiteParameter[] parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@SmtUrl", DbType.String) {Value=smtUrl }
                    };
                    using (SQLiteCommand cmd = new SQLiteCommand(sqlStr.ToString(), conn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        return cmd.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.ImgRecord].ConnectionString);
                    throw;
                }
                finally
                {
                    DBLock.Set();
                }
            }
        }

        /// <summary>
        /// 保存产品错误信息
        /// </summary>
        /// <param name="localId"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool SaveProductErrorMessage(int localId, LocalState localState, string errorMessage)
        {
            // Writes to the products database directly through its connection string, under
            // DBLock.
            DBLock.WaitOne();
            using (var conn = new SQLiteConnection(this.CurrentShop.Databases[DatabaseType.Products].ConnectionString))
            {
                try
                {
                    conn.Open();
                    // Overwrites LOCAL_STATE and ERROR_MESSAGE together. Unlike
                    // SaveProductSubject, UPDATE_DATE is left unchanged. Returns false when no
                    // product has localId.
                    String sqlStr = @"update ali_product set LOCAL_STATE=@LOCAL_STATE,ERROR_MESSAGE=@ERROR_MESSAGE where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                    SQLiteParameter[] parameters = new SQLiteParameter[] {
                        new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) {Value=localId },
                        new SQLiteParameter("@ERROR_MESSAGE", DbType.String) { Value = errorMessage },
                        new SQLiteParameter("@LOCAL_STATE", DbType.Byte) { Value = (byte)localState}
                    };
                    using (SQLiteCommand cmd = new SQLiteCommand(sqlStr.ToString(), conn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        return cmd.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw;
                }
                finally
                {
                    DBLock.Set();
                }
            }
        }

        /// <summary>
        ///     查询产品的区域报价配置
        /// </summary>
        /// <param name="localIds"></param>
        public Dictionary<int, NationalQuoteConfiguration> SelectNationalQuotes(int[] localIds)
        {
            // Read-only, so it does not wait on DBLock.
            using (var conn = this.createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    // The integer ids are joined into the IN list in the SQL text. Ids with no
                    // matching row are simply absent from the returned dictionary.
                    using (SQLiteCommand cmd = new SQLiteCommand(String.Format(@"select [PRO_LOCAL_ID],[NationalQuoteJson]  from ali_product where pro_local_id in ({0})", string.Join((","), localIds)).ToString(), conn))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            Dictionary<int, NationalQuoteConfiguration> result = new Dictionary<int, NationalQuoteConfiguration>();
                            while (reader.Read())
                            {
                                int? localId = reader.GetValue<int>("PRO_LOCAL_ID");
                                NationalQuoteConfiguration tempQuote = null;
                                string jsonStr = reader.GetString("NationalQuoteJson");
                                // A product whose NationalQuoteJson is blank still gets an entry,
                                // with a null value. So a key mapped to null means the product
                                // exists but has no quote configuration.
                                if (!String.IsNullOrWhiteSpace(jsonStr))
                                {
                                    JObject nationalMessage = JObject.Parse(jsonStr);
                                    // configurationData is compared as a string against "[]". An
                                    // empty configuration gives null, and anything else is built
                                    // with NationalQuoteConfiguration.Create, passing a newly
                                    // constructed AliProduct rather than the stored product.
                                    if (nationalMessage.Value<String>("configurationData") != "[]")
                                    {
                                        tempQuote = NationalQuoteConfiguration.Create(nationalMessage, new AliProduct());
                                    }
                                }
                                result.Add(localId.Value, tempQuote);
                            }
                            return result;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        #endregion 保存图片记录

        #region IAliProductDAL 成员

        /// <summary>
        ///     查询全部服务承诺模板
        /// </summary>
        /// <returns></returns>
        public IList<AliPromiseTemplate> ReadAllPromise()
        {
            try
            {
                // Returns an empty list, never null, when the table has no rows.
                IList<AliPromiseTemplate> items = new List<AliPromiseTemplate>();
                string sqlStr = @"select * FROM ALI_PROMISETEMPLATE";
                // Goes through SqliteHelper with ProductConnectionString instead of opening a
                // connection itself, and does not wait on DBLock.
                using (DataSet ds = SqliteHelper.ExecuteDataSet(this.CurrentShop.ProductConnectionString, CommandType.Text, sqlStr))
                {
                    DataTable table = ds.Tables[0];
                    if (table != null && table.Rows.Count > 0)
                    {
                        foreach (DataRow dr in table.Rows)
                        {
                            items.Add(this.GetEntityPromise(dr));
                        }
                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                throw;
            }
        }

        /// <summary>
        ///     获取服务承诺模板实体
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private AliPromiseTemplate GetEntityPromise(DataRow dr)
        {
            AliPromiseTemplate item = new AliPromiseTemplate();
            // A DBNull ID turns into "" here, so OnineID keeps its default value. A DBNull NAME
            // becomes an empty string.
            if (dr["ID"].ToString() != "")
            {
                item.OnineID = Convert.ToInt64(dr["ID"]);
            }
            item.Name = dr["NAME"].ToString();
            return item;
        }

        /// <summary>
        ///     保存选择的所有服务承诺模板
        /// </summary>
        /// <param name="items"></param>
        public void SaveAllPromise(IEnumerable<AliPromiseTemplate> items)
        {
            // DBLock is waited on here and also passed to BeginLockedTransaction. It is signalled
            // once, in the finally below.
            DBLock.WaitOne();
            using (var conn = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                using (SQLiteTransaction transaction = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        //删除结果集
                        string sqlString = @"DELETE FROM ALI_PROMISETEMPLATE";
                        // The whole table is cleared first, so after commit it holds exactly the
                        // given items.
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlString, conn, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        //保存结果集
                        if (items != null)
                        {
                            // When items is null, only the delete runs, and committing leaves the
                            // table empty.
                            sqlString = @"INSERT INTO ALI_PROMISETEMPLATE(ID,NAME) values (@ID,@NAME);";
                            // One parameter array is shared by every insert command. Its values
                            // are overwritten for each template just before being added to that
                            // command.
                            SQLiteParameter[] ps = new SQLiteParameter[]
                            {
                                new SQLiteParameter("@ID", DbType.Int64),
                                new SQLiteParameter("@NAME", DbType.String, 200)
                            };
                            foreach (AliPromiseTemplate template in items)
                            {
                                using (SQLiteCommand cmd = new SQLiteCommand(sqlString, conn, transaction))
                                {
                                    ps[0].Value = template.OnineID;
                                    ps[1].Value = template.Name;
                                    cmd.Parameters.AddRange(ps);
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        // Committed only after all inserts succeed. On any failure the rollback
                        // below restores the rows that existed before the delete.
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Products].ConnectionString);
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

        #endregion IAliProductDAL 成员

        #region IProductDAL 成员

        /// <summary>
        ///     查询运费模板
        /// </summary>
        /// <returns></returns>
        public IList<AliFreightTemplate> ReadAllFreight()
        {
            try
            {
                StringBuilder sqlStr = new StringBuilder();
                sqlStr.Append("select * ");
                sqlStr.Append(" FROM ALI_FREIGHT_TEMPLATE ");
                IList<AliFreightTemplate> items = new List<AliFreightTemplate>();
                // A null DataSet gives an empty list. Every row of the first table becomes one
                // template through GetEntityFreight.
                DataSet ds = SqliteHelper.ExecuteDataSet(this.CurrentShop.ProductConnectionString, CommandType.Text, sqlStr.ToString());
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        AliFreightTemplate item = this.GetEntityFreight(dr);
                        items.Add(item);
                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                throw;
            }
        }

        /// <summary>
        ///     获取运费模板实体
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private AliFreightTemplate GetEntityFreight(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            AliFreightTemplate item = new AliFreightTemplate();
            // A DBNull TEMPLATE_ID turns into "" here, so ID keeps its default.
            if (dr["TEMPLATE_ID"].ToString() != "")
            {
                item.ID = long.Parse(dr["TEMPLATE_ID"].ToString());
            }
            item.Name = dr["NAME"].ToString();
            if (dr["IS_DEFAULT"].ToString() != "")
            {
                // "1" or "true" in any letter case gives true, and any other non-empty text gives
                // false. An empty value leaves IsDefault at its default.
                if (dr["IS_DEFAULT"].ToString() == "1" || dr["IS_DEFAULT"].ToString().ToLower() == "true")
                {
                    item.IsDefault = true;
                }
                else
                {
                    item.IsDefault = false;
                }
            }
            return item;
        }

        /// <summary>
        ///     保存运费模板
        /// </summary>
        /// <param name="items"></param>
        public void SaveAllFreight(IList<AliFreightTemplate> items)
        {
            // Replaces the freight table inside one transaction: delete everything, then insert
            // each item, with the same DBLock and rollback handling as SaveAllPromise.
            DBLock.WaitOne();
            using (var conn = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                using (SQLiteTransaction transaction = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        //删除结果集
                        string sqlString = @"DELETE FROM ALI_FREIGHT_TEMPLATE";
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlString, conn, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        //保存结果集
                        if (items != null)
                        {
                            // IS_DEFAULT is bound as Boolean. GetEntityFreight reads it back by
                            // accepting either "1" or "true".
                            sqlString = @"INSERT INTO ALI_FREIGHT_TEMPLATE(TEMPLATE_ID,NAME,IS_DEFAULT) values (@TEMPLATE_ID,@NAME,@IS_DEFAULT);";
                            SQLiteParameter[] ps = new SQLiteParameter[]
                            {
                                new SQLiteParameter("@TEMPLATE_ID", DbType.Int64),
                                new SQLiteParameter("@NAME", DbType.String, 200),
                                new SQLiteParameter("@IS_DEFAULT", DbType.Boolean)
                            };
                            foreach (AliFreightTemplate freight in items)
                            {
                                using (SQLiteCommand cmd = new SQLiteCommand(sqlString, conn, transaction))
                                {
                                    ps[0].Value = freight.ID;
                                    ps[1].Value = freight.Name;
                                    ps[2].Value = freight.IsDefault;
                                    cmd.Parameters.AddRange(ps);
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }

                        // Reached only after every insert succeeded. A null items list commits an
                        // empty table.
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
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

        #endregion IProductDAL 成员

        /// <summary>
        ///     获取当前用户的产品组
        /// </summary>
        /// <returns></returns>
        public IList<AliProductGroup> ReadAllGroup()
        {
            using (var conn = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        // Ordering by ParentGroupId and then Sort gives a stable base order for
                        // the filtered selections below.
                        command.CommandText = "select GroupId,GroupName,ParentGroupId from AliProductGroup order by ParentGroupId,Sort";
                        using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                        {
                            List<AliProductGroup> groups = new List<AliProductGroup>();
                            DataTable dt = new DataTable();
                            adapter.Fill(dt);
                            const String filter = "ParentGroupId = {0}";
                            // Root groups are rows with ParentGroupId 0, the parent id that
                            // SaveAllGroup passes to InsertGroups for top-level groups.
                            foreach (DataRow row in dt.Select(String.Format(filter, 0)))
                            {
                                long groupId = (long)row["GroupId"];
                                string groupName = (string)row["GroupName"];
                                // Only two levels are built: the direct children of each root.
                                // Children of those children are not loaded.
                                DataRow[] subRows = dt.Select(String.Format(filter, groupId));
                                List<AliProductGroup> childGroups;
                                if (subRows.Length > 0)
                                {
                                    childGroups = new List<AliProductGroup>(subRows.Length);
                                    foreach (DataRow subRow in subRows)
                                    {
                                        childGroups.Add(new AliProductGroup((long)subRow["GroupId"], (string)subRow["GroupName"], null));
                                    }
                                }
                                else
                                {
                                    // A root with no children gets a null ChildGroups, not an
                                    // empty list. InsertGroups treats that null as "nothing to
                                    // insert".
                                    childGroups = null;
                                }
                                groups.Add(new AliProductGroup(groupId, groupName, childGroups));
                            }
                            // Returns an array, which satisfies the IList return type.
                            return groups.ToArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        ///     保存产品组
        ///     创建事务
        ///     1.先删除产品组表
        ///     2.逐条插入选择的产品组
        /// </summary>
        /// <param name="groups">产品组</param>
        /// <returns>保存是否成功</returns>
        public bool SaveAllGroup(IList<AliProductGroup> groups)
        {
            DBLock.WaitOne();
            using (var conn = new SQLiteConnection(this.CurrentShop.ProductConnectionString))
            {
                using (SQLiteTransaction transaction = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        string sqlString = @"DELETE FROM ALIPRODUCTGROUP";
                        using (SQLiteCommand cmd = new SQLiteCommand(sqlString, conn, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        // The rows are inserted starting from the top level with parent id 0.
                        // InsertGroups recurses into ChildGroups in the same transaction.
                        sqlString = @"insert into AliProductGroup(GroupId,GroupName,ParentGroupId,Sort) values (@GroupId,@GroupName,@ParentGroupId,@Sort);";
                        InsertGroups(groups, 0, transaction, sqlString);
                        transaction.Commit();
                        // This is the only return. Any failure rolls back and rethrows, so the
                        // method never returns false.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Products].ConnectionString);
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
        ///     大类启用，参数不可更改，子类递归调用插入
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="parentId"></param>
        /// <param name="transaction"></param>
        /// <param name="sqlString"></param>
        private static void InsertGroups(IEnumerable<AliProductGroup> groups, long parentId, SQLiteTransaction transaction, string sqlString)
        {
            if (groups != null)
            {
                // Sort restarts at 1 for each list of siblings and follows the order of the input
                // list.
                int sort = 1;
                foreach (AliProductGroup group in groups)
                {
                    // Runs on transaction.Connection, so every row joins the caller's transaction
                    // and is undone together on rollback.
                    using (SQLiteCommand cmd = new SQLiteCommand(sqlString, transaction.Connection, transaction))
                    {
                        cmd.Parameters.AddRange(GenInsertParameters(group, parentId, sort));
                        cmd.ExecuteNonQuery();
                        sort++;
                    }
                    // Depth-first: a group's children are inserted right after it, using its Id as
                    // their parent. For example, [A{B,C}, D] inserts A(parent 0, sort 1), B(A, 1),
                    // C(A, 2), D(0, 2).
                    InsertGroups(group.ChildGroups, group.Id, transaction, sqlString);
                }
            }
        }

        /// <summary>
        ///     生成对象插入参数
        /// </summary>
        /// <param name="group"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        private static SQLiteParameter[] GenInsertParameters(AliProductGroup group, long parentId, int sort)
        {
            // Builds a new parameter array on every call, so each insert command owns its own
            // parameters.
            SQLiteParameter[] ps = new SQLiteParameter[]
            {
                new SQLiteParameter("@GroupId", DbType.Int64),
                new SQLiteParameter("@GroupName", DbType.String, 255),
                new SQLiteParameter("@ParentGroupId", DbType.Int64),
                new SQLiteParameter("@Sort", DbType.Int64)
            };
            ps[0].Value = group.Id;
            ps[1].Value = group.Name;
            ps[2].Value = parentId;
            ps[3].Value = sort;
            return ps;
        }
    }
}
