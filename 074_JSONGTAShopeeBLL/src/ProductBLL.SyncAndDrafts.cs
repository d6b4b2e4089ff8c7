/*
 * Moves Shopee product data between the online shop, the local store and the server. Price and
 * stock updates go to the regular API or the CNSC API depending on the store type. Online
 * variation data is pulled into local products, CNSC sync fields and publish tasks are set per
 * site, and product source lists are uploaded, read and refreshed. Local copies can be made as
 * saved products or drafts, the latter possibly into another shop's store, and videos can be
 * uploaded and synced. DownloadProductImages gives each product a folder named by ProductIdentity
 * and passes every image through SaveImageFrom, which copies, downloads or watermarks it under a
 * unique random name from GetNewFileName.
 */
using GTA.Collect.Model;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Web;

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Any store type other than Chinese goes through the regular product API, and Chinese
        /// stores use the CNSC API; both calls get the same shop, item id and variation list.
        /// </summary>
        private void UpdatePrice(long itemId, List<ProductVariationUpdateInfo> variations)
        {
            if (ShopeeStoreType != StoreType.Chinese)
            {
                _productAPI.UpdatePrice(CurrentShop, itemId, variations);
            }
            else
            {
                _productCnscApi.UpdatePrice(CurrentShop, itemId, variations);
            }
        }

        /// <summary>
        /// Same routing as UpdatePrice: the store type alone decides whether stock is sent through
        /// the regular API or the CNSC API.
        /// </summary>
        private void UpdateStock(long itemId, List<ProductVariationUpdateInfo> variations)
        {
            if (ShopeeStoreType != StoreType.Chinese)
            {
                _productAPI.UpdateStock(CurrentShop, itemId, variations);
            }
            else
            {
                _productCnscApi.UpdateStock(CurrentShop, itemId, variations);
            }
        }

        /// <summary>
        /// Fetches the online product and copies only its variation ids, single flag, variations
        /// and variation attributes into info; every other field of info keeps its value, and a
        /// null info is ignored.
        /// </summary>
        public void UpdateProductData(ShopeeProduct info)
        {
            if (info != null)
            {
                // GetValueOrDefault turns a missing ProductId into 0, and that 0 is still passed
                // to GetOnlineProduct.
                var data = GetOnlineProduct(info.ProductId.GetValueOrDefault());
                info.VariationIds = data.VariationIds;
                info.IsSingle = data.IsSingle;
                info.Variations = data.Variations;
                info.VariationAttr = data.VariationAttr;
            }
        }

        /// <summary>
        /// Enables every sync flag for each site the item is published to and sends the list to the
        /// CNSC API. Returns the API's answer, or false when there are no published sites or the
        /// call throws.
        /// </summary>
        public bool SetSyncField(ShopeeProduct product)
        {
            // ConvertExt.ToInt64 falls back to 0 when ProductId can't be converted, so such a
            // product asks for the sites of item 0.
            var data = RefreshPublishedList(ConvertExt.ToInt64(product.ProductId, 0));
            // Only when the published list passes IsEmptyAndGreaterThanZero is anything built;
            // otherwise the API is not called and false is returned.
            if (data.IsEmptyAndGreaterThanZero())
            {
                // One model per published site, keyed by that site's ShopId and ShopRegion, with
                // all six boolean flags set to true.
                var res = new List<CnscProductSyncFieldModel>();
                foreach (var item in data)
                {
                    res.Add(new CnscProductSyncFieldModel
                    {
                        Ccategory = true,
                        DaysToShip = true,
                        MediaInformation = true,
                        NameAndDescription = true,
                        Price = true,
                        ShopId = item.ShopId,
                        ShopRegion = item.ShopRegion,
                        TierVariationNameAndOption = true
                    });
                }
                // A failing sync call is not rethrown: the product is marked SyncError, saved
                // locally, and the method falls through to return false.
                try
                {
                    return _productCnscApi.SetSyncField(CurrentShop, res);
                }
                catch (Exception)
                {
                    product.LocalStatus = ProductLocalStatus.SyncError;
                    SaveOrUpdateLocalProduct(product);
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the sources into a ShopeeProductCustom, validates the first entry and uploads it
        /// for the current shop, returning the client's result; a productId of 0 or less throws
        /// ArgumentOutOfRangeException before anything is sent.
        /// </summary>
        public bool UploadShopeeCustomInfoToServer(long productId, ref ShopeeProductSource[] sourceList)
        {
            if (productId <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(productId));
            }
            var customInfo = new ShopeeProductCustom();
            customInfo.ProductId = productId;
            if (sourceList != null)
            {
                // Array positions are kept as given, and each source's Index travels to the server
                // as SortIndex.
                customInfo.SourceList = new ShopeeProductCustomSource[sourceList.Length];
                for (var i = 0; i < customInfo.SourceList.Length; i++)
                {
                    customInfo.SourceList[i] = new ShopeeProductCustomSource();
                    customInfo.SourceList[i].Title = sourceList[i].Title;
                    customInfo.SourceList[i].Uri = sourceList[i].Uri;
                    customInfo.SourceList[i].Remark = sourceList[i].Remark;
                    customInfo.SourceList[i].SortIndex = sourceList[i].Index;
                }
            }
            // Only the first source is checked: it needs a non-blank Title and Uri, and a Uri of
            // 501 characters or more throws, while exactly 500 passes. Later entries go up
            // unchecked.
            if (customInfo.SourceList.IsEmptyAndGreaterThanZero())
            {
                if (string.IsNullOrWhiteSpace(customInfo.SourceList?[0].Title) || string.IsNullOrWhiteSpace(customInfo.SourceList?[0].Uri))
                {
                    throw new Exception("货源必填属性不能为空");
                }
                if (customInfo.SourceList?[0].Uri?.Length > 500)
                {
                    throw new Exception("网址长度不能超过500字符");
                }
            }

            return ApiClient.GetProductClient().UploadShopeeCustom(CurrentShop.ShopId, customInfo);
        }

        /// <summary>
        /// Reads the server copy of this product's sources and, when it has entries, replaces
        /// SourceList with new objects holding Title, Uri and Remark. ProductId.Value requires the
        /// product to have an online id, and the method returns true whenever it does not throw.
        /// </summary>
        private bool GetCustomInfoFromServer(ShopeeProduct shopeeProduct)
        {
            var customInfo = ApiClient.GetProductClient().GetShopeeCustom(CurrentShop.ShopId, shopeeProduct.ProductId.Value);
            if (customInfo != null && customInfo.SourceList.IsEmptyAndGreaterThanZero())
            {
                List<ShopeeProductSource> sources = new List<ShopeeProductSource>();
                foreach (var item in customInfo.SourceList)
                {
                    var source = new ShopeeProductSource();
                    source.Title = item.Title;
                    source.Uri = item.Uri;
                    source.Remark = item.Remark;
                    sources.Add(source);
                }
                // When the server returns no sources the product's existing SourceList is left
                // untouched.
                shopeeProduct.SourceList = sources.ToArray();
            }
            return true;
        }

        /// <summary>
        /// 刷新商品的货源及状态
        /// </summary>
        public void RefreshProductSupplyState(ShopeeProductSimply[] items, GTATask task)
        {
            // noSrcCount is not counted in the loop; it is derived afterwards from the items that
            // were neither saved nor failed.
            int successCount = 0, errorCount = 0, noSrcCount;
            if (items != null && items.Any())
            {
                foreach (var simple in items)
                {
                    try
                    {
                        // The task message is updated per product so the caller can show progress
                        // while the loop runs.
                        task.Message = $"正在刷新产品:【{ simple.ProductId}】货源..";
                        // Products without sources are skipped without saving, which is what later
                        // places them in noSrcCount.
                        if (simple.SourceList != null && simple.SourceList.Any())
                        {
                            foreach (var item in simple.SourceList)
                            {
                                // Only sources whose Uri matches the regex field are queried; the
                                // rest keep their current StateName but are still saved with the
                                // list.
                                if (Regex.IsMatch(item.Uri, regex))
                                {
                                    try
                                    {
                                        // The returned state maps to a label: published gives on
                                        // sale, modified gives modified, new gives newly
                                        // published, and any other value gives delisted.
                                        var state = CollectAPI.CreateInstance().QueryAliBabaProState(item.Uri);
                                        if (state == "published")
                                        {
                                            item.StateName = "销售中";
                                        }
                                        else if (state == "modified")
                                        {
                                            item.StateName = "修改";
                                        }
                                        else if (state == "new")
                                        {
                                            item.StateName = "新发";
                                        }
                                        else
                                        {
                                            item.StateName = "下架";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // An error whose message contains the delisted text is
                                        // taken as delisted, and any other error gives the
                                        // query-failed label, so one bad source never stops the
                                        // rest of the product.
                                        if (ex.Message.Contains("下架"))
                                        {
                                            item.StateName = "下架";
                                        }
                                        else
                                        {
                                            item.StateName = "查询失败";
                                        }
                                    }
                                }
                            }
                            // The whole source list is saved under the product's local id,
                            // including sources that were not queried.
                            _productDAL.SaveProductSourceList(simple.ProLocalId, simple.SourceList);
                            successCount++;
                        }
                    }
                    catch (Exception)
                    {
                        // A failing product counts as one error and the refresh goes on
                        // with the next product.
                        errorCount++;
                    }
                }
            }
            // Example: 10 items, 6 saved and 1 thrown leaves 3 without sources; the no-source
            // count is added to the final message only when it is nonzero.
            noSrcCount = items.Length - successCount - errorCount;
            if (noSrcCount == 0)
            {
                task.Message = $"总共{ items.Length}个产品,成功：{ successCount},失败：{ errorCount}";
            }
            else
            {
                task.Message = $"总共{ items.Length}个产品,成功：{ successCount},失败：{ errorCount},无货源:{ noSrcCount}";
            }
        }

        /// <summary>
        /// 获取可发布的商店
        /// </summary>
        /// <returns></returns>
        public List<CnscShopInfo> GetPublishableShop(long itemId)
        {
            // Asks the CNSC API, under the current shop, which shops the item can still be
            // published to.
            return _productCnscApi.GetPublishableShop(CurrentShop, itemId);
        }

        /// <summary>
        /// 发布
        /// </summary>
        /// <param name="itemId">产品Id</param>
        public List<CnscProductPublishedResult> RefreshPublishedList(long itemId)
        {
            // Returns the sites where the item is already published; SetSyncField builds its
            // per-site list from this result.
            return _productCnscApi.GetPublishedList(CurrentShop, itemId);
        }

        public void SavePushSiteInfo(long itemId, CnscProductPublishedResult[] result)
        {
            _productDAL.SavePushSiteInfo(itemId, result);
        }

        /// <summary>
        /// Creates a CNSC publish task for the item toward the given shop and region and returns
        /// its task id, the value GetPublishTaskResult expects.
        /// </summary>
        public long CreatePublishTask(long shopId, long itemId, string region)
        {
            return _productCnscApi.CreatePublishTask(CurrentShop, shopId, itemId, region);
        }

        public bool GetPublishTaskResult(long taskId)
        {
            return _productCnscApi.GetPublishTaskResult(CurrentShop, taskId);
        }

        /// <summary>
        /// 通过本地产品Id查询产品信息
        /// </summary>
        /// <param name="iD"></param>
        /// <returns></returns>
        public ShopeeProduct GetLocalProductById(int iD)
        {
            // Loads the local product with the current mark items, then localizes its images with
            // downloading on, so remote URIs become files in the product's image folder; a null
            // product makes DownloadProductImages throw.
            var product = _productDAL.GetOneProduct(iD, MarkBLL.Instance.Items.ToArray());
            DownloadProductImages(product, true);
            return product;
        }

        /// <summary>
        /// 根据本地产品id重新查询产品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ShopeeProduct ResetProduct(int localId)
        {
            try
            {
                // Ids of 0 or less return null without a query; any failure is rethrown as a new
                // Exception that carries only the original message.
                if (localId > 0)
                {
                    return QureyLocalProductById(localId);
                }
                return null;
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        /// <summary>
        /// 下载在线产品(无货源/或重置产品)
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ShopeeProduct DownloadProduct(ShopeeProduct info)
        {
            try
            {
                // A product that exists only locally has no ProductId and cannot be fetched from
                // the shop.
                if (!info.ProductId.HasValue)
                {
                    throw new Exception("本地产品无法进行同步!");
                }
                // The online copy takes the caller's ProLocalId, gets its local status and error
                // cleared, and is saved with isCover set to true before it is returned.
                var product = GetOnlineProduct(info.ProductId.GetValueOrDefault());
                product.LocalStatus = ProductLocalStatus.None;
                product.ProLocalId = info.ProLocalId;
                product.ErrorMessage = string.Empty;

                SaveOrUpdateLocalProduct(product, isCover: true);

                return product;
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        
        /// <summary>
        /// 同步视频
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <returns></returns>
        public bool SanycVideo(OnlineShop onlineShop)
        {
            try
            {
                List<VideoInfo> videos = new List<VideoInfo>();
                // Gathers every local product that has a video URL, a thumbnail URL and an upload
                // id, and hands those three values to the video BLL for onlineShop's ShopId;
                // products missing any of them are left out.
                videos = (from e in _productDAL.GetAllProductSimplys(MarkBLL.Instance.Items.ToArray())
                          where !string.IsNullOrWhiteSpace(e.VideoUrl) && !string.IsNullOrWhiteSpace(e.ThumbnailUrl) && !string.IsNullOrWhiteSpace(e.VideoUploadId)
                          select new VideoInfo()
                          {
                              ThumbnailUrl = e.ThumbnailUrl,
                              VideoUploadId = e.VideoUploadId,
                              VideoUrl = e.VideoUrl
                          }).ToList();
                _videoBLL.SanycVideo(videos, onlineShop.ShopId);
                return true;
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        /// <summary>
        ///  上传本地视频
        /// </summary>
        /// <returns></returns>
        public bool UploadVideo(string videoUrl,int videoId)
        {
            try
            {
                VideoInfo video = new VideoInfo();
                video.VideoUrl = videoUrl;
                // The fields of video are read back after the upload call; only when both
                // thumbnail and URL are set is the record videoId updated with the shop id and new
                // values. Otherwise nothing is stored, yet true is returned.
                _mediaApi.UploadVideo(CurrentShop, video);
                if (!string.IsNullOrWhiteSpace(video.ThumbnailUrl) && !string.IsNullOrWhiteSpace(video.VideoUrl))
                {
                    VideoInfo model = new VideoInfo();
                    model.VideoID = videoId;
                    model.ShopId = CurrentShop.ShopId;
                    model.ThumbnailUrl = video.ThumbnailUrl;
                    model.VideoUrl = video.VideoUrl;
                    model.VideoUploadId = video.VideoUploadId;
                    _videoBLL.UpdateVideo(model);
                }
                return true;
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        /// <summary>
        ///  上传本地视频
        /// </summary>
        /// <returns></returns>
        public void UploadVideo(VideoInfo model)
        {
            // Unlike the overload above, the upload result is passed to SanycVideo for the current
            // shop instead of updating a record by id, and failures are not wrapped.
            _mediaApi.UploadVideo(CurrentShop, model);
            if (!string.IsNullOrWhiteSpace(model.ThumbnailUrl) && !string.IsNullOrWhiteSpace(model.VideoUrl))
            {
                List<VideoInfo> videos = new List<VideoInfo>();
                videos.Add(new VideoInfo()
                {
                    ShopId = CurrentShop.ShopId,
                    ThumbnailUrl = model.ThumbnailUrl,
                    VideoUrl = model.VideoUrl,
                    VideoUploadId = model.VideoUploadId
                });
                _videoBLL.SanycVideo(videos, CurrentShop.ShopId);
            }
        }

        /// <summary>
        /// 本地产品另存为(货源产品)
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public bool SaveAsProduct(int localId)
        {
            try
            {
                var product = QureyLocalProductById(localId);
                product.ProLocalId = 0;                                      /// 本地主键编号=0
                product.ProductId = null;                                    /// 清空服务端产品编号
                product.OnlineStatus = null;                                 /// 状态默认
                product.ProductIdentity = null;                              /// 清空本地自定义编号进行重新生成
                product.VariationIds = string.Empty;                         /// 清空SKU的SKU ID
                // Video fields and Duration are cleared as well, so the copy carries no uploaded
                // video from the source product.
                product.VideoUrl = null;
                product.ThumbnailUrl = null;
                product.Duration = 0;

                product.LocalStatus = ProductLocalStatus.None;               /// 默认本地状态[因为此产品本地未发布产品]
                product.PushSites = null;                                    /// 设置为空推送站点
                //产品变种
                foreach (var item in product.Variations)
                {
                    // Clearing every variation id leaves the copied variations with no online SKU
                    // id, matching the cleared VariationIds above.
                    item.VariationId = null;
                }                       
                // The result of the save is returned; any exception is rethrown as a new Exception
                // with only the message.
                return (SaveOrUpdateLocalProduct(product));
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        /// <summary>
        /// 保存产品复制为草稿箱
        /// </summary>
        /// <returns></returns>
        public bool SaveDraftBox(ShopeeProduct info)
        {
            // A null info is not saved yet still yields true; false means that saving or
            // SelectRepeatProducts threw.
            if (info != null)
            {
                try
                {
                    // Marks the product saved and new and clears ProductIdentity so it is stored
                    // as a draft, not under its previous identity.
                    info.LocalStatus = ProductLocalStatus.Saved;
                    info.OnlineStatus = ProductOnlineStatus.New;
                    info.ProductIdentity = null;
                    SaveOrUpdateLocalProduct(info);
                    SelectRepeatProducts();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 保存产品复制为草稿箱
        /// </summary>
        /// <returns></returns>
        public bool SaveDraftBoxByShop(ShopeeProduct info, OnlineShop shop)
        {
            if (info != null)
            {
                try
                {
                    info.LocalStatus = ProductLocalStatus.Saved;
                    info.OnlineStatus = ProductOnlineStatus.New;
                    info.ProductIdentity = null;
                    // Looks up the category to fill CategoryName and size-chart support; an
                    // unknown id gives the unknown-category text followed by the id, e.g. 123
                    // appended.
                    var cateory = _productCategoryBLL.SelectCategory(new long[] { info.CategoryId })?.FirstOrDefault();
                    if (cateory != null)
                    {
                        info.CategoryName = cateory.CatetoryName;
                        info.IsSuppSizechart = SupportSizeChart(cateory.CategoryId);
                    }
                    else
                    {
                        info.CategoryName = $"未知类目{info.CategoryId}";
                    }
                    // ProductIdentity was just cleared, so a new identity is always made here: a
                    // GUID without its four dashes, 32 hex characters.
                    if (string.IsNullOrWhiteSpace(info.ProductIdentity))
                    {
                        info.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                    }
                    // If a ProductBLL for the target shop exists in _instance, it saves through
                    // that instance; otherwise a DAL is created for the shop, the product saved
                    // there and a mapping file written.
                    if (_instance.TryGetValue(shop.ShopId, out ProductBLL bll))
                    {
                        bll.SaveOrUpdateLocalProduct(info);
                    }
                    else
                    {
                        DALFactory.EnsureInstance.CreateProductDAL(shop).SaveProduct(info);
                        SaveMappingFile(shop, info);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 下载制定产品图片[资源]
        /// </summary>
        /// <param name="product">产品数据</param>
        /// <param name="isDownload">是否下载</param>
        public void DownloadProductImages(ShopeeProduct product, bool isDownload)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }
            // Images go into a folder named by ProductIdentity under the image root, created on
            // first use.
            string fileList = GetProductImagePath(product.ProductIdentity);
            if (!Directory.Exists(fileList))
            {
                Directory.CreateDirectory(fileList);
            }
            // One watermark setup for the current shop is reused for every image, and each call
            // gets the product's minimum price for the watermark.
            var watermark = ImageWaterMark.EnsureInstance(CurrentShop);
            // 处理图片
            if (product.Images != null && product.Images.Any())
            {
                ShopeeProImage[] images = product.Images;
                // Each main image gets a PImg prefix with its 1-based position, e.g. the third
                // becomes PImg3_ plus eight random characters, and its ImageUri is replaced in
                // place.
                for (int i = 0; i < product.Images.Length; i++)
                {
                    images[i].ImageUri = SaveImageFrom(product.Images[i].ImageUri, $"PImg{i + 1}_", fileList, isDownload,
                        product.Images[i].IsWatermark, watermark, product.GetMinPrice());
                }
                product.Images = images;
            }

            // 处理尺码
            if (!string.IsNullOrWhiteSpace(product.SizeChart))
            {
                // The size chart prefix continues after the main images, e.g. SImg6_ with five
                // images; isWatermark is false, so only the auto-watermark setting can mark it.
                product.SizeChart = SaveImageFrom(product.SizeChart, $"SImg{product.Images.Length + 1}_",
                    fileList, isDownload, false, watermark, product.GetMinPrice());
            }

            // 处理变种

            if (product.VariationAttr?.Contains(s => s.Values.Contains(i => i?.CustomImage != null)) == true)
            {
                foreach (var attribute in product.VariationAttr)
                {
                    for (int i = 0; i < attribute.Values.Count; i++)
                    {
                        // Only custom images with a non-blank URI are processed, each replaced by
                        // a new ShopeeProImage holding the saved path. The VImg index restarts at
                        // 1 for every attribute, so file names stay distinct only through their
                        // random part.
                        if (attribute.Values[i].CustomImage != null && !string.IsNullOrWhiteSpace(attribute.Values[i].CustomImage.ImageUri))
                        {
                            attribute.Values[i].CustomImage = new ShopeeProImage(SaveImageFrom(attribute.Values[i].CustomImage.ImageUri,
                                $"VImg{i + 1}_", fileList, isDownload, attribute.Values[i].CustomImage.IsWatermark, watermark, product.GetMinPrice()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the path to use for one image: a new file in saveUrl when it is copied,
        /// watermarked or downloaded, or imgUrl itself when it is left as it is. Blank imgUrl or
        /// fileName throws.
        /// </summary>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl,
            bool isDownload, bool isWatermark, ImageWaterMark watermark, double minPrice)
        {
            if (string.IsNullOrWhiteSpace(imgUrl)) throw new Exception("待下载图片地址为空!");

            if (string.IsNullOrWhiteSpace(fileName)) throw new Exception("未指定新保存图片名称!");

            // The extension comes from the URL with any query removed, e.g. a.png?x=1 gives .png,
            // and GetNewFileName uses .jpg when there is none.
            string storeName = GetNewFileName(saveUrl, fileName, Path.GetExtension(imgUrl.Split('?')[0]));
            // CompletionUri is applied before parsing; a string that still isn't an absolute URI
            // is returned unchanged.
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out Uri uri))
            {
                if (uri.IsFile)
                {
                    // 从客户端本地添加水印，保存到资源目录
                    // Auto watermark applies only to a file not already inside saveUrl.
                    if (watermark.Setting != null && (isWatermark || (watermark.Setting.AutoWatermark && !imgUrl.Contains(saveUrl))))
                    {
                        // The watermarked image is drawn straight to storeName from the source
                        // file, so the source itself is left untouched.
                        using (Watermarker waterMarker = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                        {
                            waterMarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), storeName, minPrice);
                        }
                        return storeName;
                    }
                    else if (File.Exists(uri.LocalPath) && !imgUrl.Contains(saveUrl))
                    {
                        File.Copy(uri.LocalPath, storeName);
                        return storeName;
                    }
                    return imgUrl;
                }
                // 自定义图片与采集图片处理
                else if (isDownload)
                {
                    using (WebClient client = new WebClient())
                    {
                        // Remote images are fetched only when isDownload is true. The bytes are
                        // written to storeName first and the watermark is then drawn over that
                        // file; unlike local files, auto watermark here does not check saveUrl.
                        byte[] imgByte = PostWebRequest(uri.AbsoluteUri);
                        File.WriteAllBytes(storeName, imgByte);
                        if (watermark.Setting != null && (isWatermark || watermark.Setting.AutoWatermark))
                        {
                            using (Watermarker waterMarker = new Watermarker(storeName,
                                watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                            {
                                waterMarker.DrawWatermark(watermark.GetWatermarkPromotion(),
                                    watermark.GetWatermarkSetting(), storeName, minPrice);
                            }
                        }
                        return storeName;
                    }
                }
            }
            return imgUrl;
        }


        /// <summary>
        /// Sends a GET with keep-alive and default credentials and returns the whole response body
        /// as bytes; RequestHelper.CreateSecurityProtocol is called before the request is built.
        /// </summary>
        public static byte[] PostWebRequest(string postUrl)
        {
            try
            {
                RequestHelper.CreateSecurityProtocol();
                HttpWebRequest objHttpWebRequest = (HttpWebRequest)WebRequest.Create(postUrl);

                objHttpWebRequest.ProtocolVersion = HttpVersion.Version11;
                objHttpWebRequest.KeepAlive = true;
                objHttpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                // Both values are milliseconds: 100 s for reading or writing the stream and 120 s
                // for getting the response.
                objHttpWebRequest.ReadWriteTimeout = 1000 * 100;
                objHttpWebRequest.Timeout = 1000 * 120;
                objHttpWebRequest.Method = "GET";

                HttpWebResponse objRes = (HttpWebResponse)objHttpWebRequest.GetResponse();
                Stream s = objRes.GetResponseStream();
                MemoryStream ms = new MemoryStream();

                byte[] cache = new byte[1024];
                // Reads up to 1024 bytes at a time until Read returns 0 at the end of the stream;
                // a 2500-byte body takes reads of 1024, 1024 and 452.
                while (true)
                {
                    int r = s.Read(cache, 0, 1024);
                    if (r == 0)
                    {
                        break;
                    }
                    ms.Write(cache, 0, r);
                }

                objRes.Close();
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds prefix plus eight random characters plus extension inside imagePath and draws
        /// again only while a file of that name exists, so an existing image is never overwritten.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string fileName;
            do
            {
                fileName = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + (string.IsNullOrWhiteSpace(extensionName) ? ".jpg" : extensionName));
            } while (File.Exists(fileName));
            return fileName;
        }

        /// <summary>
        /// 下载产品图片的保存路径
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public string GetProductImagePath(string productIdentity)
        {
            // ProductIdentity alone picks the folder, so products sharing an identity also share
            // their image folder.
            return Path.Combine(_imageRootPath, productIdentity);
        }

        /// <summary>
        /// 删除产品旧的资源文件
        /// </summary>
        /// <param name="productIdentity">产品编号</param>
        public bool DeleteProductLocalImage(string productIdentity)
        {
            // A blank identity is treated as nothing to delete and returns true, so an empty
            // identity never resolves to the image root folder.
            if (string.IsNullOrWhiteSpace(productIdentity))
            {
                return true;
            }
            string fileList = GetProductImagePath(productIdentity);
            if (Directory.Exists(fileList))
            {
                // Only top-level files are deleted before Directory.Delete, which removes a folder
                // only when it is empty, so a subfolder makes it throw.
                var strList = Directory.GetFiles(fileList)?.ToList();
                foreach (var file in strList)
                {
                    File.Delete(file);
                }
                Directory.Delete(fileList);
            }
            // True is returned whether or not the folder existed; failures surface as exceptions
            // rather than false.
            return true;
        }
    }
}
