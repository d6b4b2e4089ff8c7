/*
 * Converts between stored product rows and product models in both directions. ToModel rebuilds a
 * full AriseProduct from its row, its property array and its SKU array: it parses the JSON text
 * columns and reshapes each SKU's property list in place. A lighter overload fills
 * AriseProductSimply for listings, and a list overload applies it to each row. ToEntity flattens a
 * model back into a row, deriving the price range, total stock and SKU code text from the SKUs. It
 * joins image URLs with ';' so that ToModel can split them again.
 */
using Dapper;
using JSON.GTA.Arise.DAL.Entity;
using JSON.GTA.Arise.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace JSON.GTA.Arise.DAL.Mapper
{
    static class AriseProductEntityMapper
    {
        /// <summary>
        /// Requires non-null propertys and skuinfos, because both are wrapped in a
        /// ReadOnlyCollection, whose constructor throws ArgumentNullException on null. The SKU
        /// objects passed in are modified in place, not copied.
        /// </summary>
        public static AriseProduct ToModel(this AriseProductEntity entity, AriseProductProperty[] propertys, AriseProductSkuInfo[] skuinfos, JSON.GTA.API.Contract.MemberMark[] marks = null)
        {
            var product = new AriseProduct();
            product.Brand = entity.Brand;
            product.PointsSku = entity.PointsSku;
            product.Channel = entity.Channel;
            product.ChannelSellerId = entity.ChannelSellerId;
            product.CreateDate = entity.CreateDate;
            product.CurrencyCode = entity.CurrencyCode;
            product.DeliverySelf = entity.DeliverySelf;
            product.Details = entity.Details.ToJsonData<AriseProductDetailInfo[]>();
            product.ErrorMessage = entity.ErrorMessage;
            product.GmtCreate = entity.GmtCreate;
            product.GmtModified = entity.GmtModified;
            product.LocaleType = entity.LocaleType;
            product.ProLocalId = entity.ProLocalId;
            product.ProductId = entity.ProductId;
            product.CategoryId = entity.CategoryId;
            product.CategoryName = entity.CategoryName;
            product.LocalState = entity.LocalState;
            product.Model = entity.Model;
            product.SourceList = entity.Source.ToJsonData<AriseProductSource[]>();
            product.ProductStatus = entity.ProductStatus;
            product.SkuTotalStock = entity.SkuTotalStock;
            product.SubjectList = entity.SubjectList.ToJsonData<List<AriseProductSubject>>();

            // Market images always come out as exactly two slots, rectangular then square,
            // whatever the stored order. Each slot takes the Url of the first stored image of its
            // type, a missing type leaves Url unset, and stored images of other types are dropped.
            // Example: stored [square a.jpg] yields [rectangular with no Url, square a.jpg].
            var mimage = entity.MarketImageList.ToJsonData<AriseMarketImageInfo[]>();

            var marketIamges = new AriseMarketImageInfo[]{
               new AriseMarketImageInfo{ImageType=MarketImageType.rectangular},
        new AriseMarketImageInfo{ImageType=MarketImageType.square},
            };
            foreach (var item in marketIamges)
            {
                if (mimage != null && mimage.Contains(u => u.ImageType == item.ImageType))
                {
                    item.Url = mimage.FirstOrDefault(u => u.ImageType == item.ImageType).Url;
                }
            }
            product.MarketImageList = marketIamges;
            product.VideoInfos = entity.VideoInfos.ToJsonData<AriseProductVideoInfo[]>();
            product.ProductIdentity = entity.ProductIdentity;
            // A null or empty ImageURLs gives null Images rather than an empty set; otherwise each
            // ';' segment becomes one image, so "a.jpg;b.jpg" yields two.
            product.Images = string.IsNullOrEmpty(entity.ImageURLs) ? null : AriseProductImage.Create(entity.ImageURLs.Split(new char[] { ';' }));
            // Marks are filled only when a marks array is passed; otherwise the model keeps its
            // default Marks.
            if (marks != null)
            {
                product.Marks = new API.Contract.MarkCollection(API.Contract.ContractHelper.GetMarks(entity.Marks, marks));
            }
            product.UpdateTime = entity.UpdateTime;
            //商品属性
            product.ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(propertys);

            //sku 属性 颜色 在商品属性中木有
            if (skuinfos.IsEmptyAndGreaterThanZero())
            {
                // productPro gathers one instance of each distinct property seen across all SKUs,
                // in SKU order, so that later SKUs can share those instances.
                var productPro = new List<AriseProductProperty>();
                foreach (var item in skuinfos)
                {
                    // Moves the first property whose AttrName contains "color", ignoring case, to
                    // the front and keeps the rest in their original order; the color entry itself
                    // is not added a second time. Example: [Size=M, Color=Red] becomes [Color=Red,
                    // Size=M].
                    if (item.ProductPropertys.IsEmptyAndGreaterThanZero() && item.ProductPropertys.IndexOf(i => i.AttrName?.ToLower()?.Contains("color") == true) >= 0)
                    {
                        var productPros = new List<AriseProductProperty>();
                        productPros.Add(item.ProductPropertys.FirstOrDefault(i => i.AttrName?.ToLower()?.Contains("color") == true));
                        foreach (var pro in item.ProductPropertys)
                        {
                            if (!productPros.Contains(pro))
                            {
                                productPros.Add(pro);
                            }
                        }
                        item.ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(productPros);
                    }

                    //去重
                    if (item.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        // repeat stays true while every property of this SKU is new and turns
                        // false once one matches an entry already in productPro. Properties are
                        // matched on AttrName, AttrNameId and AttrValue, and unmatched ones are
                        // added for the SKUs that follow.
                        bool repeat = true;
                        foreach (var property in item.ProductPropertys)
                        {
                            if (!productPro.Contains(u => u.AttrName == property.AttrName && u.AttrNameId == property.AttrNameId && u.AttrValue == property.AttrValue && u.AttrNameId == property.AttrNameId))
                            {
                                productPro.Add(property);
                            }
                            else
                            {
                                repeat = false;
                            }
                        }
                        // When any match was found, the SKU's list is rebuilt from the productPro
                        // instances in the same order, so SKUs with equal properties share one
                        // object. Every property finds a match here because new ones were added
                        // just above. Example: SKU1 [Red, M] and SKU2 [Red, L] leave SKU2 holding
                        // SKU1's Red object and its own L.
                        if (!repeat)
                        {
                            var tempPropertys = new List<AriseProductProperty>();
                            foreach (var property in item.ProductPropertys)
                            {
                                if (productPro.Contains(u => u.AttrName == property.AttrName && u.AttrNameId == property.AttrNameId && u.AttrValue == property.AttrValue && u.AttrNameId == property.AttrNameId))
                                {
                                    tempPropertys.Add(productPro.FirstOrDefault(i => i.AttrName == property.AttrName && i.AttrNameId == property.AttrNameId && i.AttrValue == property.AttrValue && i.AttrNameId == property.AttrNameId));
                                }
                            }
                            item.ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(tempPropertys);
                        }
                    }

                }
            }
            // Wraps the same SKU array, now carrying the reshaped property lists.
            product.ProductSkuInfos = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductSkuInfo>(skuinfos);
            // HsCode is parsed only when the column is non-null; otherwise the model keeps its
            // default.
            if (entity.HsCode != null)
            {
                product.HsCode = entity.HsCode.ToJsonData<ProductHsCodeInfo>();
            }
            return product;
        }

        /// <summary>
        /// Builds the lighter listing model. It keeps only the first image, a video flag instead of
        /// the video data, and one subject instead of the list, and it copies the stored price
        /// range and SKU codes as they are.
        /// </summary>
        public static AriseProductSimply ToModel(this AriseProductSimplyEntity entity, JSON.GTA.API.Contract.MemberMark[] marks = null)
        {
            var product = new AriseProductSimply();

            var mimage = entity.MarketImageList.ToJsonData<AriseMarketImageInfo[]>();

            var newMarketIamges = new AriseMarketImageInfo[]{
               new AriseMarketImageInfo{ImageType=MarketImageType.rectangular},
        new AriseMarketImageInfo{ImageType=MarketImageType.square},
            };
            foreach (var item in newMarketIamges)
            {
                if (mimage != null && mimage.Contains(u => u.ImageType == item.ImageType))
                {
                    item.Url = mimage.FirstOrDefault(u => u.ImageType == item.ImageType).Url;
                }
            }
            AriseProductSimply.SetMartetImages(newMarketIamges, product);


            var videoInfos = entity.VideoInfos.ToJsonData<AriseProductVideoInfo[]>();
            // IsVideo is true only when the first video entry has a non-blank VideoUrl; a null
            // list or a missing first entry gives false.
            product.IsVideo = !string.IsNullOrWhiteSpace(videoInfos?.FirstOrDefault()?.VideoUrl);

            product.Brand = entity.Brand;
            product.CreateDate = entity.CreateDate;
            product.ErrorMessage = entity.ErrorMessage;
            product.GmtCreate = entity.GmtCreate;
            product.GmtModified = entity.GmtModified;
            product.ProLocalId = entity.ProLocalId;
            product.ProductId = entity.ProductId;
            product.CategoryId = entity.CategoryId;
            product.CategoryName = entity.CategoryName;
            product.Model = entity.Model;
            product.ProductStatus = entity.ProductStatus;
            product.SkuTotalStock = entity.SkuTotalStock;
            product.ProductIdentity = entity.ProductIdentity;
            // Takes the first ';' segment. A null ImageURLs gives null, and an empty one gives an
            // empty string, since splitting "" returns one empty segment.
            product.Image = entity.ImageURLs?.Split(new char[] { ';' })?.FirstOrDefault();
            product.LocaleType = entity.LocaleType;
            var subject = entity.SubjectList.ToJsonData<List<AriseProductSubject>>();
            // Reads product.LocaleType, so this call must stay after LocaleType is assigned above.
            product.Subject = AriseProduct.GetSubject(subject, product.LocaleType);
            if (marks != null)
            {
                product.Marks = new API.Contract.MarkCollection(API.Contract.ContractHelper.GetMarks(entity.Marks, marks));
            }

            product.SkuCodes = entity.SkuCodes;
            product.UpdateTime = entity.UpdateTime;
            product.LocalStatu = entity.LocalState;

            product.MinDiscountPrice = entity.MinDiscountPrice;
            product.MaxDiscountPrice = entity.MaxDiscountPrice;
            product.MinPrice = entity.MinPrice;
            product.MaxPrice = entity.MaxPrice;
            product.Currency = entity.CurrencyCode;
            return product;
        }


        /// <summary>
        /// Maps every row with the same marks array and builds the whole list at once.
        /// </summary>
        public static List<AriseProductSimply> ToModel(this IEnumerable<AriseProductSimplyEntity> entity, JSON.GTA.API.Contract.MemberMark[] marks = null) => entity.Select(x => ToModel(x, marks)).ToList();

        /// <summary>
        /// CreateDate is filled with the current local time, not the model's CreateDate. UpdateTime
        /// and the property list are not part of this row.
        /// </summary>
        public static AriseProductEntity ToEntity(this AriseProduct product)
        {
            // Price, stock and SKU code columns come from the SKUs and fall back to 0 or an empty
            // string when the collection fails IsEmptyAndGreaterThanZero. Example: SKUs priced 10
            // and 15, with stock 3 and 4 and codes A1 and A2, give MinPrice 10, MaxPrice 15,
            // SkuTotalStock 7 and SkuCodes "A1;A2". SubjectList is what AriseProduct.SetSubject
            // returns from the list, Subject and LocaleType.
            return new AriseProductEntity()
            {
                //skuPoint
                PointsSku = product.PointsSku,
                ProLocalId = product.ProLocalId,
                ProductId = product.ProductId,
                CategoryId = product.CategoryId,
                CategoryName = product.CategoryName,
                MinPrice = product.ProductSkuInfos.IsEmptyAndGreaterThanZero()?product.ProductSkuInfos.Min(s => s.SkuPrice):0,
                MaxPrice = product.ProductSkuInfos.IsEmptyAndGreaterThanZero() ? product.ProductSkuInfos.Max(s => s.SkuPrice) : 0,
                MinDiscountPrice = product.ProductSkuInfos.IsEmptyAndGreaterThanZero()  ? product.ProductSkuInfos.Min(s => s.SkuDiscountPrice) :0,
                MaxDiscountPrice = product.ProductSkuInfos.IsEmptyAndGreaterThanZero() ? product.ProductSkuInfos.Max(s => s.SkuDiscountPrice) : 0,
                ImageURLs = product.Images.IsEmptyAndGreaterThanZero() ? string.Join(";", product.Images.Select(x => x.ImageUri)) : string.Empty,
                ErrorMessage = product.ErrorMessage,
                LocalState = product.LocalState,
                Brand = product.Brand,
                Model = product.Model,
                Marks = JSON.GTA.API.Contract.ContractHelper.marksJion(product.Marks?.ToArray()),
                Source = product.SourceList.ToJsonData(),
                ProductStatus = product.ProductStatus,
                SkuTotalStock = product.ProductSkuInfos.IsEmptyAndGreaterThanZero() ? product.ProductSkuInfos.Sum(s => s.SkuStock) : 0,
                SkuCodes = product.ProductSkuInfos.IsEmptyAndGreaterThanZero() ? string.Join(";", product.ProductSkuInfos.Select(x => x.SkuCode)) : string.Empty,
                Details = product.Details.ToJsonData(),
                LocaleType = product.LocaleType,
                SubjectList = AriseProduct.SetSubject(product.SubjectList, product.Subject, product.LocaleType).ToJsonData(),
                MarketImageList = product.MarketImageList.ToJsonData(),
                HsCode = product.HsCode.ToJsonData(),
                ChannelSellerId = product.ChannelSellerId,
                Channel = product.Channel,
                DeliverySelf = product.DeliverySelf,
                VideoInfos = product.VideoInfos.ToJsonData(),
                CurrencyCode = product.CurrencyCode,
                ProductIdentity = product.ProductIdentity,
                GmtCreate = product.GmtCreate,
                GmtModified = product.GmtModified,
                CreateDate = DateTime.Now
            };
        }
    }
}
