/*
 * Converts TikTok product and SKU records between their stored entity form and their API model
 * form, in both directions. On the read side, a product entity plus its SKU entities become a full
 * product model: JSON text columns are deserialized with ToJsonData<T>, SKUs are mapped, and their
 * sales attributes are grouped into variants. A lighter summary model for listings is built from
 * the product entity alone. On the write side, models are serialized back into JSON text columns,
 * and price range, seller SKU list and total stock are derived from the SKU list. SKU entities are
 * linked to their product through the local product Id.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.DAL.Entity;
using JSON.GTA.TikTok.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.TikTok.DAL.Mapper
{
    /// <summary>
    /// 商品映射
    /// </summary>
    public static class ProductMapper
    {
        /// <summary>
        /// 商品数据映射
        /// </summary>
        /// <param name="entity">商品实体</param>
        /// <param name="skus">商品实体</param>
        /// <param name="marks">会员列表标识</param>
        /// <returns>商品数据模型</returns>
        public static TikTokProductInfo ToModel(this TikTokProductEntity entity, IEnumerable<TikTokProductSkuEntity> skus, MemberMark[] marks)
        {
            // A null entity yields a null model instead of an exception, so the list mapper can
            // add null entries for null items.
            if (entity == null)
            {
                return null;
            }
            // The skus sequence is enumerated more than once here: once for SkuInfo and several
            // more times inside ToVariantModel. When it comes from the list mapper's deferred
            // Where filter, that filter is re-run each time. Source keeps the raw SourceList text,
            // while SourceList holds its deserialized array.
            TikTokProductInfo model = new TikTokProductInfo
            {
                Id = entity.Id,
                Brandid = entity.BrandId,
                Categoryid = entity.CategoryId,
                CategoryName=entity.CategoryName,
                Description = entity.Description,
                Iscodopen = entity.IsCodOpen,
                Subject = entity.Name,
                OnlineStatus = entity.OnlineStatus,
                Onlinecreatetime = entity.OnlineCreateTime,
                OnlineUpdateTime = entity.OnlineUpdateTime,
                Packagedimensionunit = entity.PackageDimensionUnit,
                OnlineId = entity.OnlineId,
                Packageheight = entity.PackageHeight,
                Packagelength = entity.PackageLength,
                Packageweight = entity.PackageWeight,
                Packagewidth = entity.PackageWidth,
                Outerproductid = entity.OuterProductId,
                Warrantyperiod = entity.Warrantyperiod,
                Warrantypolicy = entity.WarrantyPolicy,
                WarehouseId = entity.WarehouseId,         
                SkuInfo = skus.ToModel(),
                Attributes = entity.Attributes.ToJsonData<TikTokAttribute[]>(),
                Certifications = entity.Certifications.ToJsonData<TikTokCertifications[]>(),
                Deliveryservices = entity.DeliveryServices.ToJsonData<TikTokDeliveryService[]>(),
                Exemptionofidentifiercode = entity.ExemptionOfIdentifierCode.ToJsonData<int[]>(),
                HasIdentityCode = entity.HasIdentityCode,
                GlobalSyncFailedReasons = entity.GlobalSyncFailedReasons.ToJsonData<string[]>(),
                Images = entity.Images.ToJsonData<TikTokImageInfo[]>(),
                QcReasons = entity.Qcreasons.ToJsonData<TikTokQcReason[]>(),
                SaleRgions = entity.SaleRgions.ToJsonData<string[]>(),
                Sizechart = entity.SizeChart.ToJsonData<TikTokImageInfo>(),
                Video = entity.Video.ToJsonData<TikTokVideo>(),
                BrandName = entity.BrandName,
                ErrorMessage = entity.ErrorMessage,
                SourceList = entity.SourceList.ToJsonData<ShopProductSource[]>(),
                SkuVariantInfo = skus.ToVariantModel().ToReadOnlyCollection(),
                LocalCreateTime = entity.CreateTime,
                LocalUpdateTime = entity.UpdateTime,
                ProductIdentity = entity.ProductIdentity,
                Source = entity.SourceList,
                LocalState = entity.LocalState,
            };
            // Marks are resolved from the stored Mark value only when a marks array is supplied;
            // otherwise Marks keeps the model's default.
            if (marks != null)
            {
                model.Marks = new MarkCollection(entity.Mark.GetMarks(marks));
            }
            // When IsEmptyAndGreaterThanZero reports false for the deserialized attributes, they
            // are replaced with an empty array. Callers then get an array rather than whatever
            // deserialization produced.
            if (!model.Attributes.IsEmptyAndGreaterThanZero())
            {
                model.Attributes = new TikTokAttribute[] { };
            }
            
            return model;
        }

        /// <summary>
        /// 根据规格SKu 获取变体信息
        /// </summary>
        /// <param name="skuentitys"></param>
        /// <returns></returns>
        public static List<TikTokSaleVariant> ToVariantModel(this IEnumerable<TikTokProductSkuEntity> skuentitys)
        {
            var datalist = new List<TikTokSaleVariant>();
            // Returns an empty list when there are no SKUs. Only the first SKU's raw
            // Salesattributes text is checked, so the other SKUs are assumed to carry sales
            // attributes as well.
            if (!skuentitys.IsEmptyAndGreaterThanZero()) return datalist;
            if (!skuentitys.FirstOrDefault().Salesattributes.IsEmptyAndGreaterThanZero()) return datalist;
            // Going through the single-SKU ToModel also gives the first sales attribute of each
            // SKU a non-null SkuImg.
            var skus = skuentitys.ToModel();
            // All SKUs' sales attributes are flattened and grouped by their (Id, Name) pair, one
            // variant per group. Example: SKUs with Color=Red/Size=S and Color=Red/Size=M give
            // Color with values {Red} and Size with values {S, M}. The repeated Red is collapsed
            // by DistinctBy on ValueName and ValueId, and the SkuImg of the kept occurrence is
            // used.
            foreach (var g in skus.SelectMany(x => x.SalesAttributes).GroupBy(x => new { x.Id, x.Name }))
            {
                // HasImg looks at every attribute in the group, including duplicates dropped from
                // Values. The empty placeholder SkuImg added in the SKU mapper does not count,
                // because its ImgUrl is checked with IsNullOrEmpty.
                TikTokSaleVariant tikTokSaleVariant = new TikTokSaleVariant
                {
                    Id = g.Key.Id,
                    Name = g.Key.Name,
                    Values = g.ToList().DistinctBy(x => new { x.ValueName, x.ValueId }).Select(x => new TikTokSaleVariantValue
                    {
                        ValueId = x.ValueId,
                        ValueName = x.ValueName,
                        SkuImg = x.SkuImg
                    }).ToArray(),
                    HasImg = g.Any(x => !string.IsNullOrEmpty(x.SkuImg?.ImgUrl))
                };

                datalist.Add(tikTokSaleVariant);
            }
            return datalist;
        }

        /// <summary>
        /// 商品数据映射
        /// </summary>
        /// <param name="entity">商品实体</param>
        /// <param name="skus">商品实体</param>
        /// <param name="marks">会员列表标识</param>
        /// <returns>商品数据模型</returns>
        public static List<TikTokProductInfo> ToModel(this IEnumerable<TikTokProductEntity> entity, IEnumerable<TikTokProductSkuEntity> skus, MemberMark[] marks)
        {
            // Builds one full model per product, each paired with its own SKUs from the shared
            // skus sequence.
            if (entity == null)
            {
                return null;
            }
            List<TikTokProductInfo> list = new List<TikTokProductInfo>();
            foreach (var product in entity)
            {
                // SKUs are matched to the product by Prolocalid equal to the product's local Id.
                // The filter scans the whole skus sequence for every product and is deferred, so
                // it also re-runs on each enumeration inside the single-product mapper.
                list.Add(product.ToModel(skus.Where(x => x.Prolocalid == product.Id), marks));
            }
            return list;
        }

        /// <summary>
        /// 商品数据映射
        /// </summary>
        /// <param name="entity">商品实体</param>
        /// <param name="marks">会员列表标识</param>
        /// <returns>商品数据模型</returns>
        public static List<TikTokProductSimply> ToModel(this IEnumerable<TikTokProductEntity> entity, MemberMark[] marks)
        {
            // Maps each entity to the summary model; a null sequence gives null, and null items
            // give null entries.
            if (entity == null)
            {
                return null;
            }
            List<TikTokProductSimply> list = new List<TikTokProductSimply>();

            foreach (var product in entity)
            {
                list.Add(product.ToModel(marks));
            }

            return list;
        }


        /// <summary>
        /// 商品数据映射
        /// </summary>
        /// <param name="entity">商品实体</param>
        /// <param name="marks">会员列表标识</param>
        /// <returns>商品数据模型</returns>
        public static TikTokProductSimply ToModel(this TikTokProductEntity entity, MemberMark[] marks)
        {
            // Builds the listing summary model, which takes stored values only and does not read
            // SKU entities.
            if (entity == null)
            {
                return null;
            }
            // The cover image is the URL of the first deserialized image when
            // IsEmptyAndGreaterThanZero holds; otherwise it stays an empty string.
            string imgurl = string.Empty;
            var tiktokimgs = entity.Images.ToJsonData<TikTokImageInfo[]>();
            if (tiktokimgs.IsEmptyAndGreaterThanZero())
            {
                imgurl = tiktokimgs[0].ImgUrl;
            }
            // MaxPrice, MinPrice, Skus and Stock are read from columns that ToEntity precomputes
            // from the SKU list. IsVideo is true only when the first video info's MainUrl is not
            // empty; a null anywhere in the chain gives false.
            TikTokProductSimply model = new TikTokProductSimply
            {
                Id = entity.Id,
                Subject = entity.Name,
                OnlineStatus = entity.OnlineStatus,
                Onlinecreatetime = entity.OnlineCreateTime,
                OnlineUpdateTime = entity.OnlineUpdateTime,
                OnlineId = entity.OnlineId,
                Packageweight = entity.PackageWeight,
                BrandName = entity.BrandName,
                ErrorMessage = entity.ErrorMessage,
                SourceList = entity.SourceList.ToJsonData<ShopProductSource[]>(),
                LocalCreateTime = entity.CreateTime,
                LocalUpdateTime = entity.UpdateTime,
                ProductIdentity = entity.ProductIdentity,
                Image= imgurl,
                MaxPrice=entity.MaxPrice,
                MinPrice=entity.MinPrice,
                SkuCode=entity.Skus,
                TotalStock=entity.Stock,
                LocalState = entity.LocalState, 
                HasIdentityCode = entity.HasIdentityCode,
                Warrantyperiod = entity.Warrantyperiod,
                // 判断是否是视频模式
                IsVideo = entity.Video.ToJsonData<TikTokVideo>()?.VideoInfos?.FirstOrDefault()?.MainUrl.IsEmpty() == false ? true : false,
                CategoryName=entity.CategoryName,
            };
            // Same rule as the full mapper: marks are resolved only when a marks array is given.
            if (marks != null)
            {
                model.Marks = new MarkCollection(entity.Mark.GetMarks(marks));
            }
            return model;
        }

        /// <summary>
        /// 商品规格映射
        /// </summary>
        /// <param name="skuEntity">库存信息</param>
        /// <returns>库存信息模型</returns>
        public static TikTokProductSku ToModel(this TikTokProductSkuEntity skuEntity)
        {
            if (skuEntity == null)
            {
                return null;
            }
            // The identifiers swap names here: ProlocalId takes the local row Id and Id takes the
            // online SKU Id. ToSkuEntity reverses this mapping.
            TikTokProductSku model = new TikTokProductSku
            {
                ProlocalId = skuEntity.Id,
                Id = skuEntity.Onlineskuid,
                IdentifierCode = skuEntity.Identifiercode,
                IdentifierCodeType = skuEntity.IdentifierCodeType,
                OuterSkuId = skuEntity.OuterSkuId,
                Currency = skuEntity.Currency,
                OriginalPrice = skuEntity.OriginalPrice,
                PriceIncludeVat = skuEntity.PriceIncludeVat,
                SalesAttributes = skuEntity.Salesattributes.ToJsonData<TikTokSaleAttribute[]>(),
                SellerSku = skuEntity.Sellersku,
                StockInfo = skuEntity.Stockinfos.ToJsonData<TikTokStockInfo[]>(),
            };
            // Only the first sales attribute gets an empty TikTokImageInfo when it has none, so
            // code reading SkuImg on that attribute does not meet null.
            if (model.SalesAttributes.IsEmptyAndGreaterThanZero())
            {
                if (model.SalesAttributes[0].SkuImg==null) model.SalesAttributes[0].SkuImg = new TikTokImageInfo();
            }   
            return model;
        }

        /// <summary>
        /// 商品SKU映射
        /// </summary>
        /// <param name="skuEntity">库存信息</param>
        /// <returns>库存信息模型</returns>
        public static TikTokProductSku[] ToModel(this IEnumerable<TikTokProductSkuEntity> skuEntity)
        {
            if (skuEntity == null)
            {
                return null;
            }
            // Each entity goes through the single-SKU mapper, so null items become null array
            // elements.
            return skuEntity.Select(x => x.ToModel()).ToArray();
        }

        /// <summary>
        /// 商品数据映射
        /// </summary>
        /// <param name="productInfo">商品数据模型</param>
        /// <returns>商品实体</returns>
        public static TikTokProductEntity ToEntity(this TikTokProductInfo productInfo)
        {
            if (productInfo == null)
            {
                return null;
            }
            // Every structured property is serialized back to JSON text. UpdateTime is set to the
            // current time, while CreateTime and LocalState are not copied. Derived example: SKU
            // prices 10 and 25 give MaxPrice 25 and MinPrice 10. Seller SKUs "A", blank and "B"
            // give Skus "A,B". Stock sums AvailableStock across every stock entry of every SKU, so
            // 3+4 for one SKU and 5 for another gives 12. With no SKU info, the prices and stock
            // are 0 and Skus is an empty string.
            TikTokProductEntity entity = new TikTokProductEntity
            {
                Attributes = productInfo.Attributes.ToJsonData(),
                BrandId = productInfo.Brandid,
                CategoryId = productInfo.Categoryid,
                CategoryName = productInfo.CategoryName,
                Certifications = productInfo.Certifications.ToJsonData(),
                DeliveryServices = productInfo.Deliveryservices.ToJsonData(),
                Description = productInfo.Description,
                ExemptionOfIdentifierCode = productInfo.Exemptionofidentifiercode.ToJsonData(),
                HasIdentityCode = productInfo.HasIdentityCode,
                GlobalSyncFailedReasons = productInfo.GlobalSyncFailedReasons.ToJsonData(),
                Id = productInfo.Id,
                Images = productInfo.Images.ToJsonData(),
                IsCodOpen = productInfo.Iscodopen,
                Mark = productInfo.Marks.ToJsonData(),
                Name = productInfo.Subject,
                OnlineCreateTime = productInfo.Onlinecreatetime,
                OnlineUpdateTime = productInfo.OnlineUpdateTime,
                OnlineId = productInfo.OnlineId,
                OnlineStatus = productInfo.OnlineStatus,
                OuterProductId = productInfo.Outerproductid,
                PackageDimensionUnit = productInfo.Packagedimensionunit,
                PackageHeight = productInfo.Packageheight,
                PackageLength = productInfo.Packagelength,
                PackageWeight = productInfo.Packageweight,
                PackageWidth = productInfo.Packagewidth,
                Qcreasons = productInfo.QcReasons.ToJsonData(),
                SaleRgions = productInfo.SaleRgions.ToJsonData(),
                SizeChart = productInfo.Sizechart.ToJsonData(),
                Video = productInfo.Video.ToJsonData(),
                Warrantyperiod = productInfo.Warrantyperiod,
                WarrantyPolicy = productInfo.Warrantypolicy,
                WarehouseId = productInfo.WarehouseId,
                BrandName = productInfo.BrandName,
                SourceList = productInfo.SourceList.ToJsonData(),
                ErrorMessage = productInfo.ErrorMessage,
                ProductIdentity = productInfo.ProductIdentity,
                UpdateTime = DateTime.Now,
                MaxPrice=productInfo.SkuInfo.IsEmptyAndGreaterThanZero()?productInfo?.SkuInfo?.Max(x=>x.OriginalPrice)??0:0,
                MinPrice=productInfo.SkuInfo.IsEmptyAndGreaterThanZero()?productInfo?.SkuInfo?.Min(x => x.OriginalPrice)??0:0,
                Skus=string.Join(",",productInfo?.SkuInfo?.Where(i=>!string.IsNullOrWhiteSpace(i.SellerSku)).Select(x=>x.SellerSku) ?? Enumerable.Empty<string>()),
                Stock=productInfo?.SkuInfo?.Sum(x=>x?.StockInfo?.Sum(y=>y.AvailableStock))??0,
            };
            return entity;
        }

        /// <summary>
        /// 商品SKU数据映射
        /// </summary>
        /// <param name="productInfo">商品数据模型</param>
        /// <returns>商品实体</returns>
        public static List<TikTokProductSkuEntity> ToSkuEntity(this TikTokProductInfo productInfo)
        {
            // A null model yields null, unlike a model with null SkuInfo, which yields an empty
            // list.
            if (productInfo == null)
            {
                return null;
            }
            // Every SKU is tied to the product's local Id. For a product that has not been saved
            // yet, that Id may not be assigned. A null SkuInfo gives an empty list.
            return productInfo.SkuInfo?.Select(x => x.ToSkuEntity(productInfo.Id)).ToList() ?? new List<TikTokProductSkuEntity>();
        }

        /// <summary>
        /// 商品SKU数据映射
        /// </summary>
        /// <param name="tikTokProductSku">SKU数据</param>
        /// <param name="productId">本地商品Id</param>
        /// <returns>商品实体</returns>
        public static TikTokProductSkuEntity ToSkuEntity(this TikTokProductSku tikTokProductSku, int productId)
        {
            if (tikTokProductSku == null)
            {
                return null;
            }
            // Prolocalid comes from the productId argument rather than from the SKU model, so the
            // SKU is attached to whichever product the caller passes. Id takes the model's
            // ProlocalId, the local row Id, and Onlineskuid takes the model's Id.
            var entity = new TikTokProductSkuEntity
            {
                Id = tikTokProductSku.ProlocalId,
                Identifiercode = tikTokProductSku.IdentifierCode,
                IdentifierCodeType = tikTokProductSku.IdentifierCodeType,
                Onlineskuid = tikTokProductSku.Id,
                OuterSkuId = tikTokProductSku.OuterSkuId,
                PriceIncludeVat = tikTokProductSku.PriceIncludeVat,
                OriginalPrice = tikTokProductSku.OriginalPrice,
                Currency = tikTokProductSku.Currency,
                Prolocalid = productId,
                Salesattributes = tikTokProductSku.SalesAttributes.ToJsonData(),
                Sellersku = tikTokProductSku.SellerSku,
                Stockinfos = tikTokProductSku.StockInfo.ToJsonData()
            };
            return entity;
        }
    }
}
