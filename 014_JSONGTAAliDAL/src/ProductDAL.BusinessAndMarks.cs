/*
 * Persists and reads per-product data in the shop's SQLite product database. Daily business
 * statistics, diagnosis results, marks and quote configuration are written, and detail layouts and
 * products in the loaded state are read back. Each of the four write methods blocks on DBLock and
 * calls Set in a finally block, so writers queue behind one another; the two readers open their
 * own connection without that lock. Every method reports a failure through
 * StaticConfiguration.DatabaseShowMessage with the product database's connection string and then
 * rethrows, so callers still see the exception. Columns written here are decoded again in
 * SelectLoadStateProduct: Diagnosis with the same BinaryBase64 serializer, Mark into a
 * MarkCollection, and NationalQuoteJson into IsQuote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using System.Data;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;
using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 产品数据库操作
    /// </summary>
    public partial class ProductDAL : IProductDAL, IBaseDAL
    {
        /// <summary>
        /// 保存产品数据的更新变化信息
        /// </summary>
        /// <param name="product"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool SaveProductBusinessInfo(AliProductItem product, AliProEverydayBusinessInfo[] model)
        {
            // Wait for DBLock before opening the connection. The finally block of the try below
            // calls Set, so both the commit path and the failure path inside the try release it
            // for the next writer.
            DBLock.WaitOne();
            using (SQLiteConnection sqliteConn = createSQLiteConnection())
            {
                using (SQLiteTransaction transaction = sqliteConn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        #region 删除旧数据

                        // Every existing daily row for this product is removed first, inside the
                        // same transaction, so the saved set becomes exactly the rows in model.
                        // With an empty array the product has no daily rows after commit.
                        // product.ID is an integer, so formatting it into the SQL text yields a
                        // plain number.
                        string deleteSql = string.Format("delete from ProEverydayBusiness where ProductLocalID={0}", product.ID);
                        using (SQLiteCommand deleteComand = new SQLiteCommand(deleteSql, sqliteConn, transaction))
                        {
                            deleteComand.CommandType = System.Data.CommandType.Text;
                            deleteComand.ExecuteNonQuery();
                        }

                        #endregion

                        #region 重新插入数据

                        // The statement text is built once and reused for every item. REPLACE
                        // inserts the row, or replaces an existing row that clashes with a unique
                        // constraint on the table.
                        StringBuilder sb = new StringBuilder();
                        sb.Append("REPLACE into ProEverydayBusiness(");
                        sb.Append("ProductLocalID, ProductID, Day, RefundAmt, ExpCnt, TotalPv, SrhClickRate, CookieCnt, StoreOldCookieCnt, AvgStayTime, OrderCnt, OrderByrCnt, VstCrtByrRate, PayAmt, StoreOldBuyerCrtCnt, StoreOldOrderBuyerCnt, OldVstCrtByrRate, StoreOldBuyerPayamt, PayOrderCnt, PayByrCnt, StoreOldBuyerPayCnt, StoreOldBuyerCnt, RiskAmt, ClickGwcCnt, ClickGwcByrCnt, ClickScjCnt, ClickScjByrCnt ");
                        sb.Append(") values (");
                        sb.Append("@ProductLocalID, @ProductID, @Day, @RefundAmt, @ExpCnt, @TotalPv, @SrhClickRate, @CookieCnt, @StoreOldCookieCnt, @AvgStayTime, @OrderCnt, @OrderByrCnt, @VstCrtByrRate, @PayAmt, @StoreOldBuyerCrtCnt, @StoreOldOrderBuyerCnt, @OldVstCrtByrRate, @StoreOldBuyerPayamt, @PayOrderCnt, @PayByrCnt, @StoreOldBuyerPayCnt, @StoreOldBuyerCnt, @RiskAmt, @ClickGwcCnt, @ClickGwcByrCnt, @ClickScjCnt, @ClickScjByrCnt ");
                        sb.Append("); ");
                        // A null model makes this loop throw after the delete has run; the catch
                        // then rolls the delete back and rethrows. Each item becomes one row tied
                        // to the product's local ID and server ProductId, with the item's Date
                        // stored as Day.
                        foreach (var item in model)
                        {
                            SQLiteParameter[] sqliteParameter = new SQLiteParameter[] 
                                { 
                                    new SQLiteParameter("@ProductLocalID", System.Data.DbType.Int32){Value=product.ID},
                                    new SQLiteParameter("@ProductID", System.Data.DbType.Int64){Value=product.ProductId},
                                    new SQLiteParameter("@Day", System.Data.DbType.DateTime){Value=item.Date},
                                    new SQLiteParameter("@RefundAmt", System.Data.DbType.Double){Value=item.RefundAmt},
                                    new SQLiteParameter("@ExpCnt", System.Data.DbType.Int32){Value=item.ExpCnt},
                                    new SQLiteParameter("@TotalPv", System.Data.DbType.Int32){Value=item.TotalPv},
                                    new SQLiteParameter("@SrhClickRate", System.Data.DbType.Double){Value=item.SrhClickRate},
                                    new SQLiteParameter("@CookieCnt", System.Data.DbType.Int32){Value=item.CookieCnt},
                                    new SQLiteParameter("@StoreOldCookieCnt", System.Data.DbType.Int32){Value=item.StoreOldCookieCnt},
                                    new SQLiteParameter("@AvgStayTime", System.Data.DbType.Double){Value=item.AvgStayTime},
                                    new SQLiteParameter("@OrderCnt", System.Data.DbType.Int32){Value=item.OrderCnt},
                                    new SQLiteParameter("@OrderByrCnt", System.Data.DbType.Int32){Value=item.OrderByrCnt},
                                    new SQLiteParameter("@VstCrtByrRate", System.Data.DbType.Double){Value=item.VstCrtByrRate},
                                    new SQLiteParameter("@PayAmt", System.Data.DbType.Double){Value=item.PayAmt},
                                    new SQLiteParameter("@StoreOldBuyerCrtCnt", System.Data.DbType.Int32){Value=item.StoreOldBuyerCrtCnt},
                                    new SQLiteParameter("@StoreOldOrderBuyerCnt", System.Data.DbType.Int32){Value=item.StoreOldOrderBuyerCnt},
                                    new SQLiteParameter("@OldVstCrtByrRate", System.Data.DbType.Double){Value=item.OldVstCrtByrRate},
                                    new SQLiteParameter("@StoreOldBuyerPayamt", System.Data.DbType.Double){Value=item.StoreOldBuyerPayamt},
                                    new SQLiteParameter("@PayOrderCnt", System.Data.DbType.Int32){Value=item.PayOrderCnt},
                                    new SQLiteParameter("@PayByrCnt", System.Data.DbType.Int32){Value=item.PayByrCnt},
                                    new SQLiteParameter("@StoreOldBuyerPayCnt", System.Data.DbType.Int32){Value=item.StoreOldBuyerPayCnt},
                                    new SQLiteParameter("@StoreOldBuyerCnt", System.Data.DbType.Int32){Value=item.StoreOldBuyerCnt},
                                    new SQLiteParameter("@RiskAmt", System.Data.DbType.Double){Value=item.RiskAmt},
                                    new SQLiteParameter("@ClickGwcCnt", System.Data.DbType.Int32){Value=item.ClickGwcCnt},
                                    new SQLiteParameter("@ClickGwcByrCnt", System.Data.DbType.Int32){Value=item.ClickGwcByrCnt},
                                    new SQLiteParameter("@ClickScjCnt", System.Data.DbType.Int32){Value=item.ClickScjCnt},
                                    new SQLiteParameter("@ClickScjByrCnt", System.Data.DbType.Int32){Value=item.ClickScjByrCnt}
                                };
                            // Each item gets its own command and its own new parameter array, so
                            // values from one row are never left bound to the next.
                            using (SQLiteCommand command = new SQLiteCommand(sb.ToString(), sqliteConn, transaction))
                            {
                                command.CommandType = System.Data.CommandType.Text;
                                command.Parameters.AddRange(sqliteParameter);
                                command.ExecuteNonQuery();
                            }
                        }
                        #endregion

                        // Commit only after the delete and all inserts succeed. Any failure before
                        // this point undoes the whole batch, so the old rows are not lost halfway
                        // through.
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Roll back, report the message against the product database, then rethrow
                        // so the caller still receives the original exception.
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Product].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        sqliteConn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 保存产品体检结果
        /// </summary>
        /// <param name="product"></param>
        public void SaveProductDiagnosis(AliProductItem product)
        {
            DBLock.WaitOne();
            using (SQLiteConnection sqliteConn = createSQLiteConnection())
            {
                using (var trans = sqliteConn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // A missing diagnosis is stored as an empty string rather than NULL.
                        // SelectLoadStateProduct treats an empty value as no diagnosis and decodes
                        // anything else with the same BinaryBase64 serializer.
                        string diagnosis = product.Diagnosis == null ? "" : SerializeHelper.Serialize(product.Diagnosis, SerializeType.BinaryBase64);
                        // Only the row whose PRO_LOCAL_ID equals product.ID is updated. If no row
                        // matches, nothing changes and no error is raised.
                        string updateSql = "update ali_product set Diagnosis = @Diagnosis where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        var parameters = new SQLiteParameter[]
                        {
                            new SQLiteParameter("@Diagnosis",DbType.String){ Value = diagnosis},
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){ Value = product.ID}
                        };
                        using (SQLiteCommand cmd = new SQLiteCommand(updateSql.ToString(), sqliteConn, trans))
                        {
                            cmd.Parameters.AddRange(parameters);
                            cmd.ExecuteNonQuery();
                        }
                        // The single update is committed here. A failure goes to the catch, which
                        // rolls back and rethrows.
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Product].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        DBLock.Set();
                        sqliteConn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 设置产品标记
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="dict"></param>
        /// <returns></returns>
        public bool SetMark(OnlineShop currentShop, Dictionary<long, IList<MemberMark>> dict)
        {
            // The lock is taken outside an outer try so that its finally calls Set. This method
            // opens its own connection from currentShop.ProductConnectionString instead of calling
            // createSQLiteConnection.
            DBLock.WaitOne();
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(currentShop.ProductConnectionString))
                {
                    conn.Open();
                    // All entries share one transaction. An empty dictionary commits nothing and
                    // returns true, and a failure on any product also rolls back the marks already
                    // written for earlier keys.
                    using (SQLiteTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            foreach (var item in dict)
                                setMark(item.Key, item.Value, trans);
                            trans.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Product].ConnectionString);
                            throw;
                        }
                    }
                }
            }
            finally
            {
                DBLock.Set();
            }
        }

        /// <summary>
        /// Writes one product's marks as a single text column, using the caller's transaction and
        /// never committing by itself. A null markList clears Mark to an empty string. Otherwise
        /// every mark except the 连接 default is joined by ContractHelper.marksJion, and a null join
        /// result is also stored as empty.
        /// </summary>
        private void setMark(long Id, IEnumerable<MemberMark> markList, SQLiteTransaction transaction)
        {
            string commonParam = string.Empty;
            if (markList != null)
            {
                commonParam = ContractHelper.marksJion(markList.Where(m => m.SeqId != (int)MarksDefault.连接).ToArray());
            }
            string sql = "update ALI_PRODUCT set Mark=@Mark  where PRO_LOCAL_ID=@Id;";
            var parameters = new SQLiteParameter[]
                {
                    new SQLiteParameter("@Mark", DbType.String){ Value = commonParam ?? string.Empty},
                    new SQLiteParameter("@Id", DbType.Int64){ Value = Id}
                };

            // Runs on the transaction passed in by SetMark, so the write commits or rolls back
            // together with the rest of the dictionary.
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// 保存报价参数
        /// </summary>
        /// <param name="localId"></param>
        /// <param name="data"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool SaveNationalQuoteConfiguration(int localId, NationalQuoteConfiguration data, NationalQuoteType type)
        {
            DBLock.WaitOne();
            using (SQLiteConnection sqliteConn = createSQLiteConnection())
            {
                try
                {
                    sqliteConn.Open();
                    // A null configuration clears NationalQuoteJson to an empty string. Otherwise
                    // the configuration is serialized for the given quote type.
                    string table = data == null ? "" : data.ToJsonString(type);
                    // Each save also sets LOCAL_STATE to 新建 together with the JSON. This one
                    // statement runs without an explicit transaction, though it still holds
                    // DBLock.
                    string updateSql = "update ali_product set NationalQuoteJson = @NationalQuoteJson,LOCAL_STATE=@LOCAL_STATE where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                    var parameters = new SQLiteParameter[]
                        {
                            new SQLiteParameter("@NationalQuoteJson",DbType.String){ Value = table},
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){ Value = localId},
                            new SQLiteParameter("@LOCAL_STATE",DbType.Byte){ Value = (byte)LocalState.新建}
                        };
                    using (SQLiteCommand cmd = new SQLiteCommand(updateSql.ToString(), sqliteConn))
                    {
                        cmd.Parameters.AddRange(parameters);
                        // Returns true only when a row with this PRO_LOCAL_ID exists and was
                        // updated. An unknown localId returns false instead of throwing.
                        return cmd.ExecuteNonQuery() > 0;//无时返回0
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Product].ConnectionString);
                    throw;
                }
                finally
                {
                    DBLock.Set();
                    sqliteConn.Close();
                }
            }
        }

        /// <summary>
        /// 读取产品
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public List<ReadOnlyCollection<DeTailLocale>> SelecDeTailLocaleNew(int[] localIds)
        {
            // Reads without DBLock. The ids are joined into an IN list, so {3, 8} gives in (3,8).
            // There is no ORDER BY, and ids with no row are simply absent, so result positions
            // need not match the positions in localIds.
            using (SQLiteConnection sqliteConn = createSQLiteConnection())
            {
                sqliteConn.Open();
                try
                {
                    using (var command = new SQLiteCommand(string.Format("select DetailSourceList,detail from ali_product where pro_local_id in ({0})", string.Join(",", localIds)).ToString(), sqliteConn))
                    using (var reader = command.ExecuteReader())
                    {
                        var result = new List<ReadOnlyCollection<DeTailLocale>>();
                        while (reader.Read())
                        {
                            // A non-empty DetailSourceList is parsed directly. Otherwise the
                            // detail column is converted, so a row whose DetailSourceList is empty
                            // still yields a layout from its detail text.
                            if (!string.IsNullOrEmpty(reader.GetString("DetailSourceList")))
                            {
                                result.Add(DeTailLocale.CreateInstance(reader.GetString("DetailSourceList")));
                            }
                            else
                            {
                                result.Add(DeTailLocale.FormerDescribeConvertNew(reader.GetString("detail"), null));
                            }
                        }
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Product].ConnectionString);
                    throw;
                }
                finally
                {
                    sqliteConn.Close();
                }
            }
        }

        /// <summary>
        /// 读取本地产品
        /// </summary>
        /// <param name="marks">标记集合</param>
        /// <returns></returns>
        public List<AliProductItem> SelectLoadStateProduct(MemberMark[] marks)
        {
            using (SQLiteConnection sqliteConn = createSQLiteConnection())
            {
                sqliteConn.Open();
                try
                {
                    StringBuilder sb = new StringBuilder();
                    // The reader below looks values up by column name, so any column read there
                    // must appear in this list.
                    sb.Append("SELECT PRO_LOCAL_ID,subject,GroupIds,PROMISETEMPLATEID,WS_OFFLINE_DATE,PRODUCT_ID,CATEGORY_ID,IMAGES,ImageURLs,SOURCE,IS_TAOBAO,IS_ALIBABA,OFFLINE_REASON,LOCAL_STATE,ERROR_MESSAGE,ONLINE_STATE,UPDATE_DATE,MAX_PRICE,MaxDiscountPrice,MIN_PRICE,MinDiscountPrice,IpmSkuStock,TEMPLATE_ID,IS_BULK,BULK_DISCOUNT,REMARK,SKU_CODE,DELIVERY_TIME,WS_VALID_NUM,GROSS_WEIGHT,Diagnosis,PRODUCT_UNIT,LOT_NUM,DRPID,BrandName,ProductPlaceName,ModelName,Mark,GMT_CREATE,GmtModified,ProductIdentity,NationalQuoteJson,Activitys,VideoInfos,VideoUrl");
                    sb.Append(" from ali_product");
                    var andToken = " where ";
                    //只查询状态为“载入”的商品
                    sb.Append(andToken + " LOCAL_STATE=@LocalState AND ONLINE_STATE is null ");
                    sb.Append(" order by PRO_LOCAL_ID desc;");//降序排序

                    var result = new List<AliProductItem>();
                    using (SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), sqliteConn))
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@LocalState", DbType.Byte) { Value = (byte)LocalState.载入 });
                        cmd.Parameters.Add(new SQLiteParameter("@ONLINE_STATE", DbType.Byte) { Value = getSqlParamterValueForOnlineStatus(null) });
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                //创建商品
                                AliProductItem item = new AliProductItem();
                                // Integer columns are read as 64-bit values and cast down to the
                                // item's int and uint fields.
                                item.ID = (int)dr.GetInt64("PRO_LOCAL_ID", 0);
                                item.PromiseTemplateID = (int)dr.GetInt64("PROMISETEMPLATEID", 0);
                                item.Subject = dr.GetString("subject");
                                item.ProductId = dr.GetInt64("PRODUCT_ID");
                                item.GroupIds = getProductGroupIds(dr.GetString("GroupIds"));
                                // Images are built from both the ImageURLs and IMAGES columns. The
                                // first image's ImageUri becomes Image, and a null first entry
                                // leaves Image null.
                                item.Images = getProductImages(dr.GetString("ImageURLs"), dr.GetString("IMAGES"));
                                if (item.Images != null && item.Images.Length > 0)
                                {
                                    item.Image = item.Images[0] == null ? null : item.Images[0].ImageUri;
                                }
                                item.WsOfflineDate = dr.GetDateTime("WS_OFFLINE_DATE");
                                item.IsTaobao = dr.GetBoolean("IS_TAOBAO", false);
                                item.IsAlibaba = dr.GetBoolean("IS_ALIBABA", false);
                                item.Brand = dr.GetString("BrandName");
                                item.ProductPlace = dr.GetString("ProductPlaceName");
                                item.Model = dr.GetString("ModelName");
                                // Because the WHERE clause filters on 载入, every item returned here
                                // carries that LocalState.
                                item.LocalState = (LocalState)dr.GetByte("LOCAL_STATE", (byte)0);
                                item.ErrorMessage = dr.GetString("ERROR_MESSAGE");
                                // Without a server ProductId, the SOURCE text becomes a one-entry
                                // source list. CompletionUri is applied first; if the result
                                // parses as an absolute URI, its host is the title and its
                                // AbsoluteUri is the link. Otherwise the raw text serves as both.
                                // A blank SOURCE leaves SourceList unset.
                                if (!item.ProductId.HasValue)
                                {
                                    string uri = dr.GetString("SOURCE");
                                    if (!string.IsNullOrWhiteSpace(uri))
                                    {
                                        Uri address;
                                        if (Uri.TryCreate(StringUtility.CompletionUri(uri), UriKind.Absolute, out address))
                                            item.SourceList = new AliProductSource[] { new AliProductSource() { Title = address.Host, Uri = address.AbsoluteUri } };
                                        else
                                            item.SourceList = new AliProductSource[] { new AliProductSource() { Title = uri, Uri = uri } };
                                    }
                                }
                                item.OfflineReason = dr.GetString("OFFLINE_REASON");
                                item.SkuCode = dr.GetString("SKU_CODE");
                                // OnlineState is read only for products that already have a
                                // ProductId.
                                if (item.ProductId.HasValue)//如果是保存到服务器的商品则转换其状态
                                {
                                    item.OnlineState = (ProductOnlineState)dr.GetByte("ONLINE_STATE", (byte)ProductOnlineState.无);
                                }
                                item.IpmSkuStock = dr.GetInt64("IpmSkuStock", 0);
                                item.MaxDiscountPrice = dr.GetDouble("MaxDiscountPrice", 0);
                                item.MinDiscountPrice = dr.GetDouble("MinDiscountPrice", 0);
                                item.MaxPrice = dr.GetDouble("MAX_PRICE", 0);
                                item.MinPrice = dr.GetDouble("MIN_PRICE", 0);
                                item.UpdateTime = dr.GetDateTime("UPDATE_DATE", default(DateTime));//更新时间
                                item.IsBulk = dr.GetBoolean("IS_BULK", false);
                                item.BulkDiscount = (int)dr.GetInt64("BULK_DISCOUNT", 0);
                                item.FreightTemplateId = dr.GetInt64("TEMPLATE_ID", 0);
                                item.CategoryId = dr.GetInt64("CATEGORY_ID", 0);
                                item.WsValidNum = (int)dr.GetInt64("WS_VALID_NUM", 0);
                                item.GrossWeight = dr.GetDouble("GROSS_WEIGHT", 0);
                                item.DRPId = dr.GetString("DRPID");
                                item.GmtModified = dr.GetDateTime("GmtModified");
                                item.GmtCreate = dr.GetDateTime("GMT_CREATE");
                                item.ProductIdentity = dr.GetString("ProductIdentity");
                                item.Activitys = dr.GetString("Activitys");
                                // A stored diagnosis that fails to deserialize is ignored and
                                // Diagnosis stays null, so one bad row does not abort the whole
                                // read.
                                string diagnosis = dr.GetString("Diagnosis");
                                // A missing unit falls back to -1 rather than 0.
                                item.UnitID = (int)dr.GetInt64("PRODUCT_UNIT", -1);
                                item.Lots = (uint)dr.GetInt64("LOT_NUM", 0);
                                item.Diagnosis = null;
                                if (!string.IsNullOrEmpty(diagnosis))
                                {
                                    try
                                    {
                                        item.Diagnosis = SerializeHelper.DeserializeString<AliDiagnosis>(diagnosis, SerializeType.BinaryBase64);
                                    }
                                    catch (Exception) { }
                                }
                                // Marks are decoded only when the Mark text is non-blank and the
                                // caller supplied mark definitions. Otherwise Marks keeps whatever
                                // the AliProductItem constructor set.
                                if (!string.IsNullOrWhiteSpace(dr.GetString("Mark")) && marks != null)
                                {
                                    string markText = dr.GetString("Mark").ToString();
                                    item.Marks = new MarkCollection(ContractHelper.GetMarks(markText, marks));
                                }
                                // DELIVERY_TIME is clamped into the byte range: 300 becomes 255,
                                // -5 becomes 0, and 12 stays 12.
                                var deliveryTime = dr.GetInt64("DELIVERY_TIME", 0);//发货时间
                                if (deliveryTime > 255)
                                {
                                    item.DeliveryTime = 255;
                                }
                                else if (deliveryTime < 0)
                                {
                                    item.DeliveryTime = 0;
                                }
                                else
                                {
                                    item.DeliveryTime = (byte)deliveryTime;
                                }
                                // IsQuote is true when configurationData reads as any string other
                                // than "[]". Blank JSON, or JSON that fails to parse or to read,
                                // leaves IsQuote at its default.
                                string NationalQuoteConfigJson = dr.GetString("NationalQuoteJson");
                                if (!string.IsNullOrWhiteSpace(NationalQuoteConfigJson))
                                {
                                    try
                                    {
                                        var quoteJson = Newtonsoft.Json.Linq.JObject.Parse(NationalQuoteConfigJson);
                                        item.IsQuote = quoteJson.Value<string>("configurationData") != "[]";
                                    }
                                    catch (Exception) { }
                                }
                                // IsVideo is assigned once per element of the VideoInfos array, so
                                // the last element's MediaId decides it. The literal text null
                                // skips parsing and parse errors are ignored. A non-blank VideoUrl
                                // then sets IsVideo to true whatever the array held.
                                string videoInfosJson = dr.GetString("VideoInfos");
                                string videoUrlOfMain = dr.GetString("VideoUrl");
                                if (videoInfosJson != "null")
                                {
                                    try
                                    {
                                        var videoInfos = Newtonsoft.Json.Linq.JArray.Parse(videoInfosJson);
                                        foreach (var videoInfo in videoInfos)
                                        {
                                            item.IsVideo = videoInfo.Value<string>("MediaId") != null;
                                        }
                                    }
                                    catch (Exception) { }
                                }
                                if (!string.IsNullOrWhiteSpace(videoUrlOfMain))
                                {
                                    item.IsVideo = true;
                                }
                                //添加到集合中
                                result.Add(item);
                            }
                        }
                    }
                    // An empty list is returned when no row matches the filter.
                    return result;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.Product].ConnectionString);
                    throw;
                }
                finally
                {
                    sqliteConn.Close();
                }
            }
        }
    }
}
