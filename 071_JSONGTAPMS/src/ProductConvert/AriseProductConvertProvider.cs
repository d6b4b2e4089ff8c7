/*
 * Converts a product between the common PMSProduct form and AriseProduct in both directions.
 * ConvertFromPMS copies the shared fields, strips kse widget markup from the detail HTML, then
 * branches on ImportSoure: an Arise source rebuilds SKUs, category properties and the data kept as
 * JSON in Expand1 to Expand3, while Wish and Choice sources only read market images from the JSON
 * in Expand7. ConvertToPMS reverses the Arise case, reading product-level SKU code, cost price and
 * package sizes from the first SKU and summing stock over all SKUs. The two methods use the same
 * Expand1 to Expand3 layout, so market images, sources and the PointsSku flag written by one are
 * read back by the other.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// 高陞产品转换器
    /// </summary>
    public class AriseProductConvertProvider : JSON.GTA.PMS.IConvert.BaseProductConvertProvider
    {
        /// <summary>
        /// 将一个PDMProduct产品转为公共产品
        /// </summary>
        /// <param name="pdm"></param>
        /// <returns></returns>
        public override JSON.GTA.API.Contract.IPlatformProduct ConvertFromPMS(JSON.GTA.API.Contract.PMSProduct pdm)
        {
            // points stays true only when every product-level package dimension and weight is zero
            // or less; for example a PackageWeight of 0.5 with the rest at 0 makes it false. It
            // decides below whether each SKU keeps its own sizes or takes the package sizes.
            bool points = true;
            if (pdm.PackageHeight > 0d || pdm.PackageWidth > 0d || pdm.PackageLength > 0d || pdm.PackageWeight > 0d)
            {
                points = false;
            }

            //转换
            AriseProduct result = new AriseProduct()
            {
                CurrencyCode = pdm.Currency,
                Model = pdm.Model,
                ProductIdentity = pdm.ProductIdentity,
                Subject = pdm.Subject,
                PointsSku = points
            };
            // Only the first eight images are kept; a list of 12 images yields items 0 to 7.
            if (pdm.Images.IsEmptyAndGreaterThanZero())
            {
                result.Images = AriseProductImage.Create(pdm.Images?.Take(8).ToArray());
            }
            //获取详细描述
            result.Details[0].WebDetail = pdm.Detail;
            //预处理详细描述，去掉kse自定义标签
            Regex regex = new Regex(@"<kse:widget[\s\S]+?</kse:widget>");
            // The lazy [\s\S]+? matches across line breaks and stops at the nearest closing tag,
            // so two separate widgets are removed one at a time rather than as one span that also
            // swallows the HTML between them.
            if (!string.IsNullOrWhiteSpace(result.Details[0].WebDetail) && regex.IsMatch(result.Details[0].WebDetail))
            {
                result.Details[0].WebDetail = regex.Replace(result.Details[0].WebDetail, "");
            }
            //复制SKU
            if (pdm.ImportSoure == ShopType.Arise)
            {
                // Each PMS price SKU becomes one AriseProductSkuInfo; without a SKU list the else
                // branch builds a single SKU from the product-level price and package fields.
                if (pdm.PriceSkuList.IsEmptyAndGreaterThanZero())
                {
                    List<AriseProductSkuInfo> skus = new List<AriseProductSkuInfo>();
                    foreach (var dms in pdm.PriceSkuList)
                    {
                        //转换SKU属性
                        List<AriseProductProperty> propertys = new List<AriseProductProperty>();
                        // SKU properties are copied one to one, and a missing property or value id
                        // becomes 0 through GetValueOrDefault.
                        if (dms.SkuPropertyList != null && dms.SkuPropertyList.Any())
                        {
                            foreach (var s in dms.SkuPropertyList)
                            {
                                propertys.Add(new AriseProductProperty()
                                {
                                    AttrName = s.PropertyName,
                                    AttrNameId = s.PropertyId.GetValueOrDefault(),
                                    AttrValueId = s.PropertyValueId.GetValueOrDefault(),
                                    AttrValue = s.PropertyValueName,
                                });
                            }
                        }
                        //转换SKU图片
                        List<AriseProductImage> skuimages = null;
                        // The semicolon-separated Image string is used whenever it is not null;
                        // only a null Image falls back to each property's PropertyValueImage. For
                        // example "a.jpg;;b.jpg" splits into three entries, and the blank middle
                        // one is skipped below, leaving two images.
                        string[] strlst = dms.Image?.Split(';') ?? dms.SkuPropertyList?.Select(m => m.PropertyValueImage).ToArray();
                        if (strlst != null && strlst.Any())
                        {
                            skuimages = new List<AriseProductImage>();
                            foreach (string si in strlst)
                            {
                                if (!string.IsNullOrWhiteSpace(si))
                                {
                                    skuimages.Add(AriseProductImage.Create(si));
                                }
                            }
                        }
                        // By default each SKU keeps its own product dimensions and weight.
                        double skuHeight = dms.ProductHeight;
                        double skuLength = dms.ProductLength;
                        double skuWeight = dms.ProductWeight;
                        double skuWidth = dms.ProductWidth;
                        double? skuDiscountPrice = dms?.CostPrice;
                        // A cost price of exactly 0 becomes null, so zero is sent as no discount
                        // price; ConvertToPMS turns null back into 0.
                        if (skuDiscountPrice == 0)
                        {
                            skuDiscountPrice = null;
                        }
                        // When the product has package sizes, every SKU gets those same package
                        // sizes in place of its own.
                        if (!points)
                        {
                            skuHeight = pdm.PackageHeight;
                            skuLength = pdm.PackageLength;
                            skuWeight = pdm.PackageWeight;
                            skuWidth = pdm.PackageWidth;
                        }
                        // Status follows the Active flag, EanCode comes from Expand1 of the SKU,
                        // and a missing stock becomes 0.
                        AriseProductSkuInfo sku = new AriseProductSkuInfo()
                        {
                            SkuPrice = dms.Price,
                            SkuStock = dms.Stock.GetValueOrDefault(),
                            SkuCode = dms.StoreCode,
                            SkuImages = skuimages?.ToArray(),
                            EanCode = dms.Expand1,
                            Status = dms.Active ? ProductSkuStatus.active : ProductSkuStatus.inactive,
                            PackageHeight = skuHeight,
                            PackageLength = skuLength,
                            PackagWeight = skuWeight,
                            PackageWidth = skuWidth,
                            SkuDiscountPrice = skuDiscountPrice,
                            ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(propertys),
                            
                        };
                        skus.Add(sku);
                    }
                    // The SKU list is exposed read-only.
                    result.ProductSkuInfos = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductSkuInfo>(skus);
                }
                else
                {
                    // The single fallback SKU carries only price, discount price and package
                    // sizes; a missing product price becomes 0, and SKU code, stock and images are
                    // left unset.
                    double? skuDiscountPrice = pdm.CostPrice;
                    if (skuDiscountPrice == 0)
                    {
                        skuDiscountPrice = null;
                    }
                    AriseProductSkuInfo[] skus = new[] {
                        new AriseProductSkuInfo()
                        {
                            PackageHeight=  pdm.PackageHeight,
                            PackageWidth = pdm.PackageWidth,
                            PackageLength=pdm.PackageLength,
                            PackagWeight=pdm.PackageWeight,
                            SkuPrice= pdm.Price.GetValueOrDefault(),
                            SkuDiscountPrice=skuDiscountPrice
                        }
                    };
                    result.ProductSkuInfos = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductSkuInfo>(skus);
                }

                //复制公共属性
                if (pdm.CagegoryProperty.IsEmptyAndGreaterThanZero())
                {
                    // Category-level properties are copied the same way as SKU properties, with
                    // missing ids becoming 0.
                    List<AriseProductProperty> propertys = new List<AriseProductProperty>();
                    foreach (var attr in pdm.CagegoryProperty)
                    {
                        propertys.Add(new AriseProductProperty()
                        {
                            AttrNameId = attr.PropertyId.GetValueOrDefault(),
                            AttrValueId = attr.PropertyValueId.GetValueOrDefault(),
                            AttrName = attr.PropertyName,
                            AttrValue = attr.PropertyValueName
                        });
                    }
                    result.ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(propertys);
                }
                // If long.Parse rejects CategoryId (null, not numeric or too large for a long),
                // the exception is swallowed and CategoryName is skipped as well, because it is
                // assigned after the parse; "abc" leaves both unset.
                try
                {
                    result.CategoryId = long.Parse(pdm.CategoryId);
                    result.CategoryName = pdm.CategoryNameEn;
                }
                catch (Exception)
                {
                }
                // Expand1 and Expand2 hold the JSON arrays that ConvertToPMS serialises from
                // MarketImageList and SourceList.
                result.MarketImageList = JsonConvert.DeserializeObject<AriseMarketImageInfo[]>(pdm.Expand1);
                result.SourceList = JsonConvert.DeserializeObject<AriseProductSource[]>(pdm.Expand2);
                // PointsSku is overwritten with the flag stored in Expand3 (false as the fallback
                // argument), but the SKU sizes above were already chosen from the local points
                // value.
                result.PointsSku = pdm.Expand3.ToBoolean(false);
            }
            else if (pdm.ImportSoure == ShopType.Wish)
            {
                // Expand7 is read as a JSON array of objects with Name and Value keys; Name "1"
                // gives a rectangular image, "2" a square one, and other names are ignored. Any
                // parse or cast failure is swallowed and leaves MarketImageList unset.
                try
                {
                    var marketImageList = new List<AriseMarketImageInfo>();
                    Newtonsoft.Json.Linq.JArray imageEntries = Newtonsoft.Json.Linq.JArray.Parse(pdm.Expand7);
                    foreach (Newtonsoft.Json.Linq.JObject m in imageEntries)
                    {
                        if (m.Value<string>("Name") == "1")
                        {
                            marketImageList.Add(new AriseMarketImageInfo()
                            {
                                Url = m.Value<string>("Value"),
                                ImageType = MarketImageType.rectangular
                            });
                        }
                        else if (m.Value<string>("Name") == "2")
                        {
                            marketImageList.Add(new AriseMarketImageInfo()
                            {
                                Url = m.Value<string>("Value"),
                                ImageType = MarketImageType.square
                            });
                        }
                    }
                    result.MarketImageList = marketImageList.ToArray();
                }
                catch (Exception)
                {
                }
            }
            else if (pdm.ImportSoure == ShopType.Choice)
            {
                // The Choice layout uses ImageType and Url keys with the same "1" and "2" mapping;
                // there is no try here, so a parse failure reaches the caller.
                var marketImageList = new List<AriseMarketImageInfo>();
                Newtonsoft.Json.Linq.JArray imageEntries = Newtonsoft.Json.Linq.JArray.Parse(pdm.Expand7);
                foreach (Newtonsoft.Json.Linq.JObject m in imageEntries)
                {
                    if (m.Value<string>("ImageType") == "1")
                    {
                        marketImageList.Add(new AriseMarketImageInfo()
                        {
                            Url = m.Value<string>("Url"),
                            ImageType = MarketImageType.rectangular
                        });
                    }
                    else if (m.Value<string>("ImageType") == "2")
                    {
                        marketImageList.Add(new AriseMarketImageInfo()
                        {
                            Url = m.Value<string>("Url"),
                            ImageType = MarketImageType.square
                        });
                    }
                }
                result.MarketImageList = marketImageList.ToArray();
            }


            return result;
        }

        /// <summary>
        /// 将一个公共产品转为PDMProduct产品
        /// </summary>
        /// <param name="fromProduct"></param>
        /// <returns></returns>
        public override JSON.GTA.API.Contract.PMSProduct ConvertToPMS(JSON.GTA.API.Contract.IPlatformProduct fromProduct)
        {
            // Products from any other platform are rejected before the cast to AriseProduct.
            if (fromProduct.FromShopType != JSON.GTA.API.Contract.ShopType.Arise)
            {
                throw new JSON.GTA.PMS.ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType.ToString()));
            }
            var result = new JSON.GTA.API.Contract.PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);
            AriseProduct p = (AriseProduct)fromProduct;
            result.ImportSoure = JSON.GTA.API.Contract.ShopType.Arise;
            result.Currency = p.CurrencyCode;
            result.Brand = p.Brand;
            // The numeric category id is stored as text, and the single category name fills both
            // the Chinese and English name fields.
            result.CategoryId = p.CategoryId.ToString();
            result.CategoryNameCn = result.CategoryNameEn = p.CategoryName;
            result.Detail = p.Details[0].WebDetail;
            result.Images = p.Images?.Select(s => s.ImageUri).ToArray();
            result.LocalId = p.ProLocalId;
            result.LocalId = p.ProLocalId;
            result.Model = p.Model;
            result.OnlineProductId = p.ProductId?.ToString();
            result.ProductIdentity = p.ProductIdentity;
            result.Price = p.GetMinPrice();
            result.Subject = p.Subject;
            if (p.Images.IsEmptyAndGreaterThanZero())
            {
                // Replaces the list set above with one that drops null entries and blank URIs.
                result.Images = p.Images.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri)).Select(o => o.ImageUri).ToArray();
            }
            result.MutualCount = p.MutualCount;
            result.IsImport = p.IsImport;
            // The first SKU supplies the product-level SKU code and cost price, while stock is the
            // sum over every SKU; stocks of 3, 5 and 0 give 8.
            if (p.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                result.Sku = p.ProductSkuInfos[0]?.SkuCode;
                result.Stock = p.ProductSkuInfos?.Sum(s => s.SkuStock);
                result.CostPrice = p.ProductSkuInfos[0]?.SkuDiscountPrice;
                // Package sizes are taken from the first SKU only when PointsSku is false,
                // matching ConvertFromPMS, where all such SKUs share the product's package sizes.
                if (!p.PointsSku)
                {
                    result.PackageHeight = p.ProductSkuInfos[0].PackageHeight;
                    result.PackageWidth = p.ProductSkuInfos[0].PackageWidth;
                    result.PackageLength = p.ProductSkuInfos[0].PackageLength;
                    result.PackageWeight = p.ProductSkuInfos[0].PackagWeight;
                }

                List<PMSSkuPriceProperty> prices = new List<PMSSkuPriceProperty>();
                // Each SKU becomes a PMSSkuPriceProperty: a null discount price becomes a
                // CostPrice of 0, images are joined with ";" as ConvertFromPMS splits them, and
                // the package weight fills both Weight and ProductWeight.
                foreach (var sku in p.ProductSkuInfos)
                {
                    //确定属性值
                    List<PMSProperty> currProperty = new List<PMSProperty>();
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var attr in sku.ProductPropertys)
                        {
                            // Every property of a SKU gets that SKU's first non-blank image as its
                            // PropertyValueImage, so all properties of one SKU share one image.
                            currProperty.Add(new PMSProperty()
                            {
                                PropertyName = attr.AttrName,
                                PropertyId = attr.AttrNameId,
                                PropertyValueId = attr.AttrValueId,
                                PropertyValueName = attr.AttrValue,
                                PropertyValueImage = sku.SkuImages?.Where(u => !string.IsNullOrWhiteSpace(u?.ImageUri))?.FirstOrDefault()?.ImageUri
                            });
                        }
                    }
                    //确定属性
                    prices.Add(new PMSSkuPriceProperty()
                    {
                        CostPrice = sku.SkuDiscountPrice ?? 0,
                        Image = sku.SkuImages.IsEmptyAndGreaterThanZero() ? string.Join(";", sku.SkuImages.Select(si => si.ImageUri)) : null,
                        StoreCode = sku.SkuCode,
                        Price = sku.SkuPrice,
                        Stock = sku.SkuStock,
                        Weight = sku.PackagWeight,
                        ProductHeight = sku.PackageHeight,
                        ProductLength = sku.PackageLength,
                        ProductWeight = sku.PackagWeight,
                        ProductWidth = sku.PackageWidth,
                        SkuPropertyList = currProperty?.ToArray(),
                        Expand1 = sku.EanCode,
                        Active = sku.Status == ProductSkuStatus.active
                    });
                }
                result.PriceSkuList = prices?.ToArray();
            }

            // Category properties are copied back, mirroring the loop in ConvertFromPMS.
            if (p.ProductPropertys.IsEmptyAndGreaterThanZero())
            {
                List<PMSProperty> propertys = new List<PMSProperty>();
                foreach (var item in p.ProductPropertys)
                {
                    propertys.Add(new PMSProperty()
                    {
                        PropertyId = item.AttrNameId,
                        PropertyValueId = item.AttrValueId,
                        PropertyName = item.AttrName,
                        PropertyValueName = item.AttrValue
                    });
                }
                result.CagegoryProperty = propertys?.ToArray();
            }

            // These three values fill the Expand slots that ConvertFromPMS reads for an Arise
            // source; Expand3 holds the flag as "True" or "False".
            result.Expand1 = JsonConvert.SerializeObject(p.MarketImageList);
            result.Expand2 = JsonConvert.SerializeObject(p.SourceList);
            result.Expand3 = p.PointsSku.ToString();
            return result;
        }
    }
}
