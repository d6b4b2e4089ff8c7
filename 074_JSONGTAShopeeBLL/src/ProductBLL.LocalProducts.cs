/*
 * Downloads or copies product images, stamps a watermark on them and saves them into each
 * product's image folder, then stores the new local paths back on the product. It also saves or
 * updates local Shopee products, keeps a duplicate mark on products that share a subject, pulls
 * product marks from the cloud service, and deletes products. BatchAdd loads each local product,
 * sends every selected image through SaveImageFrom and persists the result with EnsureLocalLatest.
 * SaveOrUpdateLocalProduct matches the incoming product against the in-memory Datas list, writes
 * it through _productDAL and the mapping file, and refreshes Datas. SelectRepeatProducts first
 * clears every duplicate mark and then reapplies it, so it can safely run again after any change
 * to Datas.
 */
using JSON.GTA.API;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using JSON.GTA.WatermarkTemplate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// 返回图片保存地址
        /// </summary>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl, WatermarlTemplat setting, double minPrice)
        {
            if (string.IsNullOrWhiteSpace(imgUrl))
            {
                throw new Exception("待下载图片地址为空!");
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new Exception("未指定新保存图片名称!");
            }

            // The extension comes from the URL with its query string removed, so "a.jpg?w=100"
            // gives ".jpg". The full target path is built by GetNewFileName from saveUrl and the
            // fileName prefix.
            var newfilename = GetNewFileName(saveUrl, fileName, Path.GetExtension(imgUrl.Split('?')[0]));
            Uri uri;
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out uri))
            {
                if (uri.IsFile)
                {
                    // For a file URI nothing is downloaded. The watermark is drawn from the local
                    // source path into newfilename. The promotion and setting data are looked up
                    // by setting.Id and WatermarkType for both the constructor and DrawWatermark.
                    using (Watermarker mark = new Watermarker(uri.LocalPath, WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType)))
                    {
                        mark.DrawWatermark(WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType), newfilename, minPrice);
                    }
                    return newfilename;
                }
                else
                {
                    using (WebClient wc = new WebClient())
                    {
                        // A remote image is first fetched by PostWebRequest and written to
                        // newfilename. The watermarker then opens that same file and draws back
                        // into the same path, so the returned path points at the watermarked
                        // image.
                        var file = PostWebRequest(uri.AbsoluteUri);
                        File.WriteAllBytes(newfilename, file);
                        using (Watermarker mark = new Watermarker(newfilename, WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType)))
                        {
                            mark.DrawWatermark(WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType), newfilename, minPrice);
                        }
                        return newfilename;
                    }
                }
            }
            return imgUrl;
        }

        /// <summary>
        /// Products are handled one at a time. A product counts as failed only at the persistence
        /// check, and task.Message is rewritten after each product so the task shows running
        /// totals.
        /// </summary>
        public void BatchAdd(DownLoadWatermark[] downLoads, ShopeeProductSimply[] shopeeProductItems, WatermarlTemplat setting, GTATask task)
        {
            task.Message = "正在执行添加水印";
            var total = shopeeProductItems.Length;
            int successCount = 0;
            int errorcount = 0;
            foreach (var item in shopeeProductItems)
            {
                var entity = this.QureyLocalProductById(item.ProLocalId);  //得到产品 包括图片

                //先检查文件夹是否存在
                var path = GetProductImagePath(entity.ProductIdentity);   //获取产品图片保存路径
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);       //创建产品图片保存路径
                }

                // ProvideImg and MainImg both lead into the product-image branch, and MainImg
                // narrows it to the first image only.
                if (downLoads.Contains(DownLoadWatermark.ProvideImg) || downLoads.Contains(DownLoadWatermark.MainImg)) //如果包含商品图片 会包括主图
                {
                    if (entity.Images != null && entity.Images.Any())
                    {
                        var images = entity.Images;
                        var loopcount = images.Length;
                        if (downLoads.Contains(DownLoadWatermark.MainImg))
                        {
                            // MainImg takes priority even when ProvideImg is also requested. With
                            // 5 images, only images[0] is replaced, using the prefix "PImg1_".
                            loopcount = 1;
                        }

                        for (int i = 0; i < loopcount; ++i)
                        {
                            // The prefix index is one-based, so the third image gets "PImg3_". The
                            // product's minimum price is passed to the watermark drawing.
                            images[i].ImageUri = SaveImageFrom(entity.Images[i].ImageUri, string.Format("PImg{0}_", i + 1), path, setting, entity.GetMinPrice());
                        }
                        entity.Images = images;
                    }
                }
                if (downLoads.Contains(DownLoadWatermark.SizeChart))   //如果包含尺寸图片
                {
                    if (!string.IsNullOrWhiteSpace(entity.SizeChart))
                    {
                        // The size-chart file name takes its index from the image count, so with 5
                        // product images it becomes "SImg6_". A null entity.Images counts as
                        // zero images.
                        entity.SizeChart = SaveImageFrom(entity.SizeChart, string.Format("SImg{0}_", (entity.Images?.Length ?? 0) + 1), path, setting, entity.GetMinPrice());
                    }
                }
                if (downLoads.Contains(DownLoadWatermark.VariationImg)) //如果包含变体图片
                {
                    // This branch is entered only when at least one variation value has a
                    // CustomImage. Null values are skipped in this check through the ?. operator.
                    if (entity.VariationAttr?.Contains(s => s.Values.Contains(i => i?.CustomImage != null)) == true)
                    {
                        foreach (var varAttr in entity.VariationAttr)
                        {
                            for (int j = 0; j < varAttr.Values.Count(); j++)
                            {
                                // A value is saved only when its CustomImage has a non-blank URI.
                                // It is then replaced by a new ShopeeProImage that wraps the saved
                                // path. The index j restarts for each attribute, so the final file
                                // name is left to GetNewFileName.
                                if (varAttr.Values[j].CustomImage != null && !string.IsNullOrWhiteSpace(varAttr.Values[j].CustomImage.ImageUri))
                                {
                                    varAttr.Values[j].CustomImage = new ShopeeProImage(SaveImageFrom(varAttr.Values[j].CustomImage.ImageUri, string.Format("VImg{0}_", j + 1), path, setting, entity.GetMinPrice()));
                                }
                            }
                        }
                    }
                }
                // A product counts as a success only when the downLoads check passes and
                // EnsureLocalLatest returns true. Otherwise it counts as a failure.
                if (downLoads.IsEmptyAndGreaterThanZero() && EnsureLocalLatest(entity, true, true))
                {
                    successCount++;
                }
                else
                {
                    errorcount++;
                }
                task.Message = string.Format(@"{0}添加水印任务{1}个产品数据,成功{2}，失败{3}", CurrentShop.Nickname, total, successCount, errorcount);
            }
        }

        /// <summary>
        /// 是否支持尺寸表
        /// </summary>
        private bool SupportSizeChart(long categoryId)
        {
            // CNSC-type stores ask the CNSC product API, and every other store type asks the
            // regular product API.
            if (this.ShopeeStoreType == StoreType.Cnsc)
            {
                return _productCnscApi.SupportSizeChart(CurrentShop, categoryId);
            }
            return _productAPI.SupportSizeChart(CurrentShop, categoryId);
        }

        /// <summary>
        /// 管理产品对应类目属性的映射信息。
        /// <para>
        /// 新产品保存映射文件，更新产品时删除映射文件。
        /// </para>
        /// </summary>
        public void SaveMappingFile(OnlineShop shop, ShopeeProduct product)
        {
            // Only a product that has a positive local id, no online ProductId and mapping info
            // gets a mapping file saved. Every other case clears CaptureMappingInfo on the object
            // and deletes the file, including a new product whose mapping info is null.
            if (product.ProLocalId > 0 && product.ProductId == null && product.CaptureMappingInfo != null)    //新产品
            {
                CaptureMappingFileBLL.SaveMappingFile(shop, product.ProLocalId, product.CaptureMappingInfo);   //保存映射文件
            }
            else                                                                                                //更新产品，此时不需要保存映射文件
            {
                product.CaptureMappingInfo = null;

                CaptureMappingFileBLL.DeleteMappingFile(shop, product.ProLocalId);  //删除映射文件
            }
        }

        private bool SaveOrUpdateLocalProduct(ShopeeProduct product, bool isCover = true, bool isDownloadImg = false)
        {
            try
            {
                // Only the first category returned for the id is used. Its name replaces the
                // product's displayed category name, and its id decides size-chart support.
                ProductCategory category = this._productCategoryBLL.SelectCategory(product.CategoryId)?.FirstOrDefault();
                if (category != null)      //先查找本地的类目 以后类目显示名称进行替换
                {
                    product.CategoryName = category.CatetoryName;
                    product.IsSuppSizechart = this.SupportSizeChart(category.CategoryId);      //判断该产品类目是否支持尺寸表
                }
                else
                {
                    // With no local category the name becomes the fixed prefix plus the id, for
                    // example "未知类目123". IsSuppSizechart keeps whatever value it already had.
                    product.CategoryName = string.Format("未知类目{0}", product.CategoryId);
                }

                ShopeeProductSimply entity = null;
                //如果当前操作的产品 是采集的 采集时产品ID为0 本地ID不为0
                if (product.ProLocalId > 0)
                {
                    // The local id is tried first because captured products have a local id but no
                    // online ProductId.
                    entity = this.Datas.FirstOrDefaultForThread(f => f.ProLocalId == product.ProLocalId);
                }
                if (entity == null)
                {
                    //如果当前操作的产品ID不为空 可能是本地已经存在此产品数据的编辑操作
                    if (product.ProductId != null)
                    {
                        // If there is no match by local id, the online ProductId is tried next.
                        // ProductIdentity is copied from the match, or becomes null when nothing
                        // matches, which causes a new identity to be created below.
                        entity = this.Datas.FirstOrDefaultForThread(f => f.ProductId == product.ProductId);
                        product.ProductIdentity = entity?.ProductIdentity;
                    }
                }

                if (product.Variations != null && product.Variations.Any())
                {
                    // When variations exist, the product stock is replaced by the sum of the
                    // variation stocks.
                    product.Stock = product.Variations.Sum(t => t.Stock);
                }

                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                {
                    // The new identity is a GUID with its dashes removed, which gives 32 hex
                    // characters. It is assigned before the image download so the image folder can
                    // be resolved.
                    product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                }

                //在编辑、下载图片的时候，需要把产品的本地Id和identity传入
                this.DownloadProductImages(product, isDownloadImg);

                //本地数据库中相同的产品 则替换
                if (entity != null)
                {
                    // In cover mode the whole incoming product overwrites the stored row, but it
                    // takes the existing local id so the update targets that row.
                    if (isCover)
                    {
                        product.ProLocalId = entity.ProLocalId;
                        this._productDAL.UpdateProduct(product);
                        this.SaveMappingFile(CurrentShop, product);   //保存映射文件
                        ShopeeProductSimply shopeeProductSimply = ShopeeProductSimply.ProductConverSimply(product);
                        // The list entry with the same ProLocalId is replaced, or a new entry is
                        // added if there is none.
                        this.Datas.InsertOrReplaceForThread(shopeeProductSimply, (x, y) => x.ProLocalId == y.ProLocalId);
                        this.SelectRepeatProducts();
                        this.retrieveProduct(product);
                        return true;
                    }
                    else
                    {
                        // Without cover mode the stored product is reloaded and only the online
                        // status and the two online times are copied onto it. Everything else
                        // keeps its stored value. The mapping-file decision still uses the
                        // incoming product.
                        ShopeeProduct shopeeProduct = QureyLocalProductById(entity.ProLocalId);
                        shopeeProduct.OnlineStatus = product.OnlineStatus;
                        shopeeProduct.OnlineCreateTime = product.OnlineCreateTime;
                        shopeeProduct.OnlineUpdateTime = product.OnlineUpdateTime;

                        this._productDAL.UpdateProduct(shopeeProduct);
                        this.SaveMappingFile(CurrentShop, product);   //保存映射文件
                        ShopeeProductSimply shopeeProductSimply = ShopeeProductSimply.ProductConverSimply(shopeeProduct);
                        this.Datas.InsertOrReplaceForThread(shopeeProductSimply, (x, y) => x.ProLocalId == y.ProLocalId);
                        this.SelectRepeatProducts();
                        this.retrieveProduct(product);
                        return true;
                    }
                }
                else
                {
                    // A product with no match is saved as a new row. This path does not call
                    // SelectRepeatProducts, unlike the two update paths.
                    this._productDAL.SaveProduct(product);
                    this.SaveMappingFile(CurrentShop, product);   //保存映射文件
                    ShopeeProductSimply shopeeProductSimply = ShopeeProductSimply.ProductConverSimply(product);
                    this.Datas.InsertOrReplaceForThread(shopeeProductSimply, (x, y) => x.ProLocalId == y.ProLocalId);
                    this.retrieveProduct(product);
                    return true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A task is queued only when productInfos has items. The task itself checks this again
        /// when it runs.
        /// </summary>
        public void DowmloadProductMarkTasks()
        {
            if (productInfos != null && productInfos.Any())
                TaskEngine.AddTask(new GTATask(@"同步产品云服务器标记...", new Action<GTATask>(DowmloadProductMarks), true));
        }

        private void DowmloadProductMarks(GTATask task)
        {
            if (productInfos != null && productInfos.Any())
            {
                int successCount = 0;
                int errorCount = 0, successMarkCount = 0;
                List<long> errorProductIds = new List<long>();

                foreach (var product in productInfos)
                {
                    try
                    {
                        task.CheckIsPause();
                        // successCount is a progress counter that goes up before each request, so
                        // it counts attempts rather than successes.
                        task.Message = string.Format("正在同步第 {0}/{1} 个产品的标记…", successCount + 1, productInfos.Count);
                        successCount++;
                        // A product with no online ProductId is looked up with id 0.
                        var productMark = ApiClient.GetProductClient().SelectProductMark(CurrentShop.ShopId, product.ProductId.GetValueOrDefault());
                        if (productMark != null && productMark.MarkItems != null && productMark.MarkItems.Any())
                        {
                            List<MarkItem> markItems = new List<MarkItem>();

                            foreach (var seqId in productMark.MarkItems)
                            {
                                // Each SeqId from the cloud is matched to a local mark definition.
                                // Ids with no local match are dropped without notice.
                                var markItem = MarkBLL.Instance.ProductMarks.FirstOrDefault(t => t.Value != null && seqId == t.Value.SeqId);
                                if (markItem != null)
                                {
                                    markItems.Add(markItem);
                                }
                            }

                            if (markItems != null && markItems.Any())
                            {
                                // The cloud marks replace the product's whole mark collection
                                // instead of being merged into it.
                                product.Marks = new MarkCollection(markItems.Select(s => s.Value));

                                ShopeeProductSimply simply = ShopeeProductSimply.ProductConverSimply(product);
                                if (SaveProductMarks(simply))
                                {
                                    successMarkCount++;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception in the try block, including one from the pause check,
                        // counts this product as failed and records its id. The loop then goes on
                        // to the next product.
                        errorCount++;
                        errorProductIds.Add(product.ProductId.GetValueOrDefault());
                    }
                }

                if (errorCount > 0)
                    task.Message = $"成功同步【{successMarkCount}】个产品的标记，失败:{errorCount},产品Id如下:{string.Join(",", errorProductIds)}";
                else
                    task.Message = $"成功同步【{successMarkCount}】个产品的标记,其中【{productInfos.Count - successMarkCount}】个产品云服务器中不存在标记";
            }
        }

        public void SelectRepeatProducts()
        {
            //清除重复标记
            BatchRemoveRepeatMark();
            if (Datas != null && Datas.Count() > 0)
            {
                // Products are grouped by trimmed subject, so "A " and "A" fall into the same
                // group. Blank subjects are never treated as duplicates.
                var repeatProduct = Datas.Where(m => !string.IsNullOrWhiteSpace(m.Subject)).GroupBy(m => m.Subject.Trim()).Where(m => m.Count() > 1);
                if (repeatProduct != null && repeatProduct.Count() > 0)
                {
                    foreach (var group in repeatProduct.ToArray())
                    {
                        var tempList = group.OrderBy(s => s.ProLocalId).ToList();
                        // When a group mixes products with and without an online ProductId, the
                        // online product with the lowest local id is kept unmarked. For local ids
                        // 3 (offline), 5 and 7 (online), 5 is kept and 3 and 7 are marked.
                        if (tempList.Select(s => s.ProductId.HasValue).Distinct().Count() > 1)   //有已下架的，保留一个已上架的
                        {
                            var exists = tempList.Where(s => s.ProductId.HasValue);
                            if (exists.Count() >= 1)
                            {
                                tempList.Remove(exists.ElementAt(0));
                            }
                        }
                        else                                                                    //无已下架，保留第一项
                        {
                            // When all products in the group share the same online state, the one
                            // with the lowest local id is kept unmarked.
                            tempList.RemoveAt(0);
                        }
                        foreach (var item in tempList.ToArray())
                        {
                            // The duplicate mark is the Item-type mark with SeqId 8. If no such
                            // mark is defined, no product in the group gets marked.
                            var repeatMark = MarkBLL.Instance.Items.ToArray().FirstOrDefault(m => m.MType == MarkType.Item && m.SeqId == 8);

                            List<MemberMark> memberMarks = new List<MemberMark>();
                            if (item.Marks != null)
                            {
                                memberMarks = new List<MemberMark>(item.Marks);
                            }
                            if (!memberMarks.Any(m => m.SeqId == 8) && repeatMark != null)
                            {
                                // The mark goes to the front of the list, and a new MarkCollection
                                // is assigned instead of changing the old one in place.
                                memberMarks.Insert(0, repeatMark);
                                item.Marks = new MarkCollection(memberMarks);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 批量清除重复标记
        /// </summary>
        private void BatchRemoveRepeatMark()
        {
            if (Datas != null && Datas.Count() > 0)
            {
                // Stripping SeqId 8 from every product first means a product that is no longer a
                // duplicate loses its old mark before the groups are rebuilt.
                var items = Datas.Where(m => m.Marks != null && m.Marks.Any(p => p.SeqId == 8)).ToArray();
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        List<MemberMark> memberMarks = new List<MemberMark>(item.Marks);
                        memberMarks.RemoveAll(p => p.SeqId == 8);
                        item.Marks = new MarkCollection(memberMarks);
                    }
                }
            }
        }

        public bool DeleteProduct(params ShopeeProductSimply[] proSimply)
        {
            var total = proSimply.Length;

            // Rows are deleted from the database first. Datas and the mapping files change only
            // when that call returns true; otherwise the method returns false and nothing in
            // memory is touched.
            if (this._productDAL.DeleteProduct(proSimply.Select(s => s.ProLocalId).ToArray()))
            {
                for (int i = 0; i < proSimply.Length; i++)
                {
                    this.WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, total);
                    this.Datas.RemoveForThread(proSimply[i]);
                    CaptureMappingFileBLL.DeleteMappingFile(CurrentShop, proSimply[i].ProLocalId);  //删除产品时，同时删除其映射文件
                }
                // Removing products can leave a subject with only one product, so the duplicate
                // marks are worked out again from scratch.
                this.SelectRepeatProducts();    //删除后重新检验重复产品
                return true;
            }
            return false;
        }
    }
}
