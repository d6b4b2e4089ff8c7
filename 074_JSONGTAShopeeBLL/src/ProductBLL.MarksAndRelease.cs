/*
 * Validates and saves local Shopee products, keeps member marks on product lists, and publishes
 * products online. The mark methods share one pattern. Each builds a map from ProLocalId to a new
 * mark list for the products it changes and writes that map with _productDAL.SetMark. Only if the
 * write succeeds does it copy the lists onto the in-memory objects through UpdateMemoryDatas. The
 * *Service methods push mark changes to the remote product client separately. Publishing sends
 * each call to the CNSC API or the regular API by store type, and records any thrown error on the
 * product with Failed status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Checks a product, adjusts its local status and condition, then saves it through
        /// SaveOrUpdateLocalProduct, whose result is returned.
        /// </summary>
        public bool EnsureLocalLatest(ShopeeProduct product, bool isConver = true, bool isVerifierError = true)
        {
            try
            {
                if (product == null)
                {
                    throw new Exception("产品信息不能为空!");
                }

                // All of these checks run only when isVerifierError is true, so callers can skip
                // them and still get the status and condition fixes below.
                if (isVerifierError)
                {
                    if (!string.IsNullOrWhiteSpace(product.Error))
                    {
                        throw new Exception(product.Error);
                    }

                    if (product.BrandId <= 0 && string.IsNullOrWhiteSpace(product.BrandName))
                    {
                        throw new Exception("品牌不能为空");
                    }

                    if (product.Images != null)
                    {
                        // Counts images per ImageUri. For example, URIs a, b, a give {a:2, b:1},
                        // and the count of 2 rejects the product.
                        var images = product.Images.GroupBy(s => s.ImageUri).ToDictionary(d => d.Key, d => d.Count());
                        if (images.Contains(s => s.Value > 1))
                        {
                            throw new Exception("产品主图有重复的图片，请删除!");
                        }
                    }

                    if (product.VariationAttr != null && product.VariationAttr.Any())
                    {
                        // Only the first variation attribute is checked. With 4 values of which 2
                        // have a CustomImage, 0 < 2 < 4 throws; 0 or 4 custom images both pass.
                        var count = product.VariationAttr.FirstOrDefault().Values?.Count(t => t.CustomImage != null) ?? 0;
                        if (count > 0 && count < (product.VariationAttr.FirstOrDefault().Values?.Count ?? 0))
                        {
                            throw new Exception("规格图片必须全填或者全空!");
                        }
                    }
                }

                // A failed audit goes back to Normal. A Normal product that already has an online
                // ProductId becomes Modify, while one without an id stays Normal.
                if (product.LocalStatus == ProductLocalStatus.AuditFailed)
                {
                    product.LocalStatus = ProductLocalStatus.Normal;
                }
                else if (product.LocalStatus == ProductLocalStatus.Normal)
                {
                    if (product.ProductId.HasValue)
                    {
                        product.LocalStatus = ProductLocalStatus.Modify;
                    }
                }

                // An unset condition defaults to New before saving.
                if (product.Condition == ProductConditionType.None) product.Condition = ProductConditionType.New;

                return SaveOrUpdateLocalProduct(product, isConver);
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the message, so callers see type
                // Exception whatever was thrown inside.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 给产品添加标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public bool AddMark(ShopeeProductSimply[] products, params MemberMark[] marks)
        {
            // Keys are ProLocalId; each value is the full mark list that replaces the product's
            // stored marks.
            var productMarks = new Dictionary<long, IList<MemberMark>>();
            var sendMarks = new MemberMark[marks.Length];
            for (var i = 0; i < marks.Length; i++)
            {
                // Every product shares these same cloned instances, each stamped with the current
                // time, rather than the caller's objects.
                sendMarks[i] = marks[i].Clone(false);
                sendMarks[i].MarkDateTime = DateTime.Now;
            }

            foreach (var product in products)
            {
                if (product.Marks != null)
                {
                    var tempMarks = new List<MemberMark>(product.Marks);
                    foreach (var mark in sendMarks)
                    {
                        // A mark with the same SeqId replaces the existing one, and others are
                        // appended. For example, existing {1,2} plus sent {2,3} gives {1, new 2,
                        // 3}.
                        var index = tempMarks.IndexOf(m => m.SeqId == mark.SeqId);
                        if (index == -1)
                        {
                            tempMarks.Add(mark);
                        }
                        else
                        {
                            tempMarks[index] = mark;
                        }
                    }

                    productMarks[product.ProLocalId] = tempMarks;
                }
                else
                {
                    // Products with no mark list get exactly the sent marks.
                    productMarks[product.ProLocalId] = new List<MemberMark>(sendMarks);
                }
            }

            // The in-memory objects change only after the stored write succeeds; on false they
            // keep their old marks.
            if (_productDAL.SetMark(productMarks))
            {
                UpdateMemoryDatas(products, productMarks);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes one mark by SeqId. The out map lists, per ProductId, the mark for a later
        /// DeleteMarkService call.
        /// </summary>
        public bool RemoveMark(ShopeeProductSimply[] products, MemberMark mark, out Dictionary<long, IList<MemberMark>> marks)
        {
            var productMarks = new Dictionary<long, IList<MemberMark>>();
            marks = new Dictionary<long, IList<MemberMark>>();
            foreach (var product in products)
            {
                if (product.Marks != null)
                {
                    var tempMarks = new List<MemberMark>(product.Marks);
                    // Only products that really held the mark are rewritten; products with null
                    // Marks are skipped entirely.
                    if (tempMarks.RemoveAll(m => m.SeqId == mark.SeqId) > 0)
                    {
                        productMarks[product.ProLocalId] = tempMarks;
                    }

                    // The out entry is added for every product with a mark list, even one that
                    // lacked the mark. Products with no ProductId all collapse to key 0, and the
                    // first entry per key wins.
                    if (!marks.ContainsKey(product.ProductId.GetValueOrDefault()))
                    {
                        marks.Add(product.ProductId.GetValueOrDefault(), new List<MemberMark>() { mark });
                    }
                }
            }

            if (_productDAL.SetMark(productMarks))
            {
                UpdateMemoryDatas(products, productMarks);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts as a toggle for one mark. It adds the mark to every product that lacks it, and
        /// removes it from all products only when every product already has it. The passed instance
        /// is stored as is, with no Clone or timestamp.
        /// </summary>
        public bool ModifyMark(ShopeeProductSimply[] products, MemberMark mark)
        {
            var productMarks = new Dictionary<long, IList<MemberMark>>();
            foreach (var product in products)
            {
                if (product.Marks != null)
                {
                    // For example, with two products where only one holds SeqId 5, the mark is
                    // added to the other and nothing is removed.
                    if (!product.Marks.Contains(m => m.SeqId == mark.SeqId))
                    {
                        var tempMarks = new List<MemberMark>(product.Marks);
                        tempMarks.Add(mark);
                        productMarks[product.ProLocalId] = tempMarks;
                    }
                }
                else
                {
                    // A null mark list counts as lacking the mark, so this product always blocks
                    // the remove branch below.
                    List<MemberMark> marks = new List<MemberMark>();
                    marks.Add(mark);
                    productMarks[product.ProLocalId] = marks;
                }
            }

            // An empty map means every product already held the mark, so the operation switches to
            // removal.
            if (productMarks.Keys.Count == 0)
            {
                foreach (var product in products)
                {
                    if (product.Marks != null)
                    {
                        var tempMarks = new List<MemberMark>(product.Marks);
                        if (tempMarks.RemoveAll(m => m.SeqId == mark.SeqId) > 0)
                        {
                            productMarks[product.ProLocalId] = tempMarks;
                        }
                    }
                }
            }

            if (_productDAL.SetMark(productMarks))
            {
                UpdateMemoryDatas(products, productMarks);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes every mark whose MType is Server. The out map gives, per ProductId, the server
        /// marks the product held before removal, possibly an empty list.
        /// </summary>
        public bool RemoveAllMark(ShopeeProductSimply[] products, out Dictionary<long, IList<MemberMark>> marks)
        {
            var productMarks = new Dictionary<long, IList<MemberMark>>();
            marks = new Dictionary<long, IList<MemberMark>>();
            foreach (var product in products)
            {
                if (product.Marks != null)
                {
                    const MarkType type = MarkType.Server;
                    var tempMarks = new List<MemberMark>(product.Marks);
                    if (tempMarks.RemoveAll(m => m.MType == type) > 0)
                    {
                        productMarks[product.ProLocalId] = tempMarks;
                    }

                    if (!marks.ContainsKey(product.ProductId.GetValueOrDefault()))
                    {
                        // Taken from the original product.Marks, since tempMarks has already
                        // dropped them. The first product per ProductId wins, as in RemoveMark.
                        marks.Add(product.ProductId.GetValueOrDefault(), new List<MemberMark>(product.Marks.Where(m => m.MType == type)));
                    }
                }
            }

            if (_productDAL.SetMark(productMarks))
            {
                UpdateMemoryDatas(products, productMarks);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Assigns a new MarkCollection to each product that has an entry in dict; products without
        /// one are left as they are.
        /// </summary>
        private void UpdateMemoryDatas(ShopeeProductSimply[] products, Dictionary<long, IList<MemberMark>> dict)
        {
            foreach (var product in products)
            {
                IList<MemberMark> productMarks;
                if (dict.TryGetValue(product.ProLocalId, out productMarks))
                {
                    // Send runs the delegate synchronously on the captured synchronization context
                    // and blocks until it finishes. Product and list go in as an object array
                    // because the callback takes a single state argument.
                    AppContext.asyncOperation.SynchronizationContext.Send(args =>
                    {
                        var param = (object[])args;
                        var simply = (ShopeeProductSimply)param[0];
                        simply.Marks = (MarkCollection)param[1];
                    }, new object[] { product, new MarkCollection(productMarks) });
                }
            }
        }

        /// <summary>
        /// 添加标记
        /// </summary>
        /// <param name="products">产品列表</param>
        /// <param name="mark">标记列表</param>
        /// <returns></returns>
        public List<long> AddMarkService(ShopeeProductSimply[] products, MemberMark[] mark)
        {
            // Returns null for null or empty input. Otherwise it returns the ProductIds whose
            // remote add failed or threw, so an empty list means every call succeeded. Products
            // without a ProductId are skipped and not reported.
            if (products != null && products.Any())
            {
                var unAddMarkId = new List<long>();
                foreach (var product in products)
                {
                    if (product.ProductId.HasValue)
                    {
                        try
                        {
                            // A client is obtained per product inside the try, so a failure there
                            // counts against that product only.
                            var client = ApiClient.GetProductClient();
                            if (!client.AddOrUpdateProductMark(CurrentShop.ShopId, product.ProductId.GetValueOrDefault(), mark.Select(s => s.SeqId)?.ToList()))
                            {
                                unAddMarkId.Add(product.ProductId.GetValueOrDefault());
                            }
                        }
                        catch (Exception)
                        {
                            unAddMarkId.Add(product.ProductId.GetValueOrDefault());
                        }
                    }
                }

                return unAddMarkId;
            }

            return null;
        }

        /// <summary>
        /// 删除标记 
        /// </summary>
        /// <param name="marks"></param>
        /// <returns></returns>
        public List<long> DeleteMarkService(Dictionary<long, IList<MemberMark>> marks)
        {
            // Works with the maps produced by RemoveMark and RemoveAllMark. It returns null for
            // null or empty input, otherwise the keys whose remote delete failed or threw.
            if (marks != null && marks.Any())
            {
                var unDelMarkId = new List<long>();
                foreach (var mark in marks)
                {
                    var markSeqIds = mark.Value?.Select(t => t.SeqId)?.ToList();
                    // Key 0 marks products with no online ProductId and is skipped. Empty lists,
                    // such as a RemoveAllMark entry with no server marks, are skipped as well.
                    if (mark.Key != 0 && markSeqIds.Any())
                    {
                        try
                        {
                            var client = ApiClient.GetProductClient();
                            if (!client.DeleteProductMark(CurrentShop.ShopId, mark.Key, mark.Value?.Select(t => t.SeqId)?.ToList()))
                            {
                                unDelMarkId.Add(mark.Key);
                            }
                        }
                        catch (Exception)
                        {
                            unDelMarkId.Add(mark.Key);
                        }
                    }
                }

                return unDelMarkId;
            }

            return null;
        }

        /// <summary>
        /// 产品手动备注报存云端
        /// </summary>
        /// <param name="item">产品信息</param>
        /// <returns></returns>
        public bool SaveProductMarks(ShopeeProductSimply item)
        {
            // The map is new, so the ContainsKey check never finds a key and the item's whole
            // Marks list is always written under ProLocalId.
            var productMarks = new Dictionary<long, IList<MemberMark>>();
            if (!productMarks.ContainsKey(item.ProductId.GetValueOrDefault()))
            {
                productMarks.Add(item.ProLocalId, new List<MemberMark>(item.Marks));
            }

            if (_productDAL.SetMark(productMarks))
            {
                // After a successful write, the item replaces the entry in Datas with the same
                // ProLocalId, or is added if none exists.
                Datas.InsertOrReplaceForThread(item, (x, y) => x.ProLocalId == y.ProLocalId);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 发布产品
        /// </summary>
        /// <param name="product">产品对象</param>
        /// <returns></returns>
        public bool ReleaseProduct(ShopeeProduct product)
        {
            // Publishes after the null and Error checks. Every other outcome, including
            // exceptions, is handled inside releaseProduct.
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                throw new Exception(product.Error);
            }

            return releaseProduct(product);
        }

        #region 发布产品相关

        private bool editOnlineProduct(ShopeeProduct product)
        {
            // Stores of type ShopeeCnsc use the global-item API; all other stores use the regular
            // product API. The next three helpers split the same way.
            if (ShopeeStoreType != StoreType.ShopeeCnsc)
            {
                return _productAPI.EditProduct(CurrentShop, product);
            }

            return _productCnscApi.UpdateGlobalItem(CurrentShop, product);
        }

        private bool uploadProduct(ShopeeProduct product)
        {
            bool added = false;
            if (ShopeeStoreType != StoreType.ShopeeCnsc)
            {
                added = _productAPI.ReleaseProduct(CurrentShop, product);
            }
            else
            {
                added = _productCnscApi.AddGlobalProduct(CurrentShop, product);
            }
            // The capture mapping is saved only after the product was added successfully.
            if (added)
            {
                MappingManager.SaveMapping(product.CaptureMappingInfo);
            }
            return added;
        }

        private bool uploadSizeChart(long itemId, string sizeImageUrl)
        {
            if (ShopeeStoreType != StoreType.ShopeeCnsc)
            {
                return _productAPI.UpdateSizeChart(CurrentShop, itemId, sizeImageUrl);
            }

            return _productCnscApi.UpdateSizeChart(CurrentShop, itemId, sizeImageUrl);
        }

        private bool initTierVariation(ShopeeProduct product)
        {
            if (ShopeeStoreType != StoreType.ShopeeCnsc)
            {
                return _productAPI.InitTierVariation(CurrentShop, product);
            }

            return _productCnscApi.InitTierVarition(CurrentShop, product);
        }

        /// <summary>
        /// Runs in a fixed order: validate, upload images, release attributes, then edit or add
        /// online, then clean up local images and save. Exceptions are caught and recorded, while a
        /// step returning false makes the method return false with the product unsaved.
        /// </summary>
        private bool releaseProduct(ShopeeProduct product)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(product.Error))
                {
                    throw new Exception(product.Error);
                }

                // Images must upload before the product is created or edited online; a failure
                // throws with the product's ErrorMessage and lands in the catch below.
                if (!UploadImages(product))
                {
                    throw new Exception(product.ErrorMessage);
                }

                ReleaseProductAttribute(product);

                //如果产品Id存在，则更新产品信息
                if (product.ProductId != null)
                {
                    // Editing counts as a success only if both the edit and
                    // UpdateProductPriceAndStock return true. The size chart result is ignored.
                    if (editOnlineProduct(product))
                    {
                        if (product.IsSuppSizechart && !string.IsNullOrWhiteSpace(product.SizeChart))
                        {
                            uploadSizeChart(product.ProductId.Value, product.SizeChart);
                            
                        }
                        if (UpdateProductPriceAndStock(product))
                        {
                            DeleteProductLocalImage(product.ProductIdentity);
                            product.ErrorMessage = string.Empty;
                            product.LocalStatus = ProductLocalStatus.Normal;
                            product.OnlineStatus = ProductOnlineStatus.Normal;
                            SaveOrUpdateLocalProduct(product);

                            //上传采集自定义信息到云端
                            ShopeeProductSource[] sources = product.SourceList;
                            // sources is passed by ref; any array the call assigns is not written
                            // back to product.SourceList here.
                            this.UploadShopeeCustomInfoToServer(product.ProductId.Value, ref sources);
                            return true;
                        }
                    }

                }
                else
                {
                    //添加产品Id
                    if (product.Variations != null && product.Variations.Any())
                    {
                        // A new multi-variation product is priced at its highest variation price.
                        // For example, 10, 12.5 and 15 give 15.
                        product.Price = product.Variations.Max(t => t.Price);
                    }

                    if (uploadProduct(product))
                    {
                        //上传尺码表
                        if (product.IsSuppSizechart && !string.IsNullOrWhiteSpace(product.SizeChart))
                        {
                            // Uses ProductId.Value, so this expects the add call to have filled
                            // ProductId. If it is still null, Value throws and the catch marks the
                            // product Failed.
                            uploadSizeChart(product.ProductId.Value, product.SizeChart);
                        }
                        //启用多属性
                        if (product.Variations != null && product.Variations.Any())
                        {
                            //添加多属性产品属性
                            if (initTierVariation(product))
                            {
                                UpdateProductData(product);
                            }
                        }

                        // Local images are deleted and statuses set to Normal only after a
                        // successful add or edit, then the product is saved.
                        DeleteProductLocalImage(product.ProductIdentity);
                        product.ErrorMessage = string.Empty;
                        product.LocalStatus = ProductLocalStatus.Normal;
                        product.OnlineStatus = ProductOnlineStatus.Normal;
                        SaveOrUpdateLocalProduct(product);

                        //上传采集自定义信息到云端
                        ShopeeProductSource[] sources = product.SourceList;
                        this.UploadShopeeCustomInfoToServer(product.ProductId.Value, ref sources);

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any message containing "access" is replaced with the authorization-expired text;
                // otherwise the exception message is kept.
                product.ErrorMessage = ex.Message;
                if (ex.Message.Contains("access"))
                    product.ErrorMessage = "授权过期";
                // Saved as Failed so the error survives locally. Then execution falls through to
                // return false.
                product.LocalStatus = ProductLocalStatus.Failed;
                SaveOrUpdateLocalProduct(product);
            }

            return false;
        }
        #endregion
    }
}
