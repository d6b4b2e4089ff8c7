/*
 * Loads locally stored AliExpress-style product records from SQLite into AliProduct objects, in
 * either a summary column set or a full column set, filtered by online state and newest local ID
 * first. getBasieProductList builds the SQL and hands it to getProductSqlData, which maps each row
 * and turns JSON text columns into typed collections, supplying defaults where a column is empty
 * or will not parse. Detail-only fields are read only when the full column set was selected, so
 * the isSummary flag must match the query that was built. Property rows live in a separate table
 * and are attached afterwards in one batched query through the two getProductPropertyList
 * overloads.
 */
namespace JSON.GTA.Ali.DAL
{
    using JSON.GTA;
    using JSON.GTA.API.Contract;
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.BasicLibrary;
    using JSON.GTA.DAL;
    using JSON.GTA.Entity;
    using JSON.GTA.MelroDex;
    using JSON.GTA.Utilities;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.SQLite;
    using System.Linq;
    using System.Text;

    public partial class ProductDAL : IProductDAL, IBaseDAL
    {
        /// <summary>
        /// Builds the SELECT for one online state and returns the mapped rows; isSummary chooses a
        /// narrower column list without DETAIL, ErrorImages, package sizes and similar columns. The
        /// same flag is passed on so the reader never asks for a column the query did not select.
        /// </summary>
        private List<AliProduct> getBasieProductList(SQLiteConnection connection, bool isSummary, ProductOnlineState state, MemberMark[] marks)
        {
            StringBuilder cmdText = new StringBuilder();
            // The summary list still includes every column that getProductSqlData reads outside
            // its !isSummary block, so changing either list means checking the other.
            if (isSummary)
            {
                cmdText.Append("SELECT PRO_LOCAL_ID,subject,GroupIds,WS_OFFLINE_DATE,PRODUCT_ID,CATEGORY_ID,IMAGES,ImageURLs");
                cmdText.Append(",SOURCE,IS_TAOBAO,IS_ALIBABA,GMT_CREATE,OFFLINE_REASON,LOCAL_STATE,ERROR_MESSAGE,ONLINE_STATE");
                cmdText.Append(",UPDATE_DATE,PRODUCT_PRICE,DiscountPrice,IpmSkuStock,TEMPLATE_ID,IS_BULK,BULK_DISCOUNT,REMARK,SKU_CODE");
                cmdText.Append(",DELIVERY_TIME,WS_VALID_NUM,GROSS_WEIGHT,Diagnosis,PRODUCT_UNIT,DRPID,BrandName,ProductPlaceName,ModelName,Mark,GmtModified,ProductIdentity,Activitys,Locale,SubjectList,MarketImages,ReportDictionary,TranslationApiName,VideoInfos,VideoUrl,Currency,[SelectNationalQuoteType],QualificationStruct,MsrEuName,MsrEuId,CarCascadeDatas from ali_product");
            }
            else
            {
                cmdText.Append("select PRO_LOCAL_ID,PRODUCT_ID,DETAIL,DELIVERY_TIME,CATEGORY_ID,SUBJECT,KEYWORD,MORE_KEYWORDS1,MORE_KEYWORDS2");
                cmdText.Append(",GroupIds,PRODUCT_PRICE,DiscountPrice,IpmSkuStock,MAX_PRICE,MaxDiscountPrice,MIN_PRICE,MinDiscountPrice");
                cmdText.Append(",TEMPLATE_ID,IMAGES,ImageURLs,PRODUCT_UNIT,PACKAGE_TYPE,LOT_NUM,PACKAGE_LENGTH,PACKAGE_WIDTH,PACKAGE_HEIGHT");
                cmdText.Append(",GROSS_WEIGHT,IS_PACK_SELL,BASE_UNIT,ADD_UNIT,ADD_WEIGHT,WS_VALID_NUM,BULK_ORDER,BULK_DISCOUNT,IS_BULK");
                cmdText.Append(",CREATE_DATE,UPDATE_DATE,SKU_CODE,ERROR_MESSAGE,LOCAL_STATE,SOURCE,ONLINE_STATE,WS_OFFLINE_DATE");
                cmdText.Append(",GMT_CREATE,OFFLINE_REASON,IS_TAOBAO,IS_ALIBABA,UPDATE_DATE,REMARK,PROMISETEMPLATEID,NAME_OF_PART,SizeChartId,ReduceStrategy,MediaId,Diagnosis,DRPID");
                cmdText.Append(",MobileDetail,DetailSourceList,BrandName,ProductPlaceName,ModelName,Mark,NationalQuoteJson,GmtModified,ProductIdentity,Activitys,Locale,SubjectList,MarketImages,VideoInfos,VideoUrl,ReportDictionary,TranslationApiName,TitleDiagnosis,Currency,[SelectNationalQuoteType],QualificationStruct,MsrEuName,MsrEuId,CarCascadeDatas,ErrorImages ");
                cmdText.Append(" from ALI_PRODUCT");
            }
            // The enum is written into the SQL as its integer value, which is how ONLINE_STATE is
            // stored; for example a state whose value is 1 yields "where ONLINE_STATE=1".
            cmdText.AppendFormat(" where ONLINE_STATE={0}", (int)state);
            cmdText.Append(" order by PRO_LOCAL_ID desc;");
            return this.getProductSqlData(connection, cmdText, marks, isSummary);
        }

        /// <summary>
        /// Runs the given SQL and maps each row to an AliProduct in reader order, so the caller's
        /// ORDER BY decides list order. Common fields are always mapped; the !isSummary block reads
        /// columns only the full query selects. Empty or malformed optional JSON mostly leaves a
        /// default or null rather than failing the whole load, but the unguarded deserializations
        /// can still throw.
        /// </summary>
        private List<AliProduct> getProductSqlData(SQLiteConnection connection, StringBuilder sqlString, MemberMark[] marks, bool isSummary)
        {
            List<AliProduct> list = new List<AliProduct>();
            // Command and reader are disposed when the loop ends; the connection belongs to the
            // caller and stays open.
            using (SQLiteCommand command = new SQLiteCommand(sqlString.ToString(), connection))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AliProduct item = new AliProduct();
                        // The 64-bit row ID is narrowed to int, with 0 when the column is null.
                        item.ID = (int)SqliteHelper.GetInt64(reader, "PRO_LOCAL_ID", 0L);
                        item.Subject = SqliteHelper.GetString(reader, "subject");
                        // Title and Subject both take the same stored subject text.
                        item.Title = SqliteHelper.GetString(reader, "subject");
                        item.ProductId = SqliteHelper.GetInt64(reader, "PRODUCT_ID");
                        item.GroupIds = this.getProductGroupIds(SqliteHelper.GetString(reader, "GroupIds"));
                        // Image list is built from both the URL column and the IMAGES column; the
                        // helper decides how they combine.
                        item.Images = this.getProductImages(SqliteHelper.GetString(reader, "ImageURLs"), SqliteHelper.GetString(reader, "IMAGES"));
                        item.WsOfflineDate = SqliteHelper.GetDateTime(reader, "WS_OFFLINE_DATE");
                        item.IsTaobao = SqliteHelper.GetBoolean(reader, "IS_TAOBAO", false);
                        item.IsAlibaba = SqliteHelper.GetBoolean(reader, "IS_ALIBABA", false);
                        item.Brand = SqliteHelper.GetString(reader, "BrandName");
                        item.ProductPlace = SqliteHelper.GetString(reader, "ProductPlaceName");
                        item.Model = SqliteHelper.GetString(reader, "ModelName");
                        item.MsrEuName = SqliteHelper.GetString(reader, "MsrEuName");
                        item.MsrEuId = SqliteHelper.GetString(reader, "MsrEuId");
                        // QualificationStruct is only deserialized when the column has non-blank
                        // text, otherwise the property keeps its default.
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "QualificationStruct")))
                        {
                            item.QualificationStruct = SqliteHelper.GetString(reader, "QualificationStruct").ToJsonData<CategoryQualification[]>();
                        }
                        item.LocalState = (LocalState)SqliteHelper.GetByte(reader, "LOCAL_STATE", (byte)0);
                        item.ErrorMessage = SqliteHelper.GetString(reader, "ERROR_MESSAGE");
                        // Only a null Currency falls back to "USD"; an empty string is kept as it
                        // is.
                        item.Currency = SqliteHelper.GetString(reader, "Currency") ?? "USD";
                        // Products without a remote PRODUCT_ID take their source link from the
                        // SOURCE column instead.
                        if (!item.ProductId.HasValue)
                        {
                            string sourceText = SqliteHelper.GetString(reader, "SOURCE");
                            if (!string.IsNullOrWhiteSpace(sourceText))
                            {
                                Uri uri;
                                if (Uri.TryCreate(StringUtility.CompletionUri(sourceText), UriKind.Absolute, out uri))
                                {
                                    // SOURCE text that completes to an absolute URI uses the host
                                    // as the title and the normalized absolute URI as the link.
                                    item.SourceList = new AliProductSource[] { new AliProductSource { Title = uri.Host, Uri = uri.AbsoluteUri } };
                                }
                                else
                                {
                                    // Text that cannot be made into a URI is kept verbatim as both
                                    // title and link.
                                    item.SourceList = new AliProductSource[] { new AliProductSource { Title = sourceText, Uri = sourceText } };
                                }
                            }
                        }
                        item.GmtCreate = SqliteHelper.GetDateTime(reader, "GMT_CREATE");
                        item.GmtModified = SqliteHelper.GetDateTime(reader, "GmtModified");
                        item.OfflineReason = SqliteHelper.GetString(reader, "OFFLINE_REASON");
                        item.SkuCode = SqliteHelper.GetString(reader, "SKU_CODE");
                        // OnlineState is only filled for products that have a remote ID;
                        // local-only products keep the entity's default.
                        if (item.ProductId.HasValue)
                        {
                            item.OnlineState = new ProductOnlineState?((ProductOnlineState)SqliteHelper.GetByte(reader, "ONLINE_STATE", (byte)0));
                        }
                        item.ProductPrice = SqliteHelper.GetDouble(reader, "PRODUCT_PRICE", 0.0);
                        item.DiscountPrice = SqliteHelper.GetDouble(reader, "DiscountPrice", 0.0);
                        item.IpmSkuStock = SqliteHelper.GetInt64(reader, "IpmSkuStock", 0L);
                        item.UpdateTime = SqliteHelper.GetDateTime(reader, "UPDATE_DATE", DateTime.MinValue);
                        item.IsBulk = SqliteHelper.GetBoolean(reader, "IS_BULK", false);
                        item.BulkDiscount = (int)SqliteHelper.GetInt64(reader, "BULK_DISCOUNT", 0L);
                        item.FreightTemplateId = SqliteHelper.GetInt64(reader, "TEMPLATE_ID", 0L);
                        item.CategoryId = SqliteHelper.GetInt64(reader, "CATEGORY_ID", 0L);
                        item.WsValidNum = (int)SqliteHelper.GetInt64(reader, "WS_VALID_NUM", 0L);
                        item.GrossWeight = SqliteHelper.GetDouble(reader, "GROSS_WEIGHT", 0.0);
                        item.DRPId = SqliteHelper.GetString(reader, "DRPID");
                        item.ProductIdentity = SqliteHelper.GetString(reader, "ProductIdentity");
                        item.Activitys = SqliteHelper.GetString(reader, "Activitys");
                        // Locale text is parsed into the enum, with zh_CN used as the fallback.
                        item.Locale = SqliteHelper.GetString(reader, "Locale").ToEmun<Locale>(Locale.zh_CN);
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "SubjectList")))
                        {
                            item.SubjectList = JsonConvert.DeserializeObject<ReadOnlyCollection<CommonModel>>(SqliteHelper.GetString(reader, "SubjectList"));
                        }
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "MarketImages")))
                        {
                            item.MarketImages = JsonConvert.DeserializeObject<ReadOnlyCollection<CommonModel>>(SqliteHelper.GetString(reader, "MarketImages"));
                            // When IsEmptyAndGreaterThanZero holds, the market images are rebuilt
                            // into a fixed pair of entries named "1" and "2".
                            if (item.MarketImages.IsEmptyAndGreaterThanZero<CommonModel>())
                            {
                                List<CommonModel> marketImages = new List<CommonModel>();
                                // i runs 1 and 2; for each slot the first stored entry with that
                                // name and a non-blank value supplies it, otherwise the slot gets
                                // null. For example stored [{"2","b.jpg"}] becomes
                                // [{"1",null},{"2","b.jpg"}].
                                for (int i = 1; i < 3; i++)
                                {
                                    string imageValue = null;
                                    if ((item.MarketImages.FirstOrDefault<CommonModel>(o => o.Name == i.ToString()) != null) && !string.IsNullOrWhiteSpace(item.MarketImages.FirstOrDefault<CommonModel>(o => o.Name == i.ToString()).Value))
                                    {
                                        imageValue = item.MarketImages.FirstOrDefault<CommonModel>(o => o.Name == i.ToString()).Value;
                                    }
                                    marketImages.Add(new CommonModel(i.ToString(), imageValue));
                                }
                                item.MarketImages = new ReadOnlyCollection<CommonModel>(marketImages);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "ReportDictionary")))
                        {
                            item.ReportDictionary = JsonConvert.DeserializeObject<Dictionary<long, TaskTypeEnum>>(SqliteHelper.GetString(reader, "ReportDictionary"));
                        }
                        // Guarantees callers a non-null dictionary whether the column was blank or
                        // held JSON null.
                        if (item.ReportDictionary == null)
                        {
                            item.ReportDictionary = new Dictionary<long, TaskTypeEnum>();
                        }
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "TranslationApiName")))
                        {
                            item.TranslationApiName = JsonConvert.DeserializeObject<List<APiNameEnum>>(SqliteHelper.GetString(reader, "TranslationApiName"));
                        }
                        // Same guarantee for the translation API list: an empty list, never null.
                        if (item.TranslationApiName == null)
                        {
                            item.TranslationApiName = new List<APiNameEnum>();
                        }
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "CarCascadeDatas")))
                        {
                            item.CarCascadeDatas = JsonConvert.DeserializeObject<ReadOnlyCollection<CarCascadeData>>(SqliteHelper.GetString(reader, "CarCascadeDatas"));
                        }
                        string diagnosisJson = SqliteHelper.GetString(reader, "Diagnosis");
                        item.UnitID = (int)SqliteHelper.GetInt64(reader, "PRODUCT_UNIT", -1L);
                        // Diagnosis is cleared first so that a parse failure below leaves it null.
                        item.Diagnosis = null;
                        if (!string.IsNullOrEmpty(diagnosisJson))
                        {
                            // Malformed diagnosis JSON is ignored so one bad row does not stop the
                            // load.
                            try
                            {
                                item.Diagnosis = SerializeHelper.DeserializeString<AliDiagnosis>(diagnosisJson, SerializeType.Json);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Marks are resolved only when the row has mark text and the caller
                        // supplied the member mark set to match it against.
                        if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "Mark")) && (marks != null))
                        {
                            string markText = SqliteHelper.GetString(reader, "Mark").ToString();
                            item.Marks = new MarkCollection(ContractHelper.GetMarks(markText, marks));
                        }
                        // DELIVERY_TIME is clamped into the byte range: 300 becomes 255, -5
                        // becomes 0, and 7 stays 7.
                        long deliveryTime = SqliteHelper.GetInt64(reader, "DELIVERY_TIME", 0L);
                        if (deliveryTime > 0xffL)
                        {
                            item.DeliveryTime = 0xff;
                        }
                        else if (deliveryTime < 0L)
                        {
                            item.DeliveryTime = 0;
                        }
                        else
                        {
                            item.DeliveryTime = (byte)deliveryTime;
                        }
                        // Columns below exist only in the full query and must not be read for
                        // summary rows.
                        if (!isSummary)
                        {
                            item.ErrorImages = SqliteHelper.GetString(reader, "ErrorImages");
                            item.PromiseTemplateID = SqliteHelper.GetInt64(reader, "PROMISETEMPLATEID", 0L);
                            item.PackageType = SqliteHelper.GetBoolean(reader, "PACKAGE_TYPE", false);
                            item.LotNum = (uint)SqliteHelper.GetInt64(reader, "LOT_NUM", 0L);
                            item.PackageLength = (int)SqliteHelper.GetInt64(reader, "PACKAGE_LENGTH", 0L);
                            item.PackageWidth = (int)SqliteHelper.GetInt64(reader, "PACKAGE_WIDTH", 0L);
                            item.PackageHeight = (int)SqliteHelper.GetInt64(reader, "PACKAGE_HEIGHT", 0L);
                            // DETAIL HTML passes through the image helper before being stored on
                            // the product; MobileDetail and DetailSourceList below are built after
                            // it.
                            item.Detail = this._imageHelper.ProccessDetailImage(SqliteHelper.GetString(reader, "DETAIL"), true);
                            item.IsPackSell = SqliteHelper.GetBoolean(reader, "IS_PACK_SELL", false);
                            item.AddWeight = SqliteHelper.GetDouble(reader, "ADD_WEIGHT", 0.0);
                            // BulkDiscount is read again here with the same column and default, so
                            // the value matches the one set above.
                            item.BulkDiscount = (int)SqliteHelper.GetInt64(reader, "BULK_DISCOUNT", 0L);
                            item.BaseUnit = (int)SqliteHelper.GetInt64(reader, "BASE_UNIT", 0L);
                            item.AddUnit = (int)SqliteHelper.GetInt64(reader, "ADD_UNIT", 0L);
                            item.BulkOrder = (int)SqliteHelper.GetInt64(reader, "BULK_ORDER", 0L);
                            item.VideoUrl = SqliteHelper.GetString(reader, "VideoUrl");
                            item.ProductRefrence.Remark = SqliteHelper.GetString(reader, "REMARK");
                            item.ProductRefrence.TradeName = SqliteHelper.GetString(reader, "NAME_OF_PART");
                            item.SizeChartId = SqliteHelper.GetInt64(reader, "SizeChartId", 0L);
                            // A null ReduceStrategy column defaults to the enum value 2.
                            item.ReduceStrategy = (AliReduceStrategy)SqliteHelper.GetByte(reader, "ReduceStrategy", (byte)2);
                            string mediaIdText = SqliteHelper.GetString(reader, "MediaId");
                            // A null column or the literal text "null" both yield one empty
                            // VideoInfo.
                            if ((SqliteHelper.GetString(reader, "VideoInfos") == null) || (SqliteHelper.GetString(reader, "VideoInfos").ToString() == "null"))
                            {
                                item.VideoInfos = new VideoInfo[] { new VideoInfo() };
                            }
                            else
                            {
                                try
                                {
                                    // Blank text also yields one empty VideoInfo, and unparsable
                                    // JSON is caught below with the same result.
                                    item.VideoInfos = string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "VideoInfos").ToString()) ? new VideoInfo[] { new VideoInfo() } : JsonConvert.DeserializeObject<VideoInfo[]>(SqliteHelper.GetString(reader, "VideoInfos"));
                                }
                                catch (Exception)
                                {
                                    item.VideoInfos = new VideoInfo[] { new VideoInfo() };
                                }
                            }
                            // Any result that fails IsEmptyAndGreaterThanZero is replaced by a
                            // single empty VideoInfo as well.
                            if (!item.VideoInfos.IsEmptyAndGreaterThanZero<VideoInfo>())
                            {
                                item.VideoInfos = new VideoInfo[] { new VideoInfo() };
                            }
                            // MediaId holds a comma-separated list; every part is kept as text in
                            // MediaId.
                            if (!string.IsNullOrWhiteSpace(mediaIdText))
                            {
                                item.MediaId = mediaIdText.Split(new char[] { ',' });
                                // If no video entries exist, one is created per media ID part that
                                // parses as a long; for example "12,x,34" gives two entries, 12
                                // and 34.
                                if ((item.VideoInfos == null) || !item.VideoInfos.Any<VideoInfo>())
                                {
                                    List<VideoInfo> videoInfos = new List<VideoInfo>();
                                    foreach (string mediaIdPart in item.MediaId)
                                    {
                                        long mediaId;
                                        if (long.TryParse(mediaIdPart, out mediaId))
                                        {
                                            videoInfos.Add(new VideoInfo { MediaId = mediaId.ToString() });
                                        }
                                    }
                                    item.VideoInfos = videoInfos.ToArray();
                                }
                            }
                            // Both detail structures are created from their stored text by the
                            // entity factories.
                            item.MobileDetail = JSON.GTA.Ali.Entity.MobileDetail.CreateInstance(SqliteHelper.GetString(reader, "MobileDetail"));
                            item.DetailSourceList = DeTailLocale.CreateInstance(SqliteHelper.GetString(reader, "DetailSourceList"));
                            if (!string.IsNullOrWhiteSpace(SqliteHelper.GetString(reader, "TitleDiagnosis")))
                            {
                                try
                                {
                                    item.TitleDiagnosis = JsonConvert.DeserializeObject<DiagnosisTitle>(SqliteHelper.GetString(reader, "TitleDiagnosis"));
                                }
                                catch
                                {
                                }
                            }
                            // Without a usable locale-aware detail list, one is derived from the
                            // single Detail and MobileDetail read above, so this step must stay
                            // after both.
                            if (!item.DetailSourceList.IsEmptyAndGreaterThanZero<DeTailLocale>())
                            {
                                item.DetailSourceList = DeTailLocale.FormerDescribeConvertNew(item.Detail, item.MobileDetail);
                            }
                            // With no stored per-locale subjects, one entry is made per locale in
                            // item.Locales; only the locale whose value is 0 gets the stored
                            // Subject, the others get null.
                            if ((item.SubjectList == null) || !item.SubjectList.Any<CommonModel>())
                            {
                                List<CommonModel> subjects = new List<CommonModel>();
                                foreach (Locale locale in item.Locales)
                                {
                                    if (locale == 0)
                                    {
                                        subjects.Add(new CommonModel(locale.ToString(), item.Subject));
                                    }
                                    else
                                    {
                                        subjects.Add(new CommonModel(locale.ToString(), null));
                                    }
                                }
                                item.SubjectList = new ReadOnlyCollection<CommonModel>(subjects);
                            }
                            // A null SelectNationalQuoteType makes .Value throw, and the catch
                            // leaves the property at its default.
                            try
                            {
                                item.SelectNationalQuoteType = (NationalQuoteType)SqliteHelper.GetInt64(reader, "SelectNationalQuoteType").Value;
                            }
                            catch (Exception)
                            {
                            }
                            // NationalQuoteJson is only read in the full query.
                            string nationalQuoteJson = SqliteHelper.GetString(reader, "NationalQuoteJson");
                            if (!string.IsNullOrWhiteSpace(nationalQuoteJson))
                            {
                                try
                                {
                                    JObject value = JObject.Parse(nationalQuoteJson);
                                    // The configuration is built from the parsed JSON together
                                    // with the product itself, so it runs after the other fields
                                    // are set; parse or build errors leave it unset.
                                    item.NationalQuoteConfiguration = NationalQuoteConfiguration.Create(value, item);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Images whose URI appears in the stored ErrorImages text are flagged
                            // as failed uploads.
                            if ((item.ErrorImages != null) && item.Images.IsEmptyAndGreaterThanZero<AliProductImage>())
                            {
                                foreach (AliProductImage image in item.Images)
                                {
                                    // This is a substring test on the stored text, not a
                                    // comparison against a parsed list.
                                    if (item.ErrorImages.Contains(image.ImageUri))
                                    {
                                        image.IsUploadFail = true;
                                    }
                                }
                            }
                        }
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Attaches property lists to the given products using one query for all their IDs; does
        /// nothing for a null or empty list.
        /// </summary>
        private void getProductPropertyList(SQLiteConnection conn, IList<AliProduct> products)
        {
            if ((products != null) && (products.Count > 0))
            {
                // The lookup can hold IDs that were not asked for (see the 50-ID case below); only
                // requested products are looked up, so extras are ignored.
                Dictionary<int, ReadOnlyCollection<AliProductProperty>> dictionary = this.getProductPropertyList(conn, (from p in products select p.ID).ToArray<int>());
                foreach (AliProduct product in products)
                {
                    ReadOnlyCollection<AliProductProperty> propertyList;
                    // Products with no property rows keep whatever PropertyList they already had.
                    if (dictionary.TryGetValue(product.ID, out propertyList))
                    {
                        product.PropertyList = propertyList;
                    }
                }
            }
        }

        /// <summary>
        /// Returns property rows grouped by product local ID, in SerialNumber order within each
        /// product. Returns an empty dictionary for null or empty input.
        /// </summary>
        private Dictionary<int, ReadOnlyCollection<AliProductProperty>> getProductPropertyList(SQLiteConnection connection, params int[] localIDs)
        {
            Dictionary<int, ReadOnlyCollection<AliProductProperty>> dictionary = new Dictionary<int, ReadOnlyCollection<AliProductProperty>>();
            if ((localIDs != null) && (localIDs.Length != 0))
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("SELECT * from AliProductProperty");
                // One ID uses an equality filter, 2 to 49 IDs use an IN list, and 50 or more read
                // the whole table, so the result can include products outside localIDs.
                if (localIDs.Length == 1)
                {
                    builder.AppendFormat(" WHERE ProductLocalId = {0} order by SerialNumber", localIDs[0]);
                }
                else if (localIDs.Length < 50)
                {
                    builder.Append(" WHERE ProductLocalId in (" + string.Join<int>(",", localIDs) + ") order by ProductLocalId,SerialNumber");
                }
                else
                {
                    // Without a filter the rows still arrive ordered by product, which the
                    // grouping loop depends on.
                    builder.Append(" order by ProductLocalId,SerialNumber");
                }
                using (SQLiteCommand command = new SQLiteCommand(builder.ToString(), connection))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Rows are grouped by runs of equal ProductLocalId; the ORDER BY makes
                        // each product's rows consecutive, so each ID is added to the dictionary
                        // only once.
                        int currentLocalId = 0;
                        List<AliProductProperty> list = null;
                        while (reader.Read())
                        {
                            long localId = SqliteHelper.GetInt64(reader, "ProductLocalId", 0L);
                            // Rows with a missing or non-positive product ID are skipped.
                            if (localId > 0L)
                            {
                                // A new ID closes the previous group: its list is stored and a
                                // fresh list started.
                                if (currentLocalId != localId)
                                {
                                    if (currentLocalId > 0)
                                    {
                                        dictionary.Add(currentLocalId, new ReadOnlyCollection<AliProductProperty>(list));
                                    }
                                    list = new List<AliProductProperty>();
                                    // IDs at or above int.MaxValue throw rather than being
                                    // truncated into the int key.
                                    if (localId >= 0x7fffffffL)
                                    {
                                        throw new Exception("产品 本地ID 超过整形最大值");
                                    }
                                    currentLocalId = (int)localId;
                                }
                                // Rows without a positive AttrNameId add nothing, but their
                                // product still gets an entry, possibly with an empty list.
                                long attrNameId = SqliteHelper.GetInt64(reader, "AttrNameId", 0L);
                                if (attrNameId > 0L)
                                {
                                    AliProductProperty item;
                                    long attrValueId = SqliteHelper.GetInt64(reader, "AttrValueId", 0L);
                                    // A positive AttrValueId marks a predefined value; otherwise
                                    // the free-text AttrValue is used.
                                    if (attrValueId > 0L)
                                    {
                                        item = new AliProductProperty(attrNameId, attrValueId);
                                    }
                                    else
                                    {
                                        item = new AliProductProperty(attrNameId, SqliteHelper.GetString(reader, "AttrValue"));
                                    }
                                    item.AttrName = SqliteHelper.GetString(reader, "AttrName");
                                    item.AttrValueUnit = SqliteHelper.GetString(reader, "AttrValueUnit");
                                    item.AttrValueStart = SqliteHelper.GetString(reader, "AttrValueStart");
                                    item.AttrValueEnd = SqliteHelper.GetString(reader, "AttrValueEnd");
                                    list.Add(item);
                                }
                            }
                        }
                        // The last group is never followed by an ID change, so it is stored after
                        // the loop.
                        if (currentLocalId > 0)
                        {
                            dictionary.Add(currentLocalId, new ReadOnlyCollection<AliProductProperty>(list));
                        }
                    }
                }
            }
            return dictionary;
        }
    }
}
