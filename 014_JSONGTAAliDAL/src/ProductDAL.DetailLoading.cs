/*
 * Fills in the child collections of AliProduct objects that are already loaded, reading from a
 * SQLite connection the caller owns, and writes one product's SKU price rows inside a caller's
 * transaction. Custom properties, SKU properties and SKU prices each come from one ordered query,
 * whose rows are cut into runs by local product id. Sources and references take one query per
 * product. SKU price rows name their SKU properties by GUID and look them up in each product's
 * SkuPropertyList, so properties have to be loaded before prices. Numeric image URIs are treated
 * as Ali_Image ids and turned into absolute URIs, and local paths go through _imageHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using JSON.GTA.Ali.Entity;
using System.Collections.ObjectModel;
using System.Data;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.DAL;
using System.IO;
using Newtonsoft.Json;
using JSON.GTA.ComponentModel;
using Newtonsoft.Json.Linq;
namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 产品访问的数据库接口
    /// </summary>
    public partial class ProductDAL : IProductDAL
    {
        #region 私有方法

        /// <summary>
        /// Sets CustomPropertyList on each product that has rows; products without rows keep their
        /// current value. With one product the query filters by its ID. With several, the whole
        /// table is read and the loop below cuts the rows into runs by ProductLocalId.
        /// </summary>
        private void getProductCustomPropertyList(SQLiteConnection connection, List<AliProduct> productList)
        {
            if (productList != null && productList.Count > 0)
            {
                StringBuilder cmdText = new StringBuilder();
                cmdText.Append("SELECT * from AliProductCustomProperty");
                if (productList.Count == 1)
                {
                    // Ordering by SerialNumber sets the order of the resulting read-only list.
                    cmdText.AppendFormat(" WHERE ProductLocalId = {0} order by SerialNumber", productList[0].ID);
                }
                else
                {
                    // Ordering by ProductLocalId first keeps each product's rows together, which
                    // lets the loop treat a change of id as the end of a product's run. Rows of
                    // products not in the list are read too; FirstOrDefault yields null for them,
                    // and their run is never attached.
                    cmdText.Append(" order by ProductLocalId,SerialNumber");
                }
                using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), connection))
                {
                    using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                    {
                        // product and propertyList hold the run being built; it is handed over
                        // only when the id changes or the reader ends.
                        AliProduct product = null;
                        List<AliProductCustomProperty> propertyList = null;
                        while (dataReader.Read())
                        {
                            long localId = dataReader.GetInt64("ProductLocalId", 0);
                            // Rows whose ProductLocalId reads as 0 or below belong to no product
                            // and are skipped.
                            if (localId > 0)
                            {
                                // Example: rows with ids 5, 5, 7 give product 5 two properties at
                                // the switch to 7, and product 7 one property at the final flush
                                // below.
                                if (product == null || product.ID != localId)
                                {
                                    if (product != null)
                                    {
                                        product.CustomPropertyList =
                                            new ReadOnlyCollection<AliProductCustomProperty>(propertyList);
                                    }
                                    // If no product in the list has this id, product becomes null,
                                    // so each following row of that id starts a new run and none
                                    // of them is attached.
                                    product = productList.FirstOrDefault(p => p.ID == localId);
                                    propertyList = new List<AliProductCustomProperty>();
                                }
                                propertyList.Add(new AliProductCustomProperty()
                                {
                                    Name = dataReader.GetString("AttrName"),
                                    Value = dataReader.GetString("AttrValue")
                                });
                            }
                        }
                        // The last run has no following id change, so it is flushed here.
                        if (product != null)
                        {
                            //加入队尾
                            product.CustomPropertyList =
                                new ReadOnlyCollection<AliProductCustomProperty>(propertyList);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 补充来源列表
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="productList"></param>
        private void getProdcutSourceList(SQLiteConnection connection, List<AliProduct> productList)
        {
            // Returns at once unless IsEmptyAndGreaterThanZero holds for the list; otherwise
            // issues one query per product.
            if (!productList.IsEmptyAndGreaterThanZero()) return;
            foreach (var item in productList)
            {
                // Products with a local ID of 0 are skipped.
                if (item == null || item.ID == 0) continue;
                string cmdText = string.Format("select * FROM ALI_PRODUCT_SOURCE where PRODUCTID={0};", item.ProductId);
                // The remote ProductId is preferred; a product that has none but has a positive
                // local ID is matched on ProLocalId instead.
                if (!item.ProductId.HasValue && item.ID > 0)
                {
                    cmdText = string.Format("select * FROM ALI_PRODUCT_SOURCE where ProLocalId={0};", item.ID);
                }

                using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), connection))
                {
                    using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                    {
                        var sourceList = new List<AliProductSource>();
                        while (dataReader.Read())
                        {
                            sourceList.Add(getProductSource(dataReader));
                        }
                        // SourceList is assigned only when rows were found, so a product with no
                        // source rows keeps whatever SourceList it already had.
                        if (sourceList.Any())
                        {
                            item.SourceList = sourceList?.ToArray();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps one ALI_PRODUCT_SOURCE row. A null StateEnabled becomes false, and Index is
        /// narrowed from Int64 by Convert.ToInt32, which throws OverflowException for values
        /// outside the int range.
        /// </summary>
        private static AliProductSource getProductSource(SQLiteDataReader dataReader)
        {
            return new AliProductSource
            {
                Id = dataReader.GetGuid("ID", Guid.Empty),
                Title = dataReader.GetString("TITLE"),
                Uri = dataReader.GetString("URI"),
                Remark = dataReader.GetString("REMARK"),
                StateName = dataReader.GetString("StateName"),
                StateEnabled = dataReader.GetBoolean("StateEnabled").GetValueOrDefault(),
                Index = Convert.ToInt32(dataReader.GetInt64("Index"))
            };
        }

        /// <summary>
        /// 补充参考资料列表
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="productList"></param>
        private void getProductRefrenceList(SQLiteConnection connection, List<AliProduct> productList)
        {

            // Like the source loader, this runs one lookup per product. Each product is looked for
            // first in ALI_PRODUCT_REFRENCE2, and only if nothing is found there in the older
            // ALI_PRODUCT_REFRENCE.
            if (!productList.IsEmptyAndGreaterThanZero()) return;
            foreach (var item in productList)
            {
                if (item == null) continue;
                string cmdText = string.Format("select * FROM ALI_PRODUCT_REFRENCE2 where PRODUCT_ID={0};", item.ProductId);
                // Same key choice as for sources: ProductId when present, else the positive local
                // ID through ProLocalId.
                if (!item.ProductId.HasValue && item.ID > 0)
                {
                    cmdText = string.Format("select * FROM ALI_PRODUCT_REFRENCE2 where ProLocalId={0};", item.ID);
                }
                // ExecuteScalar returns null when the query yields no row, so this tests for
                // existence before the same query is read in full.
                if (SqliteHelper.ExecuteScalar(connection, CommandType.Text, cmdText) != null)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), connection))
                    {
                        using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {

                                if (item != null)
                                {
                                    // Each row is built into a new AliProductRefrence and passed
                                    // to Copy on the product's existing ProductRefrence, so the
                                    // product keeps the same reference object.
                                    item.ProductRefrence.Copy(getProductRefrence(dataReader));
                                }
                            }
                        }
                    }
                    // A match in the newer table means the older table is not consulted for this
                    // product.
                    continue;
                }

                // The older table is keyed only by PRODUCT_ID, so a product known only by its
                // local ID gets no reference from it.
                if (item.ProductId != null)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format("select * FROM ALI_PRODUCT_REFRENCE where PRODUCT_ID={0}", item.ProductId), connection))
                    {
                        using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                if (item != null)
                                {
                                    item.ProductRefrence.Copy(getProductRefrence(dataReader));
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Maps one reference row, used for rows of both reference tables; the five goods flags
        /// fall back to false.
        /// </summary>
        private AliProductRefrence getProductRefrence(SQLiteDataReader dataReader)
        {
            var pr = new AliProductRefrence()
            {
                TradeName = dataReader.GetString("TRADE_NAME"),
                TradeNameCN = dataReader.GetString("TRADENAMECN"),
                CostPrice = dataReader.GetDecimal("COSTPRICE"),
                DeclarePrice = dataReader.GetDouble("DECLARE_PRICE"),
                DeclareWeight = dataReader.GetDouble("DECLARE_WEIGHT"),
                Remark = dataReader.GetString("REMARK"),
                UpdateTime = dataReader.GetDateTime("UPDATETIME"),
                IsBattery = dataReader.GetBoolean("IsBattery", false),
                IsLiquid = dataReader.GetBoolean("IsLiquid", false),
                IsPureBattery = dataReader.GetBoolean("IsPureBattery", false),
                IsBreakable = dataReader.GetBoolean("IsBreakable", false),
                ContainsSpecialGoods = dataReader.GetBoolean("ContainsSpecialGoods", false),
                HsCode = dataReader.GetString("HsCode")
            };
            return pr;
        }
        /// <summary>
        /// 获取SKU自定义属性
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="productList"></param>
        private void getProdcutSkuProperiesList(SQLiteConnection connection, List<AliProduct> productList)
        {
            // A null or empty list returns without querying.
            if (productList == null || productList.Count == 0) return;
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("select * from ALI_SKU_PROPERTY");
            if (productList.Count == 1)
            {
                cmdText.AppendFormat(" where PRO_LOCAL_ID={0} order by ORDER_NUM", productList[0].ID);
            }
            else
            {
                // Example: IDs 3 and 8 give "where PRO_LOCAL_ID in(3,8) order by PRO_LOCAL_ID,
                // ORDER_NUM". The id ordering keeps each product's rows together for the grouping
                // below, and ORDER_NUM fixes the order within SkuPropertyList.
                cmdText.AppendFormat("  where PRO_LOCAL_ID in({0}) order by PRO_LOCAL_ID, ORDER_NUM", string.Join(",", productList.Select(o => o.ID)));
            }
            using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), connection))
            {
                using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                {
                    // Same run-by-id grouping as the custom-property loader: a run is stored as
                    // SkuPropertyList when the id changes and after the last row.
                    AliProduct product = null;
                    List<AliProductSkuProperty> propertyList = null;
                    while (dataReader.Read())
                    {
                        long localId = dataReader.GetInt64("PRO_LOCAL_ID", 0);
                        if (localId > 0)
                        {
                            if (product == null || product.ID != localId)
                            {
                                if (product != null && propertyList != null)
                                {
                                    product.SkuPropertyList =
                                        new ReadOnlyCollection<AliProductSkuProperty>(propertyList);
                                }
                                product = productList.FirstOrDefault(p => p.ID == localId);
                                propertyList = new List<AliProductSkuProperty>();
                            }
                            Guid skuId = dataReader.GetGuid("SKU_PROPERTY_ID", Guid.Empty);
                            long attrId = dataReader.GetInt64("ATTR_ID", 0);
                            long properId = dataReader.GetInt64("PROPERTY_VALUE_ID", 0);
                            // The SKU_PROPERTY_ID GUID goes into the constructor; price rows later
                            // find their properties by comparing their stored GUIDs with each
                            // property's Id.
                            var pro = new AliProductSkuProperty(skuId, attrId, properId);
                            pro.CustomAttrValue = dataReader.GetString("DEFINITION_NAME");

                            // A SkuImageURL value wins and is made absolute through _imageHelper.
                            // Otherwise SKU_IMAGE is used as stored; if that value is numeric,
                            // getProductListForImages can later resolve it as an Ali_Image id.
                            string skuImage = dataReader.GetString("SkuImageURL");
                            if (string.IsNullOrWhiteSpace(skuImage))
                                pro.CustomImage = AliProductImage.Create(dataReader.GetString("SKU_IMAGE"));
                            else
                                pro.CustomImage = AliProductImage.Create(_imageHelper.GetAbsolutePath(skuImage));

                            // Images whose URI appears in the product's ErrorImages are flagged as
                            // failed uploads; when the run has no matching product, nothing is
                            // flagged.
                            if (pro.CustomImage != null && product?.ErrorImages != null && product?.ErrorImages.Contains(pro.CustomImage.ImageUri) == true)
                                pro.CustomImage.IsUploadFail = true;

                            // SkuImages holds paths separated by CRLF. The fallback passed here is
                            // empty, so a blank column yields null SkuImages.
                            pro.SkuImages = getProductImages(dataReader.GetString("SkuImages"), string.Empty);
                            if (product?.ErrorImages != null && pro.SkuImages.IsEmptyAndGreaterThanZero())
                                foreach (var item in pro.SkuImages)
                                {
                                    // Each SKU image's flag is set from ErrorImages, so images not
                                    // listed are set to false rather than left as they were.
                                    item.IsUploadFail = product.ErrorImages.Contains(item.ImageUri);
                                }
                            propertyList.Add(pro);
                        }
                    }
                    // Flush of the final run.
                    if (product != null && propertyList != null)
                    {
                        //加入队尾
                        product.SkuPropertyList =
                            new ReadOnlyCollection<AliProductSkuProperty>(propertyList);
                    }
                }
            }
        }

        /// <summary>
        /// 获取sku相关价格
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="productList"></param>
        private void getProdcutSkuPriceList(SQLiteConnection connection, List<AliProduct> productList)
        {
            // Groups rows into runs like the SKU property loader. Each price row's SKU_PROPERTIES
            // column lists property GUIDs, not the properties themselves, so the product's
            // SkuPropertyList must already be set.
            if (productList == null || productList.Count == 0) return;
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("select * from ALI_PRODUCT_SKU");
            if (productList.Count == 1)
            {
                cmdText.AppendFormat(" where PRO_LOCAL_ID={0} order by ORDER_NUM", productList[0].ID);
            }
            else
            {
                // With several products the whole table is read; rows of products outside the list
                // get a null product and are ignored by the check below.
                cmdText.Append(" order by PRO_LOCAL_ID, ORDER_NUM");
            }
            using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), connection))
            {
                using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                {
                    AliProduct product = null;
                    List<AliProductSkuPrice> priceList = null;
                    while (dataReader.Read())
                    {
                        long localId = dataReader.GetInt64("PRO_LOCAL_ID", 0);
                        if (localId > 0)
                        {
                            if (product == null || product.ID != localId)
                            {
                                // Before moving on, the finished run becomes SkuPriceList, and the
                                // quote configuration is rebuilt the same way as for the final run
                                // after the loop.
                                if (priceList != null && product != null)
                                {
                                    product.SkuPriceList =
                                        new ReadOnlyCollection<AliProductSkuPrice>(priceList);
                                    var quoteJson = JObject.Parse(product.NationalQuoteConfiguration.ToJsonString(product.SelectNationalQuoteType));
                                    product.NationalQuoteConfiguration = NationalQuoteConfiguration.Create(quoteJson, product);
                                }
                                product = productList.FirstOrDefault(p => p.ID == localId);
                                priceList = new List<AliProductSkuPrice>();
                            }
                            if (product != null)
                            {
                                // Example: "g1,g2", where both GUIDs match properties of this
                                // product, yields one AliProductSkuPrice over two properties.
                                // Pieces that do not parse and GUIDs with no matching property are
                                // dropped.
                                string proId = dataReader.GetString("SKU_PROPERTIES");
                                if (!string.IsNullOrWhiteSpace(proId))
                                {
                                    var idStrList = proId.Split(',');
                                    var proList = new List<AliProductSkuProperty>();
                                    foreach (var item in idStrList)
                                    {
                                        Guid id;
                                        if (Guid.TryParse(item, out id))
                                        {
                                            var pro = product.SkuPropertyList?.FirstOrDefault(p => p.Id == id);
                                            if (pro != null)
                                            {
                                                proList.Add(pro);
                                            }
                                        }
                                    }
                                    // A row none of whose GUIDs resolve adds no price, and that
                                    // includes a row read while SkuPropertyList is still null.
                                    if (proList.Count > 0)
                                    {
                                        var skuPrice = new AliProductSkuPrice(proList);
                                        // Numeric columns fall back to 0.
                                        skuPrice.SkuPrice = dataReader.GetDouble("SKU_PRICE", 0);
                                        skuPrice.SkuDiscountPrice = dataReader.GetDouble("SkuDiscountPrice", 0);
                                        skuPrice.SkuCode = dataReader.GetString("SKU_CODE");
                                        skuPrice.IpmSkuStock = dataReader.GetInt64("IpmSkuStock", 0);
                                        priceList.Add(skuPrice);
                                    }
                                }
                            }

                        }
                    }
                    if (priceList != null && product != null)
                    {
                        //加入队尾
                        product.SkuPriceList =
                            new ReadOnlyCollection<AliProductSkuPrice>(priceList);
                        // This rebuilds NationalQuoteConfiguration by round-tripping it through
                        // JSON, so it is recreated against the product and its new SKU prices. Here
                        // it runs for the product whose rows came last.
                        var quoteJson = JObject.Parse(product.NationalQuoteConfiguration.ToJsonString(product.SelectNationalQuoteType));
                        product.NationalQuoteConfiguration = NationalQuoteConfiguration.Create(quoteJson, product);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the image array for a product or SKU. Example: "a.jpg\r\nb.jpg" gives two images
        /// whose paths are made absolute through _imageHelper. When imageURLs is blank, oldImages
        /// is split on ';' and used as stored, without the absolute-path step. When both are blank
        /// the result is null.
        /// </summary>
        private AliProductImage[] getProductImages(string imageURLs, string oldImages)
        {
            string[] imageArry;
            if (string.IsNullOrWhiteSpace(imageURLs))
            {
                if (!string.IsNullOrWhiteSpace(oldImages))
                {
                    imageArry = oldImages.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // RemoveEmptyEntries drops blank entries left by doubled line breaks; only "\r\n"
                // is a separator, so a bare "\n" does not split.
                imageArry = imageURLs.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < imageArry.Length; i++)
                {
                    imageArry[i] = _imageHelper.GetAbsolutePath(imageArry[i]);
                }
            }
            return AliProductImage.Create(imageArry);
        }

        /// <summary>
        /// Replaces numeric image URIs, read as Ali_Image ids, with resolved URIs. With isSummary
        /// set, each product keeps a single image and SKU images are left alone. Otherwise every
        /// product image and each SKU custom image is resolved.
        /// </summary>
        private void getProductListForImages(SQLiteConnection connection, List<AliProduct> productList, bool isSummary)
        {

            int imgId;
            if (isSummary)
            {
                foreach (var item in productList)
                {
                    if (item.Images != null && item.Images.Length != 0)
                    {
                        // The first image whose URI parses as an int and resolves becomes the
                        // product's only image. Non-numeric URIs are passed over, and if none
                        // resolves, Images is left as it was.
                        foreach (var img in item.Images)
                        {
                            if (int.TryParse(img.ImageUri, out imgId))
                            {
                                var aliImg = AliProductImage.Create(getImageById(connection, imgId));
                                if (aliImg != null)
                                {
                                    item.Images = new AliProductImage[]
                                    {
                                        aliImg
                                    };
                                    // The break leaves the loop over the old array, which
                                    // item.Images no longer points to.
                                    break;
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var item in productList)
                {
                    if (item.Images != null && item.Images.Length != 0)
                    {
                        // The rebuilt array keeps order. Blank URIs are dropped, numeric ones are
                        // replaced by their resolved image or dropped if unresolved, and other
                        // URIs are kept. Example: ["12", "", "x.jpg"] with id 12 found gives
                        // [resolved 12, x.jpg].
                        var list = new List<AliProductImage>();
                        foreach (var img in item.Images)
                        {
                            if (!string.IsNullOrWhiteSpace(img.ImageUri))
                            {
                                if (int.TryParse(img.ImageUri, out imgId))
                                {
                                    var aliImg = AliProductImage.Create(getImageById(connection, imgId));
                                    if (aliImg != null)
                                    {
                                        list.Add(aliImg);
                                    }
                                }
                                else
                                {
                                    list.Add(img);
                                }
                            }
                        }
                        item.Images = list.ToArray();
                    }

                    if (item.SkuPropertyList != null)
                    {
                        foreach (var itemSku in item.SkuPropertyList)
                        {
                            // A SKU custom image with a numeric URI is replaced by whatever
                            // AliProductImage.Create returns for the lookup, even when the id has
                            // no usable row.
                            if (itemSku.CustomImage != null &&
                                int.TryParse(itemSku.CustomImage.ImageUri, out imgId))
                            {
                                itemSku.CustomImage = AliProductImage.Create(getImageById(connection, imgId));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an id of 0 or less, for a missing row, and when neither stored location
        /// is usable.
        /// </summary>
        private string getImageById(SQLiteConnection connection, int imgId)
        {
            if (imgId > 0)
            {
                using (
                    SQLiteCommand cmd =
                        new SQLiteCommand(
                            string.Format("select * from Ali_Image where image_id={0} limit 1", imgId),
                            connection))
                {
                    using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                    {
                        if (dataReader.Read())
                        {
                            string filePath = dataReader.GetString("URL");
                            Uri uri;
                            // URL is completed by StringUtility.CompletionUri and must form an
                            // absolute URI. A non-file URI is returned in its AbsoluteUri form,
                            // and a file URI only if the file exists.
                            if (Uri.TryCreate(StringUtility.CompletionUri(filePath), UriKind.Absolute, out uri))
                            {
                                if (!uri.IsFile || File.Exists(uri.LocalPath))
                                {
                                    return uri.AbsoluteUri;
                                }
                            }
                            // If URL is unusable, the local file name is used instead, made
                            // absolute through _imageHelper with no check that the file exists.
                            string localFilePath = dataReader.GetString("LOCAL_FILE_NAME");
                            if (!string.IsNullOrWhiteSpace(localFilePath))
                            {
                                return _imageHelper.GetAbsolutePath(localFilePath);
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Example: "12,x,5" gives 12 and 5, skipping pieces that do not parse as long. Null or
        /// empty input, or input with no piece that parses, gives null rather than an empty
        /// collection.
        /// </summary>
        private SortReadOnlyCollection<long> getProductGroupIds(string val)
        {
            if (!string.IsNullOrEmpty(val))
            {
                var arrayIds = val.Split(',');
                List<long> intIdList = new List<long>();
                long intId;
                foreach (var item in arrayIds)
                {
                    if (long.TryParse(item, out intId))
                    {
                        intIdList.Add(intId);
                    }
                }
                if (intIdList.Count > 0)
                {
                    return new SortReadOnlyCollection<long>(intIdList);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取产品的类目ID列表
        /// </summary>
        /// <param name="localIds">所有产品</param>
        /// <returns>产品的类目ID列表</returns>
        private List<long> getUsedCategoryList(int[] localIds)
        {
            // Unlike the other loaders, this opens its own connection from createSQLiteConnection
            // and closes it before returning.
            List<long> idList = new List<long>();
            using (var connection = createSQLiteConnection())
            {
                connection.Open();
                try
                {
                    var cmdText = "select distinct category_id from ali_product";
                    // A null localIds reads the categories of all products; otherwise the ids are
                    // written into an IN list.
                    if (localIds != null)
                    {
                        cmdText += string.Format(" where pro_local_id in ({0})", string.Join(",", localIds));
                    }

                    using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), connection))
                    {
                        using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // A row whose category_id reads as the fallback 0 is added like
                                // any other.
                                idList.Add(dataReader.GetInt64("category_id", 0));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is shown through DatabaseShowMessage, along with the exception
                    // database's connection string, and then rethrown, so callers still get the
                    // exception.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.异常数据库].ConnectionString);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
            return idList;
        }
        
        /// <summary>
        /// Replaces every ALI_PRODUCT_SKU row of one product inside the caller's transaction, so
        /// the delete and the inserts commit or roll back together. A null or empty list leaves the
        /// product with no SKU rows.
        /// </summary>
        private void saveProductSkuPriceList(SQLiteTransaction transaction, int localId, ReadOnlyCollection<AliProductSkuPrice> skuPriceList)
        {

            using (SQLiteCommand cmdDelete = new SQLiteCommand(string.Format("delete from ALI_PRODUCT_SKU where PRO_LOCAL_ID = {0};", localId), transaction.Connection, transaction))
            {
                cmdDelete.ExecuteNonQuery();
                if (skuPriceList == null)
                {
                    // Returning after the delete is what clears the prices when the list is null.
                    return;
                }
                // The same command object is reused: its text becomes the insert, the parameters
                // are added once, and only their values change per row.
                cmdDelete.CommandText = "insert into ALI_PRODUCT_SKU (PRO_LOCAL_ID, SKU_PRICE,SkuDiscountPrice, SKU_CODE, SKU_PROPERTIES,IpmSkuStock, ORDER_NUM) values (@PRO_LOCAL_ID, @SKU_PRICE,@SkuDiscountPrice, @SKU_CODE, @SKU_PROPERTIES, @IpmSkuStock, @ORDER_NUM)";
                cmdDelete.Parameters.Add(new SQLiteParameter("@PRO_LOCAL_ID", DbType.Int64) { Value = localId });
                cmdDelete.Parameters.Add(new SQLiteParameter("@SKU_PRICE", DbType.Double));
                cmdDelete.Parameters.Add(new SQLiteParameter("@SkuDiscountPrice", DbType.Double));
                cmdDelete.Parameters.Add(new SQLiteParameter("@SKU_CODE", DbType.String, 20));
                cmdDelete.Parameters.Add(new SQLiteParameter("@SKU_PROPERTIES", DbType.String, 500));
                cmdDelete.Parameters.Add(new SQLiteParameter("@IpmSkuStock", DbType.Int64));
                cmdDelete.Parameters.Add(new SQLiteParameter("@ORDER_NUM", DbType.Int64));
                for (int i = 0; i < skuPriceList.Count; i++)
                {
                    cmdDelete.Parameters["@SKU_PRICE"].Value = skuPriceList[i].SkuPrice;
                    cmdDelete.Parameters["@SkuDiscountPrice"].Value = skuPriceList[i].SkuDiscountPrice;
                    cmdDelete.Parameters["@SKU_CODE"].Value = skuPriceList[i].SkuCode.ToSqlParamterValue();
                    // SKU_PROPERTIES stores the property GUIDs joined by commas, the format
                    // getProdcutSkuPriceList splits and resolves on load. Example: two properties
                    // give "guid1,guid2".
                    cmdDelete.Parameters["@SKU_PROPERTIES"].Value = string.Join(",", skuPriceList[i].SkuPropertyList.Select(pro => pro.Id.ToString()));
                    cmdDelete.Parameters["@IpmSkuStock"].Value = skuPriceList[i].IpmSkuStock;
                    // ORDER_NUM is the list index, so a reload ordered by ORDER_NUM returns the
                    // prices in the saved order.
                    cmdDelete.Parameters["@ORDER_NUM"].Value = i;
                    cmdDelete.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
