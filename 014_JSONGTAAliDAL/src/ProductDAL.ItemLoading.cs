/*
 * Loads product records from the shop's SQLite product database into entity objects.
 * GetProductList is the public entry point: it waits on DBLock, opens a connection and builds a
 * SELECT over ALI_PRODUCT, using either the summary or the full column set and filtering by local
 * ids or a product id. It then fills the returned products from side tables: sources and daily
 * business statistics on every load, and properties, references, custom properties and SKU data
 * only on full loads, with the getProductListForImages step last. getProductSqlData turns each row
 * into an AliProductItem, reading columns by name with fallback defaults and parsing the
 * JSON-valued columns.
 */
namespace JSON.GTA.Ali.DAL
{
  using System;
  using System.Collections.Generic;
  using System.Data.Common;
  using System.Data.SQLite;
  using System.Linq;
  using System.Text;
  using JSON.GTA;
  using JSON.GTA.API.Contract;
  using JSON.GTA.Ali.Entity;
  using JSON.GTA.Entity;
  using JSON.GTA.MelroDex;
  using JSON.GTA.Utilities;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;


  /// <summary>
  /// 产品数据库数据访问对象
  /// </summary>
  public partial class ProductDAL : IProductDAL, IBaseDAL
  {
    /// <summary>
    /// 获取基本信息
    /// </summary>
    /// <param name="connection">sqlite 连接</param>
    /// <param name="marks">标记</param>
    /// <returns>产品集合</returns>
    private List<AliProductItem> getBasieProductList(SQLiteConnection connection, JSON.GTA.API.Contract.MemberMark[] marks)
    {

      // Reads every product row with no filter, newest local id first, and passes the rows to
      // getProductSqlData for mapping.
      var sqlString = new StringBuilder();
      sqlString.Append("SELECT PRO_LOCAL_ID,PROMISETEMPLATEID,subject,GroupIds,WS_OFFLINE_DATE,PRODUCT_ID,CATEGORY_ID,IMAGES,ImageURLs,SOURCE,IS_TAOBAO,IS_ALIBABA,OFFLINE_REASON,LOCAL_STATE,ERROR_MESSAGE,ONLINE_STATE,UPDATE_DATE,MAX_PRICE,MaxDiscountPrice,MIN_PRICE,MinDiscountPrice,IpmSkuStock,TEMPLATE_ID,IS_BULK,BULK_DISCOUNT,REMARK,SKU_CODE,DELIVERY_TIME,WS_VALID_NUM,GROSS_WEIGHT,Diagnosis,PRODUCT_UNIT,LOT_NUM,DRPID,BrandName,ProductPlaceName,ModelName,Mark,GMT_CREATE,GmtModified,ProductIdentity,NationalQuoteJson,Activitys,VideoInfos,TitleDiagnosis,PACKAGE_TYPE,SizeChartId,Currency,MarketImages,VideoUrl,MsrEuId,MsrEuName,DetailSourceList from ali_product");
      sqlString.Append(" order by PRO_LOCAL_ID desc;");
      return this.getProductSqlData(connection, sqlString, marks);
    }

    /// <summary>
    /// 获取产品
    /// </summary>
    /// <param name="connection">连接</param>
    /// <param name="sqlString">sql语句</param>
    /// <param name="marks">标记</param>
    /// <returns>产品集合</returns>
    private List<AliProductItem> getProductSqlData(SQLiteConnection connection, StringBuilder sqlString, JSON.GTA.API.Contract.MemberMark[] marks)
    {
      // Gets one AliProductItem per result row, in the query's order; an empty result gives an
      // empty list, not null.
      var productList = new List<AliProductItem>();
      using (var command = new SQLiteCommand(sqlString.ToString(), connection))
      {
        using (var reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            var product = new AliProductItem();

            // The local id falls back to 0 when the column yields no value; getProdcutSourceList
            // skips items whose ID is 0.
            product.ID = (int)reader.GetInt64("PRO_LOCAL_ID", 0L);

            product.Subject = reader.GetString("subject");
            product.ProductId = reader.GetInt64("PRODUCT_ID");
            product.GroupIds = getProductGroupIds(reader.GetString("GroupIds"));
            // Both image columns go to getProductImages together. Image is set only when the
            // IsEmptyAndGreaterThanZero check on the list passes, so otherwise it keeps its
            // default.
            product.Images = getProductImages(reader.GetString("ImageURLs"), reader.GetString("IMAGES"));
            if (product.Images.IsEmptyAndGreaterThanZero())
            {
              product.Image = product.Images[0]?.ImageUri;
            }
            product.WsOfflineDate = reader.GetDateTime("WS_OFFLINE_DATE");
            product.IsTaobao = reader.GetBoolean("IS_TAOBAO", false);
            product.IsAlibaba = reader.GetBoolean("IS_ALIBABA", false);
            product.Brand = reader.GetString("BrandName");
            product.ProductPlace = reader.GetString("ProductPlaceName");
            product.Model = reader.GetString("ModelName");
            product.MsrEuId = reader.GetString("MsrEuId");
            product.MsrEuName = reader.GetString("MsrEuName");
            // A null Currency column becomes "USD", so callers always see a currency code.
            product.Currency = reader.GetString("Currency") ?? "USD";

            product.LocalState = (LocalState)reader.GetByte("LOCAL_STATE", 0);
            product.ErrorMessage = reader.GetString("ERROR_MESSAGE");
            product.PromiseTemplateID = reader.GetInt64("PROMISETEMPLATEID", 0L);
            // A fallback source is built from the SOURCE column only for products with no platform
            // PRODUCT_ID. getProdcutSourceList later replaces it if ALI_PRODUCT_SOURCE has
            // matching rows.
            if (product.ProductId == null)
            {
              string sourceUrl = reader.GetString("SOURCE");
              if (!string.IsNullOrWhiteSpace(sourceUrl))
              {
                // If the completed string parses as an absolute URI, the host becomes the title
                // and AbsoluteUri the link. Otherwise the raw text is used for both.
                if (Uri.TryCreate(sourceUrl.CompletionUri(), UriKind.Absolute, out Uri uri_temp))
                {
                  product.SourceList = new AliProductSource[]
                  {
                                        new AliProductSource()
                                        {
                                          Title = uri_temp.Host,
                                          Uri = uri_temp.AbsoluteUri,
                                        },
                  };
                }
                else
                {
                  product.SourceList = new AliProductSource[]
                  {
                                        new AliProductSource()
                                        {
                                          Title = sourceUrl,
                                          Uri = sourceUrl,
                                        },
                  };
                }
              }
            }

            product.OfflineReason = reader.GetString("OFFLINE_REASON");
            product.SkuCode = reader.GetString("SKU_CODE");
            // Online state is read only for products that have a platform id; local-only products
            // keep the default.
            if (product.ProductId != null)
            {
              product.OnlineState = (ProductOnlineState)reader.GetByte("ONLINE_STATE", 0);
            }
            // A malformed TitleDiagnosis is swallowed, so one bad row does not abort the whole
            // list; the property keeps its default.
            if (!string.IsNullOrWhiteSpace(reader.GetString("TitleDiagnosis")))
            {
              try
              {
                product.TitleDiagnosis = JsonConvert.DeserializeObject<DiagnosisTitle>(reader.GetString("TitleDiagnosis"));

              }
              catch (Exception)
              {

              }
            }

            product.IpmSkuStock = reader.GetInt64("IpmSkuStock", 0L);
            product.MaxDiscountPrice = reader.GetDouble("MaxDiscountPrice", 0d);
            product.MinDiscountPrice = reader.GetDouble("MinDiscountPrice", 0d);
            product.MaxPrice = reader.GetDouble("MAX_PRICE", 0d);
            product.MinPrice = reader.GetDouble("MIN_PRICE", 0d);
            product.UpdateTime = reader.GetDateTime("UPDATE_DATE", default(DateTime));
            product.IsBulk = reader.GetBoolean("IS_BULK", false);
            product.BulkDiscount = (int)reader.GetInt64("BULK_DISCOUNT", 0L);
            product.FreightTemplateId = reader.GetInt64("TEMPLATE_ID", 0L);
            product.CategoryId = reader.GetInt64("CATEGORY_ID", 0L);
            // CategoryId must already be set, because the size chart value is resolved from the
            // current shop, the category and the stored SizeChartId.
            product.SizeChartId = (ProductSizeChart.GetDataName(JSON.GTA.AppContext.CurrentShop, product.CategoryId, reader.GetInt64("SizeChartId", 0L)));
            product.WsValidNum = (int)reader.GetInt64("WS_VALID_NUM", 0L);
            product.GrossWeight = reader.GetDouble("GROSS_WEIGHT", 0d);
            product.DRPId = reader.GetString("DRPID");
            product.GmtModified = reader.GetDateTime("GmtModified");
            product.GmtCreate = reader.GetDateTime("GMT_CREATE");
            product.ProductIdentity = reader.GetString("ProductIdentity");
            product.Activitys = reader.GetString("Activitys");

            var diagnosisJson = reader.GetString("Diagnosis");
            // When PRODUCT_UNIT has no value, UnitID falls back to -1 rather than 0.
            product.UnitID = (int)reader.GetInt64("PRODUCT_UNIT", -1L);
            product.Lots = (uint)reader.GetInt64("LOT_NUM", 0L);

            // Diagnosis is cleared first, so it stays null when the column is empty or its JSON
            // fails to parse below.
            product.Diagnosis = null;
            if (!string.IsNullOrWhiteSpace(reader.GetString("MarketImages")))
            {
              // Unlike the other JSON columns, MarketImages is deserialized without a try block,
              // so malformed JSON here throws out of the read loop and out of this method.
              AliProductItem.SetMartetImages(JsonConvert.DeserializeObject<CommonModel[]>(reader.GetString("MarketImages")), product);
            }

            if (!string.IsNullOrWhiteSpace(reader.GetString("DetailSourceList")))
            {
              AliProductItem.SetDetailInfo(DeTailLocale.CreateInstance(reader.GetString("DetailSourceList")), product);
            }
            product.PackageType = reader.GetBoolean("PACKAGE_TYPE", false);
            if (!string.IsNullOrEmpty(diagnosisJson))
            {
              try
              {
                product.Diagnosis = diagnosisJson.DeserializeString<AliDiagnosis>(SerializeType.JSON);
              }
              catch (Exception)
              {
              }

            }

            // Marks are built only when the row has a Mark string and the caller supplied a marks
            // array. Otherwise Marks keeps its default.
            if (!string.IsNullOrWhiteSpace(reader.GetString("Mark")) && marks != null)
            {
              var marksString = reader.GetString("Mark").ToString();
              product.Marks = new MarkCollection(marksString.GetMarks(marks));
            }
            // DELIVERY_TIME is clamped into the byte range before the cast. For example, 400
            // becomes 255, -3 becomes 0 and 7 stays 7.
            long day = reader.GetInt64("DELIVERY_TIME", 0L);
            if (day > byte.MaxValue)
            {
              product.DeliveryTime = byte.MaxValue;
            }
            else if (day < byte.MinValue)
            {
              product.DeliveryTime = byte.MinValue;
            }
            else
            {
              product.DeliveryTime = (byte)day;
            }

            string nationalQuoteJson = reader.GetString("NationalQuoteJson");

            string videoInfosJson = reader.GetString("VideoInfos");
            string videoUrl = reader.GetString("VideoUrl");
            // Each entry of the VideoInfos array overwrites IsVideo with whether it has a MediaId,
            // so the last entry's result is the one that stays. Parse failures are swallowed and
            // leave IsVideo unchanged.
            if (videoInfosJson != "null")
            {
              try
              {
                JArray videoInfos = JArray.Parse(videoInfosJson);
                foreach (var item in videoInfos)
                {
                  product.IsVideo = item.Value<string>("MediaId") != null;
                }
              }
              catch (Exception)
              {
              }
            }
            // A non-blank VideoUrl forces IsVideo to true, whatever VideoInfos produced.
            if (!string.IsNullOrWhiteSpace(videoUrl))
            {
              product.IsVideo = true;
            }
            if (!string.IsNullOrWhiteSpace(nationalQuoteJson))
            {
              try
              {
                JObject nationalQuotes = JObject.Parse(nationalQuoteJson);

                // IsQuote is true only when configurationData is present, non-blank and not the
                // literal "[]". For example, {"configurationData":"[]"} gives false.
                product.IsQuote = nationalQuotes.Value<string>("configurationData") != "[]" && !string.IsNullOrWhiteSpace(nationalQuotes.Value<string>("configurationData"));
                product.QuoteCountry = NationalQuoteConfiguration.GetQuoteCountry(nationalQuoteJson);
              }
              catch (Exception)
              {
              }
            }
            productList.Add(product);
          }
        }

      }

      return productList;
    }
    /// <summary>
    /// 获取产品同步信息
    /// </summary>
    /// <param name="connection">连接</param>
    /// <param name="productList">产品集合</param>
    private void getProdcutSourceList(SQLiteConnection connection, List<AliProductItem> productList)
    {
      // Returns early unless the IsEmptyAndGreaterThanZero check passes for the list.
      if (!productList.IsEmptyAndGreaterThanZero())
      {
        return;
      }
      foreach (var item in productList)
      {
        // Null items and items with local id 0 are skipped. Each remaining product runs its own
        // query on the same open connection.
        if (item != null && item.ID != 0)
        {
          // Rows are looked up by platform PRODUCTID by default. A product with no platform id but
          // a positive local id is looked up by ProLocalId instead.
          var sqlString = string.Format("select * FROM ALI_PRODUCT_SOURCE where PRODUCTID={0};", item.ProductId);
          if (item.ProductId == null && item.ID > 0)
          {
            sqlString = string.Format("select * FROM ALI_PRODUCT_SOURCE where ProLocalId={0};", item.ID);
          }

          using (var command = new SQLiteCommand(sqlString, connection))
          {
            using (var reader = command.ExecuteReader())
            {
              List<AliProductSource> productSourceList = new List<AliProductSource>();
              while (reader.Read())
              {
                productSourceList.Add(getProductSource(reader));
              }
              // SourceList is replaced only when rows exist, so a list built earlier from the
              // SOURCE column survives when the table has nothing.
              if (productSourceList.Any())
              {
                item.SourceList = productSourceList.ToArray();
              }
            }
          }

        }
      }
    }

    /// <summary>
    /// Attaches daily business statistics to AliProductItem lists. All rows are loaded once and
    /// grouped by local product id into a dictionary, so each product costs a single lookup.
    /// Products with no rows keep their current ProductBusinessInfo.
    /// </summary>
    private void getAllProductBusinessInfo(SQLiteConnection connection, List<AliProductItem> productList)
    {
      var productBusinessInfos = getAllProBusinessInfo(connection).GroupBy(s => s.PorudctLocalID).ToDictionary(x => x.Key, x => x.ToArray());
      foreach (var product in productList)
      {
        if (productBusinessInfos.TryGetValue(product.ID, out var pb))
        {
          product.ProductBusinessInfo = pb;
        }
      }
    }

    /// <summary>
    /// 获取产品列表
    /// </summary>
    /// <param name="isSummary">true 表示获取摘要，false 表示获取所有内容</param>
    /// <param name="localIds">本地 ID 集合</param>
    /// <param name="productId">产品代码</param>
    /// <param name="marks">标记</param>
    /// <returns>结果</returns>
    public List<AliProduct> GetProductList(bool isSummary, int[] localIds = null, long? productId = null, JSON.GTA.API.Contract.MemberMark[] marks = null)
    {
      // DBLock is awaited before the connection is created, so callers of GetProductList run one
      // at a time. The finally block signals it again on success and on failure.
      this.DBLock.WaitOne();
      using (var connection = this.createSQLiteConnection())
      {
        try
        {
          connection.Open();
          // 所有的记录
          List<AliProduct> productList = this.getBasieProductList(connection, isSummary, localIds, productId, marks);
          // The side-table loaders run only when the base query returned rows.
          if (productList.Count > 0)
          {
            //同步信息
            this.getProdcutSourceList(connection, productList);
            this.getAllProductBusinessInfo(connection, productList);

            // Properties, references, custom properties, SKU properties and SKU prices are loaded
            // only for full loads; summary loads skip them.
            if (!isSummary)
            {
              this.getProductPropertyList(connection, productList);
              this.getProductRefrenceList(connection, productList);
              this.getProductCustomPropertyList(connection, productList);
              this.getProdcutSkuProperiesList(connection, productList);
              this.getProdcutSkuPriceList(connection, productList);
            }
            // The image step runs after the other loaders on both summary and full loads, and it
            // is told which mode is active.
            this.getProductListForImages(connection, productList, isSummary);
          }

          return productList;
        }
        catch (Exception ex)
        {
          // The error message and the product database's connection string are shown first, then
          // the exception is rethrown unchanged to the caller.
          StaticConfiguration.DatabaseShowMessage(ex.Message, this.CurrentShop.Databases[DatabaseType.Product].ConnectionString);
          throw;
        }
        finally
        {
          // The lock is released before the connection is closed.
          this.DBLock.Set();
          connection.Close();
        }
      }
    }

    /// <summary>
    /// This overload serves AliProduct lists. It scans the full statistics list once per product,
    /// so every product gets an array, which is empty when no rows match its ID.
    /// </summary>
    private void getAllProductBusinessInfo(SQLiteConnection connection, List<AliProduct> productList)
    {
      var productBusinessInfos = getAllProBusinessInfo(connection);

      foreach (var pro in productList)
      {
        pro.ProductBusinessInfo = productBusinessInfos.Where(p => p.PorudctLocalID == pro.ID).ToArray();
      }
    }

    /// <summary>
    /// Reads every row of ProEverydayBusiness into statistics objects, with no filter or ordering.
    /// Each column is unwrapped with .Value, so every column is expected to hold a value.
    /// </summary>
    private static List<AliProEverydayBusinessInfo> getAllProBusinessInfo(SQLiteConnection connection)
    {
      var sqlString = new StringBuilder();
      sqlString.Append("select * FROM ProEverydayBusiness;");
      List<AliProEverydayBusinessInfo> result = new List<AliProEverydayBusinessInfo>();
      using (var command = new SQLiteCommand(sqlString.ToString(), connection))
      {
        using (var reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            AliProEverydayBusinessInfo businessInfo = new AliProEverydayBusinessInfo()
            {
              PorudctLocalID = (int)reader.GetInt64("ProductLocalID").Value,
              ExpCnt = (int)reader.GetInt64("ExpCnt").Value,
              AvgStayTime = reader.GetDouble("AvgStayTime").Value,
              ClickGwcByrCnt = (int)reader.GetInt64("ClickGwcByrCnt").Value,
              ClickGwcCnt = (int)reader.GetInt64("ClickGwcCnt").Value,
              ClickScjByrCnt = (int)reader.GetInt64("ClickScjByrCnt").Value,
              ClickScjCnt = (int)reader.GetInt64("ClickScjCnt").Value,
              CookieCnt = (int)reader.GetInt64("CookieCnt").Value,
              OldVstCrtByrRate = reader.GetDouble("OldVstCrtByrRate").Value,
              RefundAmt = reader.GetDouble("RefundAmt").Value,
              OrderByrCnt = (int)reader.GetInt64("OrderByrCnt").Value,
              OrderCnt = (int)reader.GetInt64("OrderCnt").Value,
              PayAmt = reader.GetDouble("PayAmt").Value,
              RiskAmt = reader.GetDouble("RiskAmt").Value,
              SrhClickRate = reader.GetDouble("SrhClickRate").Value,
              StoreOldBuyerCnt = (int)reader.GetInt64("StoreOldBuyerCnt").Value,
              StoreOldBuyerCrtCnt = (int)reader.GetInt64("StoreOldBuyerCrtCnt").Value,
              StoreOldBuyerPayamt = reader.GetDouble("StoreOldBuyerPayamt").Value,
              StoreOldBuyerPayCnt = (int)reader.GetInt64("StoreOldBuyerPayCnt").Value,
              StoreOldCookieCnt = (int)reader.GetInt64("StoreOldCookieCnt").Value,
              StoreOldOrderBuyerCnt = (int)reader.GetInt64("StoreOldOrderBuyerCnt").Value,
              TotalPv = (int)reader.GetInt64("TotalPv").Value,
              VstCrtByrRate = reader.GetDouble("VstCrtByrRate").Value,
              Date = reader.GetDateTime("Day").Value
            };
            result.Add(businessInfo);
          }
        }

      }

      return result;
    }

    /// <summary>
    /// 获取基本信息
    /// </summary>
    /// <param name="connection">sqlite 连接</param>
    /// <param name="isSummary">是否是摘要</param>
    /// <param name="localIds">ids</param>
    /// <param name="productId">产品代码</param>
    /// <param name="marks">标记</param>
    /// <returns>产品集合</returns>
    private List<AliProduct> getBasieProductList(SQLiteConnection connection, bool isSummary, int[] localIds, long? productId = null, JSON.GTA.API.Contract.MemberMark[] marks = null)
    {
      // Chooses between two column lists. The summary list leaves out detail, keyword, packaging
      // and SKU-related columns that the full list includes.
      var sqlString = new StringBuilder();
      if (isSummary)
      {
        sqlString.Append("SELECT PRO_LOCAL_ID,subject,GroupIds,WS_OFFLINE_DATE,PRODUCT_ID,CATEGORY_ID,IMAGES,ImageURLs,SOURCE,IS_TAOBAO,IS_ALIBABA,GMT_CREATE,OFFLINE_REASON,LOCAL_STATE,ERROR_MESSAGE,ONLINE_STATE,UPDATE_DATE,PRODUCT_PRICE,DiscountPrice,IpmSkuStock,TEMPLATE_ID,IS_BULK,BULK_DISCOUNT,REMARK,SKU_CODE,DELIVERY_TIME,WS_VALID_NUM,GROSS_WEIGHT,Diagnosis,PRODUCT_UNIT,DRPID,BrandName,ProductPlaceName,ModelName,Mark,GmtModified,ProductIdentity,Activitys,Locale,SubjectList,MarketImages,VideoInfos,VideoUrl,TranslationApiName,ReportDictionary,TitleDiagnosis,Currency,SelectNationalQuoteType,QualificationStruct,MsrEuName,MsrEuId,CarCascadeDatas from ali_product");
      }
      else
      {
        sqlString.Append("select PRO_LOCAL_ID,PRODUCT_ID,DETAIL,DELIVERY_TIME,CATEGORY_ID,SUBJECT,KEYWORD,MORE_KEYWORDS1,MORE_KEYWORDS2,GroupIds,PRODUCT_PRICE,DiscountPrice,IpmSkuStock,MAX_PRICE,MaxDiscountPrice,MIN_PRICE,MinDiscountPrice,TEMPLATE_ID,IMAGES,ImageURLs,PRODUCT_UNIT,PACKAGE_TYPE,LOT_NUM,PACKAGE_LENGTH,PACKAGE_WIDTH,PACKAGE_HEIGHT,GROSS_WEIGHT,IS_PACK_SELL,BASE_UNIT,ADD_UNIT,ADD_WEIGHT,WS_VALID_NUM,BULK_ORDER,BULK_DISCOUNT,IS_BULK,CREATE_DATE,UPDATE_DATE,SKU_CODE,ERROR_MESSAGE,LOCAL_STATE,SOURCE,ONLINE_STATE,WS_OFFLINE_DATE,GMT_CREATE,OFFLINE_REASON,IS_TAOBAO,IS_ALIBABA,UPDATE_DATE,REMARK,PROMISETEMPLATEID,NAME_OF_PART,SizeChartId,ReduceStrategy,MediaId,Diagnosis,DRPID,MobileDetail,DetailSourceList,BrandName,ProductPlaceName,ModelName,Mark,NationalQuoteJson,GmtModified,ProductIdentity,Activitys,Locale,SubjectList,MarketImages,VideoInfos,VideoUrl,ReportDictionary,TranslationApiName,TitleDiagnosis,Currency,SelectNationalQuoteType,ErrorImages,QualificationStruct,MsrEuName,MsrEuId,CarCascadeDatas  from ALI_PRODUCT");
      }

      // Local ids take precedence over productId. One id yields "where PRO_LOCAL_ID=5 limit 1;".
      // Ids {3,9} yield "where PRO_LOCAL_ID in (3,9) order by PRO_LOCAL_ID desc;".
      if (localIds != null && localIds.Length > 0)
      {
        if (localIds.Length == 1)
        {
          sqlString.AppendFormat(" where PRO_LOCAL_ID={0} limit 1;", localIds.First());
        }
        else
        {
          sqlString.AppendFormat(" where PRO_LOCAL_ID in ({0}) order by PRO_LOCAL_ID desc;", string.Join(",", localIds));
        }
      }
      else if (productId > 0)
      {
        sqlString.AppendFormat(" where PRODUCT_ID={0} limit 1;", productId);
      }
      else
      {
        sqlString.Append(" order by PRO_LOCAL_ID desc;");
      }
      // The isSummary flag is passed on with the query so row mapping can match the chosen column
      // set.
      return this.getProductSqlData(connection, sqlString, marks, isSummary);
    }
  }
}
