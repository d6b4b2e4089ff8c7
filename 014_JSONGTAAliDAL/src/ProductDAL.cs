/*
 * Stores and reads Ali product records in a SQLite database. Save first derives the SKU code
 * string and total SKU stock from the SKU price list. It then REPLACEs the main ALI_PRODUCT row
 * and rewrites the property, custom property, SKU property, SKU price, reference and source child
 * data, all inside one transaction. UpdateBrandName and UpdateCategoryAndProperty rewrite smaller
 * parts of the same row, and GetGrossWeight reads a single column. Each write method waits on the
 * shared DBLock event before opening its connection and sets it again in finally. On failure,
 * every method reports the message with the CS database connection string of CurrentShop and then
 * rethrows.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 产品数据访问对象
    /// </summary>
    public partial class ProductDAL : IProductDAL, IBaseDAL
    {
        /// <summary>
        /// 数据写访问互斥量
        /// </summary>
        private AutoResetEvent DBLock;

        /// <summary>
        /// 操作店铺对象
        /// </summary>
        private OnlineShop _currentShop;

        /// <summary>
        /// 图片处理的帮助类
        /// </summary>
        private ImageHelper _imageHelper;

        /// <summary>
        /// 初始化类的一个新实例。
        /// </summary>
        internal ProductDAL()
        {
        }

        /// <summary>
        /// 计算Sku编码
        /// </summary>
        private void CalcSkuCode(AliProduct product)
        {
            // Without a SKU price list, SkuCode is left as the caller set it rather than being
            // cleared.
            if (product.HasSkuPriceList)
            {
                // Joins the non-blank SKU codes with semicolons in list order. For example, codes
                // "A", "", " " and "B" give "A;B". Whitespace-only codes are dropped, so no empty
                // segments appear.
                product.SkuCode = string.Join(";", product.SkuPriceList.Select(s => s.SkuCode).Where(i => !string.IsNullOrWhiteSpace(i)));
            }
        }

        /// <summary>
        /// 获取阿里产品毛重
        /// </summary>
        public double GetGrossWeight(long productId)
        {
            // The argument check sits inside the try, so an invalid id is also reported through
            // DatabaseShowMessage before it is rethrown.
            try
            {
                // Zero and negative ids are rejected before any connection is opened.
                if (productId <= 0)
                {
                    throw new ArgumentOutOfRangeException("productId");
                }

                // This read takes no DBLock and opens no transaction, so it can run while a write
                // method holds the lock.
                using (SQLiteConnection conn = createSQLiteConnection())
                {
                    conn.Open();

                    // The product id is bound as a parameter rather than concatenated into the SQL
                    // text.
                    using (SQLiteCommand cmd = new SQLiteCommand("select GROSS_WEIGHT from ALI_PRODUCT where PRODUCT_ID = @ProductId ".ToString(), conn))
                    {
                        cmd.Parameters.AddWithValue("@ProductId", productId);

                        // ExecuteScalar gives the first column of the first row, or null when no
                        // product has this id.
                        var results = cmd.ExecuteScalar();

                        // A missing row yields 0, so callers cannot tell an unknown product from
                        // one stored with zero weight. Otherwise the value goes through its string
                        // form, so a stored 1.25 becomes "1.25" and then 1.25.
                        return results == null ? 0 : double.Parse(results.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.CS].ConnectionString);
                // A bare throw keeps the original exception and stack trace for the caller after
                // the message has been shown.
                throw;
            }
        }


        /// <summary>
        /// 创建或更新产品。请保证product的最顶级属性不为null
        /// </summary>
        public bool Save(AliProduct product)
        {
            // The local ID becomes PRO_LOCAL_ID and keys every child table write below. The check
            // happens before the lock is taken, so a rejected product never blocks other writers.
            if (product.ID <= 0)
            {
                throw new ArgumentOutOfRangeException("product.Id");
            }

            // A non-positive online ProductId is stored as null. The child saves for reference and
            // source then receive 0 through the ?? 0 fallbacks further down, so a product with
            // ProductId = -5 is written with a null PRODUCT_ID and child key 0.
            if (product.ProductId <= 0)
            {
                product.ProductId = null;
            }


            // Both calculations must run before the parameter array is built, because SKU_CODE and
            // IpmSkuStock read the values they set on the product. Both also change the caller's
            // object, not just the saved row.
            CalcSkuCode(product);
            CalcIpmSkuStock(product);
            // Acquired before the connection opens and released in the finally block, or at once
            // if the connection cannot be opened or the transaction cannot begin, so every path
            // out, including the early return after commit, signals it again. Each write method
            // here waits on the same event, which keeps at most one write transaction running at
            // a time through this object.
            DBLock.WaitOne();

            // A new connection is created for each call. The partial class's
            // createSQLiteConnection supplies the database to use.
            using (SQLiteConnection conn = createSQLiteConnection())
            {
                // BeginLockedTransaction receives DBLock so that it can release the event if it
                // fails.
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        //创建或更新阿里产品主表
                        StringBuilder sb = new StringBuilder();
                        // REPLACE lets one statement both create and update. When the new row
                        // clashes with an existing one on a primary or unique key, SQLite deletes
                        // the old row and inserts this one. Any column missing from this list
                        // therefore goes back to its default instead of keeping its old value.
                        sb.Append("REPLACE into ALI_PRODUCT(");
                        // The column list and the placeholder list below match by position, while
                        // the parameters bind by name. A column added here needs a placeholder at
                        // the same position and a parameter with the same name.
                        sb.Append(@" PRO_LOCAL_ID, PRODUCT_ID, GroupIds, PRODUCT_PRICE,DiscountPrice, IpmSkuStock, TEMPLATE_ID, IMAGES, ImageURLs, PRODUCT_UNIT, PACKAGE_TYPE, LOT_NUM, PACKAGE_WIDTH, DETAIL, PACKAGE_HEIGHT, GROSS_WEIGHT, IS_PACK_SELL, BASE_UNIT, ADD_UNIT, ADD_WEIGHT, WS_VALID_NUM, BULK_ORDER, BULK_DISCOUNT, DELIVERY_TIME, CATEGORY_ID, SUBJECT, KEYWORD, MORE_KEYWORDS1, MORE_KEYWORDS2, IS_BULK, PACKAGE_LENGTH, SKU_CODE, ERROR_MESSAGE, LOCAL_STATE, ONLINE_STATE, WS_OFFLINE_DATE, GMT_CREATE, OFFLINE_REASON, IS_TAOBAO,IS_ALIBABA, UPDATE_DATE, MAX_PRICE,MaxDiscountPrice, MIN_PRICE,MinDiscountPrice, SOURCE, REMARK, PROMISETEMPLATEID, NAME_OF_PART, SizeChartId,[ReduceStrategy],MediaId,Diagnosis,DRPID,MobileDetail,DetailSourceList,BrandName,ProductPlaceName,ModelName,Mark,NationalQuoteJson,GmtModified,ProductIdentity,Activitys,Locale,SubjectList,MarketImages,VideoInfos,VideoUrl,TitleDiagnosis,TranslationApiName,ReportDictionary,Currency,SelectNationalQuoteType,ErrorImages,QualificationStruct,MsrEuId,MsrEuName,CarCascadeDatas ");
                        sb.Append(") values (");
                        // IMAGES, DETAIL, KEYWORD, MORE_KEYWORDS1 and MORE_KEYWORDS2 are always
                        // bound to DBNull, so each save clears them. Image URLs go to ImageURLs
                        // instead.
                        sb.Append("@PRO_LOCAL_ID,@PRODUCT_ID,@GroupIds,@PRODUCT_PRICE,@DiscountPrice,@IpmSkuStock,@TEMPLATE_ID,@IMAGES,@ImageURLs,@PRODUCT_UNIT,@PACKAGE_TYPE,@LOT_NUM,@PACKAGE_WIDTH,@DETAIL,@PACKAGE_HEIGHT,@GROSS_WEIGHT,@IS_PACK_SELL,@BASE_UNIT,@ADD_UNIT,@ADD_WEIGHT,@WS_VALID_NUM,@BULK_ORDER,@BULK_DISCOUNT,@DELIVERY_TIME,@CATEGORY_ID,@SUBJECT,@KEYWORD,@MORE_KEYWORDS1,@MORE_KEYWORDS2,@IS_BULK,@PACKAGE_LENGTH,@SKU_CODE,@ERROR_MESSAGE,@LOCAL_STATE,@ONLINE_STATE,@WS_OFFLINE_DATE,@GMT_CREATE,@OFFLINE_REASON,@IS_TAOBAO,@IS_ALIBABA,@UPDATE_DATE,@MAX_PRICE,@MaxDiscountPrice,@MIN_PRICE,@MinDiscountPrice,@SOURCE,@REMARK,@PROMISETEMPLATEID,@NAME_OF_PART,@SizeChartId,@ReduceStrategy,@MediaId,@Diagnosis,@drpId,@MobileDetail,@DetailSourceList,@BrandName,@ProductPlaceName,@ModelName,@MARK,@NationalQuoteJson,@GmtModified,@ProductIdentity,@Activitys,@Locale,@SubjectList,@MarketImages,@VideoInfos,@VideoUrl,@TitleDiagnosis,@TranslationApiName,@ReportDictionary,@Currency,@SelectNationalQuoteType,@ErrorImages,@QualificationStruct,@MsrEuId,@MsrEuName,@CarCascadeDatas  ");
                        // @ErrorImages is not in mainParas. It is added to the command only after
                        // the failed images have been collected.
                        sb.Append("); ");

                        //引起诊断
                        var diagnosis = string.Empty;
                        // Without diagnosis data the column gets an empty string, not NULL.
                        if (product.Diagnosis != null)
                        {
                            // The diagnosis object is stored as JSON text through SerializeHelper.
                            diagnosis = SerializeHelper.Serialize(product.Diagnosis, SerializeType.JSONSerialize);
                        }

                        //实验室标签
                        var mark = string.Empty;
                        // A null Marks collection leaves mark as an empty string.
                        if (product.Marks != null)
                        {
                            // Marks whose SeqId is 8 are filtered out before the rest are joined
                            // by marksJion. Such marks are therefore never stored, even if the
                            // product carries them.
                            mark = ContractHelper.marksJion(product.Marks.Where(m => m.SeqId != 8).ToArray());
                        }

                        //产品更新参数
                        SQLiteParameter[] mainParas = new SQLiteParameter[]
                        { 
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){ Value = product.ID },
                            new SQLiteParameter("@PRODUCT_ID",DbType.Int64){Value = product.ProductId.ToSqlParamterValue() },
                            new SQLiteParameter("@GroupIds",DbType.String){Value = getSqlParamterValueForGroupIds(product.GroupIds)},
                            new SQLiteParameter("@PRODUCT_PRICE",DbType.Double,8){ Value =product.ProductPrice},
                            new SQLiteParameter("@DiscountPrice",DbType.Double,8){ Value =product.DiscountPrice},
                            new SQLiteParameter("@IpmSkuStock",DbType.Int64){ Value =product.IpmSkuStock},
                            new SQLiteParameter("@TEMPLATE_ID",DbType.Int64){Value = product.FreightTemplateId},
                            new SQLiteParameter("@IMAGES",DbType.String){ Value=DBNull.Value},
                            new SQLiteParameter("@ImageURLs",DbType.String){ Value=getSqlParamterValueForImages(product.Images)},
                            new SQLiteParameter("@PRODUCT_UNIT",DbType.Int64){ Value=product.UnitID},
                            new SQLiteParameter("@PACKAGE_TYPE",DbType.Boolean,1){ Value=product.PackageType},
                            new SQLiteParameter("@LOT_NUM",DbType.Int64){ Value=product.LotNum},
                            new SQLiteParameter("@PACKAGE_WIDTH",DbType.Int64){ Value=product.PackageWidth},
                            new SQLiteParameter("@DETAIL",DbType.String){ Value=DBNull.Value},
                            new SQLiteParameter("@PACKAGE_HEIGHT",DbType.Int64){ Value=product.PackageHeight},
                            new SQLiteParameter("@GROSS_WEIGHT",DbType.Double,8){ Value=product.GrossWeight},
                            new SQLiteParameter("@IS_PACK_SELL",DbType.Boolean,1){ Value=product.IsPackSell},
                            new SQLiteParameter("@BASE_UNIT",DbType.Int64){ Value=product.BaseUnit},
                            new SQLiteParameter("@ADD_UNIT",DbType.Int64){ Value=product.AddUnit},
                            new SQLiteParameter("@ADD_WEIGHT",DbType.Double,8){ Value=product.AddWeight},
                            new SQLiteParameter("@WS_VALID_NUM",DbType.Int64){ Value=product.WsValidNum},
                            new SQLiteParameter("@BULK_ORDER",DbType.Int64){ Value=product.BulkOrder},
                            new SQLiteParameter("@BULK_DISCOUNT",DbType.Int64){ Value=product.BulkDiscount},
                            new SQLiteParameter("@DELIVERY_TIME",DbType.Int64){ Value=product.DeliveryTime},
                            new SQLiteParameter("@CATEGORY_ID",DbType.Int64){ Value=product.CategoryId},
                            new SQLiteParameter("@SUBJECT",DbType.String,128){ Value=product.Subject.ToSqlParamterValue()},
                            new SQLiteParameter("@KEYWORD",DbType.String,50){ Value=DBNull.Value},
                            new SQLiteParameter("@MORE_KEYWORDS1",DbType.String,50){ Value=DBNull.Value},
                            new SQLiteParameter("@MORE_KEYWORDS2",DbType.String,50){ Value=DBNull.Value},
                            new SQLiteParameter("@IS_BULK",DbType.Boolean,1){ Value=product.IsBulk},
                            new SQLiteParameter("@PACKAGE_LENGTH",DbType.Int64){ Value=product.PackageLength},
                            new SQLiteParameter("@SKU_CODE",DbType.String,20){ Value=product.SkuCode.ToSqlParamterValue()},
                            new SQLiteParameter("@ERROR_MESSAGE",DbType.String){ Value=product.ErrorMessage.ToSqlParamterValue()},
                            new SQLiteParameter("@LOCAL_STATE",DbType.Byte){ Value=(byte)product.LocalState},
                            new SQLiteParameter("@SOURCE",DbType.String,500){ Value=getSqlParamterValueForSource(product)},
                            new SQLiteParameter("@ONLINE_STATE",DbType.Byte){ Value=getSqlParamterValueForOnlineStatus(product.OnlineState)},
                            new SQLiteParameter("@WS_OFFLINE_DATE",DbType.DateTime){ Value=product.WsOfflineDate.ToSqlParamterValue()},
                            new SQLiteParameter("@GMT_CREATE",DbType.DateTime){ Value=product.GmtCreate.ToSqlParamterValue()},
                            new SQLiteParameter("@OFFLINE_REASON",DbType.String,50){ Value=product.OfflineReason},
                            new SQLiteParameter("@IS_TAOBAO",DbType.Boolean){Value=product.IsTaobao},
                            new SQLiteParameter("@IS_ALIBABA",DbType.Boolean){Value=product.IsAlibaba},
                            new SQLiteParameter("@UPDATE_DATE",DbType.DateTime){Value=getSqlParamterValueForUpdateTime(product.UpdateTime)},
                            new SQLiteParameter("@MaxDiscountPrice",DbType.Double,8){Value =  product.MaxDiscountPrice },
                            new SQLiteParameter("@MinDiscountPrice",DbType.Double,8){Value =  product.MinDiscountPrice },
                            new SQLiteParameter("@MAX_PRICE",DbType.Double,8){Value =  product.MaxPrice },
                            new SQLiteParameter("@MIN_PRICE",DbType.Double,8){Value =  product.MinPrice },
                            new SQLiteParameter("@REMARK",DbType.String,1000){Value = getSqlParamterValueForRemark(product.ProductId,product.ProductRefrence)},
                            new SQLiteParameter("@PROMISETEMPLATEID",DbType.Int64){Value = product.PromiseTemplateID},
                            new SQLiteParameter("@NAME_OF_PART",DbType.String,500){Value = getSqlParamterValueForTradeName(product.ProductId,product.ProductRefrence)},
                            new SQLiteParameter("@SizeChartId",DbType.Int64){Value = product.SizeChartId },
                            new SQLiteParameter("@ReduceStrategy",DbType.Byte){Value = (byte)product.ReduceStrategy},
                            new SQLiteParameter("@MediaId",DbType.String,500){Value = product.MediaId == null ? string.Empty : string.Join(",", product.MediaId) },
                            new SQLiteParameter("@Diagnosis",DbType.String){Value = diagnosis },
                            new SQLiteParameter("@drpId",DbType.String){Value = product.DRPId },
                            new SQLiteParameter("@MobileDetail",DbType.String){Value = Ali.Entity.MobileDetail.ConvertTo(product.MobileDetail)},
                            new SQLiteParameter("@DetailSourceList",DbType.String){Value = Ali.Entity.DeTailLocale.ToConvertString(product.DetailSourceList)},
                            new SQLiteParameter("@TitleDiagnosis",DbType.String){Value=JsonConvert.SerializeObject(product.TitleDiagnosis)},
                            new SQLiteParameter("@BrandName",DbType.String){Value = product.Brand},
                            new SQLiteParameter("@ProductPlaceName",DbType.String){Value = product.ProductPlace},
                            new SQLiteParameter("@ModelName",DbType.String){Value = product.Model},
                            new SQLiteParameter("@MARK",DbType.String){ Value = mark},
                            new SQLiteParameter("@NationalQuoteJson",DbType.String){ Value =  product.NationalQuoteConfiguration?.ToJsonString(product.SelectNationalQuoteType)},
                            new SQLiteParameter("@SelectNationalQuoteType",DbType.Byte){ Value =(byte)product.SelectNationalQuoteType},
                            new SQLiteParameter("@GmtModified",DbType.DateTime){ Value=product.GmtModified.ToSqlParamterValue()},
                            new SQLiteParameter("@ProductIdentity",DbType.String){ Value=product.ProductIdentity},
                            new SQLiteParameter("@Activitys",DbType.String){ Value=product.Activitys},
                            new SQLiteParameter("@VideoInfos",DbType.String){Value=JsonConvert.SerializeObject(product.VideoInfos)},
                            new SQLiteParameter("@VideoUrl",DbType.String){Value=product.VideoUrl},
                            new SQLiteParameter("@Locale",DbType.String){Value = product.Locale.ToString()},
                            new SQLiteParameter("@Currency",DbType.String){Value = product.Currency},
                            new SQLiteParameter("@SubjectList",DbType.String){Value = JsonConvert.SerializeObject(product.SubjectList)},
                            new SQLiteParameter("@MarketImages",DbType.String){Value=JsonConvert.SerializeObject(product.MarketImages)},
                            new SQLiteParameter("@TranslationApiName",DbType.String){Value=JsonConvert.SerializeObject(product.TranslationApiName?.Distinct())},
                            new SQLiteParameter("@ReportDictionary",DbType.String){Value = JsonConvert.SerializeObject(product.ReportDictionary)},
                            new SQLiteParameter("@QualificationStruct",DbType.String){Value=product.QualificationStruct.ToJsonData()},
                            new SQLiteParameter("@MsrEuId",DbType.String){Value=product.MsrEuId },
                            new SQLiteParameter("@MsrEuName",DbType.String){Value=product.MsrEuName },
                            new SQLiteParameter("@CarCascadeDatas",DbType.String){Value=product.CarCascadeDatas.ToJsonData() }

                        };

                        //执行操作
                        using (SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn, tran))
                        {
                            // Every placeholder except @ErrorImages is covered by mainParas.
                            cmd.Parameters.AddRange(mainParas);

                            //包含所有上传失败的图片Url
                            List<string> ErrorImages = new List<string>();
                            // IsEmptyAndGreaterThanZero guards each loop here, so a null or empty
                            // image list is skipped instead of being iterated.
                            if (product.Images.IsEmptyAndGreaterThanZero())
                            {
                                // The product's own images whose upload failed are collected
                                // first.
                                foreach (var image in product.Images)
                                {
                                    if (image.IsUploadFail)
                                    {
                                        ErrorImages.Add(image.ImageUri);
                                    }
                                }
                            }

                            // SKU images are reached through SkuPriceList entries and their
                            // SkuPropertyList, not through product.SkuPropertyList.
                            if (product.HasSkuPriceList)
                            {
                                foreach (var sp in product.SkuPriceList)
                                {
                                    if (sp.SkuPropertyList.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var sku in sp.SkuPropertyList)
                                        {
                                            //sku自定义图片
                                            if (sku.CustomImage != null && sku.CustomImage.IsUploadFail)
                                            {
                                                ErrorImages.Add(sku.CustomImage.ImageUri);
                                            }

                                            //sku图片
                                            if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var skuImage in sku.SkuImages)
                                                {
                                                    if (skuImage.IsUploadFail)
                                                    {
                                                        ErrorImages.Add(skuImage.ImageUri);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Failed image URIs are joined with commas in collection order:
                            // product images, then custom and SKU images for each price entry. For
                            // example, two failures give "u1,u2". With no failures the column gets
                            // an empty string.
                            cmd.Parameters.Add(new SQLiteParameter("@ErrorImages", DbType.String) { Value = string.Join(",", ErrorImages), });

                            // The main row is written before any child data, and all of it shares
                            // one transaction.
                            cmd.ExecuteNonQuery();
                        }

                        //产品属性主表和详情明细表
                        this.saveProductPropertyList(tran, product.ID, product.PropertyList);

                        //自定义属性主表和详情明细表
                        this.saveProductCustomPropertyList(tran, product.ID, product.CustomPropertyList);

                        //Sku属性主表和详情明细表
                        this.saveProductSkuPropertyList(tran, product.ID, product.SkuPropertyList);

                        //Sku价格列表
                        this.saveProductSkuPriceList(tran, product.ID, product.SkuPriceList);

                        //产品描述结构
                        this.saveProductRefrence(tran, product.ProductId ?? 0, product.ID, product.ProductRefrence);

                        //产品来源结构
                        this.saveProductSourceList(tran, product.ProductId ?? 0, product.ID, product.SourceList);

                        // The commit happens only after every child save has returned. An
                        // exception from any of them reaches the catch and rolls back the REPLACE
                        // as well, so the main row and its children never commit separately.
                        tran.Commit();

                        // On success this is the only exit. Every failure throws, so Save never
                        // returns false.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Rolling back undoes the main row and any child rows already written in
                        // this call.
                        tran.Rollback();
                        // The error is reported with the CS connection string of CurrentShop
                        // before the exception is rethrown.
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.CS].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        // The finally block runs after the return above as well, so a successful
                        // save also releases the lock.
                        DBLock.Set();
                        // The connection is closed here explicitly, even though the using block
                        // disposes it afterwards.
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 计算sku总库存
        /// </summary>
        private static void CalcIpmSkuStock(AliProduct product)
        {
            // With a null or empty SKU price list, IpmSkuStock keeps whatever value the caller
            // set.
            if (product.SkuPriceList != null && product.SkuPriceList.Count > 0)
            {
                // The total is the sum over all price entries. For example, SKU stocks 3, 5 and 0
                // give an IpmSkuStock of 8.
                product.IpmSkuStock = product.SkuPriceList.Sum(p => p.IpmSkuStock);
            }
        }

        /// <summary>
        /// 更新品牌名称
        /// </summary>
        /// <param name="product"></param>
        public void UpdateBrandName(AliProduct product)
        {
            // Same locking pattern as Save: wait before connecting, and set the event in finally.
            DBLock.WaitOne();

            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // Only the brand, place and model columns change. If no row has this
                        // PRO_LOCAL_ID, the update affects nothing and no error is raised, because
                        // the affected-row count is ignored.
                        string sql = "update ali_product set BrandName=@BrandName,ProductPlaceName=@ProductPlaceName,ModelName=@ModelName where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        SQLiteParameter[] para = new SQLiteParameter[]
                        {
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){ Value = product.ID },
                            new SQLiteParameter("@BrandName",DbType.String){ Value = product.Brand },
                            new SQLiteParameter("@ProductPlaceName",DbType.String){ Value = product.ProductPlace },
                            new SQLiteParameter("@ModelName",DbType.String){ Value = product.Model }
                        };

                        //执行操作
                        using (SQLiteCommand cmd = new SQLiteCommand(sql.ToString(), conn, tran))
                        {
                            cmd.Parameters.AddRange(para);
                            // Unlike Save, this method does not check product.ID, so a
                            // non-positive ID simply matches no row.
                            cmd.ExecuteNonQuery();
                        }

                        // The single update still runs in a transaction so that it shares the
                        // rollback and lock handling used by the other writers.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.CS].ConnectionString);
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
        /// Rewrites the category, brand and model on an existing row and then re-saves the
        /// property, custom property, SKU property and SKU price child data in one transaction. It
        /// does not recompute SkuCode or IpmSkuStock, and it leaves the reference and source data
        /// untouched.
        /// </summary>
        public void UpdateCategoryAndProperty(AliProduct product)
        {
            // It uses the same lock as Save, so this update cannot interleave with a full save
            // through this object.
            DBLock.WaitOne();

            using (SQLiteConnection conn = createSQLiteConnection())
            {
                using (SQLiteTransaction tran = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        // The statement sets only CATEGORY_ID, BrandName and ModelName, so
                        // ProductPlaceName in the table keeps its previous value.
                        string sql = "update ali_product set CATEGORY_ID = @CATEGORY_ID,BrandName=@BrandName,ModelName=@ModelName where PRO_LOCAL_ID= @PRO_LOCAL_ID;";
                        SQLiteParameter[] para = new SQLiteParameter[]
                        {
                            new SQLiteParameter("@PRO_LOCAL_ID",DbType.Int64){ Value = product.ID },
                            new SQLiteParameter("@CATEGORY_ID",DbType.Int64){ Value = product.CategoryId },
                            new SQLiteParameter("@BrandName",DbType.String){ Value = product.Brand },
                            new SQLiteParameter("@ProductPlaceName",DbType.String){ Value = product.ProductPlace },
                            new SQLiteParameter("@ModelName",DbType.String){ Value = product.Model }
                        };

                        //执行操作
                        using (SQLiteCommand cmd = new SQLiteCommand(sql.ToString(), conn, tran))
                        {
                            cmd.Parameters.AddRange(para);
                            // The main row is updated first. The child saves below then rewrite
                            // their data under the same product.ID and the same transaction.
                            cmd.ExecuteNonQuery();
                        }

                        //产品属性主表和详情明细表
                        this.saveProductPropertyList(tran, product.ID, product.PropertyList);

                        //自定义属性主表和详情明细表
                        this.saveProductCustomPropertyList(tran, product.ID, product.CustomPropertyList);

                        //Sku属性主表和详情明细表
                        this.saveProductSkuPropertyList(tran, product.ID, product.SkuPropertyList);

                        //Sku价格列表
                        this.saveProductSkuPriceList(tran, product.ID, product.SkuPriceList);

                        // Everything is committed together, so a failure in any child save also
                        // rolls back the category, brand and model change.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The rollback undoes every write made in this call.
                        tran.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.CS].ConnectionString);
                        throw;
                    }
                    finally
                    {
                        // Releasing the event here lets the next waiting write method continue,
                        // whether or not this call succeeded.
                        DBLock.Set();
                        conn.Close();
                    }
                }
            }
        }
    }
}
