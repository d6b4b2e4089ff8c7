/*
 * Prepares Shopee products for publishing and keeps their online state in step with local data: it
 * trims attributes to the category template, uploads images not already hosted on Shopee, runs
 * batch publish and list/unlist jobs under a GTATask, and reconciles online variation models with
 * local ones. Image URLs are tested against one pattern: an http or https URL with ".shopee" or
 * ".shopeesz" after the scheme. Matching URLs are left alone; the others go through _mediaApi and
 * are replaced by the URL it returns. Batch methods call task.CheckIsPause before each item and
 * report running counts in task.Message. Variation calls go through private helpers that use
 * _productCnscApi when ShopeeStoreType is CNSC and _productAPI otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL : INotifyPropertyChanged
    {
        #region 方法

        /// <summary>
        /// 按类目模板过滤产品属性
        /// </summary>
        /// <param name="product">产品</param>
        public void ReleaseProductAttribute(ShopeeProduct product)
        {
            // Template attributes for the product's category are the reference set. An attribute,
            // or a selected value, that is no longer in the template is dropped below.
            var templateAllAtrr = _productCategoryBLL.GetAttrs(product.CategoryId, false);


            // If this check fails, product.Attributes is left exactly as it was.
            if (product.Attributes.IsEmptyAndGreaterThanZero())
            {
                List<ShopeeAttribute> resultAttributes = new List<ShopeeAttribute>();
                foreach (var itemData in product.Attributes)
                {


                    // Attributes whose AttrId is not in the template are skipped entirely, so they
                    // do not reach resultAttributes.
                    if (templateAllAtrr.FirstOrDefault(o => o.Id == itemData.AttrId) != null)
                    {

                        // Example: the product selects values 5 and 7 for a dropdown attribute
                        // whose template children are 5 and 9. Only value 5 survives, because 7 no
                        // longer exists in the template.
                        if (itemData.SelectValues.IsEmptyAndGreaterThanZero())
                        {
                            //模板属性来判断选中的值是否存在，此判断 是为了解决模板属性修改后，属性值ID已经改变，但是任然存储了原有的属性值
                            //有些品不能重复刊登的问题。
                            List<ShopeeAttributeValue> shopeeAttributeValues = new List<ShopeeAttributeValue>();

                            var catAttr = templateAllAtrr.FirstOrDefault(o => o.Id == itemData.AttrId);
                            // Only dropdown and multiple-select attributes have a Children list of
                            // allowed values to check against. Any other attribute type keeps all
                            // its selected values unchanged.
                            if (catAttr is ProductAttrNameForDropDown)
                            {
                                var proAttrType = catAttr as ProductAttrNameForDropDown;
                                foreach (var value in itemData.SelectValues)
                                {
                                    if (proAttrType.Children.FirstOrDefault(o => o.Id == value.AttrValueId) != null)
                                    {
                                        shopeeAttributeValues.Add(value);
                                    }
                                }
                            }
                            else if (catAttr is ProductAttrNameForMultipleSelect)
                            {
                                var proAttrType = catAttr as ProductAttrNameForMultipleSelect;
                                foreach (var value in itemData.SelectValues)
                                {
                                    if (proAttrType.Children.FirstOrDefault(o => o.Id == value.AttrValueId) != null)
                                    {
                                        shopeeAttributeValues.Add(value);
                                    }
                                }
                            }
                            else
                            {
                                shopeeAttributeValues.AddRange(itemData.SelectValues);
                            }
                            // The filtered list replaces SelectValues on the same attribute
                            // object. The attribute is therefore updated in place as well as being
                            // collected.
                            itemData.SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(shopeeAttributeValues);
                        }
                        // This check runs whether or not filtering happened. An attribute whose
                        // values were all filtered out, or that had none, is dropped.
                        if (itemData.SelectValues.IsEmptyAndGreaterThanZero())
                        {

                            resultAttributes.Add(itemData);
                        }
                    }
                }
                // The attributes are replaced with a new array holding only the surviving items,
                // in their original order.
                product.Attributes = resultAttributes.ToArray();
            }
        }

        /// <summary>
        /// 批量发布产品
        /// </summary>
        /// <param name="simplys">产品id集合</param>
        public void ReleaseProductBatch(ShopeeProductSimply[] simplys, GTATask task)
        {
            // A null or empty batch is rejected before any progress message is written.
            if (simplys == null || !simplys.Any())
            {
                throw new Exception("产品数据不能为空!");
            }

            int success = 0, fail = 0;
            var total = simplys.Count();
            int i = 0;
            foreach (var t in simplys)
            {
                i++;
                task.CheckIsPause();
                // The message shows counts from before this item, so the last item's result first
                // appears in the final message.
                task.Message = $@"正在批量发布产品...成功：{success} 失败：{fail} 总共：{total}";
                // The product is reloaded from local storage by ProLocalId. releaseProduct's bool
                // result alone decides whether it counts as a success or a failure.
                var pro = this.QureyLocalProductById(t.ProLocalId);
                if (releaseProduct(pro))
                {
                    success++;
                }
                else
                {
                    fail++;
                }
            }
            task.Message = $@"批量发布完成...成功：{success} 失败：{fail} 总共：{total}";
        }

        /// <summary>
        /// 批量上下架产品
        /// </summary>
        /// <param name="simplys"></param>
        /// <param name="isOffline"></param>
        public void BacthUnlistItem(ShopeeProductSimply[] simplys, bool isOffline, GTATask task)
        {
            if (simplys == null || !simplys.Any())
            {
                throw new Exception("产品数据不能为空!");
            }
            int success = 0, fail = 0;
            var total = simplys.Count();
            // tag only labels the progress messages: the offline label when isOffline is true, the
            // online label otherwise.
            var tag = isOffline ? "下架" : "上架";
            foreach (var t in simplys)
            {
                task.CheckIsPause();
                task.Message = $@"正在批量{tag}产品...成功：{success} 失败：{fail} 总共：{total}";
                bool changed = false;
                var pro = QureyLocalProductById(t.ProLocalId);
                try
                {
                    // isOffline is passed straight to the API. If ProductId is null, .Value throws
                    // InvalidOperationException inside this try, and that error is recorded like
                    // any API error.
                    changed = _productAPI.UnlistItem(this.CurrentShop, t.ProductId.Value, isOffline);
                }
                catch (Exception e)
                {
                    // The message is appended only when it differs from the whole existing
                    // ErrorMessage. Repeating the same single error therefore does not grow the
                    // text, but a different message is concatenated with no separator.
                    if(e.Message != pro.ErrorMessage)
                    {
                        pro.ErrorMessage += e.Message;
                    }
                }
                // changed stays false when the call threw, so every exception counts as a failure.
                if (changed)
                {
                    // 批量上架时 通过接口传入isHide 成功时则代表此产品为下架状态
                    pro.OnlineStatus = isOffline ? ProductOnlineStatus.Reject : ProductOnlineStatus.Normal;
                    success++;
                }
                else
                {
                    fail++;
                }
                // The product is saved after every item, whether it succeeded or failed. This
                // keeps both the new OnlineStatus and any appended ErrorMessage.
                this.SaveOrUpdateLocalProduct(pro, true, false);
            }

            task.Message = $@"批量{tag}完成...成功：{success} 失败：{fail} 总共：{total}";
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="info">产品实体</param>
        /// <returns>是否成功</returns>
        public bool UploadImages(ShopeeProduct info)
        {
            // A null product throws. A product with no main images returns false and sets
            // ErrorMessage, so callers can tell the two cases apart.
            if (info == null)
            {
                throw new Exception("产品信息不能为空!");
            }
            if (info.Images == null || !info.Images.Any())
            {
                info.ErrorMessage = "主图缺失!";
                return false;
            }

            string regexAuth = @"^(http|https)://(.+)?\.(shopee|shopeesz)";

            // Only main images whose URI does not match the Shopee pattern are uploaded.
            // Already-hosted images are never sent again.
            var needUploadImages = info.Images.Select(t => t.ImageUri).Where(n => !Regex.IsMatch(n, regexAuth)).ToList();

            if (needUploadImages.Any())
            {
                // All pending main images go to the media API in one call. The returned dictionary
                // is looked up by the original URI.
                var uploadDict = _mediaApi.UploadImage(this.CurrentShop, needUploadImages);

                // If the upload returns nothing, the images are left as they were and no error is
                // raised at this point.
                if (uploadDict != null && uploadDict.Any())
                {
                    List<ShopeeProImage> list = new List<ShopeeProImage>();

                    var index = 0;
                    // Images are rebuilt in their original order. A URI is swapped only when the
                    // dictionary has a non-blank uploaded URL for it; otherwise the old URI is
                    // kept, so it can be caught as an error below.
                    foreach (var item in info.Images)
                    {
                        index++;
                        if (uploadDict.Keys.Contains(item.ImageUri) && !string.IsNullOrWhiteSpace(uploadDict[item.ImageUri]))
                            list.Add(new ShopeeProImage(uploadDict[item.ImageUri]));
                        else
                            list.Add(new ShopeeProImage(item.ImageUri));
                    }

                    info.Images = list?.ToArray();
                    // After the swap, any image that still fails the Shopee pattern counts as a
                    // failed upload.
                    var error = info.Images.Select(t => t.ImageUri).Where(n => !Regex.IsMatch(n, regexAuth)).ToList();
                    if (error.Any())
                    {
                        List<string> indexs = new List<string>();
                        foreach (var item in error)
                        {
                            // Positions are reported 1-based. Example: if the failing URI is the
                            // first image, i is 0 and the label shows 1.
                            var i = info.Images.Select(t => t.ImageUri).IndexOf(item);
                            if (i > -1)
                            {
                                indexs.Add($@"第【{i+1}】张");
                            }
                        }
                        info.ErrorMessage = $@"{string.Join(",", indexs)}主图上传失败,错误图片如下:" + string.Join(",", error);
                        return false;
                    }


                }
            }

            // The size chart is uploaded on its own. If the result has no entry for it, the old
            // value stays and no error is reported.
            if (!string.IsNullOrWhiteSpace(info.SizeChart) && !Regex.IsMatch(info.SizeChart, regexAuth))
            {
                var uploadDictSizeChart = _mediaApi.UploadImage(this.CurrentShop, new List<string>() { info.SizeChart });
                if (uploadDictSizeChart != null && uploadDictSizeChart.Keys.Contains(info.SizeChart))
                {
                    info.SizeChart = uploadDictSizeChart[info.SizeChart];
                }
            }

            // Only the first variation attribute's values carry custom images; any second
            // attribute is not checked here.
            if (info.VariationAttr != null && info.VariationAttr.Any())
            {
                var first = info.VariationAttr[0];

                if (first.Values != null && first.Values.Any())
                {
                    foreach (var second in first.Values)
                    {
                        if (!string.IsNullOrWhiteSpace(second.CustomImage?.ImageUri) && !Regex.IsMatch(second.CustomImage.ImageUri, regexAuth))
                        {
                            // Any earlier message is cleared first, so a successful upload leaves
                            // the image without a stale message.
                            second.CustomImage.Message = string.Empty;
                            try
                            {
                                // This overload uploads one URI and returns a string. A blank
                                // result keeps the old image without setting a message.
                                var sizeChartResult = _mediaApi.UploadImage(this.CurrentShop, second.CustomImage?.ImageUri);
                                if (!string.IsNullOrWhiteSpace(sizeChartResult))
                                {
                                    second.CustomImage = new ShopeeProImage(sizeChartResult);
                                }
                            }
                            catch (AliApiException e)
                            {
                                second.CustomImage.Message = e.Message;
                            }
                        }
                    }
                }

                // The rule is all or none. Example: 3 values with 2 images gives count 2, which is
                // neither 0 nor 3, so the product is rejected.
                var count = first.Values.Where(s => !string.IsNullOrWhiteSpace(s.CustomImage?.ImageUri)).Count();

                if (count != 0 && count != first.Values.Count())
                {
                    info.ErrorMessage = "商品规格图片不完整，须所有规格都有图片或所有规格都没有图片！";
                    return false;
                }

                // When any value's image reports HasError, the message lists every value with its
                // image and message, not only the failing ones.
                if (first.Values.Contains(s => s.CustomImage?.HasError ?? false))
                {
                    info.ErrorMessage = string.Join(System.Environment.NewLine, first.Values.Select(s => "规格" + s.Value + "图片：" + s.CustomImage.ImageUri + "上传失败，消息：" + (s.CustomImage?.Message ?? string.Empty)));
                    return false;
                }
            }

            if (info.DescriptionInfo.IsEmptyAndGreaterThanZero())
            {
                // Description images are uploaded one at a time. If the result does not contain
                // the URL, the original URL stays and the method still returns true.
                var images = info.DescriptionInfo.Where(s => s.FieldType == DescrFieldType.Image);
                if (images.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in images)
                    {
                        if (!string.IsNullOrWhiteSpace(item.ImageUrl) && !Regex.IsMatch(item.ImageUrl, regexAuth))
                        {
                            var uploadDict = _mediaApi.UploadImage(this.CurrentShop, new List<string>() { item.ImageUrl });

                            if (uploadDict != null && uploadDict.Keys.Contains(item.ImageUrl))
                            {
                                item.ImageUrl = uploadDict[item.ImageUrl];
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="imageUrls"></param>
        /// <returns></returns>
        public Dictionary<string, string> UploadImage(OnlineShop shopInfo, List<string> imageUrls)
        {
            Dictionary<string, string> resultDict = new Dictionary<string, string>();
            string regexAuth = @"^(http|https)://(.+)?\.(shopee|shopeesz)";
            var needUploadImages = new List<string>();
            // Input URLs are de-duplicated first, because resultDict.Add throws on a repeated key.
            // Blank entries are skipped.
            foreach (var imageUrl in imageUrls.Distinct())
            {
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    // Already-hosted URLs map to themselves, so callers can look up every input
                    // URL in one dictionary.
                    if (Regex.IsMatch(imageUrl, regexAuth))
                    {
                        resultDict.Add(imageUrl, imageUrl);
                    }
                    else
                    {
                        // 本地图片
                        var uri = new Uri(imageUrl);
                        // A file URI is sent as its local path rather than as the original string.
                        // new Uri throws UriFormatException for strings that are not absolute
                        // URIs.
                        if (uri.IsFile)
                        {
                            needUploadImages.Add(uri.LocalPath);
                        }
                        else
                        {
                            needUploadImages.Add(imageUrl);
                        }
                    }
                }
            }
            if (needUploadImages.IsEmptyAndGreaterThanZero())
            {
                // Entries returned by the media API are copied as they come. Their keys are
                // whatever that API returns for the paths it was given.
                var uploadDict = _mediaApi.UploadImage(shopInfo, needUploadImages);

                if (uploadDict.IsEmptyAndGreaterThanZero())
                {
                    foreach (var kvp in uploadDict)
                    {
                        resultDict.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            // The result holds passed-through Shopee URLs plus uploaded entries. It can be empty,
            // but it is never null.
            return resultDict;
        }

        /// <summary>
        /// Each helper below sends the same operation to the CNSC global-model API when
        /// ShopeeStoreType is CNSC, and to the regular product API for any other store type.
        /// </summary>
        private bool deleteVariations(long productId, long modeId)
        {
            return
                this.ShopeeStoreType !=
                JSON.GTA.API.Contract.StoreType.CNSC
                    ? _productAPI.DeleteVariations(this.CurrentShop, productId, modeId)
                    : _productCnscApi.DeleteGlobalModel(this.CurrentShop, productId, modeId);
        }

        private bool updateTierVariationList(ShopeeProduct product)
        {
            return  this.ShopeeStoreType !=
                JSON.GTA.API.Contract.StoreType.CNSC
                    ? _productAPI.UpdateTierVariationList(this.CurrentShop, product)
                    : _productCnscApi.UpdateTierVariation(this.CurrentShop, product);
        }

        private bool addGlobalMode(long itemId,  List<ProductVariationUpdateInfo> variations)
        {
            return
                this.ShopeeStoreType !=
                JSON.GTA.API.Contract.StoreType.CNSC
                    ? _productAPI.AddModel(this.CurrentShop, itemId, variations)
                    : _productCnscApi.AddGlobalMode(this.CurrentShop, itemId, variations);
        }

        private ProductVariationInfo GetVariationInfo(long itemId)
        {
            return
                this.ShopeeStoreType !=
                JSON.GTA.API.Contract.StoreType.CNSC
                    ? _productAPI.GetModeList(this.CurrentShop, itemId)
                    : _productCnscApi.GetGlobalModeList(this.CurrentShop, itemId);
        }

        private bool UpdateGlobalModel(long itemId, List<ProductVariationUpdateInfo> variations)
        {
            return this.ShopeeStoreType !=
                   JSON.GTA.API.Contract.StoreType.CNSC
                       ? _productAPI.UpdateModel(this.CurrentShop, itemId, variations)
                       : _productCnscApi.UpdateGlobalModel(this.CurrentShop, itemId, variations);
        }

        /// <summary>
        /// 通过接口更新商品属性中的价格和库存
        /// </summary>
        /// <param name="info"></param>
        private bool UpdateProductPriceAndStock(ShopeeProduct info)
        {

            // With no ProductId nothing is synced, and the method still returns true.
            if (info.ProductId.HasValue)
            {
                //通过接口查询已有变种集合
                var newVariation = this.GetVariationInfo(info.ProductId.Value.ToInt64(0));
                //如果配置了变种
                if (info.Variations.IsEmptyAndGreaterThanZero())
                {
                    //原有变种不为空
                    if (newVariation != null && newVariation.ShopeeVariations.IsEmptyAndGreaterThanZero())
                    {
                        // The online tier structure is kept only if it has the same number of
                        // variation attributes as the local one. Otherwise the else branch deletes
                        // every online model and rebuilds the tiers.
                        if (newVariation.VariationAttrs.Count == info.VariationAttr.Count)
                        {

                            // Tier options are updated before any model is matched. If this call
                            // returns false, none of the model updates below run, and the method
                            // still returns true.
                            if (updateTierVariationList(info))
                            {
                                //按规格值计算变种的规格索引
                                foreach (var item in info.Variations)
                                {
                                    // A tier index is the position of the variation's value within
                                    // each attribute's value list. Example: first values Red, Blue
                                    // and second values S, M; Blue/M gives TierIndex [1, 1].
                                    var firstIndex = info.VariationAttr[0].Values.IndexOf(t => t.Value == item.VariationValue1);

                                    int secondIndex = -1;
                                    //进行引用转换，转换成GTA索引的规格值
                                    if (info.VariationAttr.Count > 1)
                                    {
                                        secondIndex = info.VariationAttr[1].Values.IndexOf(t => t.Value == item.VariationValue2);
                                    }
                                    // secondIndex stays -1 for single-attribute products, so those
                                    // get a one-element TierIndex.
                                    item.TierIndex = secondIndex > -1 ? new List<int>() { firstIndex, secondIndex } : new List<int>() { firstIndex };

                                }
                                //规格索引与线上变种相同的更新
                                //其余的作为新增变种
                                List<ProductVariationUpdateInfo> upDateList = new List<ProductVariationUpdateInfo>(),
                                                                    newAddVariarionInfoList = new List<ProductVariationUpdateInfo>();
                                foreach (var item in info.Variations)
                                {
                                    // Indexes are compared as joined strings, so online [1, 1]
                                    // matches local [1, 1] as "1,1". A match updates the existing
                                    // model; a miss becomes a new model.
                                    var variationInfo = newVariation.ShopeeVariations.FirstOrDefault(s => string.Join(",", s.TierIndex) == string.Join(",", item.TierIndex));

                                    if (variationInfo != null)
                                    {
                                        upDateList.Add(new ProductVariationUpdateInfo()
                                        {
                                            ModelId = variationInfo.VariationId.Value,
                                            Price = item.Price,
                                            Sku = item.Sku,
                                            Stock = item.Stock
                                        });
                                    }
                                    else
                                    {
                                        newAddVariarionInfoList.Add(new ProductVariationUpdateInfo()
                                        {
                                            Price = item.Price,
                                            Sku = item.Sku,
                                            Stock = item.Stock,
                                            TierIndex = item.TierIndex
                                        });
                                    }
                                }
                                //确定原有属性已删除的属性数据
                                List<long> delIdList = new List<long>();
                                // Any online model not matched by a local variation is deleted.
                                foreach (var item in newVariation.ShopeeVariations)
                                {
                                    if (!upDateList.Contains(s => s.ModelId == item.VariationId.Value))
                                    {
                                        delIdList.Add(item.VariationId.Value);
                                    }
                                }
                                // Deletion runs before updates and additions. The bool results of
                                // all these calls are not checked, so the method returns true
                                // after this branch whatever they return.
                                if (delIdList.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var item in delIdList)
                                    {
                                        deleteVariations(info.ProductId.Value, item);
                                    }
                                }

                                if (upDateList.IsEmptyAndGreaterThanZero())
                                {
                                    //更新全球模型
                                    this.UpdateGlobalModel(info.ProductId.Value.ToInt64(0), upDateList);
                                    // Matched models are updated three times: through the model
                                    // update, then stock, then price, all using the same ModelId
                                    // list.
                                    UpdateStock(info.ProductId.Value.ToInt64(0), upDateList);

                                    UpdatePrice(info.ProductId.Value.ToInt64(0), upDateList);
                                }

                                if (newAddVariarionInfoList.IsEmptyAndGreaterThanZero())
                                {
                                    // New models are added last, carrying their TierIndex and no
                                    // ModelId.
                                    this.addGlobalMode(info.ProductId.Value, newAddVariarionInfoList);
                                }

                            }
                        }
                        else
                        {
                            //全部删除，重新注册变种组
                            foreach (var item in newVariation.ShopeeVariations)
                            {
                                deleteVariations(info.ProductId.Value, item.VariationId.Value);
                            }
                            // With a different attribute count, every online model is deleted
                            // before initTierVariation runs, so old tier indexes cannot collide
                            // with the new structure.
                            initTierVariation(info);
                        }

                    }
                    else
                    {
                        //直接进行注册变种组处理
                        initTierVariation(info);
                    }
                }
                else
                {
                    // With no local variations, any online models are removed. The product then
                    // carries a single price and stock.
                    if (newVariation != null && newVariation.ShopeeVariations.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in newVariation.ShopeeVariations)
                        {
                            deleteVariations(info.ProductId.GetValueOrDefault(), item.VariationId.ToInt64(0));
                        }
                    }

                    try
                    {
                        // ModelId 0 is sent for the product-level price and stock. Exceptions are
                        // caught only in this block; they set ErrorMessage and return false.
                        if (info.ProductId != null)
                        {
                            //更新商品价格
                            UpdatePrice(info.ProductId.Value,
                                new List<ProductVariationUpdateInfo>()
                                {
                                    new ProductVariationUpdateInfo()
                                    {Price = info.Price, ModelId = 0}
                                });
                            //更新库存
                            UpdateStock(info.ProductId.Value,
                                new List<ProductVariationUpdateInfo>()
                                {
                                    new ProductVariationUpdateInfo(){Stock=info.Stock,ModelId=0}
                                });
                        }

                    }
                    catch (Exception e)
                    {
                        info.ErrorMessage = e.Message;
                        return false;
                    }
                }
            }
            return true;

        }

        #endregion
    }
}
