/*
 * Converts TikTok product responses from the SDK into the app's TikTokProductInfo model, and
 * converts that model back into create and edit requests. Read direction: a public ToModel entry
 * point fills the product's scalar fields and then hands each nested collection to a private
 * ToModel overload, which maps it element by element. Write direction: ToRequest and ToEditRequest
 * fill the request from the model and call the matching ToRequest overloads for SKUs, attributes
 * and certifications. Almost every overload returns null for null input, so missing sections stay
 * null instead of becoming empty. The warehouse id read from the first SKU is written into every
 * SKU's stock on the way back out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.TikTok.Entity;
using Ms.TikTok.Sdk.Standard.Model.Request.Product;
using Ms.TikTok.Sdk.Standard.Model.Response.Product;
using ProductAttribute = Ms.TikTok.Sdk.Standard.Model.Response.Product.ProductAttribute;
using ProductCertification = Ms.TikTok.Sdk.Standard.Model.Response.Product.ProductCertification;
using ProductFile = Ms.TikTok.Sdk.Standard.Model.Response.Product.ProductFile;
using ProductImage = Ms.TikTok.Sdk.Standard.Model.Response.Product.ProductImage;
using ProductVideo = Ms.TikTok.Sdk.Standard.Model.Response.Product.ProductVideo;
using StockInfo = Ms.TikTok.Sdk.Standard.Model.Response.Product.StockInfo;
using Request = Ms.TikTok.Sdk.Standard.Model.Request.Product;

namespace JSON.GTA.TikTok.API.Mapper;

public static class ProductMapper
{
    /// <summary>
    /// Builds a product model from a list-item summary plus its detail response, and returns null
    /// when the detail is missing. The summary supplies the sync-failure reasons, sale regions,
    /// status and timestamps. The detail supplies everything else and replaces Subject with its own
    /// ProductName. Unlike the single-argument overload, this one sets neither HasIdentityCode nor
    /// WarehouseId.
    /// </summary>
    public static TikTokProductInfo ToModel(this GetProductListInfo getProduct, GetProductDetailResponse getProductDetailResponse)
    {
        if (getProductDetailResponse == null) { return null; }
        var data = new TikTokProductInfo
        {
            GlobalSyncFailedReasons = getProduct.GlobalSyncFailedReasons,
            Subject = getProduct.Name,
            SaleRgions = getProduct.SaleRegions,
            OnlineStatus = getProduct.Status.ToModel(),
            Onlinecreatetime = ConvertExt.ToDateTime(getProduct.CreateTime),
            OnlineUpdateTime = ConvertExt.ToDateTime(getProduct.UpdateTime)
        };
        if (getProductDetailResponse != null)
        {
            data.Iscodopen = getProductDetailResponse.IsCodOpen;
            data.Brandid = getProductDetailResponse.Brand?.Id;
            // The exemption object is cast to the request-side type before its reason list is
            // read; when the object is absent, the null-conditional leaves the field null.
            data.Exemptionofidentifiercode = ((Ms.TikTok.Sdk.Standard.Model.Request.Product.ExemptionOfIdentifierCode)getProductDetailResponse.ProductExemptionOfIdentifierCode)
                ?.ExemptionReason;
            data.OnlineId = getProductDetailResponse.ProductId;
            // Only the leaf entry of the category path is kept, because the request side sends a
            // single CategoryId. If no entry is flagged IsLeaf, the id stays null.
            data.Categoryid = getProductDetailResponse.CategoryList?.FirstOrDefault(x => x.IsLeaf)?.Id;
            data.Packageheight = getProductDetailResponse.PackageHeight;
            data.Packagelength = getProductDetailResponse.PackageLength;
            data.Packageweight = getProductDetailResponse.PackageWeight;
            data.Packagewidth = getProductDetailResponse.PackageWidth;
            data.Packagedimensionunit = getProductDetailResponse.PackageDimensionUnit;

            data.Description = getProductDetailResponse.Description;
            data.Warrantyperiod = getProductDetailResponse.WarrantyPeriod.WarrantyId.ToModel();
            data.Warrantypolicy = getProductDetailResponse.WarrantyPolicy;

            data.Sizechart = getProductDetailResponse.SizeChart.ToModel();
            data.Images = getProductDetailResponse.Images.ToModel();
            data.Attributes = getProductDetailResponse.ProductAttributes.ToModel();
            data.Deliveryservices = getProductDetailResponse.DeliveryServices.ToModel();
            data.Certifications = getProductDetailResponse.ProductCertifications.ToModel();
            data.QcReasons = getProductDetailResponse.QCReasons.ToModel();
            data.Video = getProductDetailResponse.Video.ToModel();
            // Assigned after the initializer, so the detail's ProductName wins over the list
            // item's Name set earlier.
            data.Subject = getProductDetailResponse.ProductName;
            data.SkuInfo = getProductDetailResponse.Skus.ToModel();
            
            // Pools the sales attributes of every SKU, so ToVariantModel can collapse them into
            // one entry per attribute.
            data.SkuVariantInfo = new ReadOnlyCollection<TikTokSaleVariant>(getProductDetailResponse.Skus
                .SelectMany(x => x.SalesAttributes)
                .ToVariantModel());
        }

        return data;
    }
    
    
    /// <summary>
    /// Regroups per-SKU sales attributes into per-attribute variants with their distinct values.
    /// Null input yields null, and empty input yields an empty list. For example, SKU1 with
    /// Color=Red, Size=S and SKU2 with Color=Red, Size=M give two variants: Color [Red] and Size
    /// [S, M].
    /// </summary>
    public static List<TikTokSaleVariant> ToVariantModel(this IEnumerable<GetProductDetailSkuSalesAttribute> sku)
    {
        if (sku == null) return null;
        var data = new List<TikTokSaleVariant>();
        // The anonymous-type key compares Id and Name by value, so equal pairs from different SKUs
        // fall into the same group.
        foreach (var variant in sku.GroupBy(x => new { x.Id, x.Name }))
        {
            // DistinctBy removes a value repeated across SKUs, such as Red appearing on both SKUs
            // above. HasImg is true if any entry in the group, duplicates included, has a SkuImg
            // with at least one URL; a null UrlList compares as false.
            var varInfo = new TikTokSaleVariant
            {
                Id = variant.Key.Id,
                Name = variant.Key.Name,
                Values = variant.ToList().DistinctBy(x => new { x.ValueName, x.ValueId })
                    .Select(x => new TikTokSaleVariantValue
                    {
                        ValueId = x.ValueId,
                        ValueName = x.ValueName,
                        SkuImg = x.SkuImg.ToModel()
                    }).ToArray(),
                HasImg = variant.Any(x => x.SkuImg?.UrlList?.Length > 0)
            };
            data.Add(varInfo);
        }
        return data;
    }


    /// <summary>
    /// Builds a product model from a detail response alone, and returns null when it is null.
    /// Besides the fields the two-argument overload sets, it also sets HasIdentityCode,
    /// WarehouseId, status and timestamps from the detail.
    /// </summary>
    public static TikTokProductInfo ToModel(this GetProductDetailResponse getProduct)
    {
        if (getProduct == null) return null;
        var cData = new TikTokProductInfo { Attributes = getProduct.ProductAttributes.ToModel() };
        cData.Brandid = getProduct.Brand?.Id;
        cData.Description = getProduct.Description;
        cData.Deliveryservices = getProduct.DeliveryServices.ToModel();
        cData.Certifications = getProduct.ProductCertifications.ToModel();
        cData.Categoryid = getProduct.CategoryList?.FirstOrDefault(x => x.IsLeaf)?.Id;
        cData.Iscodopen = getProduct.IsCodOpen;
        cData.Exemptionofidentifiercode =
            ((Ms.TikTok.Sdk.Standard.Model.Request.Product.ExemptionOfIdentifierCode)getProduct.ProductExemptionOfIdentifierCode)?.ExemptionReason;
        // True when there is no exemption, or when its reason list is null or empty. For example,
        // an empty ExemptionReason gives Any() false, so the result is true. HasIdentityCode later
        // decides whether ToRequest sends an exemption block at all.
        cData.HasIdentityCode = getProduct.ProductExemptionOfIdentifierCode?.ExemptionReason?.Any() != true;
        cData.OnlineId = getProduct.ProductId;
        cData.Packageheight = getProduct.PackageHeight;
        cData.Packagelength = getProduct.PackageLength;
        cData.Packageweight = getProduct.PackageWeight;
        cData.Packagewidth = getProduct.PackageWidth;
        cData.Packagedimensionunit = getProduct.PackageDimensionUnit;

        cData.Warrantyperiod = getProduct.WarrantyPeriod.WarrantyId.ToModel();
        cData.Warrantypolicy = getProduct.WarrantyPolicy;
        cData.Sizechart = getProduct.SizeChart.ToModel();
        cData.Images = getProduct.Images.ToModel();

        cData.QcReasons = getProduct.QCReasons.ToModel();
        cData.Video = getProduct.Video.ToModel();
        cData.Subject = getProduct.ProductName;
        // Takes the warehouse from the first SKU's first stock entry. ToRequest writes this one id
        // into every SKU's stock infos.
        cData.WarehouseId = getProduct.Skus?.FirstOrDefault()?.StockInfos?[0]?.WarehouseId;
        cData.OnlineStatus = getProduct.ProductStatus.ToModel();
        cData.Onlinecreatetime = ConvertExt.ToDateTime(getProduct.CreateTime);
        cData.OnlineUpdateTime = ConvertExt.ToDateTime(getProduct.UpdateTime);
        cData.SkuInfo = getProduct.Skus.ToModel();
        // Variants are built only when Skus passes IsEmptyAndGreaterThanZero. Otherwise an empty
        // read-only collection is stored, never null.
        cData.SkuVariantInfo = getProduct.Skus.IsEmptyAndGreaterThanZero() ? new ReadOnlyCollection<TikTokSaleVariant>(getProduct.Skus
            .SelectMany(x => x.SalesAttributes)
            .ToVariantModel()) : new List<TikTokSaleVariant>().ToReadOnlyCollection();

        return cData;
    }

    /// <summary>
    /// Flattens one SKU, including its price, identifier code, stock and sales attributes. A
    /// missing price leaves Currency and PriceIncludeVat null but sets OriginalPrice to 0 because
    /// of the ?? fallback.
    /// </summary>
    private static TikTokProductSku ToModel(this GetProductDetailSku skus)
    {
        if (skus == null) return null;
        return new TikTokProductSku
        {
            Id = skus.Id,
            IdentifierCode = skus?.ProductIdentifierCode?.IdentifierCode,
            IdentifierCodeType = skus?.ProductIdentifierCode?.IdentifierCodeType.ToModel(),
            StockInfo = skus.StockInfos.ToModel(),
            SalesAttributes = skus.SalesAttributes.ToModel(),
            Currency = skus?.Price?.Currency,
            OriginalPrice = skus?.Price?.OriginalPrice ?? 0,
            PriceIncludeVat = skus?.Price?.PriceIncludeVat,
            SellerSku = skus.SellerSku,
        };
    }

    /// <summary>
    /// Copies one sales attribute. The image goes through its own ToModel.
    /// </summary>
    private static TikTokSaleAttribute ToModel(this GetProductDetailSkuSalesAttribute getProducts)
    {
        if (getProducts == null) return null;
        return new TikTokSaleAttribute
        {
            Id = getProducts.Id,
            Name = getProducts.Name,
            SkuImg = getProducts.SkuImg.ToModel(),
            ValueId = getProducts.ValueId,
            ValueName = getProducts.ValueName
        };
    }

    /// <summary>
    /// Maps each sales attribute in order; null entries stay null through the single-item overload.
    /// </summary>
    private static TikTokSaleAttribute[] ToModel(this IEnumerable<GetProductDetailSkuSalesAttribute> getProducts)
    {
        if (getProducts == null) return null;
        return getProducts.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Maps each stock entry in order; null input gives null, and empty input gives an empty array.
    /// </summary>
    private static TikTokStockInfo[] ToModel(this IEnumerable<StockInfo> stockInfo)
    {
        if (stockInfo == null) return null;
        return stockInfo.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Keeps only the available stock and the warehouse id of a stock entry.
    /// </summary>
    private static TikTokStockInfo ToModel(this StockInfo stockInfo)
    {
        if (stockInfo == null) return null;
        return new TikTokStockInfo
        {
            AvailableStock = stockInfo.AvailableStock,
            WarehouseId = stockInfo.WarehouseId
        };
    }

    /// <summary>
    /// Maps each SKU in order, keeping null entries as null.
    /// </summary>
    private static TikTokProductSku[] ToModel(this IEnumerable<GetProductDetailSku> skus)
    {
        if (skus == null) return null;
        return skus.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Copies an attribute's id and name and converts its values to an array; null values produce a
    /// null array through ?.ToArray().
    /// </summary>
    private static TikTokAttribute ToModel(this ProductAttribute productAttributes)
    {
        if (productAttributes == null) return null;
        return new TikTokAttribute
        {
            Id = productAttributes.Id,
            Name = productAttributes.Name,
            Values = productAttributes.Values.ToModel()?.ToArray()
        };
    }

    /// <summary>
    /// Maps each product attribute in order.
    /// </summary>
    private static TikTokAttribute[] ToModel(this IEnumerable<ProductAttribute> productAttributes)
    {
        if (productAttributes == null) return null;
        return productAttributes.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Copies the three delivery-service fields. ToRequest later sends only DeliveryServiceId.
    /// </summary>
    private static TikTokDeliveryService ToModel(this DeliveryService deliveryServices)
    {
        if (deliveryServices == null) return null;
        return new TikTokDeliveryService
        {
            DeliveryOptionName = deliveryServices.DeliveryOptionName,
            DeliveryServiceId = deliveryServices.DeliveryServiceId,
            DeliveryServiceStatus = deliveryServices.DeliveryServiceStatus
        };
    }

    /// <summary>
    /// Maps each delivery service in order.
    /// </summary>
    private static TikTokDeliveryService[] ToModel(this IEnumerable<DeliveryService> deliveryServices)
    {
        if (deliveryServices == null) return null;
        return deliveryServices.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Copies a certification together with its files and images, each mapped by its own collection
    /// overload.
    /// </summary>
    private static TikTokCertifications ToModel(this ProductCertification productCertifications)
    {
        if (productCertifications == null) return null;
        return new TikTokCertifications
        {
            Id = productCertifications.Id,
            Title = productCertifications.Title,
            Files = productCertifications.Files.ToModel(),
            Images = productCertifications.Images.ToModel()
        };
    }

    /// <summary>
    /// Unlike the other collection mappers, the elements it produces are never null, because the
    /// single-image overload replaces null with an empty image.
    /// </summary>
    private static TikTokImageInfo[] ToModel(this IEnumerable<ProductImage> productImages)
    {
        if (productImages == null) return null;
        return productImages.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Copies file metadata and the URL list. The reverse mapping drops the URLs again.
    /// </summary>
    private static TikTokFilesInfo ToModel(this ProductFile productFiles)
    {
        if (productFiles == null) return null;
        return new TikTokFilesInfo
        {
            Id = productFiles.Id,
            Name = productFiles.Name,
            Type = productFiles.Type,
            Urls = productFiles.List
        };
    }

    /// <summary>
    /// Maps each certification file in order.
    /// </summary>
    private static TikTokFilesInfo[] ToModel(this IEnumerable<ProductFile> productFiles)
    {
        if (productFiles == null) return null;
        return productFiles.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Maps each certification in order.
    /// </summary>
    private static TikTokCertifications[] ToModel(this IEnumerable<ProductCertification> productCertifications)
    {
        if (productCertifications == null) return null;
        return productCertifications.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Maps each QC reason in order.
    /// </summary>
    private static TikTokQcReason[] ToModel(this IEnumerable<QCReason> qCReasons)
    {
        if (qCReasons == null) return null;
        return qCReasons.Select(x => x.ToModel()).ToArray();
    }

    /// <summary>
    /// Copies the reason and its sub-reasons unchanged.
    /// </summary>
    private static TikTokQcReason ToModel(this QCReason qCReasons)
    {
        if (qCReasons == null) return null;
        return new TikTokQcReason
        {
            Reason = qCReasons.Reason,
            SubReasons = qCReasons.SubReasons
        };
    }

    /// <summary>
    /// Converts a video. Duration is cast to double, and the variant list returned as a List is
    /// turned into an array when present.
    /// </summary>
    private static TikTokVideo ToModel(this ProductVideo productVideo)
    {
        if (productVideo == null) return null;
        return new TikTokVideo
        {
            Duration = (double)productVideo.Duration,
            Id = productVideo.Id,
            MediaType = productVideo.MediaType,
            Posturl = productVideo.PostUrl,
            VideoInfos = productVideo.VideoInfos.ToModel()?.ToArray()
        };
    }

    /// <summary>
    /// Returns a List rather than an array, so callers convert it where the model expects an array.
    /// </summary>
    public static List<TikTokVideoInfo> ToModel(this IEnumerable<VideoInfo> videoInfos)
    {
        if (videoInfos == null) return null;
        return videoInfos.Select(x => x.ToModel()).ToList();
    }

    /// <summary>
    /// Copies the playback details of one video variant field by field.
    /// </summary>
    public static TikTokVideoInfo ToModel(this VideoInfo videoInfos)
    {
        if (videoInfos == null) return null;
        return new TikTokVideoInfo
        {
            BackupUrl = videoInfos.BackupUrl,
            Bitrate = videoInfos.Bitrate,
            FileHash = videoInfos.FileHash,
            Format = videoInfos.Format,
            Height = videoInfos.Height,
            MainUrl = videoInfos.MainUrl,
            Size = videoInfos.Size,
            UrlExpire = videoInfos.UrlExpire,
            Width = videoInfos.Width
        };
    }

    /// <summary>
    /// A null image becomes an empty TikTokImageInfo rather than null, so the Images select in
    /// ToRequest can read x.Id on every element. Only the first URL of each URL list is kept.
    /// </summary>
    private static TikTokImageInfo ToModel(this ProductImage productImage)
    {
        if (productImage == null) return new TikTokImageInfo();
        return new TikTokImageInfo
        {
            Height = productImage.Height,
            Id = productImage.Id,
            ThumbUrl = productImage?.ThumbUrlList?[0],
            ImgUrl = productImage?.UrlList?[0],
            Width = productImage.Width
        };
    }

    /// <summary>
    /// Builds a create request from the model, and returns null when the model is null. The size
    /// chart and video wrappers are always created, holding null ids when the model has no chart or
    /// video.
    /// </summary>
    public static CreateProductRequest ToRequest(this TikTokProductInfo productInfo)
    {
        if (productInfo == null) return null;
        return new CreateProductRequest
        {
            BrandId = productInfo.Brandid,
            CategoryId = productInfo.Categoryid,
            DeliveryServiceIds = productInfo?.Deliveryservices?.Select(x => x.DeliveryServiceId).ToArray(),
            Description = productInfo.Description,
            ExemptionOfIdentifierCode = productInfo.HasIdentityCode ? null : new Request.ExemptionOfIdentifierCode
            {
                ExemptionReason = productInfo.Exemptionofidentifiercode
            },
            IsCodOpen = productInfo.Iscodopen,
            PackageHeight = productInfo.Packageheight,
            PackageLength = productInfo.Packagelength,
            PackageWeight = productInfo.Packageweight,
            PackageWidth = productInfo.Packagewidth,
            ProductName = productInfo.Subject,
            WarrantyPolicy = productInfo.Warrantypolicy,
            SizeChart = new Request.SizeChart
            {
                ImgId = productInfo.Sizechart?.Id
            },
            WarrantyPeriod = productInfo.Warrantyperiod.ToRequest(),
            Images = productInfo.Images.Select(x => new Request.ProductImage { Id = x.Id }).ToArray(),
            ProductAttributes = productInfo.Attributes.ToRequest(),
            ProductCertifications = productInfo.Certifications.ToRequest(),
            ProductVideo = new Request.ProductVideo { VideoId = productInfo?.Video?.Id },
            Skus = productInfo.SkuInfo.ToRequest(productInfo.WarehouseId)
        };
    }

    /// <summary>
    /// Produces the same request body as ToRequest, plus OuterProductId and ProductId. The
    /// ProductId comes from OnlineId, which ToModel filled from the detail's ProductId.
    /// </summary>
    public static EditProductRequest ToEditRequest(this TikTokProductInfo productInfo)
    {
        if (productInfo == null) return null;
        return new EditProductRequest
        {
            BrandId = productInfo.Brandid,
            CategoryId = productInfo.Categoryid,
            DeliveryServiceIds = productInfo?.Deliveryservices?.Select(x => x.DeliveryServiceId).ToArray(),
            Description = productInfo.Description,
            ExemptionOfIdentifierCode = productInfo.HasIdentityCode ? null : new Request.ExemptionOfIdentifierCode
            {
                ExemptionReason = productInfo.Exemptionofidentifiercode
            },
            IsCodOpen = productInfo.Iscodopen,
            PackageHeight = productInfo.Packageheight,
            PackageLength = productInfo.Packagelength,
            PackageWeight = productInfo.Packageweight,
            PackageWidth = productInfo.Packagewidth,
            ProductName = productInfo.Subject,
            WarrantyPolicy = productInfo.Warrantypolicy,
            SizeChart = new Request.SizeChart
            {
                ImgId = productInfo.Sizechart?.Id
            },
            WarrantyPeriod = productInfo.Warrantyperiod.ToRequest(),
            Images = productInfo.Images.Select(x => new Request.ProductImage { Id = x.Id }).ToArray(),
            ProductAttributes = productInfo.Attributes.ToRequest(),
            ProductCertifications = productInfo.Certifications.ToRequest(),
            ProductVideo = new Request.ProductVideo { VideoId = productInfo?.Video?.Id },
            Skus = productInfo.SkuInfo.ToRequest(productInfo.WarehouseId),
            OuterProductId = productInfo.Outerproductid,
            ProductId = productInfo.OnlineId,
        };
    }

    /// <summary>
    /// Converts one SKU for a request. WarehouseId replaces every stock entry's own warehouse,
    /// while AvailableStock is kept as it is.
    /// </summary>
    private static ProductSku ToRequest(this TikTokProductSku tikToks, string WarehouseId)
    {
        if (tikToks == null) return null;
        return new ProductSku
        {
            Id = tikToks.Id,
            OriginalPrice = tikToks.OriginalPrice,
            OuterSkuId = tikToks.OuterSkuId,
            ProductIdentifierCode = !tikToks.IdentifierCode.IsEmpty() ? new Request.ProductIdentifierCode
            {
                IdentifierCode = tikToks.IdentifierCode,
                IdentifierCodeType = tikToks.IdentifierCodeType.ToRequest()
            } : null,
            SellerSku = tikToks.SellerSku,
            StockInfos = tikToks.StockInfo
                .Select(x => new Request.StockInfo { AvailableStock = x.AvailableStock, WarehouseId = WarehouseId })
                .ToArray(),
            SalesAttributes = tikToks.SalesAttributes?.Select(x => new Request.SalesAttribute
            {
                AttributeId = x.Id,
                AttributeName = x.Name,
                CustomValue = x.ValueName,
                ValueId = x.ValueId,
                SkuImg = x.SkuImg != null && !x.SkuImg.ImgUrl.IsEmpty() ? new Request.ProductImage { Id = x.SkuImg.Id } : null
            }).ToArray()
        };
    }

    /// <summary>
    /// Converts each SKU with the same warehouse id, in order.
    /// </summary>
    private static ProductSku[] ToRequest(this IEnumerable<TikTokProductSku> tikToks, string WarehouseId)
    {
        if (tikToks == null) return null;
        return tikToks.Select(x => x.ToRequest(WarehouseId)).ToArray();
    }

    /// <summary>
    /// Converts an attribute and its values. A value whose Id is "-1" is sent with a null ValueId,
    /// leaving only its ValueName.
    /// </summary>
    private static Request.ProductAttribute ToRequest(this TikTokAttribute tikTokAttributes)
    {
        if (tikTokAttributes == null) return null;
        return new Request.ProductAttribute
        {
            AttributeId = tikTokAttributes.Id,
            AttributeValues = tikTokAttributes.Values.Select(x => new ProductAttributeValue
            {
                ValueId = x.Id == "-1" ? null : x.Id,
                ValueName = x.Name
            }).ToArray()
        };
    }

    /// <summary>
    /// Converts each attribute in order; null elements stay null.
    /// </summary>
    private static Request.ProductAttribute[] ToRequest(this IEnumerable<TikTokAttribute> tikTokAttributes)
    {
        if (tikTokAttributes == null) return null;
        return tikTokAttributes.Select(x => x.ToRequest()).ToArray();
    }

    /// <summary>
    /// Converts a certification's files and images to request form, keeping its id.
    /// </summary>
    private static Request.ProductCertification ToRequest(this TikTokCertifications tikToks)
    {
        if (tikToks == null) return null;
        return new Request.ProductCertification
        {
            Files = tikToks.Files.ToRequest(),
            Id = tikToks.Id,
            Images = tikToks.Images.ToRequest()
        };
    }

    /// <summary>
    /// A request image carries only the id.
    /// </summary>
    private static Request.ProductImage ToRequest(this TikTokImageInfo tikTokImageInfos)
    {
        if (tikTokImageInfos == null) return null;
        return new Request.ProductImage
        {
            Id = tikTokImageInfos.Id
        };
    }

    /// <summary>
    /// Converts each certification image to an id-only request image.
    /// </summary>
    private static Request.ProductImage[] ToRequest(this IEnumerable<TikTokImageInfo> tikTokImageInfos)
    {
        if (tikTokImageInfos == null) return null;
        return tikTokImageInfos.Select(x => x.ToRequest()).ToArray();
    }

    /// <summary>
    /// Sends the file's id, name and type; the URLs kept in the model are not sent.
    /// </summary>
    private static Request.ProductFile ToRequest(this TikTokFilesInfo tikTokFiles)
    {
        if (tikTokFiles == null) return null;
        return new Request.ProductFile
        {
            Id = tikTokFiles.Id,
            Name = tikTokFiles.Name,
            Type = tikTokFiles.Type,
        };
    }

    /// <summary>
    /// Converts each certification file in order.
    /// </summary>
    private static Request.ProductFile[] ToRequest(this IEnumerable<TikTokFilesInfo> tikTokFiles)
    {
        if (tikTokFiles == null) return null;
        return tikTokFiles.Select(x => x.ToRequest()).ToArray();
    }

    /// <summary>
    /// Converts each certification in order; null input gives null.
    /// </summary>
    private static Request.ProductCertification[] ToRequest(this IEnumerable<TikTokCertifications> tikToks)
    {
        if (tikToks == null) return null;
        return tikToks.Select(x => x.ToRequest()).ToArray();
    }
}
