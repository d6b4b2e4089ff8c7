/*
 * Converts Choice product data in both directions between storage entities and contract models.
 * Storage rows keep nested data such as images, subjects, videos, warehouse stocks and SKU
 * properties as text columns. The ToModel overloads parse those columns into typed lists, and the
 * ToEntity overloads write them back. The full product ToModel takes the product row plus its
 * property, SKU and custom-property rows and rebuilds one ChoiceProductInfo. The list-view ToModel
 * reads only product rows and relies on the summary columns (prices, stock, SKU codes) that the
 * product ToEntity computes from the SKU list.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.DAL.Mapper
{
    /// <summary>
    /// Every member is a static method, and most are extension methods. Overloads share the names
    /// ToModel and ToEntity, so the static type of the argument picks which conversion runs. Each
    /// collection overload returns an empty array rather than null when its input is null, and it
    /// keeps the input order.
    /// </summary>
    public static class ChoiceProductEntityMapper
    {
        /// <summary>
        /// 将 <see cref="ChoiceProductEntity"/> 实例转换为 <see cref="ChoiceProductInfo"/> 。
        /// </summary>
        /// <param name="choiceProduct">阿里巴巴产品对象。</param>
        /// <param name="shopId">关联的店铺 ID。</param>
        /// <param name="propertyEntities">产品属性。</param>
        /// <param name="choiceProductSkus">产品SKU。</param>
        /// <param name="choiceProductCustoms">产品自定义属性。</param>
        public static ChoiceProductInfo ToModel(this ChoiceProductEntity choiceProduct, long shopId, IEnumerable<ChoiceProductPropertyEntity> propertyEntities, IEnumerable<ChoiceProductSkuEntity> choiceProductSkus, IEnumerable<ChoiceProductCustomPropertyEntity> choiceProductCustoms, MemberMark[] marks = null)
        {
            // Only the product itself is required. Null property, SKU or custom collections reach
            // overloads below that return empty arrays, so the matching lists come out empty.
            if (choiceProduct == null)
                throw new ArgumentNullException("choiceProduct");
            // ImageURLs holds image addresses separated by ';', the same form ToEntity writes. For
            // example, "a.jpg;b.jpg" becomes two entries passed to AliProductImage.Create, and an
            // empty or null column gives null Images. Split keeps empty segments, so a trailing
            // ';' yields a final empty string.
            var ecpModel = new ChoiceProductInfo()
            {
                Brand = choiceProduct.BrandName,
                CategoryId = choiceProduct.CategoryId,
                CreateDate = choiceProduct.CreateDate,
                Currency = choiceProduct.Currency,
                ErrorMessage = choiceProduct.ErrorMessage,
                GmtCreate = choiceProduct.GmtCreate,
                GmtModified = choiceProduct.GmtModified,
                GrossWeight = choiceProduct.GrossWeight,
                LocalState = choiceProduct.LocalState,
                LotNum = choiceProduct.LotNum,
                LocaleType = choiceProduct.Locale,
                Model = choiceProduct.ModelName,
                MsrEuId = choiceProduct.MsrEuId,
                MsrEuName = choiceProduct.MsrEuName,
                OnlineState = Convert(choiceProduct.OnlineState),
                PackageHeight = choiceProduct.PackageHeight,
                PackageLength = choiceProduct.PackageLength,
                PackageWidth = choiceProduct.PackageWidth,
                PackageType = choiceProduct.PackageType,
                ProductId = choiceProduct.ProductId,
                ProductType = choiceProduct.ProductType,
                ProLocalId = choiceProduct.LocalId,
                ProductIdentity = choiceProduct.ProductIdentity,
                SizeChartId = choiceProduct.SizeChartId,
                UpdateTime = choiceProduct.UpdateDate,
                UnitID = choiceProduct.ProductUnit,
                ShopId = shopId,
                VideoInfos = choiceProduct.VideoInfos.ToJsonData<ChoiceProductVideoInfo[]>(),
                QualificationStruct = choiceProduct.QualificationStruct.ToJsonData<CategoryQualification[]>(),
                SourceList = choiceProduct.SourceList.ToJsonData<ChoiceProductSource[]>(),
                SpecialProductTypeList = choiceProduct.SpecialProductTypeList.ToJsonData<List<SpecialProductType>>(),
                SubjectList = choiceProduct.SubjectList.ToJsonData<List<ChoiceProductSubject>>(),
                MarketImageList = choiceProduct.MarketImages.ToJsonData<ChoiceMarketImageInfo[]>(),
                CarCascadeDatas = choiceProduct.CarCascadeDatas.ToJsonData<CarCascadeData[]>().ToReadOnlyCollection(),
                PropertyList = ToModel(propertyEntities).ToReadOnlyCollection(),
                CustomPropertyList = ToModel(choiceProductCustoms).ToReadOnlyCollection(),
                DetailSourceList = DeTailLocale.CreateInstance(choiceProduct.DetailSourceList),
                SkuPriceList = ToModel(choiceProductSkus).ToReadOnlyCollection(),
                Images = string.IsNullOrEmpty(choiceProduct.ImageURLs) ? null : AliProductImage.Create(choiceProduct.ImageURLs.Split(new [] { ';' })),
                AuditFailure = AuditFailureConvert(choiceProduct.AuditFailure),
                AuditStatus = choiceProduct.AuditStatus
            };
            // Market images are reordered by ImageType, highest first. OrderByDescending is
            // stable, so images with equal types keep their stored order.
            if (ecpModel.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                ecpModel.MarketImageList = ecpModel.MarketImageList.OrderByDescending(o => o.ImageType).ToArray();
            }
            if (ecpModel.SubjectList.IsEmptyAndGreaterThanZero())
            {
                // Subject comes only from the entry in the product's language. With no such entry it
                // becomes null, and when the guard fails it stays unset.
                ecpModel.Subject = ecpModel.SubjectList.FirstOrDefault(x => x.Locale == ecpModel.LocaleType)?.Subject;
            }
            // SkuPropertyList is built from the SKUs just parsed, using the SKU-price overload,
            // which merges their attribute pairs into one list without repeats.
            if (ecpModel.SkuPriceList.IsEmptyAndGreaterThanZero()) 
            {
                ecpModel.SkuPropertyList = ToModel(ecpModel.SkuPriceList).ToReadOnlyCollection();
                // The assignments below land on the objects held in SkuPriceList. A struct element
                // could not have its members assigned through the foreach variable, so these are
                // reference objects.
                foreach (var sku in ecpModel.SkuPriceList)
                {
                    // A product-level size or weight overrides the SKU's own stored value only
                    // when it is above zero. For example, GrossWeight 0.5 sets every SKU's
                    // PackagWeight to 0.5, while 0 keeps each SKU's own weight.
                    if (ecpModel.GrossWeight>0d)
                        sku.PackagWeight = ecpModel.GrossWeight;
                    if (ecpModel.PackageLength>0d)
                        sku.PackageLength = ecpModel.PackageLength;
                    if (ecpModel.PackageWidth > 0d)
                        sku.PackageWidth = ecpModel.PackageWidth;
                    if (ecpModel.PackageHeight > 0d)
                        sku.PackageHeight = ecpModel.PackageHeight;
                }
            }
            // Marks are resolved only when the caller supplies the mark definitions. The stored
            // Mark column is combined with them by ContractHelper.GetMarks, and otherwise Marks is
            // left unset.
            if (marks!=null)
                ecpModel.Marks = new MarkCollection(ContractHelper.GetMarks(choiceProduct.Mark, marks));
            return ecpModel;
        }

        /// <summary>
        /// 将 ChoiceProductSkuEntity 集合转换为 ChoiceProductSkuPrice 集合。
        /// </summary>
        /// <param name="choiceProductSkus">ChoiceProductSkuEntity 集合。</param>
        /// <returns>ChoiceProductSkuPrice 集合。</returns>
        public static ChoiceProductSkuPrice[] ToModel(this IEnumerable<ChoiceProductSkuEntity> choiceProductSkus)
        {
            // Each SKU row keeps its SKU properties and warehouse stocks as text columns. The
            // properties go through AliProductSkuProperty.ToSerializables into the constructor,
            // and the stocks are parsed into ProductSkuWarehouseStocks.
            var skuList = new List<ChoiceProductSkuPrice>();
            if (choiceProductSkus != null)
            {
                foreach (var x in choiceProductSkus)
                {
                    skuList.Add(new ChoiceProductSkuPrice(AliProductSkuProperty.ToSerializables(x.SkuProperties))
                    {
                        SkuId = x.SkuId,
                        SkuCode = x.SkuCode,
                        Status = x.Status,
                        SupplyPrice = x.SupplyPrice,
                        PackagWeight = x.PackagWeight,
                        PackageHeight = x.PackageHeight,
                        PackageWidth = x.PackageWidth,
                        PackageLength = x.PackageLength,
                        SkuWarehouseStocks= x.SkuWarehouseStocks.ToJsonData<ProductSkuWarehouseStocks[]>()
                    });
                }
            }
            return skuList.ToArray();
        }

        /// <summary>
        /// 将自定义属性实体集合转换为 AliProductCustomProperty 集合。
        /// </summary>
        /// <param name="choiceProductCustoms">自定义属性实体。</param>
        /// <returns>AliProductCustomProperty 集合。</returns>
        public static AliProductCustomProperty[] ToModel(this IEnumerable<ChoiceProductCustomPropertyEntity> choiceProductCustoms)
        {
            // This maps AttrName to Name and AttrValue to Value, one model per row, with no
            // merging of duplicate names.
            var customList = new List<AliProductCustomProperty>();
            if (choiceProductCustoms != null)
            {
                foreach (var x in choiceProductCustoms)
                {
                    customList.Add(new AliProductCustomProperty
                    {
                        Name = x.AttrName,
                        Value = x.AttrValue
                    });
                }
            }
            return customList.ToArray();
        }

        /// <summary>
        /// 将阿里巴巴产品 SKU 价格集合转换为产品 SKU 属性集合。
        /// </summary>
        /// <param name="productSkuPrices">阿里巴巴产品 SKU 价格。</param>
        /// <returns>产品 SKU 属性集合。</returns>
        public static AliProductSkuProperty[] ToModel(this IEnumerable<ChoiceProductSkuPrice> productSkuPrices)
        {
            // This collects the distinct attribute pairs used across all SKUs, keyed by AttrId
            // together with AttrValueId. The first occurrence wins, so later SKUs with the same
            // pair but a different value text or image add nothing. For example, SKU1 with (14,29)
            // and (5,100) and SKU2 with (14,29) and (5,200) give (14,29), (5,100), (5,200).
            var aspps = new List<AliProductSkuProperty>();
            if (productSkuPrices != null)
            {
                foreach (var x in productSkuPrices)
                {
                    // A SKU whose property list fails this check contributes no pairs.
                    if (x.SkuPropertyList.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var sku in x.SkuPropertyList)
                        {
                            if (!aspps.Contains(s => s.AttrId == sku.AttrId && s.AttrValueId == sku.AttrValueId))
                            {
                                // Fresh objects are created instead of adding the SKU's own
                                // entries, so the merged list does not share instances with any
                                // SKU.
                                var m = new AliProductSkuProperty(sku.AttrId, sku.AttrValueId)
                                {
                                    AttrValue = sku.AttrValue,
                                    CustomAttrValue = sku.CustomAttrValue,
                                    CustomImage = sku.CustomImage,
                                    SkuImages = sku.SkuImages
                                };
                                aspps.Add(m);
                            }
                        }
                    }
                }
            }
            return aspps.ToArray();
        }

        /// <summary>
        /// 将阿里巴巴产品属性实体集合转换为阿里巴巴产品属性集合。
        /// </summary>
        /// <param name="propertyEntities">阿里巴巴产品属性实体集合。</param>
        /// <returns>阿里巴巴产品属性集合。</returns>
        public static AliProductProperty[] ToModel(this IEnumerable<ChoiceProductPropertyEntity> propertyEntities)
        {
            // AttrNameId, AttrValueId and AttrValue go through the constructor. The range fields
            // (start, end, unit) are copied as they are.
            var propertyList = new List<AliProductProperty>();
            if(propertyEntities !=null)
            { foreach (var x in propertyEntities)
                {
                    propertyList.Add(new AliProductProperty(x.AttrNameId, x.AttrValueId, x.AttrValue)
                    {
                        AttrName = x.AttrName,
                        AttrValueEnd = x.AttrValueEnd,
                        AttrValueStart = x.AttrValueStart,
                        AttrValueUnit = x.AttrValueUnit
                    });
                }
            }
            return propertyList.ToArray();
        }

        /// <summary>
        /// 将 ChoiceProductInfo 实例转换为 ChoiceProductEntity 。
        /// </summary>
        /// <param name="choiceProduct">阿里巴巴产品对象。</param>
        /// <returns>转换后的 ChoiceProductEntity 实例。</returns>
        public static ChoiceProductEntity ToEntity(this ChoiceProductInfo choiceProduct)
        {
            // Unlike the property and custom-property collections, which have their own ToEntity
            // overloads, the SKU list is not turned into rows here. It only feeds the summary
            // columns computed below.
            if (choiceProduct == null)
                throw new ArgumentNullException("choiceProduct");
            // ImageURLs is joined with ';' to match the split in ToModel, or set to an empty
            // string when there are no images, which ToModel reads back as null Images. SkuCodes
            // joins the codes with ','; for example, "A1" and "B2" become "A1,B2". IpmSkuStock
            // adds up each SKU's WarehouseStocksCount, so 10, 0 and 5 give 15. Max and min supply
            // prices of 12.5, 9.9 and 20 give 20 and 9.9, and both fall back to 0 when the SKU
            // list fails the check. The list-view ToModel reads these summary columns back.
            var ecpe = new ChoiceProductEntity()
            {
                BrandName = choiceProduct.Brand,
                LocalId = choiceProduct.ProLocalId,
                CarCascadeDatas = choiceProduct.CarCascadeDatas.ToJsonData(),
                CategoryId = choiceProduct.CategoryId,
                CreateDate = choiceProduct.CreateDate,
                Currency = choiceProduct.Currency,
                DetailSourceList = DeTailLocale.ToConvertString(choiceProduct.DetailSourceList),
                ErrorMessage = choiceProduct.ErrorMessage,
                GmtCreate = choiceProduct.GmtCreate,
                GmtModified = choiceProduct.GmtModified,
                GrossWeight = choiceProduct.GrossWeight,
                PackageLength = choiceProduct.PackageLength,
                PackageWidth = choiceProduct.PackageWidth,
                PackageHeight = choiceProduct.PackageHeight,
                ImageURLs = choiceProduct.Images.IsEmptyAndGreaterThanZero() ? string.Join(";", choiceProduct.Images.Select(x => x.ImageUri)) : string.Empty,
                Locale = choiceProduct.LocaleType,
                LocalState = choiceProduct.LocalState,
                LotNum = choiceProduct.LotNum,
                Mark = ContractHelper.marksJion(choiceProduct.Marks?.ToArray()),
                MarketImages = choiceProduct.MarketImageList?.ToJsonData(),
                ModelName = choiceProduct.Model,
                MsrEuId = choiceProduct.MsrEuId,
                MsrEuName = choiceProduct.MsrEuName,
                OnlineState = choiceProduct.OnlineState == null ? default(int?) : (int)choiceProduct.OnlineState.Value,
                PackageType = choiceProduct.PackageType,
                ProductIdentity = choiceProduct.ProductIdentity,
                ProductId = choiceProduct.ProductId,
                ProductType = choiceProduct.ProductType,
                ProductUnit = choiceProduct.UnitID,
                QualificationStruct = choiceProduct.QualificationStruct.ToJsonData(),
                SizeChartId = choiceProduct.SizeChartId,
                SourceList = choiceProduct.SourceList.ToJsonData(),
                SkuCodes = string.Join(",",choiceProduct.SkuPriceList.Select(x=>x.SkuCode)),
                SpecialProductTypeList = choiceProduct.SpecialProductTypeList.ToJsonData(),
                SubjectList = choiceProduct.SubjectList.ToJsonData(),
                UpdateDate = choiceProduct.UpdateTime,
                VideoInfos = choiceProduct.VideoInfos.ToJsonData(),
                IpmSkuStock = choiceProduct.SkuPriceList.Sum(o => (int)o.WarehouseStocksCount),
                MaxPrice = choiceProduct.SkuPriceList.IsEmptyAndGreaterThanZero() ? choiceProduct.SkuPriceList.Max(x => x.SupplyPrice) : 0,
                MinPrice = choiceProduct.SkuPriceList.IsEmptyAndGreaterThanZero() ? choiceProduct.SkuPriceList.Min(x => x.SupplyPrice) : 0,
                AuditFailure = choiceProduct.AuditFailure == null ? default(int?) : (int)choiceProduct.AuditFailure.Value,
                AuditStatus = choiceProduct.AuditStatus
            };
            return ecpe;
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        public static ChoiceOnlineState? Convert(int? OnlineState)
        {
            // Both product ToModel paths use this to map the stored OnlineState column to the
            // enum.
            if (OnlineState.HasValue)
            {
                // A null column stays null. ToEntity turns the enum back into its int.
                return OnlineState.Value.ToEmun(default(ChoiceOnlineState));
            }
            return default(ChoiceOnlineState?);
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        public static ChoiceAuditFailureType? AuditFailureConvert(int? OnlineState)
        {
            // Despite the parameter name, this receives the AuditFailure column from the product
            // ToModel. ToEntity writes the enum back as an int.
            if (OnlineState.HasValue)
            {
                // Follows the same pattern as Convert: null stays null.
                return OnlineState.Value.ToEmun(default(ChoiceAuditFailureType));
            }
            return default(ChoiceAuditFailureType?);
        }

        /// <summary>
        /// 转换为集合
        /// </summary>
        public static ChoiceProductSimply[] ToModel(this IEnumerable<ChoiceProductEntity> choiceProducts, MemberMark[] marks)
        {
            // This builds the lighter list-view model from product rows alone, without property,
            // SKU or custom rows. Image takes only the first segment of ImageURLs, so
            // "a.jpg;b.jpg" gives "a.jpg". SkuTotalStock, prices and SkuCodes come straight from
            // the summary columns written by the product ToEntity. Diagnosis is parsed as JSON
            // through SerializeHelper only when the column is not empty, and otherwise it stays
            // null.
            var simplyList = new List<ChoiceProductSimply>();
            if (choiceProducts != null)
            {
                foreach (var x in choiceProducts)
                {
                    var simply= new ChoiceProductSimply
                    {
                        ProductId = x.ProductId,
                        OnlineState = Convert(x.OnlineState),
                        MsrEuName = x.MsrEuName,
                        Brand = x.BrandName,
                        CategoryId = x.CategoryId,
                        CreateDate = x.CreateDate,
                        Currency = x.Currency,
                        Image = string.IsNullOrEmpty(x.ImageURLs) ? null : x.ImageURLs.Split(new char[] { ';' }).FirstOrDefault(),
                        ErrorMessage = x.ErrorMessage,
                        GmtCreate = x.GmtCreate,
                        GmtModified = x.GmtModified,
                        LocaleType = x.Locale,
                        LocalState = x.LocalState,
                        LotNum = x.LotNum,
                        MaxPrice = x.MaxPrice,
                        MinPrice= x.MinPrice,
                        Model = x.ModelName,
                        MsrEuId = x.MsrEuId,
                        ProductIdentity = x.ProductIdentity,
                        ProductType = x.ProductType,
                        ProLocalId = x.LocalId,
                        UpdateTime = x.UpdateDate,
                        SkuTotalStock= (long)x.IpmSkuStock,
                        SkuCodes=x.SkuCodes,
                        Diagnosis = x.Diagnosis.IsEmpty() ? null :SerializeHelper.DeserializeString<AliDiagnosis>(x.Diagnosis, SerializeType.Json)
                    };
                    // Detail data is parsed and applied only when the column has non-whitespace
                    // text. DeTailLocale.CreateInstance builds the instance, which goes to
                    // ChoiceProductSimply.SetDetailInfo together with the target object.
                    if (!string.IsNullOrWhiteSpace(x.DetailSourceList))
                    {
                        ChoiceProductSimply.SetDetailInfo(DeTailLocale.CreateInstance(x.DetailSourceList), simply);
                    }
                    // Here the check runs on the raw subject text column, whereas the full product
                    // ToModel checks the already parsed list.
                    if (x.SubjectList.IsEmptyAndGreaterThanZero())
                    {
                        // The subject JSON is parsed per row here. The null-conditional calls
                        // cover a parse that yields null and a list with no entry in the product's language.
                        simply.Subject= x.SubjectList.ToJsonData<List<ChoiceProductSubject>>()?.FirstOrDefault(o => o.Locale == x.Locale)?.Subject;
                    }
                    // As in the full product ToModel, marks are resolved only when definitions are
                    // supplied, and otherwise Marks stays unset.
                    if (marks != null)
                        simply.Marks = new MarkCollection(ContractHelper.GetMarks(x.Mark, marks));
                    simplyList.Add(simply);
                }
            }
            return simplyList.ToArray();
        }

        /// <summary>
        /// 将产品 SKU 属性集合转换为 阿里巴巴 SKU属性 集合。
        /// </summary>
        /// <param name="aliProductSkuProperties">阿里巴巴产品 SKU 属性集合。</param>
        /// <returns>阿里巴巴 SKU属性 集合。</returns>
        public static ChoiceProductSkuEntity[] ToEntity(this IEnumerable<ChoiceProductSkuPrice> aliProductSkuProperties, int productId)
        {
            // productId is stamped on every row as ProLocalId, which ties the SKU rows to their
            // product. SkuPropertyList and SkuWarehouseStocks are stored as text, which the SKU
            // ToModel reads back through ToSerializables and ToJsonData.
            var ecpe = new List<ChoiceProductSkuEntity>();
            if (aliProductSkuProperties != null)
            {
                foreach (var x in aliProductSkuProperties)
                {
                    ecpe.Add(new ChoiceProductSkuEntity
                    {
                        ProLocalId = productId,
                        SkuCode = x.SkuCode,
                        SupplyPrice = x.SupplyPrice,
                        PackagWeight = x.PackagWeight,
                        PackageHeight = x.PackageHeight,
                        PackageWidth = x.PackageWidth,
                        PackageLength = x.PackageLength,
                        Status = x.Status,
                        SkuId = x.SkuId,
                        SkuWarehouseStocks = x.SkuWarehouseStocks.ToJsonData(),
                        SkuProperties = x.SkuPropertyList.ToJsonData()
                    });
                }
            }
            return ecpe.ToArray();
        }

        /// <summary>
        /// 将产品属性集合转换为 <see cref="ChoiceProductPropertyEntity"/> 集合。
        /// </summary>
        /// <param name="aliProductProperties">阿里巴巴产品属性集合。</param>
        /// <returns>转换后的 <see cref="ChoiceProductPropertyEntity"/> 集合。</returns>
        public static ChoiceProductPropertyEntity[] ToEntity(this IEnumerable<AliProductProperty> aliProductProperties, int productId)
        {
            // The model's AttrId is stored as AttrNameId, which is the column that the property
            // ToModel passes back as the first constructor argument. Each row gets productId as
            // ProductLocalId.
            var ecpe = new List<ChoiceProductPropertyEntity>();
            if (aliProductProperties != null)
            {
                foreach (var x in aliProductProperties)
                {
                    ecpe.Add(new ChoiceProductPropertyEntity
                    {
                        ProductLocalId = productId,
                        AttrName = x.AttrName,
                        AttrNameId = x.AttrId,
                        AttrValue = x.AttrValue,
                        AttrValueEnd = x.AttrValueEnd,
                        AttrValueId = x.AttrValueId,
                        AttrValueStart = x.AttrValueStart,
                        AttrValueUnit = x.AttrValueUnit
                    });
                }
            }
            return ecpe.ToArray();
        }

        /// <summary>
        /// 将产品自定义属性集合转换为 <see cref="ChoiceProductCustomPropertyEntity"/> 集合。
        /// </summary>
        /// <param name="aliProductCustoms">阿里巴巴产品自定义属性集合。</param>
        /// <returns>转换后的 <see cref="ChoiceProductCustomPropertyEntity"/> 集合。</returns>
        public static ChoiceProductCustomPropertyEntity[] ToEntity(this IEnumerable<AliProductCustomProperty> aliProductCustoms, int productId)
        {
            // Name and Value are stored as AttrName and AttrValue, mirroring the custom-property
            // ToModel, and each row is linked to its product through ProductLocalId.
            var cacncpe = new List<ChoiceProductCustomPropertyEntity>();
            if (aliProductCustoms != null)
            {
                foreach (var x in aliProductCustoms)
                {
                    cacncpe.Add(new ChoiceProductCustomPropertyEntity
                    {
                        AttrName = x.Name,
                        AttrValue = x.Value,
                        ProductLocalId = productId
                    });
                }
            }
            return cacncpe.ToArray();
        }
    }
}
