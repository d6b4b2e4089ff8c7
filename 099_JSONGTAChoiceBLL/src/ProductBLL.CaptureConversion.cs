/*
 * Turns product records from another source into captured products and captured products into
 * collected local products. ProductConvers maps each PMS record to a CaptureProduct, converting
 * the main price and every SKU price from the record's own currency into USD through RateHelper.
 * CaptureSmtConverte takes one such CaptureProduct, builds a ChoiceProductInfo in the collection
 * state, saves it with SaveOrUpdateLocalProduct and, only on success, writes the saved product's
 * local id back onto the captured item. Its input type is the element type ProductConvers returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.BLL
{
    public partial class ProductBLL
    {
        /// <summary>
        /// The products of another shop as captured products (prices in USD), one per product in
        /// order: the source the attribute mapping of an import reads.
        /// </summary>
        public List<CaptureProduct> ProductConvers(PMSProduct[] infos, OnlineShop shop)
        {
            var result = new List<CaptureProduct>();
            // A null array yields an empty list instead of throwing.
            foreach (var info in infos ?? new PMSProduct[0])
            {
                long categoryId;
                // TryParse leaves categoryId at 0 when the id is null, empty or not a number, so
                // for "abc" the captured product carries category 0.
                long.TryParse(info.CategoryId, out categoryId);
                // Missing numbers fall back to 0 (the base price, SKU stock, SKU property ids),
                // while missing property and SKU lists stay null rather than becoming empty
                // arrays; SKU prices are converted from the product's currency, not a currency of
                // their own.
                result.Add(new CaptureProduct
                {
                    CaptureType = ImportType.Api,
                    CaptureUrlType = AppContext.ShopTypeToPlatFormType(info.ImportSoure),
                    CategoryId = categoryId,
                    CategoryName = info.CategoryNameEn,
                    Subject = info.Subject,
                    ProductDeteil = info.Detail,
                    ProductImg = info.Images,
                    PackageLength = info.PackageLength,
                    PackageWidth = info.PackageWidth,
                    PackageHeigth = info.PackageHeight,
                    ProductWeight = info.PackageWeight,
                    ProductPrice = RateHelper.Current.GetRateConverPrice(info.Price.GetValueOrDefault(), info.Currency, "USD", false),
                    CagegoryProperty = info.CagegoryProperty?.Select(p => new ProductProperty
                    {
                        PropertyId = p.PropertyId,
                        PropertyName = p.PropertyName,
                        PropertyValueId = p.PropertyValueId,
                        PropertyValueName = p.PropertyValueName
                    }).ToArray(),
                    PriceSkuList = info.PriceSkuList?.Select(s => new SkuPriceProperty
                    {
                        Price = RateHelper.Current.GetRateConverPrice(s.Price, info.Currency, "USD", false),
                        StoreCode = s.StoreCode,
                        Stock = s.Stock.GetValueOrDefault(),
                        SkuPropertyList = s.SkuPropertyList?.Select(p => new ProductProperty
                        {
                            PropertyId = p.PropertyId.GetValueOrDefault(),
                            PropertyName = p.PropertyName,
                            PropertyValueId = p.PropertyValueId.GetValueOrDefault(),
                            PropertyValueName = p.PropertyValueName,
                            AttrValueImage = p.PropertyValueImage
                        }).ToArray()
                    }).ToArray()
                });
            }
            return result;
        }

        /// <summary>
        /// Keeps a product captured from AliExpress as a collected local product: its title,
        /// description, pictures, category (when the shop has it), package (the sizes given where it has none)
        /// and SKUs, priced by their promotion or original price as chosen.
        /// </summary>
        public bool CaptureSmtConverte(CaptureProduct item, SmtPriceSetEnum? priceSet, int length, int width, int height, double weight, List<AliProductCategory> categorys)
        {
            // A null category list, or an id the list lacks, leaves category null, which gives
            // CategoryId 0 and no category name below.
            var category = categorys?.FirstOrDefault(c => c.ID == item.CategoryId);
            // The subject goes both to Subject and, through SetSubject with no earlier list, to a
            // one-entry SubjectList; a blank description gives an empty DetailSourceList,
            // otherwise one default-language entry with the text as a single HTML block; blank
            // image addresses are dropped; each package size falls back on its own, e.g. captured
            // length 0 and width 12 with defaults 30 and 20 give 30 by 12.
            var product = new ChoiceProductInfo
            {
                Subject = item.Subject,
                LocaleType = Locale.Default,
                SubjectList = ChoiceProductInfo.SetSubject(null, item.Subject, Locale.Default),
                DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(string.IsNullOrWhiteSpace(item.ProductDeteil) ? new DeTailLocale[0]
                    : new[] { new DeTailLocale { LocaleType = Locale.Default, WebDetail = new List<ProductDetailNew> { new ProductDetailNewForHtml { Contents = item.ProductDeteil } } } }),
                CategoryId = category == null ? 0 : category.ID,
                CategoryName = category?.CnName,
                Images = item.ProductImg?.Where(i => !string.IsNullOrWhiteSpace(i)).Select(AliProductImage.Create).ToArray(),
                PackageLength = item.PackageLength > 0 ? item.PackageLength : length,
                PackageWidth = item.PackageWidth > 0 ? item.PackageWidth : width,
                PackageHeight = item.PackageHeigth > 0 ? item.PackageHeigth : height,
                GrossWeight = item.ProductWeight > 0 ? item.ProductWeight : weight,
                LocalState = ChoiceLocalState.Collection,
                CreateDate = DateTime.Now
            };
            // Only SKU properties with both an id and a value id are kept; a SKU without
            // properties still becomes a price entry with an empty property list, and a null SKU
            // list gives no SKUs.
            product.SkuPriceList = (item.PriceSkuList ?? new SkuPriceProperty[0]).Select(s =>
                new ChoiceProductSkuPrice((s.SkuPropertyList ?? new ProductProperty[0])
                    .Where(p => p.PropertyId.HasValue && p.PropertyValueId.HasValue)
                    .Select(p => new AliProductSkuProperty(p.PropertyId.Value, p.PropertyValueId.Value)).ToList())
                {
                    // The promotion price is taken only when PromotionPrice is chosen and
                    // ActivityPrice is above 0: PromotionPrice with ActivityPrice 0 and Price 8.5
                    // gives 8.5, and a null priceSet always gives Price.
                    SupplyPrice = priceSet == SmtPriceSetEnum.PromotionPrice && s.ActivityPrice > 0 ? s.ActivityPrice : s.Price,
                    SkuCode = s.StoreCode
                }).ToList().AsReadOnly();
            // When the save fails, item is left untouched and false is returned.
            if (!SaveOrUpdateLocalProduct(product, false))
            {
                return false;
            }
            // Copies the ProLocalId the product holds after the save onto the captured item, tying
            // the item to its local copy.
            item.ProductLocalId = product.ProLocalId;
            return true;
        }
    }
}
