/*
 * Converts products between the internal PMS model and the Ali platform model, in both directions.
 * ConvertFromPMS copies the shared fields, then branches on ImportSoure: Ali and Choice sources
 * also rebuild category properties, SKUs, unit and detail from the string slots Expand1 to
 * Expand10, while an Arise source only reshapes its market images. ConvertToPMS accepts only Ali
 * products. It resolves readable names for SKU and category property values and passes detail HTML
 * through the MarketingModuleBLL of the product's associated shop. It then serializes the
 * Ali-specific data back into the same Expand slots, which ConvertFromPMS reads again on the next
 * conversion.
 */
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity;
using JSON.GTA.PMS.IConvert;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// Provider that the conversion layer uses for the Ali platform; its two overrides form a round
    /// trip through PMSProduct.Expand1 to Expand10.
    /// </summary>
    public class AliProductConvertProvider : BaseProductConvertProvider, IProductConvertProvider
    {
        /// <summary>
        /// Builds an AliProduct from a PMSProduct; which Expand slots are read and how they are
        /// interpreted depends on ImportSoure, and sources other than Ali, Choice and Arise get
        /// only the shared fields.
        /// </summary>
        public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            AliProduct aliProduct = new AliProduct
            {
                ShopId = pdmProduct.ShopId,
                Subject = pdmProduct.Subject
            };
            if (pdmProduct.Images != null && pdmProduct.Images.Any())
            {
                // At most the first six images are kept; for example, a PMS product with nine
                // images yields an AliProduct with six.
                aliProduct.Images = AliProductImage.Create(pdmProduct.Images?.Take(6)?.ToList());
            }
            aliProduct.ID = pdmProduct.LocalId;
            aliProduct.Brand = pdmProduct.Brand;
            aliProduct.DeliveryTime = (byte)( pdmProduct.DeliverTime);
            aliProduct.FromShopType = pdmProduct.FromShopType;
            // A null Stock is treated as 0; the nullable value is turned into a string and then
            // parsed as a long, so a stock of 15 becomes "15" and then 15L.
            aliProduct.IpmSkuStock = long.Parse((pdmProduct.Stock??0).ToString());
            aliProduct.PackageHeight = (int)( pdmProduct.PackageHeight);
            aliProduct.PackageLength = (int)( pdmProduct.PackageLength);
            aliProduct.PackageWidth = (int)( pdmProduct.PackageWidth);
            aliProduct.ProductIdentity = pdmProduct.ProductIdentity;
            aliProduct.ProductPrice = pdmProduct.Price??0;
            aliProduct.SkuCode = pdmProduct.Sku;
            aliProduct.Currency = pdmProduct.Currency;
            aliProduct.Source = pdmProduct.Source;
            aliProduct.Subject = pdmProduct.Subject;
            aliProduct.GrossWeight = pdmProduct.PackageWeight;

            // Ali and Choice share this branch because both store category properties, SKUs, unit,
            // detail locales, car data and qualifications in the same Expand slots; they differ
            // only in how Expand7 and Expand8 are shaped.
            if (pdmProduct.ImportSoure == ShopType.Ali || pdmProduct.ImportSoure == ShopType.Choice)
            {
                int unit;
                // Each category property becomes an AliProductProperty holding only its ID pair; a
                // missing PropertyId or PropertyValueId is sent as 0.
                if (pdmProduct.CagegoryProperty != null && pdmProduct.CagegoryProperty.Any())
                {
                    AliProductProperty[] array = new AliProductProperty[pdmProduct.CagegoryProperty.Length];
                    for (int i = 0; i < pdmProduct.CagegoryProperty.Length; i++)
                    {
                        array[i] = new AliProductProperty(pdmProduct.CagegoryProperty[i].PropertyId ?? 0,
                            pdmProduct.CagegoryProperty[i].PropertyValueId ?? 0);
                    }
                    aliProduct.PropertyList = new ReadOnlyCollection<AliProductProperty>(array);
                }
                if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any())
                {
                    // skuAttrValues collects every SKU property from every price SKU into one flat
                    // list for SkuPropertyList, in SKU order and with repeats kept, while
                    // priceSkus stays index-aligned with PriceSkuList.
                    List<AliProductSkuProperty> skuAttrValues = new List<AliProductSkuProperty>();
                    AliProductSkuPrice[] priceSkus = new AliProductSkuPrice[pdmProduct.PriceSkuList.Length];
                    for (int i = 0; i < pdmProduct.PriceSkuList.Length; i++)
                    {
                        if (pdmProduct.PriceSkuList[i].SkuPropertyList != null
                            && pdmProduct.PriceSkuList[i].SkuPropertyList.Any())
                        {
                            AliProductSkuProperty[] skuPropertys = new AliProductSkuProperty[pdmProduct.PriceSkuList[i].SkuPropertyList.Length];
                            for (int j = 0; j < pdmProduct.PriceSkuList[i].SkuPropertyList.Length; j++)
                            {
                                skuPropertys[j] = new AliProductSkuProperty(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyId ?? 0
                                    , pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueId ?? 0);
                                skuAttrValues.Add(skuPropertys[j]);
                                skuPropertys[j].CustomAttrValue = pdmProduct.PriceSkuList[i].SkuPropertyList[j].CustomPropertyValue;
                                skuPropertys[j].CustomImage = AliProductImage.Create(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueImage);
                            }
                            // The price SKU is built from the same property objects that were
                            // added to skuAttrValues.
                            priceSkus[i] = new AliProductSkuPrice(skuPropertys);
                        }
                        else
                        {
                            // A SKU without properties still gets an entry with an empty property
                            // list, so priceSkus has no null slots and its indices match
                            // PriceSkuList.
                            priceSkus[i] = new AliProductSkuPrice(new List<AliProductSkuProperty>());
                        }
                        priceSkus[i].IpmSkuStock = long.Parse((pdmProduct.PriceSkuList[i].Stock??0).ToString());
                        priceSkus[i].SkuCode = pdmProduct.PriceSkuList[i].StoreCode;
                        priceSkus[i].SkuPrice = pdmProduct.PriceSkuList[i].Price;
                        // Image may hold several URLs separated by semicolons, and only the first
                        // is used: "a.jpg;b.jpg" gives "a.jpg". A null Image leaves ProductImage
                        // null.
                        priceSkus[i].ProductImage = pdmProduct.PriceSkuList[i].Image?.Split(';')?[0];
                    }
                    aliProduct.SkuPriceList = new ReadOnlyCollection<AliProductSkuPrice>(priceSkus);
                    aliProduct.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuAttrValues);
                }
                // CategoryName is assigned only after CategoryId parses, so a null or non-numeric
                // CategoryId leaves both fields unset and the exception is swallowed.
                try
                {
                    aliProduct.CategoryId = long.Parse(pdmProduct.CategoryId);
                    aliProduct.CategoryName = pdmProduct.CategoryNameCn;
                }
                catch(Exception )
                {
                }
                // For Ali sources, Expand1 to Expand4, Expand7 and Expand8 hold JSON in the Ali
                // entity shapes. These are the same values ConvertToPMS writes back.
                if (pdmProduct.ImportSoure == ShopType.Ali)
                {
                    if (!string.IsNullOrWhiteSpace(pdmProduct.Expand1))
                    {
                        // Expand1 must be a JSON object. The new AliProduct itself is passed in,
                        // so the fields set above are available to
                        // NationalQuoteConfiguration.Create.
                        aliProduct.NationalQuoteConfiguration = NationalQuoteConfiguration.Create(JObject.Parse(pdmProduct.Expand1), aliProduct);
                    }
                    if (!string.IsNullOrWhiteSpace(pdmProduct.Expand2))
                    {
                        aliProduct.MobileDetail = MobileDetail.CreateInstance(pdmProduct.Expand2);
                    }
                    if (!string.IsNullOrWhiteSpace(pdmProduct.Expand3))
                    {
                        aliProduct.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(JsonConvert.DeserializeObject<List<AliProductCustomProperty>>(pdmProduct.Expand3));
                    }
                    // Unlike Expand1 to Expand3, Expand4, Expand7 and Expand8 are deserialized
                    // without a blank check.
                    aliProduct.ReduceStrategy = JsonConvert.DeserializeObject<AliReduceStrategy>(pdmProduct.Expand4);
                    aliProduct.SubjectList = JsonConvert.DeserializeObject<ReadOnlyCollection<CommonModel>>(pdmProduct.Expand8);
                    aliProduct.MarketImages = JsonConvert.DeserializeObject<ReadOnlyCollection<CommonModel>>(pdmProduct.Expand7);
                }
                else
                {
                    // For Choice sources, Expand7 holds ChoiceMarketImageInfo items, which are
                    // reshaped into CommonModel pairs of numeric image type and URL. For example,
                    // an image type whose value is 1 is stored under the key "1".
                    ChoiceMarketImageInfo[] marketImages = JsonConvert.DeserializeObject<ChoiceMarketImageInfo[]>(pdmProduct.Expand7);
                    if (marketImages.IsEmptyAndGreaterThanZero())
                    {
                        List<CommonModel> mImages = new List<CommonModel>();
                        foreach (var marketImage in marketImages)
                        {
                            mImages.Add(new CommonModel(((int)marketImage.ImageType).ToString(),
                               marketImage.Url));
                        }
                        aliProduct.MarketImages = new ReadOnlyCollection<CommonModel>(mImages);
                    }

                    // Choice subjects are keyed by the Locale enum's ToString() text, paired with
                    // that locale's subject.
                    List<ChoiceProductSubject> subjects = JsonConvert.DeserializeObject<List<ChoiceProductSubject>>(pdmProduct.Expand8);
                    if (subjects.IsEmptyAndGreaterThanZero())
                    {
                        List<CommonModel> subject = new List<CommonModel>();
                        foreach (var subj in subjects)
                        {
                            subject.Add(new CommonModel(subj.Locale.ToString(),
                               subj.Subject));
                        }
                        aliProduct.SubjectList = new ReadOnlyCollection<CommonModel>(subject);
                    }
                }

                // Expand5 holds the unit ID as text; anything that is not an integer leaves UnitID
                // at its existing value.
                if (int.TryParse(pdmProduct.Expand5, out unit))
                {
                    aliProduct.UnitID = unit;
                }
                // Expand6, Expand9 and Expand10 are read the same way for Ali and Choice; Expand6
                // supplies the per-locale detail list that the Detail fallback below checks.
                aliProduct.DetailSourceList = DeTailLocale.CreateInstance(pdmProduct.Expand6);
                aliProduct.CarCascadeDatas = pdmProduct.Expand9.ToJsonData<ReadOnlyCollection<CarCascadeData>>();
                aliProduct.QualificationStruct = pdmProduct.Expand10.ToJsonData<CategoryQualification[]>();
            }
            else if (pdmProduct.ImportSoure == ShopType.Arise)
            {
                // For Arise sources, Expand1 holds market images rather than a national quote
                // configuration, and they are converted to the same type-code and URL pairs as
                // Choice images.
                var marketImages = JsonConvert.DeserializeObject<List<Arise.Entity.AriseMarketImageInfo>>(pdmProduct.Expand1);
                if (marketImages.IsEmptyAndGreaterThanZero())
                {
                    List<CommonModel> mImages = new List<CommonModel>();
                    foreach (var marketImage in marketImages)
                    {
                        mImages.Add(new CommonModel(((int)marketImage.ImageType).ToString(),
                           marketImage.Url));
                    }
                    aliProduct.MarketImages = new ReadOnlyCollection<CommonModel>(mImages.ToArray());
                }
            }

            // A plain-text Detail is used only when DetailSourceList does not pass the
            // IsEmptyAndGreaterThanZero check. It then becomes a single CH-locale entry with one
            // HTML block, which replaces DetailSourceList.
            if (!string.IsNullOrWhiteSpace(pdmProduct.Detail)
                && !aliProduct.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                List<DeTailLocale> localDetail = new List<DeTailLocale>();
                localDetail.Add(new DeTailLocale
                {
                    LocaleType=Locale.CH,
                    WebDetail=new List<ProductDetailNew>()
                {
                     new ProductDetailNewForHtml()
                     {
                      Contents=pdmProduct.Detail
                     }
                }
                });
                aliProduct.DetailSourceList = new ReadOnlyCollection<DeTailLocale>(localDetail);
            }
            return aliProduct;
        }

        /// <summary>
        /// Builds a PMSProduct from an AliProduct. It resolves display names for property values,
        /// runs detail content through the shop's marketing module and packs the Ali-only data into
        /// Expand1 to Expand10.
        /// </summary>
        public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            // Products from any other platform are rejected with ConvertFailException, whose
            // message includes the platform name; the cast below depends on this check.
            if (fromProduct.FromShopType != ShopType.Ali)
            {
                throw new ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType.ToString()));
            }

            AliProduct aliProduct = (AliProduct)fromProduct;


            // The marketing module is chosen from the associated shops by matching both the Ali
            // shop type and this product's ShopId.
            MarketingModuleBLL marketingModuleInfo = MarketingModuleBLL.CreateInstances(AppContext
                .AssociatedShops.FirstOrDefault(t =>t.ShopType==ShopType.Ali&&t.ShopId==aliProduct.ShopId));

            // The single CategoryName is written to both the English and Chinese name fields.
            // Detail starts as DisplayDatas and is rewritten by the two marketing readers below.
            PMSProduct pdmProduct = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject)
            {
                ImportSoure = ShopType.Ali,
                LocalId = aliProduct.ID,
                OnlineProductId=aliProduct.ProductId.HasValue? aliProduct.ProductId.GetValueOrDefault().ToString(): null,
                ShopId = aliProduct.ShopId,
                CategoryId = aliProduct.CategoryId.ToString(),
                CategoryNameEn = aliProduct.CategoryName,
                CategoryNameCn = aliProduct.CategoryName,
                DeliverTime = (int)aliProduct.DeliveryTime,
                Detail=aliProduct.DisplayDatas,
            };
            // The detail first goes through ReaderAllConten and then through ReaderAllContenNew;
            // the HTML detail blocks in the detail locale list go through the same pair in the
            // same order.
            pdmProduct.Detail = marketingModuleInfo.ReaderAllConten(pdmProduct.Detail);
            pdmProduct.Detail = marketingModuleInfo.ReaderAllContenNew(pdmProduct.Detail);
            pdmProduct.Images = aliProduct.Images?.Select(t => t.ImageUri)?.ToArray();
            pdmProduct.PackageHeight = aliProduct.PackageHeight;
            pdmProduct.PackageLength = aliProduct.PackageLength;
            pdmProduct.PackageWidth = aliProduct.PackageWidth;
            pdmProduct.PackageWeight = aliProduct.GrossWeight;
            pdmProduct.Currency = aliProduct.Currency;
            pdmProduct.Price = aliProduct.ProductPrice;
            pdmProduct.Sku = aliProduct.SkuCode;
            // IpmSkuStock is a long and is narrowed to int for PMS; the same happens for each
            // SKU's stock below.
            pdmProduct.Stock = ((int)aliProduct.IpmSkuStock);
            pdmProduct.ProductIdentity = aliProduct.ProductIdentity;
            pdmProduct.Source = aliProduct.Source;
            pdmProduct.Subject = aliProduct.Subject;

            pdmProduct.CategoryNameCn = aliProduct.CategoryName;
            pdmProduct.Brand = aliProduct.Brand;
            pdmProduct.MutualCount = aliProduct.MutualCount;
            pdmProduct.IsImport = aliProduct.IsImport;
            // propertyList holds the first SKU property seen for each value name, across all SKUs
            // and all attributes. It is used to detect a later property that has the same name but
            // a different value ID.
            List<PMSProperty> propertyList = new List<PMSProperty>();

            if (aliProduct.SkuPriceList != null && aliProduct.SkuPriceList.Any())
            {
                pdmProduct.PriceSkuList = new PMSSkuPriceProperty[aliProduct.SkuPriceList.Count];

                for (int i = 0; i < aliProduct.SkuPriceList.Count; i++)
                {
                    pdmProduct.PriceSkuList[i] = new PMSSkuPriceProperty()
                    {
                        Price = aliProduct.SkuPriceList[i].SkuPrice,
                        Stock = ((int)aliProduct.SkuPriceList[i].IpmSkuStock),
                        StoreCode = aliProduct.SkuPriceList[i].SkuCode
                    };
                    if (aliProduct.SkuPriceList[i].SkuPropertyList != null
                        && aliProduct.SkuPriceList[i].SkuPropertyList.Any())
                    {
                        pdmProduct.PriceSkuList[i].SkuPropertyList = new PMSProperty[aliProduct.SkuPriceList[i].SkuPropertyList.Count];
                        for (int j = 0; j < aliProduct.SkuPriceList[i].SkuPropertyList.Count; j++)
                        {
                            // The value name is the NameCn of the attribute value whose Id equals
                            // the selected AttrValueId. It is null if the attribute, its values or
                            // a match is missing.
                            string propertyValueName = aliProduct.SkuPriceList[i].SkuPropertyList[j]?
                            .Attr?.Values?.FirstOrDefault(o => o.Id == aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrValueId)?.Names?.NameCn;
                            
                            pdmProduct.PriceSkuList[i].SkuPropertyList[j] = new PMSProperty()
                            {
                                PropertyId = aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrId,
                                PropertyName = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.Attr?.DisplayName,
                                PropertyValueId = aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrValueId,
                                PropertyValueName = propertyValueName,
                                PropertyValueImage = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.CustomImage?.ImageUri,
                                CustomPropertyValue = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.CustomAttrValue,
                                DisPlayPropertyValue = aliProduct.SkuPriceList[i].SkuPropertyList[j]?.DisplayAttrValue,
                            };

                            // When an earlier property already uses this name with a different
                            // value ID, the later one is renamed to name(custom) if it has a
                            // custom value. For example, IDs 1 and 2 both named "Red", where the
                            // second has custom value "Dark", give "Red" and "Red(Dark)". Renamed
                            // properties are not added to propertyList.
                            if (propertyList.FirstOrDefault(o => o.PropertyValueName == propertyValueName
                            && o.PropertyValueId != aliProduct.SkuPriceList[i].SkuPropertyList[j].AttrValueId) != null)
                            {
                                pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueName =
                                   string.IsNullOrWhiteSpace(aliProduct.SkuPriceList[i].SkuPropertyList[j].CustomAttrValue) ? propertyValueName :
                                   string.Format("{0}({1})", propertyValueName, aliProduct.SkuPriceList[i].SkuPropertyList[j].CustomAttrValue);
                            }
                            else
                            {
                                propertyList.Add(pdmProduct.PriceSkuList[i].SkuPropertyList[j]);
                            }
                        }
                    }
                }
            }

            // Each category property gets a readable value name, and how it is found depends on
            // the attribute's show type. A null property or attribute, or an unlisted show type,
            // leaves the name as an empty string.
            if (aliProduct.PropertyList != null && aliProduct.PropertyList.Any())
            {
                pdmProduct.CagegoryProperty = new PMSProperty[aliProduct.PropertyList.Count];
                for (int i = 0; i < aliProduct.PropertyList.Count; i++)
                {
                    string propertyValueName = string.Empty;
                    if (aliProduct.PropertyList[i] != null && aliProduct.PropertyList[i].Attribute != null)
                    {
                        switch (aliProduct.PropertyList[i].Attribute.AttributeShowTypeValue)
                        {
                            case AliProductAttributeShowTypes.ListBox:
                                // Selection-style attributes (list box, check box, table and table
                                // item) look up the selected value ID in the attribute's typed
                                // Values. If the cast to the expected attribute subtype fails, the
                                // name is null.
                                propertyValueName = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForListBox)?
                                .Values.FirstOrDefault(t=>t.Id==aliProduct.PropertyList[i].AttrValueId)
                                ?.Names?.NameCn;
                                break;
                            // Number input, select-and-input and text attributes fall through to
                            // the same case and use the raw AttrValue text.
                            case AliProductAttributeShowTypes.NumberInput:

                            case AliProductAttributeShowTypes.SelectAndInput:

                            case AliProductAttributeShowTypes.Text:
                                propertyValueName = aliProduct.PropertyList[i].AttrValue;
                                break;
                            case AliProductAttributeShowTypes.CheckBox:
                                propertyValueName =( aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForCheckBox)?
                                 .Values.FirstOrDefault(t => t.Id == aliProduct.PropertyList[i].AttrValueId)
                                 ?.Names?.NameCn;
                                break;
                            case AliProductAttributeShowTypes.NumberRange:
                                AliProductAttribute2ForInterval intervalAttribute = aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForInterval;
                                // A number range is written as start, a hyphen, end, a space and
                                // the unit name; for example, start 10, end 20 and unit "cm" give
                                // "10-20 cm".
                                propertyValueName = string.Join("-", intervalAttribute?.StartValue, intervalAttribute?.EndValue) + ' ' + intervalAttribute?.SelectedUnit?.UnitName;
                                break;
                            case AliProductAttributeShowTypes.Table:
                                propertyValueName = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForGroupTable)?
                                .Values.FirstOrDefault(t => t.Id == aliProduct.PropertyList[i].AttrValueId)
                                ?.Names?.NameCn;
                                break;
                            case AliProductAttributeShowTypes.TableItem:
                                propertyValueName = (aliProduct.PropertyList[i].Attribute as AliProductAttribute2ForGroupItem)?
                               .Values.FirstOrDefault(t => t.Id == aliProduct.PropertyList[i].AttrValueId)
                               ?.Names?.NameCn;
                                break;
                        }

                    }
                    pdmProduct.CagegoryProperty[i] = new PMSProperty()
                    {
                        PropertyName = aliProduct.PropertyList[i].Attribute?.DisplayName,
                        PropertyId = aliProduct.PropertyList[i].AttrId,
                        PropertyValueId = aliProduct.PropertyList[i].AttrValueId,
                        PropertyValueName = propertyValueName
                    };
                }
            }



            // Expand1 stores the national quote configuration serialized for the currently
            // selected quote type, and ConvertFromPMS parses it back with JObject.
            if (aliProduct.NationalQuoteConfiguration != null)
            {
                pdmProduct.Expand1 = aliProduct.NationalQuoteConfiguration.ToJsonString(aliProduct.SelectNationalQuoteType);
            }
            if (aliProduct.MobileDetail != null && aliProduct.MobileDetail.Any())
            {
                pdmProduct.Expand2 = MobileDetail.ConvertTo(aliProduct.MobileDetail);
            }
            if (aliProduct.CustomPropertyList != null && aliProduct.CustomPropertyList.Any())
            {
                pdmProduct.Expand3 = JsonConvert.SerializeObject(aliProduct.CustomPropertyList);
            }
            // Expand4 is always written, so a null reduce strategy is stored as the JSON text
            // "null" rather than being left empty.
            pdmProduct.Expand4 = JsonConvert.SerializeObject(aliProduct.ReduceStrategy);


            // UnitID is written as plain integer text, which matches the int.TryParse that reads
            // Expand5 back.
            pdmProduct.Expand5 = aliProduct.UnitID.ToString();
            
            // Before the detail locales are stored in Expand6, the HTML blocks are passed through
            // the marketing readers and media blocks are dropped. The media blocks are collected
            // first and removed after the loop, because removing from WebDetail while enumerating
            // it would break the foreach.
            if (aliProduct.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                List<DeTailLocale> localDetail = aliProduct.DetailSourceList.ToList();
                foreach (DeTailLocale localItem in localDetail)
                {
                    if (localItem.WebDetail.IsEmptyAndGreaterThanZero())
                    {
                        List<ProductDetailNew> rmObj = new List<ProductDetailNew>();
                        foreach (var webPutItem in localItem.WebDetail)
                        {
                            if (webPutItem is ProductDetailNewForHtml)
                            {
                                ProductDetailNewForHtml htmlDetail = webPutItem as ProductDetailNewForHtml;
                                if (htmlDetail.Contents != null)
                                {
                                    htmlDetail.Contents = marketingModuleInfo.ReaderAllConten(htmlDetail.Contents);
                                    htmlDetail.Contents = marketingModuleInfo.ReaderAllContenNew(htmlDetail.Contents);
                                }
                            }
                            if (webPutItem is ProductDetailNewForMedia)
                            {
                                rmObj.Add(webPutItem);
                            }
                        }
                        if (rmObj.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var rmItem in rmObj)
                            {
                                localItem.WebDetail.Remove(rmItem);
                            }
                        }
                    }
                }

                pdmProduct.Expand6= DeTailLocale.ToConvertString(new ReadOnlyCollection<DeTailLocale>(localDetail));
            }
            // Expand7 to Expand10 are always written as JSON, even when the source value is null,
            // and they mirror the slots that ConvertFromPMS reads for Ali products.
            pdmProduct.Expand7 = JsonConvert.SerializeObject(aliProduct.MarketImages);
            pdmProduct.Expand8 = JsonConvert.SerializeObject(aliProduct.SubjectList);
            pdmProduct.Expand9 = JsonConvert.SerializeObject(aliProduct.CarCascadeDatas);
            pdmProduct.Expand10 = JsonConvert.SerializeObject(aliProduct.QualificationStruct);
            return pdmProduct;
        }
    }
}
