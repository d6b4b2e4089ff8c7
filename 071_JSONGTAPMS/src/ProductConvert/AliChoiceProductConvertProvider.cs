/*
 * Converts products both ways between the local PMS model and the Choice platform model.
 * ConvertFromPMS builds a ChoiceProductInfo from a PMSProduct. What it maps depends on the
 * product's import source, and it unpacks the JSON and text kept in the product's Expand fields.
 * ConvertToPMS turns a Choice-shop product back into a PMSProduct and packs the same data into
 * Expand3, Expand5 and Expand6 to Expand10. Both methods depend on one storage format for those
 * fields, so a change to how one method writes a field needs a matching change in how the other
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity;
using Newtonsoft.Json;
using JSON.GTA.Choice.BLL;
using JSON.GTA.BLL;
using JSON.GTA.PMS.IConvert;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// Both conversions override BaseProductConvertProvider. The class declares no fields, so its
    /// methods share no state between calls.
    /// </summary>
    public class AliChoiceProductConvertProvider : BaseProductConvertProvider, IProductConvertProvider
    {
        /// <summary>
        /// Builds and returns a new ChoiceProductInfo on every call. Fields not mapped for the
        /// product's import source keep whatever default ChoiceProductInfo gives them.
        /// </summary>
        public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            #region PMS => 阿里国际站、Choice
            var platformProduct = new ChoiceProductInfo()
            {
                ShopId = pdmProduct.ShopId,
                Subject = pdmProduct.Subject,
            };

            #region 图片URL→ImageUri
            //图片URL→ImageUri
            if (pdmProduct.Images != null && pdmProduct.Images.Any())
            {
                // Only the first six images are passed on, so a product with ten images loses its
                // last four. A null or empty image list leaves Images unset.
                platformProduct.Images = AliProductImage.Create(pdmProduct.Images.Take(6).ToList());
            }
            // These plain fields are copied for every import source, unlike the source-specific
            // block that follows.
            platformProduct.ProLocalId = pdmProduct.LocalId;
            platformProduct.Brand = pdmProduct.Brand;
            platformProduct.ProductIdentity = pdmProduct.ProductIdentity;
            platformProduct.Currency = pdmProduct.Currency;
            platformProduct.Subject = pdmProduct.Subject;
            #endregion
            // Category properties, SKUs, category, units, descriptions, titles, brands and
            // certifications are mapped only for products imported from a Choice shop or
            // from AliExpress (Ali). An Arise import gets just its marketing images below, so its SKU list,
            // category and property list stay unset.
            if (pdmProduct.ImportSoure == ShopType.Choice || pdmProduct.ImportSoure == ShopType.Ali)
            {
                #region CagegoryProperties
                if (pdmProduct.CagegoryProperty != null && pdmProduct.CagegoryProperty.Any())
                {
                    var list = new List<AliProductProperty>();
                    for (int i = 0; i < pdmProduct.CagegoryProperty.Length; i++)
                    {
                        // When the value id is above zero, the property is built from the id pair.
                        // A null id becomes 0 through GetValueOrDefault, so a null or zero id uses
                        // the free-text PropertyValueName instead.
                        if (pdmProduct.CagegoryProperty[i].PropertyValueId.GetValueOrDefault() > 0)
                        {
                            list.Add(new AliProductProperty(pdmProduct.CagegoryProperty[i].PropertyId.GetValueOrDefault(), pdmProduct.CagegoryProperty[i].PropertyValueId.GetValueOrDefault()));
                        }
                        else
                        {
                            list.Add(new AliProductProperty(pdmProduct.CagegoryProperty[i].PropertyId.GetValueOrDefault(), pdmProduct.CagegoryProperty[i].PropertyValueName));
                        }
                    }
                    // The properties keep the order of CagegoryProperty and are wrapped read-only
                    // before being stored.
                    platformProduct.PropertyList = new ReadOnlyCollection<AliProductProperty>(list);
                }
                #endregion
                #region   PriceSkuList
                if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any())
                {
                    // list gathers the properties of every SKU into one flat list, so a property
                    // shared by three SKUs appears three times in SkuPropertyList. Each SKU also
                    // keeps its own array.
                    List<AliProductSkuProperty> list = new List<AliProductSkuProperty>();

                    // skuList is indexed like PriceSkuList, so SKU i of the result always matches
                    // price entry i of the input.
                    var skuList = new ChoiceProductSkuPrice[pdmProduct.PriceSkuList.Length];

                    for (int i = 0; i < pdmProduct.PriceSkuList.Length; i++)
                    {
                        //PMSSkuPriceProperty 多个属性则是SKU信息
                        if (pdmProduct.PriceSkuList[i].SkuPropertyList != null && pdmProduct.PriceSkuList[i].SkuPropertyList.Any())
                        {
                            AliProductSkuProperty[] propertyArr = new AliProductSkuProperty[pdmProduct.PriceSkuList[i].SkuPropertyList.Length];
                            for (int j = 0; j < pdmProduct.PriceSkuList[i].SkuPropertyList.Length; j++)
                            {
                                // Null property or value ids become 0 here. Unlike category
                                // properties, there is no fallback to a value name.
                                propertyArr[j] = new AliProductSkuProperty(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyId.GetValueOrDefault(), pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueId.GetValueOrDefault());
                                list.Add(propertyArr[j]);
                                propertyArr[j].CustomAttrValue = pdmProduct.PriceSkuList[i].SkuPropertyList[j].CustomPropertyValue;
                                propertyArr[j].CustomImage = AliProductImage.Create(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueImage);
                            }
                            skuList[i] = new ChoiceProductSkuPrice(propertyArr);
                        }
                        else
                        {
                            // A price entry without SKU properties still yields a SKU, with an
                            // empty property list, so the index alignment with PriceSkuList holds.
                            skuList[i] = new ChoiceProductSkuPrice(new List<AliProductSkuProperty>());
                        }

                        // StoreCode becomes the SKU code and Price the supply price. ConvertToPMS
                        // maps these two back the same way.
                        skuList[i].SkuCode = pdmProduct.PriceSkuList[i].StoreCode;
                        skuList[i].SupplyPrice = pdmProduct.PriceSkuList[i].Price;
                        // Package weight and sizes come from the product, not the price entry, so
                        // every SKU gets the same values. ConvertToPMS reads them back from the
                        // first SKU.
                        skuList[i].PackagWeight = pdmProduct.PackageWeight;
                        skuList[i].PackageLength = pdmProduct.PackageLength;
                        skuList[i].PackageWidth = pdmProduct.PackageWidth;
                        skuList[i].PackageHeight = pdmProduct.PackageHeight;
                    }

                    // Both read-only lists are set only in this branch. With no price entries,
                    // SkuPropertyList is never assigned.
                    platformProduct.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(skuList);

                    platformProduct.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(list);
                }
                else
                {
                    // With no price entries the product becomes one SKU, built from its own Sku
                    // code and Price, with a null Price turned into 0.
                    var skuList = new ChoiceProductSkuPrice[]
                        {
                            new ChoiceProductSkuPrice(new List<AliProductSkuProperty>())
                        };

                    skuList[0].SkuCode = pdmProduct.Sku;
                    skuList[0].SupplyPrice = pdmProduct.Price.GetValueOrDefault();
                    skuList[0].PackagWeight = pdmProduct.PackageWeight;
                    skuList[0].PackageLength = pdmProduct.PackageLength;
                    skuList[0].PackageWidth = pdmProduct.PackageWidth;
                    skuList[0].PackageHeight = pdmProduct.PackageHeight;
                    platformProduct.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(skuList);
                }
                #endregion
                // A CategoryId that long.Parse rejects (null, empty, non-numeric or out of range)
                // is silently ignored. CategoryName is assigned after the parse, so it stays unset
                // too.
                try
                {
                    platformProduct.CategoryId = long.Parse(pdmProduct.CategoryId);
                    platformProduct.CategoryName = pdmProduct.CategoryNameCn;
                }
                catch (Exception)
                {
                }

                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand3))
                {
                    // Expand3 holds the JSON list that ConvertToPMS writes from
                    // CustomPropertyList. Blank text leaves CustomPropertyList unset, while
                    // malformed JSON makes DeserializeObject throw out of this method.
                    platformProduct.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(JsonConvert.DeserializeObject<List<AliProductCustomProperty>>(pdmProduct.Expand3));
                }
                //数量单位
                int unitID = 0;
                // Expand5 holds the unit id written by ConvertToPMS. Text that is not an int
                // leaves UnitID as it was.
                if (int.TryParse(pdmProduct.Expand5, out unitID))
                {
                    platformProduct.UnitID = unitID;
                }
                //多语言
                platformProduct.DetailSourceList = new ReadOnlyCollection<DeTailLocale>((DeTailLocale.CreateInstance(pdmProduct.Expand6).Where(o => o.LocaleType == Locale.Chinese)).ToArray());

                // Expand7 and Expand8 are stored in two formats. Choice-shop products hold
                // serialized ChoiceMarketImageInfo and ChoiceProductSubject, exactly as
                // ConvertToPMS writes them. AliExpress products hold name/value pairs that are mapped
                // to those types here.
                if (pdmProduct.ImportSoure == ShopType.Choice)
                {
                    // Expand7 and Expand8 are read back here with the same types ConvertToPMS
                    // serialized them from.
                    platformProduct.MarketImageList = JsonConvert.DeserializeObject<ChoiceMarketImageInfo[]>(pdmProduct.Expand7);
                    platformProduct.SubjectList = JsonConvert.DeserializeObject<List<ChoiceProductSubject>>(pdmProduct.Expand8);
                }
                else
                {
                    // Each name/value pair becomes a market image. Its type is parsed from the
                    // name by ToEmun, with ShopMainImage passed as the second argument, and its
                    // URL is the value. MarketImageList is set only when IsEmptyAndGreaterThanZero
                    // returns true for the parsed array.
                    var marketImages = JsonConvert.DeserializeObject<CommonModel[]>(pdmProduct.Expand7);
                    if (marketImages.IsEmptyAndGreaterThanZero())
                    {
                        List<ChoiceMarketImageInfo> list = new List<ChoiceMarketImageInfo>();
                        foreach (var item in marketImages)
                        {
                            list.Add(new ChoiceMarketImageInfo() { ImageType = item.Name.ToEmun(ChoiceMarketImageType.ShopMainImage), Url = item.Value });
                        }

                        platformProduct.MarketImageList = list.ToArray();
                    }
                    // Titles follow the same pattern. The name becomes a Locale through ToEmun,
                    // with Locale.Chinese as the second argument, and the value becomes the title
                    // text.
                    var subjects = JsonConvert.DeserializeObject<List<CommonModel>>(pdmProduct.Expand8);
                    if (subjects.IsEmptyAndGreaterThanZero())
                    {
                        List<ChoiceProductSubject> list = new List<ChoiceProductSubject>();
                        foreach (var item in subjects)
                        {
                            list.Add(new ChoiceProductSubject() { Locale = item.Name.ToEmun(Locale.Chinese), Subject = item.Value });
                        }

                        platformProduct.SubjectList = list;
                    }
                }

                //类目推荐相关品牌
                platformProduct.CarCascadeDatas = pdmProduct.Expand9.ToJsonData<ReadOnlyCollection<CarCascadeData>>();

                //类目敏感属性信息
                platformProduct.QualificationStruct = pdmProduct.Expand10.ToJsonData<CategoryQualification[]>();
            }
            else if (pdmProduct.ImportSoure == ShopType.Arise)
            {
                //其他平台的市场营销图片
                var list = JsonConvert.DeserializeObject<List<AriseMarketImageInfo>>(pdmProduct.Expand1);
                // For an Arise product, Expand1 holds its market images. Each one is copied with
                // its URL, and its type goes through ToEmun in the same way as in the Ali branch.
                // Nothing else from Expand fields is read for Arise.
                if (list.IsEmptyAndGreaterThanZero())
                {
                    List<ChoiceMarketImageInfo> cate = new List<ChoiceMarketImageInfo>();
                    foreach (var item in list)
                    {
                        cate.Add(new ChoiceMarketImageInfo() { ImageType = item.ImageType.ToEmun(ChoiceMarketImageType.ShopMainImage), Url = item.Url });
                    }

                    platformProduct.MarketImageList = cate.ToArray();
                }
            }

            // Runs for every import source. When the product has non-blank Detail text and the
            // current locale list does not pass IsEmptyAndGreaterThanZero, Detail becomes a single
            // Chinese locale holding one HTML block. That locale replaces the current list.
            if (!string.IsNullOrWhiteSpace(pdmProduct.Detail) && !platformProduct.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                List<DeTailLocale> cate = new List<DeTailLocale>();
                cate.Add(new DeTailLocale()
                {
                    LocaleType = Locale.Chinese,
                    WebDetail = new List<ProductDetailNew>() { new ProductDetailNewForHtml() { Contents = pdmProduct.Detail } }
                });
                platformProduct.DetailSourceList = new ReadOnlyCollection<DeTailLocale>(cate);
            }

            return platformProduct;
            #endregion
        }

        /// <summary>
        /// Builds a new PMSProduct from a Choice-shop product, marks it as imported from Choice,
        /// and throws ConvertFailException for any other shop type.
        /// </summary>
        public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            #region 阿里国际站 => PMS

            // Only Choice-shop products are accepted here, even though ConvertFromPMS also
            // builds AliExpress (Ali) products.
            if (fromProduct.FromShopType != ShopType.Choice)
            {
                throw new ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType.ToString()));
            }
            // The cast relies on every Choice-shop platform product being a
            // ChoiceProductInfo.
            var aliProduct = (ChoiceProductInfo)fromProduct;

            //获取当前店铺的营销模块
            var marketBLL = MarketingModuleBLL.CreateInstances(AppContext.AssociatedShops.FirstOrDefault(t => t.ShopType == ShopType.Choice && t.ShopId == aliProduct.ShopId));

            // marketBLL is the marketing module of the associated Choice shop whose ShopId matches
            // the product. It processes Detail and every HTML detail block below.
            PMSProduct revertProduct = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject)
            {
                ImportSoure = ShopType.Choice
            };
            revertProduct.LocalId = aliProduct.ProLocalId;
            // OnlineProductId is the platform product id as text, or null when ProductId has no
            // value.
            revertProduct.OnlineProductId = aliProduct.ProductId.HasValue ? aliProduct.ProductId.GetValueOrDefault().ToString() : null;
            revertProduct.ShopId = (int)aliProduct.ShopId;
            revertProduct.CategoryId = aliProduct.CategoryId.ToString();
            // Choice products carry a single category name, so it fills both the English and the
            // Chinese name.
            revertProduct.CategoryNameEn = revertProduct.CategoryNameCn = aliProduct.CategoryName;
            // Detail starts from DisplayDatas, then passes through ReaderAllConten and then
            // ReaderAllContenNew, each working on the previous result. HTML detail blocks get the
            // same two steps in the same order further down.
            revertProduct.Detail = aliProduct.DisplayDatas;
            revertProduct.Detail = marketBLL.ReaderAllConten(revertProduct.Detail);
            revertProduct.Detail = marketBLL.ReaderAllContenNew(revertProduct.Detail);
            // A null Images list gives a null Images array, not an empty one.
            revertProduct.Images = aliProduct.Images?.Select(t => t.ImageUri)?.ToArray();
            revertProduct.Currency = aliProduct.Currency;
            revertProduct.ProductIdentity = aliProduct.ProductIdentity;
            revertProduct.Subject = aliProduct.Subject;
            revertProduct.CategoryNameCn = aliProduct.CategoryName;
            revertProduct.Brand = aliProduct.Brand;
            revertProduct.MutualCount = aliProduct.MutualCount;
            revertProduct.IsImport = aliProduct.IsImport;
            // baseProductProperty holds the first SKU property seen under each value name, across
            // all SKUs and all property ids. Later properties are checked against it for a clash
            // of names.
            List<PMSProperty> baseProductProperty = new List<PMSProperty>();
            #region  PriceSkuList
            if (aliProduct.SkuPriceList != null && aliProduct.SkuPriceList.Any())
            {
                // The product price is the highest SKU supply price, so SKUs at 10 and 12.5 give a
                // price of 12.5.
                revertProduct.Price = aliProduct.SkuPriceList.Max(o => o.SupplyPrice);
                revertProduct.PriceSkuList = new PMSSkuPriceProperty[aliProduct.SkuPriceList.Count];
                for (int i = 0; i < aliProduct.SkuPriceList.Count; i++)
                {
                    // Weight and ProductWeight both take the SKU's package weight, and the product
                    // sizes take its package sizes. Stock is cast from WarehouseStocksCount.
                    revertProduct.PriceSkuList[i] = new PMSSkuPriceProperty()
                    {
                        Price = aliProduct.SkuPriceList[i].SupplyPrice,
                        Stock = (int?)aliProduct.SkuPriceList[i].WarehouseStocksCount,
                        StoreCode = aliProduct.SkuPriceList[i].SkuCode,
                        Weight = aliProduct.SkuPriceList[i].PackagWeight,
                        ProductWeight = aliProduct.SkuPriceList[i].PackagWeight,
                        ProductLength = aliProduct.SkuPriceList[i].PackageLength,
                        ProductWidth = aliProduct.SkuPriceList[i].PackageWidth,
                        ProductHeight = aliProduct.SkuPriceList[i].PackageHeight
                    };
                    if (aliProduct.SkuPriceList[i].SkuPropertyList != null && aliProduct.SkuPriceList[i].SkuPropertyList.Any())
                    {
                        revertProduct.PriceSkuList[i].SkuPropertyList = new PMSProperty[aliProduct.SkuPriceList[i].SkuPropertyList.Count];
                        for (int j = 0; j < aliProduct.SkuPriceList[i].SkuPropertyList.Count; j++)
                        {
                            // attrValueName is the Chinese name of the attribute value whose Id
                            // equals AttrValueId. It is null when the attribute, its values or a
                            // matching value is missing.
                            string attrValueName = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.Attr?.Values?.FirstOrDefault(o => o.Id == aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrValueId)?.Names?.NameCn;
                            // A non-blank custom value takes the place of the attribute's value
                            // name.
                            string propertyValueName = string.IsNullOrWhiteSpace(aliProduct.SkuPriceList[i].SkuPropertyList[j].CustomAttrValue) ?
                                attrValueName :
                                aliProduct.SkuPriceList[i].SkuPropertyList[j].CustomAttrValue;
                            revertProduct.PriceSkuList[i].SkuPropertyList[j] = new PMSProperty()
                            {
                                PropertyId = aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrId,
                                PropertyName = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.Attr?.DisplayName,
                                PropertyValueId = aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrValueId,
                                PropertyValueName = propertyValueName,
                                PropertyValueImage = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.CustomImage?.ImageUri,
                                CustomPropertyValue = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.CustomAttrValue,
                                DisPlayPropertyValue = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.DisplayAttrValue

                            };
                            // A clash is a value name already held by a property with a different
                            // value id. For example, value 1 with no custom text named Red is
                            // added first. Value 2 named Wine with custom text Red then clashes
                            // and is renamed Wine(Red). Without custom text the name falls back to
                            // attrValueName. Renamed properties are never added to
                            // baseProductProperty.
                            if (baseProductProperty.FirstOrDefault(o => o.PropertyValueName == propertyValueName && o.PropertyValueId != aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrValueId) != null)
                            {
                                revertProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueName = string.IsNullOrWhiteSpace(aliProduct.SkuPriceList[i].SkuPropertyList[j].CustomAttrValue) ?
                                    attrValueName :
                                    string.Format("{0}({1})", attrValueName, aliProduct.SkuPriceList[i].SkuPropertyList[j].CustomAttrValue);
                            }
                            else
                            {
                                // The same name with the same value id, as when several SKUs share
                                // one colour, is not a clash, so the property is added again.
                                baseProductProperty.Add(revertProduct.PriceSkuList[i].SkuPropertyList[j]);
                            }

                        }
                    }
                }
                // Product-level package weight and sizes come from the first SKU. This matches
                // ConvertFromPMS, which copies the product values into every SKU.
                revertProduct.PackageWeight = aliProduct.SkuPriceList.FirstOrDefault().PackagWeight;
                revertProduct.PackageLength = aliProduct.SkuPriceList.FirstOrDefault().PackageLength;
                revertProduct.PackageWidth = aliProduct.SkuPriceList.FirstOrDefault().PackageWidth;
                revertProduct.PackageHeight = aliProduct.SkuPriceList.FirstOrDefault().PackageHeight;
            }
            #endregion

            #region  CagegoryProperties
            if (aliProduct.PropertyList != null && aliProduct.PropertyList.Any())
            {
                revertProduct.CagegoryProperty = new PMSProperty[aliProduct.PropertyList.Count];
                for (int i = 0; i < aliProduct.PropertyList.Count; i++)
                {
                    // attrValue stays empty when the property's Attribute is null or its show type
                    // has no case below.
                    string attrValue = string.Empty;
                    if (aliProduct.PropertyList[i] != null && aliProduct.PropertyList[i].Attribute != null)
                    {
                        // List-like show types (ListBox, CheckBox, GroupTable, GroupItem) look up
                        // the Chinese name of the value whose Id matches AttrValueId, and give
                        // null when there is no match. Text, Unit and TextArea take AttrValue as
                        // it is.
                        switch (aliProduct.PropertyList[i].Attribute.AttributeShowTypeValue)
                        {
                            case AliProductAttributeShowTypes.ListBox:
                                attrValue = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForListBox)?.Values?.FirstOrDefault(o => o.Id == aliProduct.PropertyList[i].AttrValueId)?.Names?.NameCn;
                                break;
                            case AliProductAttributeShowTypes.Text:
                            case AliProductAttributeShowTypes.Unit:
                            case AliProductAttributeShowTypes.TextArea:
                                attrValue = aliProduct.PropertyList[i].AttrValue;
                                break;
                            case AliProductAttributeShowTypes.CheckBox:
                                attrValue = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForCheckBox)?.Values?.FirstOrDefault(o => o.Id == aliProduct.PropertyList[i].AttrValueId)?.Names?.NameCn;
                                break;
                            case AliProductAttributeShowTypes.Interval:
                                var attr = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForInterval);
                                // An interval joins its start and end with a dash and appends the
                                // selected unit name, so start 10, end 20 and unit cm give "10-20
                                // cm".
                                attrValue = string.Join("-", attr?.StartValue, attr?.EndValue) + " " + attr?.SelectedUnit?.UnitName;
                                break;
                            case AliProductAttributeShowTypes.GroupTable:
                                attrValue = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForGroupTable)?.Values?.FirstOrDefault(o => o.Id == aliProduct.PropertyList[i].AttrValueId)?.Names?.NameCn;
                                break;
                            case AliProductAttributeShowTypes.GroupItem:
                                attrValue = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForGroupItem)?.Values?.FirstOrDefault(o => o.Id == aliProduct.PropertyList[i].AttrValueId)?.Names?.NameCn;
                                break;
                        }
                    }

                    // Each category property keeps its attribute id, value id and the resolved
                    // text, in the order of PropertyList.
                    revertProduct.CagegoryProperty[i] = new PMSProperty()
                    {
                        PropertyName = aliProduct.PropertyList[i].Attribute?.DisplayName,
                        PropertyId = aliProduct.PropertyList[i].AttrId,
                        PropertyValueId = aliProduct.PropertyList[i].AttrValueId,
                        PropertyValueName = attrValue,
                    };
                }
            }

            #endregion
            // Expand3 is assigned only for a non-empty custom list. It is the JSON that
            // ConvertFromPMS deserializes back into CustomPropertyList.
            if (aliProduct.CustomPropertyList != null && aliProduct.CustomPropertyList.Any())
            {
                revertProduct.Expand3 = JsonConvert.SerializeObject(aliProduct.CustomPropertyList);
            }
            //2018-09-19新增：数量单位
            revertProduct.Expand5 = aliProduct.UnitID.ToString();

            //多语言
            if (aliProduct.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                // The locales are copied into a new list, which is serialized into Expand6 below.
                // ConvertFromPMS later reads it back with DeTailLocale.CreateInstance and keeps
                // only Chinese locales.
                List<DeTailLocale> productDetails = aliProduct.DetailSourceList.ToList();
                foreach (var detail in productDetails)
                {
                    #region 1688->Choice中转对象->PMS本地对象详情转换
                    if (detail.WebDetail.IsEmptyAndGreaterThanZero())
                    {
                        var removeArr = new List<ProductDetailNew>();
                        foreach (var detailNew in detail.WebDetail)
                        {
                            // HTML blocks go through the same two marketing reads as Detail, in
                            // the same order. A null Contents is left untouched.
                            if (detailNew is ProductDetailNewForHtml)
                            {
                                var detailNewForHtml = detailNew as ProductDetailNewForHtml;
                                if (detailNewForHtml.Contents != null)
                                {
                                    detailNewForHtml.Contents = marketBLL.ReaderAllConten(detailNewForHtml.Contents);
                                    detailNewForHtml.Contents = marketBLL.ReaderAllContenNew(detailNewForHtml.Contents);
                                }
                            }
                            // Media blocks are collected here and dropped, so the stored detail
                            // holds no media blocks.
                            if (detailNew is ProductDetailNewForMedia)
                            {
                                removeArr.Add(detailNew);
                            }
                        }

                        // Removal waits until the foreach is finished, so WebDetail is not changed
                        // while it is being enumerated.
                        if (removeArr.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in removeArr)
                            {
                                detail.WebDetail.Remove(item);
                            }
                        }
                    }
                    #endregion
                }

                // Expand6 is written only when the locale list passes IsEmptyAndGreaterThanZero.
                // Otherwise it is not assigned here.
                revertProduct.Expand6 = DeTailLocale.ToConvertString(new ReadOnlyCollection<DeTailLocale>(productDetails));
            }
            //2019-2-24新增：市场营销图
            revertProduct.Expand7 = JsonConvert.SerializeObject(aliProduct.MarketImageList);
            //2019-2-24新增：多语言标题
            revertProduct.Expand8 = JsonConvert.SerializeObject(aliProduct.SubjectList);
            //类目推荐品牌保存
            revertProduct.Expand9 = JsonConvert.SerializeObject(aliProduct.CarCascadeDatas);
            //类目敏感属性认证信息保存
            revertProduct.Expand10 = JsonConvert.SerializeObject(aliProduct.QualificationStruct);

            // Expand7 to Expand10 were serialized even when their source was null, in the Choice
            // format. Because ImportSoure is Choice, ConvertFromPMS will read Expand7 and Expand8
            // back directly as ChoiceMarketImageInfo and ChoiceProductSubject.
            return revertProduct;
            #endregion
        }
    }
}
