/*
 * Publishes local products to the shop and pulls the shop's products back into local storage. For
 * publishing, each product's images are uploaded, then it is sent through the product API, and its
 * capture mapping, category cascade, size chart and block stock are updated. The local image
 * folders are then removed and the result is saved locally. For downloading, a background task
 * pages through the API per online status and merges each product's statuses across pages. It
 * saves products locally unless unsaved local edits exist, and finally runs SelectRepeatProducts
 * through ThreadProxy. An IsDownloadProductIng flag keeps a second sync task from starting while
 * one runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.Entity;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using GTA.Collect.Model;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.BLL
{
    /// <summary> 产品BLL </summary>
    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// 发布产品
        /// </summary>
        /// <param name="products"></param>
        /// <param name="task"></param>
        public void ReleaseProductBatch(ChoiceProductInfo[] products, GTATask task)
        {
            // Products are released one after another on the calling thread, and each one's
            // outcome is recorded on the product itself, not returned here.
            task.Message = "正在获取产品信息";
            foreach (var p in products)
            {
                releaseProduct(p, task);
            }

            // Success is counted as any LocalState other than PublishFail. Products are not sorted
            // by outcome, so the counts come only from these two filters over the same array.
            task.Message = string.Format("{0}批量发布{1}个产品-成功{2}个，失败{3}个", CurrentShop.Nickname, products.Length,
                products.Where(o => o.LocalState != ChoiceLocalState.PublishFail).Count(),
                products.Where(o => o.LocalState == ChoiceLocalState.PublishFail).Count());
        }

        /// <summary>
        /// 发起发布产品请求
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool releaseProduct(ChoiceProductInfo item, GTATask task)
        {
            // A non-empty Error from earlier validation skips every remote call, marks the product
            // as failed and copies that text into ErrorMessage.
            if (item.Error.IsEmpty())
            {
                try
                {
                    // The upload manager is cleared before each product so images queued for a
                    // previous product are not uploaded with this one.
                    imageUploadManager.Clear();
                    imageUploadManager.UpLoadImages(item, task);

                    // A false return from Publish skips only the mapping save. The category, size
                    // chart, stock and image steps below still run, and the product is still
                    // marked as pending approval.
                    if (_productAPI.Publish(item, CurrentShop))
                    {
                        MappingManager.SaveMapping(item.CaptureMappingInfo);
                    }

                    ProductCategoryBLL.UpdateCarCascade(item);
                    // Size chart and stock failures are caught inside these methods and appended
                    // to ErrorMessage, so publishing still counts as a success. An earlier message
                    // is cleared first, so only this release's failures are kept.
                    item.ErrorMessage = string.Empty;
                    // The size chart update runs before the stock update, so when both fail the
                    // success prefix is added once and the stock failure is appended after a
                    // comma.
                    this.UpdateSizeChartId(item);
                    this.UpdateInventor(item);

                    // Local image folders are deleted only after the remote steps have succeeded.
                    // A throw anywhere above leaves the images on disk for a retry.
                    DeleteProductLocalImage(item);

                    item.OnlineState = ChoiceOnlineState.PENDING_APPROVAL;
                    item.LocalState = ChoiceLocalState.产品;
                }
                catch (Exception ex)
                {
                    // Any exception from upload, publish or the follow-up steps lands here. The
                    // product is marked as failed and carries the exception message in place of
                    // any earlier text.
                    item.LocalState = ChoiceLocalState.PublishFail;
                    item.ErrorMessage = ex.Message;
                }
            }
            else
            {
                item.LocalState = ChoiceLocalState.PublishFail;
                item.ErrorMessage = item.Error;
            }

            // The product is saved locally on every path, success or failure, so the stored state
            // matches what the batch summary reports.
            this.SaveOrUpdateLocalProduct(item);
            return item.LocalState != ChoiceLocalState.PublishFail;
        }


        /// <summary>
        /// Skipped when the product has no ProductId. A failure does not throw: it is appended to
        /// ErrorMessage with the publish-success prefix, unless that prefix is already present.
        /// </summary>
        private void UpdateSizeChartId(ChoiceProductInfo product)
        {
            if (product.ProductId != null)
            {
                try
                {
                    this._productQmAPI.EditSizeChartId(product.ProductId.Value, product.SizeChartId);
                }
                catch (Exception em)
                {
                    // The null-conditional check treats a null ErrorMessage as having no prefix,
                    // and += on a null string then yields just the appended text.
                    if (product.ErrorMessage?.Contains("发布产品成功") == true)
                    {
                        product.ErrorMessage += "，尺码模板更新失败" + em.Message;
                    }
                    else
                    {
                        product.ErrorMessage += "发布产品成功，尺码模板更新失败" + em.Message;
                    }
                }

            }
        }


        private void UpdateInventor(ChoiceProductInfo product)
        {
            // Stock is pushed only for products that have a ProductId and are of type BLOCK_STOCK.
            // Other stock types are left as the publish call set them.
            if (product.ProductId != null && product.ProductType == ProductStockType.BLOCK_STOCK)
            {
                var list = new List<ChoiceProductStocks>();
                if (product.SkuPriceList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in product.SkuPriceList)
                    {
                        // SKUs with SkuId 0 or below are skipped. For example, a SKU whose
                        // warehouse stocks have sellable quantities 0 and 5 is sent with only the
                        // entry holding 5.
                        if (item.SkuWarehouseStocks.IsEmptyAndGreaterThanZero() && item.SkuId > 0)
                        {
                            if (item.SkuWarehouseStocks.Where(o => o.SellableQuantity > 0).ToArray().IsEmptyAndGreaterThanZero())
                            {
                                list.Add(new ChoiceProductStocks()
                                {
                                    SkuId = item.SkuId,

                                    SkuWarehouseStocks = item.SkuWarehouseStocks.Where(o => o.SellableQuantity > 0)
                                    .ToArray()

                                });
                            }
                           
                        }
                    }
                }

                // When no SKU qualifies, UpdateStocks is not called at all, so a product with zero
                // sellable stock everywhere makes no stock request.
                if (list.IsEmptyAndGreaterThanZero())
                {
                    try
                    {
                        this._productAPI.UpdateStocks(list.ToArray(), product.ProductId.Value);
                    }
                    catch (Exception em)
                    {
                        if (product.ErrorMessage?.Contains("发布产品成功") == true)
                        {
                            product.ErrorMessage += "，库存更新失败" + em.Message;
                        }
                        else
                        {
                            product.ErrorMessage += "发布产品成功，库存更新失败" + em.Message;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 发布产品
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ReleaseProduct(ChoiceProductInfo Value)
        {
            // Passes a null task to the shared release path, which in turn hands that null to the
            // image upload manager.
            return releaseProduct(Value, null);
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="Datas"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Video(byte[] Datas, string key)
        {
            // Passes the bytes and key straight to the video upload API and returns its result.
            return this._productQmAPI.UgcProductVideoUpload(Datas, key);
        }

        /// <summary>
        /// 删除本地关于图片的缓存
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool DeleteProductLocalImage(ChoiceProductInfo product)
        {
            string path = GetProductImagePath(product);

            // Each of the four image kinds has its own subfolder under the product's image path
            // from GetProductImagePath.
            var images = new List<string>
            {
                Path.Combine(path, ChoiceProductInfo.eImages.PImg.ToString()),
                Path.Combine(path, ChoiceProductInfo.eImages.SImg.ToString()),
                Path.Combine(path, ChoiceProductInfo.eImages.DImg.ToString()),
                Path.Combine(path, ChoiceProductInfo.eImages.SDImg.ToString())
            };

            foreach (var item in images)
            {
                // A missing subfolder is skipped. Files are deleted first because Directory.Delete
                // without the recursive flag needs an empty folder, and it would still throw if a
                // nested folder existed.
                if (global::System.IO.Directory.Exists(item))
                {
                    var files = global::System.IO.Directory.GetFiles(item)?.ToList();
                    foreach (var file in files)
                    {
                        File.Delete(file);
                    }
                    global::System.IO.Directory.Delete(item);
                }
            }

            // The result is true whenever no exception escapes. A failed file or folder delete
            // throws to the caller.
            return true;
        }


        /// <summary>
        /// 表示是否正在下载产品，防止用户重复操作
        /// </summary>
        public bool IsDownloadProductIng { get; set; }

        /// <summary>
        /// 同步所有产品，发布任务
        /// </summary>
        internal GTATask DownloadProduct(bool isConver)
        {
            // The flag is set before the task is queued and is cleared only by Task_TaskCompleted,
            // so a second call in between shows a message and returns null.
            if (!this.IsDownloadProductIng)
            {
                this.IsDownloadProductIng = true;
                // The task runs DownloadAll with isConver as the cover flag and a null online
                // state, which means every default status is synced.
                var task = new GTATask(string.Format(Lang.SyncAllProducts, CurrentShop), new Action<bool, ChoiceOnlineState?, GTATask>(this.DownloadAll), true, true, isConver, null);
                TaskEngine.AddTask(task);
                task.TaskCompleted += Task_TaskCompleted;

                return task;
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("正在执行同步产品任务，请稍后重试！");
                return null;
            }
        }

        private void Task_TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.IsDownloadProductIng = false;
        }

        public void DownloadAll(bool isCover, ChoiceOnlineState? onlineStatu, GTATask task)
        {
            // A null status becomes an empty array, which NewDownloadAll reads as meaning its five
            // default statuses.
            if (onlineStatu != null)
            {
                NewDownloadAll(isCover, new ChoiceOnlineState[] { onlineStatu.Value }, task);
            }
            else
            {
                NewDownloadAll(isCover, new ChoiceOnlineState[] { }, task);
            }

        }

        /// <summary>
        /// Only the first status in the array is used as a filter. With no status given, every
        /// local product that has a ProductId is returned.
        /// </summary>
        List<long> FindProductIds(ChoiceOnlineState[] onlineStatus)
        {
            ChoiceOnlineState? newStatus = null;
            if (onlineStatus != null && onlineStatus.Any())
            {
                newStatus = onlineStatus.FirstOrDefault();
            }

            List<long> ids = new List<long>();

            foreach (var p in Datas)
            {
                if (p.ProductId != null)
                {
                    if (newStatus != null)
                    {
                        // A product is skipped unless all of its state bits lie within the filter.
                        // For example, a filter of ONLINE and a state of ONLINE|PENDING_APPROVAL
                        // gives ONLINE, which does not equal the state, so the product is skipped.
                        // A null state makes both sides null, so that product is kept.
                        if ((newStatus & p.OnlineState) != p.OnlineState)
                        {
                            continue;
                        }
                    }

                    ids.Add(p.ProductId.Value);
                }
            }
            return ids;
        }

        bool IsExistUpdatedProduct(long productId)
        {
            // Reports whether a local copy with this ProductId is in any state other than 产品,
            // which marks local changes that a non-cover sync must not overwrite.
            return Datas.ToList().Contains(p =>
            {
                return p.LocalState != ChoiceLocalState.产品 && p.ProductId == productId;
            });
        }

        /// <summary>
        /// 同时获取在线和未上线的货
        /// </summary>
        /// <param name="isCover"></param>
        /// <param name="onlineStatus"></param>
        /// <param name="task"></param>
        public void NewDownloadAll(bool isCover, ChoiceOnlineState[] onlineStatus, GTATask task)
        {
            List<ChoiceProductInfo> apps = new List<ChoiceProductInfo>();
            int errorCount = 0;
            // FindProductIds reads Datas, so it is run through the synchronization context's Send,
            // which waits for it to finish.
            List<long> deletedIds = AppContext.asyncOperation.SynchronizationContext.Send(new Func<ChoiceOnlineState[], List<long>>
            (FindProductIds), onlineStatus);

            //如果是在线状态的产品
            ChoiceOnlineState[] onlineStatuses;
            if (onlineStatus != null && onlineStatus.Any())
            {
                onlineStatuses = onlineStatus;
            }
            else
            {
                onlineStatuses = new ChoiceOnlineState[] { ChoiceOnlineState.ONLINE, ChoiceOnlineState.已归档, ChoiceOnlineState.VIOLATION_QC_FAILED, ChoiceOnlineState.PENDING_APPROVAL, ChoiceOnlineState.PENDING_LAUNCH };
            }

            ObservableCollection<FailureDetailsEntity> errors = new ObservableCollection<FailureDetailsEntity>();
            Dictionary<ChoiceOnlineState, long[]> publishedProductsDictionary = new Dictionary<ChoiceOnlineState, long[]>();
            int count = 0;
            // The statuses are queried one by one. The page loop starts with pageCount 1 so the
            // first request can learn the real total.
            foreach (var os in onlineStatuses)
            {
                int recordCount = 0;
                int pageCount = 1;
                int completeCount = 1;
                List<long> pulishedIds = new List<long>();
                for (int i = 1; i <= pageCount; i++)
                {
                    task.CheckIsPause();

                    if (i == 1)
                    {
                        task.Message = $"第1/2步，正在获取“{os.GetDisplayName()}”状态下的产品……";
                    }
                    // Errors from each page are gathered into the shared errors collection, which
                    // later becomes the task's data and sets the failure count.
                    var pageProducts = _productAPI.ProductList(i, out recordCount, ProductBLL.PageSize, os, detailsEntities: errors);


                    if (pageProducts.Any())
                    {
                        foreach (var item in pageProducts)
                        {
                            // A product already returned under an earlier status gets that status
                            // OR'd in. For example, an id listed under ONLINE and now seen under
                            // PENDING_APPROVAL ends as ONLINE|PENDING_APPROVAL.
                            if (publishedProductsDictionary.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var publishedProducts in publishedProductsDictionary)
                                {
                                    if (publishedProducts.Value.Contains(item.ProductId ?? 0))
                                    {
                                        if (item.OnlineState != null)
                                        {
                                            item.OnlineState = item.OnlineState | publishedProducts.Key;
                                        }
                                        else
                                        {
                                            item.OnlineState = publishedProducts.Key;
                                        }
                                    }
                                }
                            }
                            if (item.OnlineState != null) item.OnlineState = item.OnlineState | os;

                            else item.OnlineState = os;
                            task.Message = String.Format($"第1/2步，正在获取“{os.GetDisplayName()}”状态下的产品……(第{completeCount++}，共{recordCount}个产品)");
                            count++;
                            // With cover on, every product is saved. Otherwise the UI context is
                            // asked whether a local copy holds unsaved changes, and such a product
                            // is neither saved nor added to apps. The call to ProductId.Value
                            // requires every API result to carry an id.
                            if (isCover || !AppContext.asyncOperation.SynchronizationContext.Send(new Func<long, bool>(IsExistUpdatedProduct), item.ProductId.Value))
                            {
                                this.SaveOrUpdateLocalProduct(item, isCover);
                                apps.Add(item);
                            }

                            //移除已抓取产品，剩下就是待删除产品
                            deletedIds.Remove(item.ProductId.Value);
                            pulishedIds.Add(item.ProductId.Value);
                        }
                    }
                    // The page count is recomputed after every page as a ceiling division. With 45
                    // records and a PageSize of 20, (45 + 19) / 20 = 3 pages. A total of 0 ends
                    // the loop after the first page.
                    pageCount = (recordCount + ProductBLL.PageSize - 1) / ProductBLL.PageSize;

                }
                // Only statuses that returned at least one product are recorded for merging into
                // later statuses.
                if (pulishedIds.IsEmptyAndGreaterThanZero())
                {
                    publishedProductsDictionary.Add(os, pulishedIds.ToArray());
                }
            }
            // errorCount is 0, so fCount equals the number of collected errors.
            int fCount = errors.Count() - errorCount;

            string isRemove = string.Empty;

            if (errors.Any())
            {
                task.Data = errors;
                task.Message = string.Format($"产品同步已完成，共同步产品{count}个，同步失败{fCount}个{isRemove}。");
            }
            else
            {
                task.Message = string.Format($"产品同步已完成，共同步产品{count}个{isRemove}。");
            }

            // SelectRepeatProducts is started through ThreadProxy after the summary message has
            // been set.
            ThreadProxy.Execute(new Action(SelectRepeatProducts));
        }


        /// <summary>
        /// 保存产品映射文件
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="product"></param>
        public void SaveMappingFile(OnlineShop shop, ChoiceProductInfo product)
        {
            // A mapping file is kept only for a product that exists locally (ProLocalId above 0),
            // has not been published (no ProductId) and has mapping info. In every other case the
            // in-memory mapping is cleared and the file is deleted.
            if (product.ProLocalId > 0 && !product.ProductId.HasValue && product.CaptureMappingInfo != null)
            {
                //当产品是本地产品，并且为执行发布时，保存产品映射文件
                CaptureMappingFileBLL.SaveMappingFile(shop, product.ProLocalId, product.CaptureMappingInfo);
            }
            else
            {
                product.CaptureMappingInfo = null;
                CaptureMappingFileBLL.DeleteMappingFile(shop, product.ProLocalId);
            }
        }
        /// <summary>
        /// 确认本地产品保存或者更新到最新状态。
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isConver">是否覆盖本地已经存在的货</param>
        /// <returns></returns>
        public bool EnsureLocalLatest(ChoiceProductInfo product, bool isConver = true, bool isVerifierError = true, bool isDownloadImg = false, DownLoadWatermark[] downLoadImageWay = null)
        {
            try
            {
                // Validation either throws or returns true. With isVerifierError false, the state
                // is left unchanged.
                if (isVerifierError && Validation(product))
                {
                    // 无错 is promoted to 产品. A 产品 that already has a ProductId becomes Draft, which
                    // separates edited published products from untouched ones.
                    if (product.LocalState == ChoiceLocalState.无错)
                    {
                        product.LocalState = ChoiceLocalState.产品;
                    }
                    else if (product.LocalState == ChoiceLocalState.产品)
                    {
                        if (product.ProductId != null)
                        {
                            product.LocalState = ChoiceLocalState.Draft;
                        }
                    }
                }
                // SubjectList is rebuilt from Subject and LocaleType before every save, so the
                // list follows the current subject text.
                product.SubjectList = ChoiceProductInfo.SetSubject(product.SubjectList, product.Subject, product.LocaleType);
                return this.SaveOrUpdateLocalProduct(product, isConver, isDownloadImg, downLoadImageWay, false);
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 确认本地产品正确性
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool Validation(ChoiceProductInfo info)
        {
            if (info == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            var errors = new List<string>();
            // Problems are collected first, then reported together, so one exception lists every
            // issue.
            if (!string.IsNullOrWhiteSpace(info.Error))
            {
                errors.Add(info.Error);
            }
            if (info.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                // Market images are checked only when the list passes IsEmptyAndGreaterThanZero.
                // Any null entry or blank Url adds the error once.
                if (info.MarketImageList.Contains(o => string.IsNullOrWhiteSpace(o?.Url)))
                {
                    errors.Add("营销图片不能为空");
                }
            }
            if (string.IsNullOrWhiteSpace(info.DisplayDatas))
            {
                errors.Add("详情描述不能为空");
            }
            if (errors.IsEmptyAndGreaterThanZero())
            {
                // Distinct removes repeats, such as the same text arriving through info.Error and
                // a check, before the lines are joined with CRLF.
                throw new Exception(string.Join("\r\n", errors.Distinct()));
            }
            return true;
        }

        /// <summary>
        /// 获取本地产品的图片位置
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public string GetProductImagePath(ChoiceProductInfo product)
        {
            // ProductIdentity names the folder when it is set. Otherwise the local id is used, so
            // a product with ProLocalId 42 maps to the folder 42 under _imageRootPath.
            var id = product.ProductIdentity;
            if (product.ProductIdentity == null)
            {
                id = product.ProLocalId.ToString();
            }
            return Path.Combine(_imageRootPath, id);
        }

        /// <summary>
        /// 验证图片是否全部存在。
        /// </summary>
        /// <param name="imgUrls"></param>
        /// <returns></returns>
        private bool ValidationImageExists(List<string> imgUrls)
        {
            if (imgUrls != null && imgUrls.Any())
            {
                // Entries matching the http/https pattern are treated as remote and are not
                // checked. If every entry is remote, the method returns true at once.
                var urls = imgUrls.Where(w => !Regex.IsMatch(w, @"^(http|https)://*.*"))?.ToList();

                if (urls.Count == 0)
                {
                    return true;
                }

                var noExists = new List<string>();
                foreach (var item in urls)
                {
                    var uri = item.CompletionUri();
                    // Only values that form an absolute file URI after CompletionUri are checked
                    // on disk. Any other form passes without a check.
                    if (Uri.TryCreate(uri, UriKind.Absolute, out Uri uriResult) && uriResult.IsFile)
                    {
                        if (!File.Exists(uriResult.LocalPath))
                        {
                            noExists.Add(uriResult.LocalPath);
                        }
                    }
                }
                if (noExists.Count > 0)
                {
                    // All missing local paths are listed in one exception, one per line. When
                    // nothing is missing, the method returns true.
                    throw new Exception("请确认产品图片是否全部存在，未找到图片：" + string.Join("\r\n", noExists));
                }
            }
            return true;
        }
    }
}
