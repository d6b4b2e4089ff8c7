/*
 * Keeps marketing modules embedded in product description HTML in step with the online shop and
 * with the local copy. It finds module blocks in each detail's WebDetail, empties or regenerates
 * them, then publishes through ProductAPI or saves through ProductBLL.
 * UpdateProductMarketingModuleNew is the shared HTML step for the delete, sync and local paths,
 * and its boolean result decides whether a publish is needed. API error codes are turned into
 * ProductRelationStatus values for relation records. One static instance is kept for the most
 * recently requested shop.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using JSON.GTA.Utilities;


namespace JSON.GTA.Arise.BLL
{
    public class MarketingModuleBLL : MarketingModuleInfo
    {
        /// <summary>
        /// Holds only the instance for the last shop asked for; a request for another shop replaces
        /// it.
        /// </summary>
        private static MarketingModuleBLL _instances;

        AriseImagesBLL ariseImagesBLL;
        ProductAPI _productAPI;
        ProductBLL _productBll;
        public static MarketingModuleBLL CreateInstances(OnlineShop shop)
        {
            var instance = _instances;
            // Requests for shops A, B, then A build three instances, since only one is cached;
            // there is no lock around the check and the assignment.
            if (instance == null || shop.ShopId != instance._shop.ShopId)
            {
                instance = new MarketingModuleBLL(shop);
                _instances = instance;
            }

            return instance;
        }
        public MarketingModuleBLL(OnlineShop shop) : base(shop)
        {
            // The image helper and ProductAPI take the inherited _shop, while ProductBLL takes the
            // constructor argument.
            ariseImagesBLL = new AriseImagesBLL(this._shop);
            _productAPI = ProductAPI.EnsureInstance(_shop);
            _productBll = ProductBLL.CreateInstance(shop);
        }
        public override bool DelOnlineProductMarketingModuleNew(MarketingModuleNew markting, MarketingModuleProductRelation productRelation, bool isMultilin = false)
        {
            AriseProduct product = null;
            try
            {
                // Only AliApiException is caught; any other exception from the lookup reaches the
                // caller.
                product = _productAPI.GetProductInfo(productRelation.ProductID);
            }
            catch (AliApiException ex)
            {

                // A product that no longer exists counts as already removed, so the method returns
                // true. Other API errors fall through with product null and give false.
                if (ex.ErrorCode == "10004000" || ex.ErrorMessage.Contains("product is not exist") || ex.ErrorMessage.Contains("Product not found"))
                {
                    return true;
                }
            }
            if (product == null) return false;//未获取到产品返回false
            // replaceNull true empties the contents of each matching module div but keeps the div
            // itself.
            var result = UpdateProductMarketingModuleNew(product.Details, markting, true);
            product.Details = result.Item2;
            // The relation status is set here, before the publish below runs.
            productRelation.UpdateStatus = ProductRelationStatus.Success;
            //有更新的时候再进行发布
            if (result.Item1)
            {
                try
                {
                    // Publish sends the whole product with the rewritten details; a failure is
                    // shown to the user and the method ends with false.
                    return _productAPI.Publish(product, _shop);
                }
                catch (AliApiException ex)
                {
                    UserInterfaceFactory.Message.ShowMessage("删除线上营销模块失败", "产品ID " + productRelation.ProductID + " " + ex.ErrorMessage);
                }
            }
            else
            {//无需发布则直接返回成功
                return true;
            }

            //最后是出错了的，返回false
            return false;
        }

        public override void GetProductInfo(MarketingProductNew marketing, List<MarketingProductNew> marketings)
        {
            try
            {
                // A ProductID of 0 is skipped with no API call and is not added to marketings.
                if (marketing.ProductID != 0)
                {
                    var pro = _productAPI.GetProductInfo(marketing.ProductID);
                    if (pro != null)
                    {
                        // A missing or empty image array leaves the image address null.
                        marketing.ImageUrl = pro.Images?.FirstOrDefault()?.ImageUri;
                        // Price is the highest SKU price. An empty SKU list makes Max throw
                        // InvalidOperationException, which the AliApiException catch does not
                        // handle.
                        marketing.Price = pro.ProductSkuInfos.Max(o => o.SkuPrice);
                        if (pro.CurrencyCode != "USD")
                        {
                            var rateM = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == pro.CurrencyCode)?.Rate;
                            var rateE = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == "USD")?.Rate;
                            if (rateM.HasValue && rateE.HasValue)
                            {
                                // The price is multiplied by the product currency's rate divided
                                // by the USD rate. With a top SKU price of 20, a currency rate of
                                // 0.5 and a USD rate of 1, the price becomes 10. If either rate is
                                // missing, the unconverted price stays.
                                double rate = (double)rateM.Value / (double)rateE.Value;
                                marketing.Price = pro.ProductSkuInfos.Max(o => o.SkuPrice) * rate;
                            }
                        }
                    }
                    else
                    {
                        // marketings collects products that could not be found, whether the API
                        // returned null or raised one of the not-found errors below.
                        marketings.Add(marketing);
                    }
                }
            }
            catch (AliApiException ex)
            {
                if (ex.ErrorCode == "10004000" || ex.Message.Contains("Product not found"))
                {
                    marketings.Add(marketing);
                }
            }
        }



        public override void LoacalProductMarketingModuleNew(MarketingModuleNew markting, MarketingModuleProductRelation item, bool isDel)
        {

            AriseProduct product = null;
            try
            {
                // Any lookup failure is ignored and treated like a missing local product.
                product = _productBll.GetLocalProductByOnlineId(item.ProductID);
            }
            catch (Exception)
            {

            }

            // Nothing is saved for a product without a local id or when the Details check fails.
            // The module is regenerated rather than removed unless isDel is true.
            if (product == null || product.ProLocalId == 0 || !product.Details.IsEmptyAndGreaterThanZero()) return;
            product.Details = UpdateProductMarketingModuleNew(product.Details, markting, isDel).Item2;
            // EnsureLocalLatest stores the updated product locally; nothing is published online on
            // this path.
            _productBll.EnsureLocalLatest(product, true, true);
        }
        /// <summary>
        /// Edits each detail's WebDetail in place and returns the same array, so a caller passing
        /// product.Details sees the changes even before assigning Item2. Item1 is true when at
        /// least one block in any detail matched module.MarketingID. A null array makes the foreach
        /// throw.
        /// </summary>
        public Tuple<bool, AriseProductDetailInfo[]> UpdateProductMarketingModuleNew(AriseProductDetailInfo[] deTailLocales, MarketingModuleNew module, bool replaceNull = false)
        {
            bool isOp = false;
            AriseProductDetailInfo[] details = deTailLocales;
            foreach (var item in details)
            {
                if (!string.IsNullOrWhiteSpace(item.WebDetail))
                {
                    var detailLocal = item;
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(detailLocal.WebDetail);
                    if (module != null && !string.IsNullOrWhiteSpace(detailLocal.WebDetail))
                    {
                        // Module blocks are first looked for as divs whose style attribute is
                        // exactly margin:0px auto;. If there are none, every div is tried, and
                        // nested divs are each checked.
                        var modulesNodeNesw = doc.DocumentNode.SelectNodes("//div[@style='margin:0px auto;']");
                        if (modulesNodeNesw == null) modulesNodeNesw = doc.DocumentNode.SelectNodes("//div");
                        if (modulesNodeNesw != null && modulesNodeNesw.Count > 0)
                        {
                            foreach (var tempNode in modulesNodeNesw)
                            {
                                var id = MatchingModuleIDNew(tempNode);
                                // MatchingModuleIDNew returning 0 means no id was found, so a
                                // module whose MarketingID is 0 can never match.
                                if (id != 0 && id == module.MarketingID)
                                {
                                    isOp = true;
                                    if (replaceNull)
                                    {
                                        tempNode.InnerHtml = "";
                                    }
                                    else
                                    {
                                        // Only the inner content is replaced; the outer div keeps
                                        // its style, so the block can be found again on the next
                                        // update.
                                        tempNode.InnerHtml = CreateModuleHtmlNew(module, replaceImageToken: true, isSyn: false);
                                    }
                                }
                            }
                        }
                    }
                    // The parsed document is written back even when nothing matched or module is
                    // null, so the stored HTML is the parser's output, not the original string.
                    detailLocal.WebDetail = doc.DocumentNode.InnerHtml;
                }
            }
            return new Tuple<bool, AriseProductDetailInfo[]>(isOp, details);
        }

        /// <summary>
        /// 同步单个在线产品信息
        /// </summary>
        /// <param name="markting"></param>
        /// <param name="item"></param>
        /// <param name="isMultilin"></param>
        /// <returns></returns>
        public override bool SyncOnlineProductNew(MarketingModuleNew markting, MarketingModuleProductRelation item, bool isMultilin)
        {
            bool IsSucceed = false;
            try
            {
                //判断是否存在
                AriseProduct product = _productAPI.GetProductInfo(item.ProductID);
                if (product != null)
                {
                    // replaceNull keeps its default of false, so matching blocks are refilled with
                    // the current module HTML.
                    var value = UpdateProductMarketingModuleNew(product.Details, markting);
                    if (!value.Item1)
                    {
                        // Nothing is published when the product holds no block for this module.
                        item.UpdateStatus = ProductRelationStatus.ModuleNotFound;
                    }
                    else
                    {
                        product.Details = value.Item2;
                        // IsSucceed follows the Publish result; if Publish throws, the catch
                        // sets the status and the method returns false.
                        IsSucceed = _productAPI.Publish(product, _shop);
                        item.UpdateStatus = IsSucceed ? ProductRelationStatus.Success : ProductRelationStatus.RelationErr;
                    }
                }
            }
            catch (AliApiException ex)
            {
                UserInterfaceFactory.Message.ShowMessage("更新失败", "产品 " + item.ProductID + " " + ex.ErrorMessage);
                item.UpdateStatus = GetProductRelationStatus(ex);
            }
            // This runs after a success, ModuleNotFound, an API error or a null product alike, so
            // the stored relation carries whatever status was set. With a null product the status
            // is left unchanged.
            UpdateProductRelation(item);
            return IsSucceed;
        }

        /// <summary>
        /// Codes not listed map to RelationErr, and two different codes both give NoProduct. The
        /// exact message product is not exist overrides any code with NoProduct.
        /// </summary>
        private ProductRelationStatus GetProductRelationStatus(AliApiException e)
        {
            ProductRelationStatus status = ProductRelationStatus.RelationErr;
            switch (e.ErrorCode)
            {
                case "13001030":
                    status = ProductRelationStatus.PostOffPerirod;//下架期
                    break;
                case "13001041":
                    status = ProductRelationStatus.TiggerErr;
                    break;
                case "13001029":
                    status = ProductRelationStatus.PostEdited;//正在发布
                    break;
                case "13201004":
                    status = ProductRelationStatus.ImageNamebigger;
                    break;
                case "13201003":
                    status = ProductRelationStatus.ImageWithdamaged;
                    break;
                case "13201002":
                    status = ProductRelationStatus.ImageWithEmpty;
                    break;
                case "10024000": status = ProductRelationStatus.NoProduct;
                    break;
                case "10004000":
                    status = ProductRelationStatus.NoProduct;
                    break;
                default:
                    status = ProductRelationStatus.RelationErr;
                    break;
            }
            if (e.ErrorMessage == "product is not exist") status = ProductRelationStatus.NoProduct;
            return status;
        }

        public override string UploadImage(string previewImage, string ModuleName, long? imageGroupId, bool isDel)
        {
            // No force flag or cache is passed, so an alicdn /kf/ jpg, jpeg or gif preview comes
            // back unchanged and anything else is uploaded.
            var result = ariseImagesBLL.UploadTempImageForSdk(previewImage);
            // The local file is deleted only after the upload returns, only when isDel is set, and
            // only for a path that exists and contains no http in any letter case.
            if (isDel && !previewImage.ToLower().Contains("http") && System.IO.File.Exists(previewImage))
            {
                System.IO.File.Delete(previewImage);
            }
            return result;
        }



        /// <summary>
        /// 更新营销产品关联
        /// </summary>
        /// <param name="product">对应的产品</param>
        /// <returns></returns>
        internal bool AddProductRelationNew(AriseProduct product)
        {
            List<long> moduleIds = new List<long>();
            // Module ids are read from every non-empty WebDetail and duplicates are removed, so a
            // module used in two details yields one relation.
            if (product.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var detail in product.Details)
                {
                    if (detail.WebDetail != null && detail.WebDetail.Any())
                    {
                        moduleIds.AddRange(ReaderAllModuleIDNew(detail.WebDetail));
                    }
                }
                moduleIds = moduleIds.Distinct().ToList();
            }
            List<bool> list = new List<bool>();
            //先删除原有的
            if (product.ProductId > 0) _marketingDal.DelProductRelationNew(_shop.ShopId, product.ProductId.Value);
            if (moduleIds?.Any() == true)
            {
                var Modules = _marketingDal.GetModuleListNew(_shop.ShopId);
                // Only ids that still exist as modules of this shop become relations; ids found in
                // the HTML but missing from the module list are ignored.
                var needs = Modules?.Where(m => moduleIds.Contains(m.MarketingID)).ToArray();
                foreach (var item in needs)
                {
                    if (product.ProductId.HasValue)
                    {
                        MarketingModuleProductRelation relation = new MarketingModuleProductRelation
                        {
                            ImageUrl = product.Image,
                            MarketingID = item.MarketingID,
                            ProductID = product.ProductId.Value,
                            Title = product.Subject,
                            UpdateStatus = ProductRelationStatus.Success
                        };
                        list.Add(_marketingDal.AddProductRelationNew(relation));
                    }
                }
            }
            // True when no add returned false, including when nothing was added at all.
            return !list.Where(s => s == false).Any();
        }
    }
}
