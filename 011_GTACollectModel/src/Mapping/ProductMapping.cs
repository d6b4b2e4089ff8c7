/*
 * Converts stored collection-box product rows into response objects for display. The conversion
 * turns comma-separated ID strings into lists, enum values into display text, and a JSON remark
 * into separate Content and Color fields.
 */
using GTA.Collect.Model.Enum;
using GTA.Collect.Model.ERP;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace GTA.Collect.Model.Mapping
{
    /// <summary>
    /// 采集箱产品转换
    /// </summary>
    public static class ProductMapping
    {
        /// <summary>
        /// 转换为响应结果
        /// </summary>
        /// <param name="dtos"></param>
        /// <returns></returns>
        public static List<CollectionBoxProductsRep> MappingToRep(this List<CollectionBoxProductDto> dtos)
        {
            List<CollectionBoxProductsRep> reps = new List<CollectionBoxProductsRep>();
            foreach (CollectionBoxProductDto dto in dtos)
            {
                // ShopIds "3,7" becomes [3, 7], and a blank string gives a null list. Each
                // PlatformTypes piece is parsed to ErpPlatformType and replaced by
                // EnumUtils.GetEnumDesc text. Remark is parsed as JSON for its Content and Color
                // keys; a blank Remark or a missing key gives "". CreateTime is formatted with
                // DateTime.ToString(), so it follows the current culture.
                reps.Add(new CollectionBoxProductsRep
                {
                    Id = dto.Id,
                    UserId = dto.UserId,
                    PlatformTypes = string.IsNullOrWhiteSpace(dto.PlatformTypes)
                        ? null
                        : dto.PlatformTypes.Split(',').Select(s => EnumUtils.GetEnumDesc<ErpPlatformType>(EnumUtils.ParseEnumOrNull<ErpPlatformType>(s).Value)).ToList(),
                    ShopId = string.IsNullOrWhiteSpace(dto.ShopIds)
                        ? null
                        : dto.ShopIds.Split(',').Select(s => int.Parse(s)).ToList(),
                    AttributeDescription = dto.AttributeDescription,
                    CreateTime = dto.CreateTime.ToString(),
                    ProductIdentity = dto.ProductIdentity,
                    ProductTitle = dto.ProductTitle,
                    ImageUrl = dto.ImageUrl,
                    IsImport = dto.IsImport,
                    MaxPrice = dto.MaxPrice,
                    MinPrice = dto.MinPrice,
                    SkuCode = dto.SkuCode,
                    Source = EnumUtils.GetDisplayName(dto.Source),
                    ProductUrl = dto.ProductUrl,
                    Content = string.IsNullOrWhiteSpace(dto.Remark) ? "" : JObject.Parse(dto.Remark).Value<string>("Content") ?? "",
                    Color = string.IsNullOrWhiteSpace(dto.Remark) ? "" : JObject.Parse(dto.Remark).Value<string>("Color") ?? "",
                    CategoryName = dto.CategoryName
                });
            }
            // One response for each DTO, in input order.
            return reps;
        }
    }
}
