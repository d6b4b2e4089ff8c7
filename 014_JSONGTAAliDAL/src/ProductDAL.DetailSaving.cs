/*
 * Saves an AliProduct's detail rows into SQLite inside a transaction the caller supplies, and
 * reloads some of those details for one product. Each list saver deletes the product's existing
 * rows and then reuses the same command, with parameters added once, to insert one row per item,
 * so the stored rows always mirror the list passed in. The source list and the reference record
 * are keyed by the local id and/or the remote product id. The reference record is updated in place
 * when a matching row is found and inserted otherwise. A set of small converters turns nullable
 * values, collections and image lists into parameter values or DBNull.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

using JSON.GTA.ComponentModel;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 表示商品访问者
    /// </summary>
    public partial class ProductDAL : IProductDAL, IBaseDAL
    {
        #region saveProductSkuPropertyList
        /// <summary>
        /// Replaces all SKU property rows of the product identified by localId. The delete runs
        /// even when skuPropertyList is null, so passing null clears the rows. A unique-constraint
        /// failure on SKU_PROPERTY_ID is turned into a message naming the local id. Every other
        /// exception is rethrown unchanged, leaving rollback to the owner of the transaction.
        /// </summary>
        private void saveProductSkuPropertyList(SQLiteTransaction transaction, int localId, ReadOnlyCollection<AliProductSkuProperty> skuPropertyList)
        {
            try
            {
                // localId is an int, so formatting it into the SQL yields only digits. The same
                // command object is later switched to the insert text, so the delete must execute
                // first.
                using (SQLiteCommand c = new SQLiteCommand(string.Format("delete from ALI_SKU_PROPERTY where PRO_LOCAL_ID = {0};", localId), transaction.Connection, transaction))
                {
                    c.ExecuteNonQuery();
                    if (skuPropertyList != null)
                    {
                        c.CommandText = "insert into ALI_SKU_PROPERTY (PRO_LOCAL_ID, SKU_PROPERTY_ID, ATTR_ID, PROPERTY_VALUE_ID, DEFINITION_NAME, SKU_IMAGE, SkuImageURL,SkuImages, ORDER_NUM) values (@PRO_LOCAL_ID,@SKU_PROPERTY_ID,@ATTR_ID,@PROPERTY_VALUE_ID,@DEFINITION_NAME,@SKU_IMAGE,@SkuImageURL,@SkuImages,@ORDER_NUM)";
                        // The local id is the same for every row, so it is set once here; the
                        // remaining parameters are only declared and get their values on each pass
                        // of the loop.
                        c.Parameters.Add(new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = localId });
                        c.Parameters.Add(new SQLiteParameter("@SKU_PROPERTY_ID", DbType.Guid));
                        c.Parameters.Add(new SQLiteParameter("@ATTR_ID", DbType.Int64));
                        c.Parameters.Add(new SQLiteParameter("@PROPERTY_VALUE_ID", DbType.Int64));
                        c.Parameters.Add(new SQLiteParameter("@DEFINITION_NAME", DbType.String, 20));
                        c.Parameters.Add(new SQLiteParameter("@SKU_IMAGE", DbType.String, 300));
                        c.Parameters.Add(new SQLiteParameter("@SkuImageURL", DbType.String, 1000));
                        c.Parameters.Add(new SQLiteParameter("@SkuImages", DbType.String));
                        c.Parameters.Add(new SQLiteParameter("@ORDER_NUM", DbType.Int64));
                        for (int index = 0; index < skuPropertyList.Count; index++)
                        {
                            c.Parameters["@SKU_PROPERTY_ID"].Value = skuPropertyList[index].Id;
                            c.Parameters["@ATTR_ID"].Value = skuPropertyList[index].AttrId;
                            c.Parameters["@PROPERTY_VALUE_ID"].Value = skuPropertyList[index].AttrValueId;
                            c.Parameters["@DEFINITION_NAME"].Value = skuPropertyList[index].CustomAttrValue.ToSqlParamterValue();
                            // SKU_IMAGE is always written as NULL; the custom image path goes into
                            // SkuImageURL instead.
                            c.Parameters["@SKU_IMAGE"].Value = DBNull.Value;
                            if (skuPropertyList[index].CustomImage == null)
                            {
                                c.Parameters["@SkuImageURL"].Value = DBNull.Value;
                            }
                            else
                            {
                                // Only a path relative to the image helper's base is stored, not
                                // the full image URI.
                                c.Parameters["@SkuImageURL"].Value = _imageHelper.GetRelativePath(skuPropertyList[index].CustomImage.ImageUri);
                            }
                            // Several SKU images collapse into one text column; a null or empty
                            // image list stores NULL.
                            c.Parameters["@SkuImages"].Value = getSqlParamterValueForImages(skuPropertyList[index].SkuImages);
                            // The list position becomes the sort key, for example the third entry
                            // gets ORDER_NUM 2, so reading back by ORDER_NUM restores the list
                            // order.
                            c.Parameters["@ORDER_NUM"].Value = index;
                            c.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Detection relies on the SQLite error text, so only this exact constraint on this
                // column is mapped to the friendlier message.
                if (ex.Message.Contains("UNIQUE constraint failed: ALI_SKU_PROPERTY.SKU_PROPERTY_ID"))
                {
                    throw new Exception(string.Format("产品保存失败，请检查当前产品是否重复，当前产品序号：{0}", localId));
                }
                else
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
        }
        #endregion

        #region saveProductPropertyList
        /// <summary>
        /// 将指定的产品信息保存到数据库。
        /// </summary>
        private void saveProductPropertyList(SQLiteTransaction transaction, int localId, ReadOnlyCollection<AliProductProperty> propertyList)
        {
            // Same replace-all pattern as the SKU saver: delete by local id, then one insert per
            // property. A null list leaves the product with no property rows.
            using (SQLiteCommand c = new SQLiteCommand(string.Format("delete from AliProductProperty where ProductLocalId = {0};", localId), transaction.Connection, transaction))
            {
                c.ExecuteNonQuery();
                if (propertyList != null)
                {
                    c.CommandText = "insert into AliProductProperty (ProductLocalId,SerialNumber,AttrNameId,AttrName,AttrValueId,AttrValue,AttrValueUnit,AttrValueStart,AttrValueEnd) values (@ProductLocalId,@SerialNumber,@AttrNameId,@AttrName,@AttrValueId,@AttrValue,@AttrValueUnit,@AttrValueStart,@AttrValueEnd)";
                    c.Parameters.Add(new SQLiteParameter("@ProductLocalId", DbType.Int64) { Value = localId });
                    c.Parameters.Add(new SQLiteParameter("@SerialNumber", DbType.Int64));
                    c.Parameters.Add(new SQLiteParameter("@AttrNameId", DbType.Int64));
                    c.Parameters.Add(new SQLiteParameter("@AttrName", DbType.String, 100));
                    c.Parameters.Add(new SQLiteParameter("@AttrValueId", DbType.Int64));
                    c.Parameters.Add(new SQLiteParameter("@AttrValue", DbType.String, 100));
                    c.Parameters.Add(new SQLiteParameter("@AttrValueUnit", DbType.String, 50));
                    c.Parameters.Add(new SQLiteParameter("@AttrValueStart", DbType.String, 100));
                    c.Parameters.Add(new SQLiteParameter("@AttrValueEnd", DbType.String, 100));
                    for (int index = 0; index < propertyList.Count; index++)
                    {
                        // SerialNumber is the zero-based position in the list and preserves its
                        // order.
                        c.Parameters["@SerialNumber"].Value = index;
                        c.Parameters["@AttrNameId"].Value = propertyList[index].AttrId;
                        // AttrName is passed as is, while the optional id, value, unit and range
                        // fields go through ToSqlParamterValue.
                        c.Parameters["@AttrName"].Value = propertyList[index].AttrName;
                        c.Parameters["@AttrValueId"].Value = propertyList[index].AttrValueId.ToSqlParamterValue();
                        c.Parameters["@AttrValue"].Value = propertyList[index].AttrValue.ToSqlParamterValue();
                        c.Parameters["@AttrValueUnit"].Value = propertyList[index].AttrValueUnit.ToSqlParamterValue();
                        c.Parameters["@AttrValueStart"].Value = propertyList[index].AttrValueStart.ToSqlParamterValue();
                        c.Parameters["@AttrValueEnd"].Value = propertyList[index].AttrValueEnd.ToSqlParamterValue();
                        c.ExecuteNonQuery();
                    }
                }
            }
        }
        #endregion

        #region saveProductCustomPropertyList
        /// <summary>
        /// 将指定产品定制的属性列表保存到数据库。
        /// </summary>
        private void saveProductCustomPropertyList(SQLiteTransaction transaction, int localId,
            ReadOnlyCollection<AliProductCustomProperty> customPropertyList)
        {
            // Replace-all save for the product's custom name/value pairs. The delete runs before
            // the null check, so a null list clears the existing pairs.
            using (SQLiteCommand c = new SQLiteCommand(string.Format("delete from AliProductCustomProperty where ProductLocalId = {0};", localId), transaction.Connection, transaction))
            {
                c.ExecuteNonQuery();
                if (customPropertyList != null)
                {
                    c.CommandText = "insert into AliProductCustomProperty (ProductLocalId,SerialNumber,AttrName,AttrValue) values (@ProductLocalId,@SerialNumber,@AttrName,@AttrValue)";
                    c.Parameters.Add(new SQLiteParameter("@ProductLocalId", DbType.Int64) { Value = localId });
                    c.Parameters.Add(new SQLiteParameter("@SerialNumber", DbType.Int64));
                    c.Parameters.Add(new SQLiteParameter("@AttrName", DbType.String, 100));
                    c.Parameters.Add(new SQLiteParameter("@AttrValue", DbType.String, 100));
                    for (int index = 0; index < customPropertyList.Count; index++)
                    {
                        // As with the other savers, the zero-based list position is stored as
                        // SerialNumber.
                        c.Parameters["@SerialNumber"].Value = index;
                        c.Parameters["@AttrName"].Value = customPropertyList[index].Name;
                        c.Parameters["@AttrValue"].Value = customPropertyList[index].Value;
                        c.ExecuteNonQuery();
                    }
                }
            }
        }
        #endregion

        #region saveProductSourceList
        /// <summary>
        /// Rewrites the product's source rows. Rows are matched on either id, so rows stored under
        /// the local id and rows stored under the remote product id are both cleared before the new
        /// list is written.
        /// </summary>
        private void saveProductSourceList(SQLiteTransaction transaction, long productId, int localId, AliProductSource[] productSourceList)
        {
            string sql = "delete from ALI_PRODUCT_SOURCE where ";
            // The where clause is built from whichever ids are positive. For example, localId 5
            // and productId 0 give "ProLocalId=5"; localId 5 and productId 9 give "ProLocalId=5 or
            // ProductId=9".
            if (localId > 0)
            {
                sql += string.Format(" ProLocalId={0} ", localId);
            }

            if (productId > 0)
            {
                if (localId > 0)
                {
                    sql += " or ";
                }
                sql += string.Format(" ProductId={0}", productId);
            }

            using (SQLiteCommand c = new SQLiteCommand(sql, transaction.Connection, transaction))
            {
                c.ExecuteNonQuery();
                if (productSourceList != null)
                {
                    #region prepare
                    // Sources are sorted by their own Index before writing. OrderBy is a stable
                    // sort, so entries with equal Index keep their relative order.
                    productSourceList = productSourceList.OrderBy(o => o.Index).ToArray();
                    // REPLACE makes SQLite delete any existing row that conflicts on a unique key
                    // and insert the new one, instead of failing as a plain insert would.
                    c.CommandText = "REPLACE into ALI_PRODUCT_SOURCE(ID,TITLE,URI,REMARK,PRODUCTID,StateName,StateEnabled,[Index],ProLocalId) values (@ID,@TITLE,@URI,@REMARK,@PRODUCTID,@StateName,@StateEnabled,@Index,@ProLocalId);";
                    c.Parameters.Add(new SQLiteParameter("@ID", DbType.Guid));
                    c.Parameters.Add(new SQLiteParameter("@TITLE", DbType.String, 500));
                    c.Parameters.Add(new SQLiteParameter("@URI", DbType.String, 1000));
                    c.Parameters.Add(new SQLiteParameter("@REMARK", DbType.String, 2000));
                    // Both the product id and the local id are fixed for the whole batch, so every
                    // source row is tied to both identifiers.
                    c.Parameters.Add(new SQLiteParameter("@PRODUCTID", DbType.Int64) { Value = productId });
                    c.Parameters.Add(new SQLiteParameter("@StateName", DbType.String, 50));
                    c.Parameters.Add(new SQLiteParameter("@StateEnabled", DbType.Boolean));
                    c.Parameters.Add(new SQLiteParameter("@Index", DbType.Int32));
                    c.Parameters.Add(new SQLiteParameter("@ProLocalId", DbType.Int32) { Value = localId });
                    #endregion


                    for (int index = 0; index < productSourceList.Length; index++)
                    {
                        c.Parameters["@ID"].Value = productSourceList[index].Id;
                        c.Parameters["@TITLE"].Value = productSourceList[index].Title.ToSqlParamterValue();
                        c.Parameters["@URI"].Value = productSourceList[index].Uri.ToSqlParamterValue();
                        c.Parameters["@REMARK"].Value = productSourceList[index].Remark.ToSqlParamterValue();
                        c.Parameters["@StateName"].Value = productSourceList[index].StateName.ToSqlParamterValue();
                        c.Parameters["@StateEnabled"].Value = productSourceList[index].StateEnabled;
                        // Unlike the other savers, the stored Index is the item's own Index value,
                        // not its loop position.
                        c.Parameters["@Index"].Value = productSourceList[index].Index;
                        c.ExecuteNonQuery();
                    }
                }
            }
        }
        #endregion

        #region saveProductRefrence
        /// <summary>
        /// 保存产品参考人信息
        /// </summary>
        private bool saveProductRefrence(SQLiteTransaction transaction, long productId, int localId, AliProductRefrence productRefrence)
        {
            // A reference record is required. Callers must pass an object, and null is rejected
            // before any database access.
            if (productRefrence == null)
            {
                throw new ArgumentNullException("productRefrence");
            }

            #region prepare id
            // Finds an existing reference row to update. The remote product id takes precedence,
            // and the local id is used only when productId is not positive. If several rows match,
            // the loop leaves the last Id read. If none match, id stays 0 and the insert branch
            // runs.
            long id = 0L;
            if (productId > 0)
            {
                using (var command = new SQLiteCommand(
                    string.Format("select Id from ALI_PRODUCT_REFRENCE2 where PRODUCT_ID={0};", productId)
                    , transaction.Connection, transaction))
                {
                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        id = reader.GetInt64("Id", 0L);
                    }
                }
            }
            else if (localId > 0)
            {
                using (var command = new SQLiteCommand(
                    string.Format("select Id from ALI_PRODUCT_REFRENCE2 where ProLocalId={0};", localId)
                    , transaction.Connection, transaction))
                {
                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        id = reader.GetInt64("Id", 0L);
                    }
                }
            }
            #endregion

            // One parameter set serves both the update and the insert. UPDATETIME is always the
            // current time, and HsCode is passed as is without ToSqlParamterValue.
            var pars = new SQLiteParameter[]
            { 
                new SQLiteParameter("@ProLocalId",DbType.Int64){Value=localId},
                new SQLiteParameter("@PRODUCT_ID", DbType.Int64){Value=productId},
                new SQLiteParameter("@TRADE_NAME", DbType.String,500){Value=productRefrence.TradeName.ToSqlParamterValue()},
                new SQLiteParameter("@REMARK", DbType.String, 5000){Value=productRefrence.Remark.ToSqlParamterValue()},
                new SQLiteParameter("@UPDATETIME", DbType.Date){Value=DateTime.Now},
                new SQLiteParameter("@COSTPRICE",DbType.Decimal,8){Value=productRefrence.CostPrice.ToSqlParamterValue()},
                new SQLiteParameter("@DECLARE_PRICE",DbType.Decimal,8){Value=productRefrence.DeclarePrice.ToSqlParamterValue()},
                new SQLiteParameter("@TRADENAMECN",DbType.String,100){Value=productRefrence.TradeNameCN.ToSqlParamterValue()},
                new SQLiteParameter("@IsBattery", DbType.Boolean) { Value = productRefrence.IsBattery },
                new SQLiteParameter("@IsLiquid", DbType.Boolean) { Value = productRefrence.IsLiquid },
                new SQLiteParameter("@IsPureBattery", DbType.Boolean) { Value = productRefrence.IsPureBattery },
                new SQLiteParameter("@IsBreakable", DbType.Boolean) { Value = productRefrence.IsBreakable }, 
                new SQLiteParameter("@HsCode",DbType.String){Value=productRefrence.HsCode},
                new SQLiteParameter("@ContainsSpecialGoods",DbType.Boolean){Value=productRefrence.ContainsSpecialGoods},
                new SQLiteParameter("@DECLARE_WEIGHT",DbType.Decimal,8){Value=productRefrence.DeclareWeight.ToSqlParamterValue()}
            };
            bool isSucceed;
            // The row found above is updated by its Id, and both identifiers are rewritten too.
            // This means a row found by product id also gets the current local id.
            if (id > 0)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("update ALI_PRODUCT_REFRENCE2 set ");
                sb.Append("ProLocalId=@ProLocalId,PRODUCT_ID=@PRODUCT_ID,TRADE_NAME=@TRADE_NAME,REMARK=@REMARK,UPDATETIME=@UPDATETIME,COSTPRICE=@COSTPRICE,DECLARE_PRICE=@DECLARE_PRICE,TRADENAMECN=@TRADENAMECN,DECLARE_WEIGHT=@DECLARE_WEIGHT,IsBattery=@IsBattery,IsLiquid=@IsLiquid,IsPureBattery=@IsPureBattery,IsBreakable=@IsBreakable,ContainsSpecialGoods=@ContainsSpecialGoods,HsCode=@HsCode");
                sb.Append(" where Id=@Id");
                using (SQLiteCommand command = new SQLiteCommand(sb.ToString(), transaction.Connection, transaction))
                {
                    command.Parameters.AddRange(pars);
                    // @Id is needed only by the update statement, so it is added here rather than
                    // to the shared array.
                    command.Parameters.Add(new SQLiteParameter("@Id", DbType.Int32) { Value = id });
                    isSucceed = command.ExecuteNonQuery() > 0;
                }
            }
            else
            {
                // No reference row was found, so a new one is inserted with the same column set as
                // the update.
                StringBuilder sb = new StringBuilder();

                sb.Append("insert into ALI_PRODUCT_REFRENCE2(");
                sb.Append("ProLocalId,PRODUCT_ID,TRADE_NAME,REMARK,UPDATETIME,COSTPRICE,DECLARE_PRICE,TRADENAMECN,DECLARE_WEIGHT,IsBattery,IsLiquid,IsPureBattery,IsBreakable,ContainsSpecialGoods,HsCode)");
                sb.Append(" values (");
                sb.Append("@ProLocalId,@PRODUCT_ID,@TRADE_NAME,@REMARK,@UPDATETIME,@COSTPRICE,@DECLARE_PRICE,@TRADENAMECN,@DECLARE_WEIGHT,@IsBattery,@IsLiquid,@IsPureBattery,@IsBreakable,@ContainsSpecialGoods,@HsCode)");
                using (SQLiteCommand command = new SQLiteCommand(sb.ToString(), transaction.Connection, transaction))
                {
                    command.Parameters.AddRange(pars);
                    isSucceed = command.ExecuteNonQuery() > 0;
                }
            }
            // True when the statement affected at least one row; an update whose Id matched
            // nothing returns false.
            return isSucceed;
        }
        #endregion

        #region getSqlParamterValue

        /// <summary>
        /// For a product with a positive remote id this yields NULL; otherwise it yields the
        /// reference trade name. A null productId fails the lifted comparison, so, for example,
        /// null and 0 both return the trade name, while 12 returns DBNull.
        /// </summary>
        private object getSqlParamterValueForTradeName(long? productId, AliProductRefrence productRefrence)
        {
            if (productId > 0L)
            {
                return DBNull.Value;
            }
            return productRefrence.TradeName.ToSqlParamterValue();
        }

        /// <summary>
        /// Same rule as the trade-name converter: a positive product id gives NULL, and anything
        /// else, null included, gives the reference remark.
        /// </summary>
        private object getSqlParamterValueForRemark(long? productId, AliProductRefrence productRefrence) 
        {
            if (productId > 0L)
            {
                return DBNull.Value;
            }
            return productRefrence.Remark.ToSqlParamterValue();
        }

        /// <summary>
        /// DateTime.MinValue is treated as "not set" and replaced with the current local time; any
        /// other value passes through.
        /// </summary>
        private DateTime getSqlParamterValueForUpdateTime(DateTime updateTime)
        {
            if (updateTime == DateTime.MinValue)
            {
                return DateTime.Now;
            }
            return updateTime;
        }

        /// <summary>
        /// A present online state is stored as its underlying value cast to byte, and a missing one
        /// as NULL.
        /// </summary>
        private object getSqlParamterValueForOnlineStatus(ProductOnlineState? onlineStatus)
        {
            if (onlineStatus != null)
            {
                return (byte)onlineStatus.Value;
            }
            return DBNull.Value;
        }
        /// <summary>
        /// Chooses the value for a single source column. A product with a positive remote id gets
        /// NULL. Otherwise the first source's Uri is used as is. With no sources, the Source object
        /// is used only if it is a string, because the as cast yields null for any other type.
        /// </summary>
        private object getSqlParamterValueForSource(AliProduct product)
        {
            if (product.ProductId > 0L)
            {
                return DBNull.Value;
            }
            if (product.SourceList != null && product.SourceList.Length > 0)
            {
                return product.SourceList[0].Uri;
            }
            return (product.Source as string).ToSqlParamterValue();
        }
        #endregion getSqlParamterValue
        /// <summary>
        /// Joins the group ids with commas in the collection's enumeration order, for example 3 and
        /// 7 become "3,7". A null or empty collection yields NULL.
        /// </summary>
        private object getSqlParamterValueForGroupIds(SortReadOnlyCollection<long> groupIds)
        {
            if ((groupIds != null) && (groupIds.Count > 0))
            {
                return string.Join(",", groupIds);
            }
            return DBNull.Value;
        }
        /// <summary>
        /// Joins the relative paths of the images with CRLF, skipping null entries. For example,
        /// images a, null, b give "a\r\nb". isFirst also records whether anything was appended, so
        /// a list of only nulls still yields NULL.
        /// </summary>
        private object getSqlParamterValueForImages(AliProductImage[] imageUris)
        {
            if (imageUris != null && imageUris.Length > 0)
            {
                StringBuilder sb = new StringBuilder();
                bool isFirst = true;
                var segment = "\r\n";
                foreach (var url in imageUris)
                {
                    if (url != null)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            sb.Append(segment);
                        } 
                        sb.Append(_imageHelper.GetRelativePath(url.ImageUri));
                    }
                }
                if (!isFirst)
                {
                    return sb.ToString();
                }
            }
            return DBNull.Value;
        }

        #region GetProductSkuPrice

        /// <summary>
        /// Fills the given product's detail lists in place from a connection it opens itself.
        /// Attribute and custom properties are always loaded. SKU properties and prices are skipped
        /// when the field's SmtName is "productCategoryAttributes". Any failure is reported
        /// together with the master database's connection string and then rethrown to the caller.
        /// </summary>
        public void GetProductSkuPrice(AliProduct product, Field field)
        {
            using (var conn = createSQLiteConnection())
            {
                conn.Open();
                try
                {
                    // The loaders work on product collections, so the single product is wrapped in
                    // a one-item list and receives the loaded data through that list.
                    List<AliProduct> products = new List<AliProduct> { product };
                    getProductPropertyList(conn, products);
                    getProductCustomPropertyList(conn, products);

                    if (field.SmtName != "productCategoryAttributes")
                    {
                        // SKU properties are loaded before SKU prices, matching the order the two
                        // loaders are called in here.
                        getProdcutSkuProperiesList(conn, products);
                        getProdcutSkuPriceList(conn, products);
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.MasterDatabase].ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion
    }
}
