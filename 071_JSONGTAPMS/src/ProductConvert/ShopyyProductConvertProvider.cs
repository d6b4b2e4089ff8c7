/*
 * Converts product data both ways between the PMS product model and the Shopyy platform product.
 * ConvertFromPMS builds a ShopyyProduct from a PMSProduct: it flattens each price SKU's properties
 * into "Name:Value" lines and collects the distinct values of each property name. ConvertToPMS
 * reverses this by splitting those lines back into property pairs. Shopyy fields that have no PMS
 * counterpart travel in Expand1 to Expand10, written by ConvertToPMS as plain text, comma lists or
 * JSON. ConvertFromPMS reads them back only when ImportSoure is Shopyy, so both methods must agree
 * on the format of each slot.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace JSON.GTA.PMS.ProductConvert
{
    public class ShopyyProductConvertProvider : IConvert.BaseProductConvertProvider, IConvert.IProductConvertProvider
    {
        /// <summary>
        /// Nullable PMS values (price, stock, cost and market price) are copied only when set, so
        /// the ShopyyProduct keeps its own defaults for missing ones.
        /// </summary>
        public override API.Contract.IPlatformProduct ConvertFromPMS(API.Contract.PMSProduct pdmProduct)
        {
            Shopyy.Entity.ShopyyProduct pro = new Shopyy.Entity.ShopyyProduct();
            pro.ShopId = pdmProduct.ShopId;
            pro.Subject = pdmProduct.Subject;
            pro.ShopId = pdmProduct.ShopId;
            pro.Detail = pdmProduct.Detail;
            List<Shopyy.Entity.ShopyyProImage> image = new List<Shopyy.Entity.ShopyyProImage>();
            // A null pdmProduct.Images yields no images.
            if (pdmProduct.Images != null)
            foreach (var item in pdmProduct.Images)
            {
                image.Add(new Shopyy.Entity.ShopyyProImage(item));
            }
            // The list is never null, so OtherImages is an empty array when the PMS product has no
            // images.
            pro.OtherImages = image?.ToArray();
            pro.Weight = pdmProduct.PackageWeight;
            if (pdmProduct.Price.HasValue)
            {
                pro.Price = pdmProduct.Price.Value;
            }
            pro.ProductIdentity = pdmProduct.ProductIdentity;
            pro.Source = pdmProduct.Source;
            pro.Subject = pdmProduct.Subject;
            pro.BrandName = pdmProduct.Brand;
            if (pdmProduct.Stock.HasValue)
            {
                pro.StockNums = pdmProduct.Stock.Value;
            }
            pro.StoreCode = pdmProduct.Sku;

            if (pdmProduct.CostPrice.HasValue)
            {
                pro.CostPrice = pdmProduct.CostPrice.Value;
            }
            if (pdmProduct.MarketPrice.HasValue)
            {
                pro.MarketPrice = pdmProduct.MarketPrice.Value;
            }

            // Expand5 holds the spec type name that ConvertToPMS writes with ToString. Only the
            // exact strings "Single", "Multiple" and "DIY" are matched. Anything else, including
            // null or a different letter case, becomes Single.
            if (pdmProduct.Expand5 == "Single")
            {
                pro.SpecType = pdmProduct.Expand5.ToEmun(Shopyy.Entity.ProductSpecStatus.Single);
            }
            else if (pdmProduct.Expand5 == "Multiple")
            {
                pro.SpecType = pdmProduct.Expand5.ToEmun(Shopyy.Entity.ProductSpecStatus.Multiple);
            }
            else if (pdmProduct.Expand5 == "DIY")
            {
                pro.SpecType = pdmProduct.Expand5.ToEmun(Shopyy.Entity.ProductSpecStatus.DIY);
            }
            else
            {
                pro.SpecType = Shopyy.Entity.ProductSpecStatus.Single;
            }
            List<Shopyy.Entity.ShopyySkuProperty> skus = new List<Shopyy.Entity.ShopyySkuProperty>();
            Dictionary<string, string> skuOptions = new Dictionary<string, string>();
            // For each price SKU this builds one SkuValue and also updates skuOptions across all
            // SKUs. Each property needs a non-blank name and value. For example, SKUs (Color:Red,
            // Size:L) and (Color:Blue, Size:L) give SkuValues "Color:Red\r\nSize:L" and
            // "Color:Blue\r\nSize:L", with skuOptions Color to "Red,Blue" and Size to "L".
            if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any())
            {
                for (int j = 0; j < pdmProduct.PriceSkuList.Length; j++)
                {
                    List<string> SkuValueItems = new List<string>();
                    foreach (var propItem in pdmProduct.PriceSkuList[j].SkuPropertyList)
                    {
                        if (!string.IsNullOrWhiteSpace(propItem.PropertyName) && !string.IsNullOrWhiteSpace(propItem.PropertyValueName))
                        {
                            string skuValue = propItem.PropertyName + ":" + propItem.PropertyValueName;
                            // A repeated name and value pair within one SKU is kept only once in
                            // its SkuValue.
                            if (!SkuValueItems.Contains(t => t == skuValue))
                            {
                                SkuValueItems.Add(skuValue);
                            }
                            if (skuOptions.ContainsKey(propItem.PropertyName))
                            {
                                // A value is appended only if it is not already among the
                                // comma-separated values stored for that property name.
                                if (!skuOptions[propItem.PropertyName].Split(',').Contains(propItem.PropertyValueName))
                                {
                                    skuOptions[propItem.PropertyName] = skuOptions[propItem.PropertyName] + "," + propItem.PropertyValueName;
                                }
                            }
                            else
                            {
                                skuOptions.Add(propItem.PropertyName, propItem.PropertyValueName);
                            }
                        }
                    }
                    // A missing SKU stock becomes 0. The CRLF separator in SkuValue is what
                    // ConvertToPMS splits on to rebuild the property pairs.
                    skus.Add(new Shopyy.Entity.ShopyySkuProperty
                    {
                        CostPrice = pdmProduct.PriceSkuList[j].CostPrice,
                        MarketPrice = pdmProduct.PriceSkuList[j].MarketPrice,
                        IsInstock = pdmProduct.PriceSkuList[j].IsInstock,
                        SkuBarcode = pdmProduct.PriceSkuList[j].SkuBarcode,
                        SkuCode = pdmProduct.PriceSkuList[j].StoreCode,
                        SkuPrice = pdmProduct.PriceSkuList[j].Price,
                        SkuStock = pdmProduct.PriceSkuList[j].Stock ?? 0,
                        SkuWeight = pdmProduct.PriceSkuList[j].Weight,
                        ///sku名称不能传
                        SkuValue = string.Join("\r\n", SkuValueItems),
                        SkuStatus = Shopyy.Entity.ProductSkuStatus.Usable,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now
                    });
                }
                // Any non-empty price SKU list forces Multiple, whatever Expand5 said.
                pro.SpecType = Shopyy.Entity.ProductSpecStatus.Multiple;
            }
            // Always assigned; it is an empty collection when there are no price SKUs.
            pro.SkuPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<Shopyy.Entity.ShopyySkuProperty>(skus);

            // A Single product carries its SKU in product-level fields. With no SKU entries, the
            // code comes from pdmProduct.Sku and the stock from pdmProduct.Stock when it is set.
            if (pro.SpecType == Shopyy.Entity.ProductSpecStatus.Single)
            {
                if (pro.SkuPropertys.Any())
                {
                    pro.SingleSkuCode = pro.SkuPropertys[0].SkuCode;
                    pro.SingleSkuBarcode = pro.SkuPropertys[0].SkuBarcode;
                    pro.SingleSkuStock = pro.SkuPropertys[0].SkuStock;
                    pro.SingleSkuName = pro.SkuPropertys[0].SkuName;
                    pro.SingleSkuValue = pro.SkuPropertys[0].SkuValue;
                }
                else
                {
                    pro.SingleSkuCode = pdmProduct.Sku;
                    if (pdmProduct.Stock.HasValue)
                    {
                        pro.SingleSkuStock = pdmProduct.Stock.Value;
                    }
                }
            }

            // Only products first imported from Shopyy have Expand slots in the Shopyy layout.
            // Other products get their SkuOptions from the skuOptions gathered above.
            if (pdmProduct.ImportSoure == API.Contract.ShopType.Shopyy)
            {
                try
                {
                    // A null or non-numeric CategoryId is caught and ignored, so CategoryId keeps
                    // its default.
                    pro.CategoryId = long.Parse(pdmProduct.CategoryId);
                }
                catch (Exception)
                {
                }
                pro.Category = pdmProduct.CategoryNameEn;
                pro.GoodsTags = pdmProduct.Expand1;
                pro.GroupCode = pdmProduct.Expand2;
                pro.MiniDetail = pdmProduct.Expand3;
                // Newtonsoft serializes a null collection as the text "null", which ConvertToPMS
                // can write here, so that text is skipped like a blank value.
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand4) && pdmProduct.Expand4.Trim() != "null")
                {
                    pro.ContactProducts = new System.Collections.ObjectModel.ReadOnlyCollection<Shopyy.Entity.ShopyyContactProduct>(
                        Newtonsoft.Json.JsonConvert.DeserializeObject<List<Shopyy.Entity.ShopyyContactProduct>>(pdmProduct.Expand4));
                }
                // Expand6 must have exactly four comma-separated integers: buy count, wish list
                // count, visit count and list order. For example, "12,3,40,1" sets BuyCounts 12,
                // WishListCounts 3, VisitCounts 40 and ListOrder 1. Any other count of parts is
                // ignored, but a non-integer part throws FormatException.
                string[] buyCount = pdmProduct.Expand6?.Split(',');
                if (buyCount != null && buyCount.Length == 4)
                {
                    pro.BuyCounts = int.Parse(buyCount[0]);
                    pro.WishListCounts = int.Parse(buyCount[1]);
                    pro.VisitCounts = int.Parse(buyCount[2]);
                    pro.ListOrder = int.Parse(buyCount[3]);
                }
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand7) && pdmProduct.Expand7.Trim() != "null")
                {
                    pro.SkuOptions = new System.Collections.ObjectModel.ReadOnlyCollection<Shopyy.Entity.ShopyySkuOption>(
                        Newtonsoft.Json.JsonConvert.DeserializeObject<List<Shopyy.Entity.ShopyySkuOption>>(pdmProduct.Expand7));
                }
                // Expand8 is "IsDiyRemark,IsBookable", as written by bool.ToString (for example
                // "True,False"). bool.Parse ignores case, and any count other than two parts is
                // skipped.
                string[] diysettiings = pdmProduct.Expand8?.Split(',');
                if (diysettiings != null && diysettiings.Length == 2)
                {
                    pro.IsDiyRemark = bool.Parse(diysettiings[0]);
                    pro.IsBookable = bool.Parse(diysettiings[1]);
                }
                // Expand9 is a JSON array of SEO title, keywords and description. It is used only
                // when it has exactly three entries.
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand9))
                {
                    var seo = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(pdmProduct.Expand9);
                    if (seo.Count == 3)
                    {
                        pro.TitleSeo = seo[0];
                        pro.KeywordsSeo = seo[1];
                        pro.DescriptSeo = seo[2];
                    }
                }
                // A blank Expand10 gives BrandId 0; a non-numeric value throws.
                pro.BrandId = string.IsNullOrWhiteSpace(pdmProduct.Expand10) ? 0 : long.Parse(pdmProduct.Expand10);
            }
            else
            {
                // Each distinct property name becomes one option whose SonValue is the
                // comma-joined list of its values, for example Color with "Red,Blue".
                List<Shopyy.Entity.ShopyySkuOption> skuOptionList = new List<Shopyy.Entity.ShopyySkuOption>();

                foreach (var item in skuOptions)
                {
                    Shopyy.Entity.ShopyySkuOption option = new Shopyy.Entity.ShopyySkuOption();
                    option.SonName = item.Key;
                    option.SonValue = item.Value;
                    skuOptionList.Add(option);
                }
                pro.SkuOptions = new System.Collections.ObjectModel.ReadOnlyCollection<Shopyy.Entity.ShopyySkuOption>(skuOptionList);
            }
            return pro;
        }

        /// <summary>
        /// Rejects products from other platforms with ConvertFailException, whose message reports
        /// that the product's platform does not belong to this provider. The cast below then
        /// requires the object to be a ShopyyProduct at runtime.
        /// </summary>
        public override API.Contract.PMSProduct ConvertToPMS(API.Contract.IPlatformProduct fromProduct)
        {
            if (fromProduct.FromShopType != API.Contract.ShopType.Shopyy)
            {
                throw new ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType.ToString()));
            }
            API.Contract.PMSProduct pdmProduct = new API.Contract.PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);
            Shopyy.Entity.ShopyyProduct shopyy = (Shopyy.Entity.ShopyyProduct)fromProduct;
            pdmProduct.ImportSoure = API.Contract.ShopType.Shopyy;
            pdmProduct.LocalId = shopyy.ProLocalId;
            // A null ProductId stays null instead of becoming an empty string.
            pdmProduct.OnlineProductId = shopyy.ProductId?.ToString();
            pdmProduct.ShopId = shopyy.ShopId;
            pdmProduct.CategoryId = shopyy.CategoryId.ToString();
            // Shopyy has one category name, so it fills both the Chinese and English PMS name
            // fields.
            pdmProduct.CategoryNameCn = pdmProduct.CategoryNameEn = shopyy.Category;
            pdmProduct.Detail = shopyy.Detail;
            pdmProduct.Images = shopyy.OtherImages?.Select(t => t.ImageUri)?.ToArray();
            pdmProduct.PackageWeight = shopyy.Weight;
            pdmProduct.Price = shopyy.Price;
            pdmProduct.MarketPrice = shopyy.MarketPrice;
            pdmProduct.CostPrice = shopyy.CostPrice;
            pdmProduct.ProductIdentity = shopyy.ProductIdentity;
            pdmProduct.Source = shopyy.Source;
            pdmProduct.Subject = shopyy.Subject;
            pdmProduct.Brand = shopyy.BrandName;
            pdmProduct.Stock = shopyy.StockNums;
            pdmProduct.Sku = shopyy.StoreCode;
            pdmProduct.MutualCount = shopyy.MutualCount;

            pdmProduct.IsImport = shopyy.IsImport;
            List<API.Contract.PMSSkuPriceProperty> skus = new List<API.Contract.PMSSkuPriceProperty>();
            // For Multiple and DIY products, each Shopyy SKU becomes one PMS price SKU. Its
            // SkuValue is split on CRLF and then each line on ':'. A line that does not give
            // exactly two parts is dropped, such as "Size" or "Time:10:30". A null or empty
            // SkuPropertys gives an empty PriceSkuList.
            if (shopyy.SpecType != Shopyy.Entity.ProductSpecStatus.Single)
            {
                if (shopyy.SkuPropertys != null && shopyy.SkuPropertys.Any())
                {
                    for (int i = 0; i < shopyy.SkuPropertys.Count; i++)
                    {
                        string[] skuValues = shopyy.SkuPropertys[i].SkuValue?.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        List<API.Contract.PMSProperty> properties = new List<API.Contract.PMSProperty>();
                        if (skuValues != null && skuValues.Length > 0)
                        {
                            foreach (var item in skuValues)
                            {
                                string[] values = item?.Split(':');
                                if (values != null && values.Length == 2)
                                {
                                    properties.Add(new API.Contract.PMSProperty { PropertyName = values[0], PropertyValueName = values[1] });
                                }
                            }
                        }
                        skus.Add(new API.Contract.PMSSkuPriceProperty
                        {
                            StoreCode = shopyy.SkuPropertys[i].SkuCode,
                            Stock = shopyy.SkuPropertys[i].SkuStock,
                            Price = shopyy.SkuPropertys[i].SkuPrice,
                            Image = shopyy.SkuPropertys[i].SkuImages?.ImageUri,
                            CostPrice = shopyy.SkuPropertys[i].CostPrice,
                            MarketPrice = shopyy.SkuPropertys[i].MarketPrice,
                            IsInstock = shopyy.SkuPropertys[i].IsInstock,
                            Weight = shopyy.SkuPropertys[i].SkuWeight,
                            SkuBarcode = shopyy.SkuPropertys[i].SkuBarcode,
                            SkuPropertyList = properties?.ToArray()
                        });
                    }
                }
            }
            else
            {
                // A Single product always yields exactly one PMS SKU. It is built from the
                // product-level price, weight and single-SKU fields, and its properties come from
                // the first SKU entry's SkuValue when one exists.
                string[] skuValues = shopyy.SkuPropertys != null && shopyy.SkuPropertys.Any()
                    ? shopyy.SkuPropertys[0].SkuValue?.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                    : null;
                List<API.Contract.PMSProperty> properties = new List<API.Contract.PMSProperty>();
                if (skuValues != null && skuValues.Length > 0)
                {
                    foreach (var item in skuValues)
                    {
                        string[] values = item?.Split(':');
                        if (values != null && values.Length == 2)
                        {
                            properties.Add(new API.Contract.PMSProperty { PropertyName = values[0], PropertyValueName = values[1] });
                        }
                    }
                }
                skus.Add(new API.Contract.PMSSkuPriceProperty
                {
                    Price = shopyy.Price,
                    Stock = shopyy.SingleSkuStock,
                    StoreCode = shopyy.SingleSkuCode,
                    CostPrice = shopyy.CostPrice,
                    MarketPrice = shopyy.MarketPrice,
                    SkuBarcode = shopyy.SingleSkuBarcode,
                    Weight = shopyy.Weight,
                    SkuPropertyList = properties?.ToArray()
                });
            }
            pdmProduct.PriceSkuList = skus?.ToArray();
            pdmProduct.Expand1 = shopyy.GoodsTags;
            pdmProduct.Expand2 = shopyy.GroupCode;
            pdmProduct.Expand3 = shopyy.MiniDetail;
            // The Expand slots written from here on are read back by ConvertFromPMS when
            // ImportSoure is Shopyy. A null ContactProducts or SkuOptions is written as "null",
            // which that method skips.
            pdmProduct.Expand4 = Newtonsoft.Json.JsonConvert.SerializeObject(shopyy.ContactProducts);
            // The enum name written here, such as "Multiple", is matched by exact string
            // comparison in ConvertFromPMS.
            pdmProduct.Expand5 = shopyy.SpecType.ToString();
            // The four values are joined in the order ConvertFromPMS reads them: buy, wish list,
            // visit, list order.
            pdmProduct.Expand6 = $"{shopyy.BuyCounts},{shopyy.WishListCounts},{shopyy.VisitCounts},{shopyy.ListOrder}";
            pdmProduct.Expand7 = Newtonsoft.Json.JsonConvert.SerializeObject(shopyy.SkuOptions);
            pdmProduct.Expand8 = shopyy.IsDiyRemark.ToString() + "," + shopyy.IsBookable.ToString();
            // Always a three-entry list, even when the values are null, so the three-entry check
            // in ConvertFromPMS passes.
            pdmProduct.Expand9 = Newtonsoft.Json.JsonConvert.SerializeObject(new List<string> { shopyy.TitleSeo, shopyy.KeywordsSeo, shopyy.DescriptSeo });
            // A BrandId of 0 is written as "0", which ConvertFromPMS parses back to 0.
            pdmProduct.Expand10 = shopyy.BrandId.ToString();
            return pdmProduct;
        }
    }
}
