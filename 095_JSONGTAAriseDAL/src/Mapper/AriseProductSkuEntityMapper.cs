/*
 * Converts SKU records, as extension methods, between the stored row shape AriseProductSkuEntity
 * and the model AriseProductSkuInfo. Collection-valued data is held in the row as text. Images
 * become a JSON array of image URIs, and properties go through ToJsonData. Writing stamps every
 * row with the owning product's local id, while reading copies neither SkuLocalId nor ProLocalId
 * into the model. The collection overloads delegate item by item to the single-item conversions.
 */
using JSON.GTA.Arise.DAL.Entity;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Arise.DAL.Mapper
{
    /// <summary>
    /// 阿里sku的实体类型映射类（类似dto）
    /// </summary>
    static class AriseProductSkuEntityMapper
    {
        #region AriseProductSkuEntity->AriseProductSkuInfo
        /// <summary>
        /// AriseProductSkuEntity->AriseProductSkuInfo
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static AriseProductSkuInfo ToModel(this AriseProductSkuEntity entity)
        {
            // A null or empty SkuImagesUrls gives null SkuImages rather than an empty set.
            // Otherwise the text must parse as a JSON string array, so ["a.jpg","b.jpg"] yields
            // two URIs passed to AriseProductImage.Create.
            return new AriseProductSkuInfo
            {
                EanCode = entity.EanCode,
                PackageHeight = entity.PackageHeight,
                PackageLength = entity.PackageLength,
                PackageWidth = entity.PackageWidth,
                PackagWeight = entity.PackagWeight,
                SkuCode = entity.SkuCode,
                SkuDiscountPrice = entity.SkuDiscountPrice,
                SkuId = entity.SkuId,
                SkuPrice = entity.SkuPrice,
                SkuStock = entity.SkuStock,
                Status = entity.Status,
                ProductPropertys = entity.ProductPropertys.ToJsonData<System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>>(),
                SkuImages = string.IsNullOrEmpty(entity.SkuImagesUrls) ? null : AriseProductImage.Create(JsonConvert.DeserializeObject<string[]>(entity.SkuImagesUrls))
            };

        }
        /// <summary>
        /// AriseProductSkuEntity->AriseProductSkuInfos
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static List<AriseProductSkuInfo> ToModel(this IEnumerable<AriseProductSkuEntity> entity)
        {
            // Produces one model per entity in input order. Unlike the ToEntity list overload
            // there is no null check, so the sequence must be non-null.
            var lists = new List<AriseProductSkuInfo>();
            foreach (var item in entity)
            {
                lists.Add(item.ToModel());
            }
            return lists;
        }
        #endregion

        #region AriseProductSkuInfo->AriseProductSkuEntity
        /// <summary>
        /// AriseProductSkuInfo->AriseProductSkuEntity
        /// </summary>
        /// <param name="models"></param>
        public static List<AriseProductSkuEntity> ToEntity(this IEnumerable<AriseProductSkuInfo> models, int proLocalId)
        {
            // Null input returns null, not an empty list, so callers must handle both cases.
            if (models == null)
                return null;
            // Every row receives the same proLocalId, which binds all the SKUs to one product.
            return models.Select(x => x.ToEntity(proLocalId)).ToList();
        }

        /// <summary>
        /// AriseProductSkuInfo->AriseProductSkuEntity
        /// </summary>
        /// <param name="model"></param>
        public static AriseProductSkuEntity ToEntity(this AriseProductSkuInfo model, int proLocalId)
        {
            // SkuLocalId is left at its default of 0. Null image entries are dropped before
            // serializing. If IsEmptyAndGreaterThanZero rejects what remains, the column gets an
            // empty string, which ToModel reads back as null images.
            return new AriseProductSkuEntity
            {
                ProLocalId = proLocalId,
                SkuId = model.SkuId,
                SkuPrice = model.SkuPrice,
                SkuCode = model.SkuCode,
                ProductPropertys = model.ProductPropertys.ToJsonData(),
                SkuStock = model.SkuStock,
                SkuDiscountPrice = model.SkuDiscountPrice,
                Status = model.Status,
                EanCode = model.EanCode,
                PackageLength = model.PackageLength,
                PackageWidth = model.PackageWidth,
                PackageHeight = model.PackageHeight,
                PackagWeight = model.PackagWeight,
                SkuImagesUrls = model.SkuImages != null && model.SkuImages.Where(i => i != null).IsEmptyAndGreaterThanZero() ? JsonConvert.SerializeObject(model.SkuImages.Where(i => i != null).Select(y => y.ImageUri).ToList()) : string.Empty
            };
        }
        #endregion


    }
}
