/*
 * Converts product-category responses from the marketplace SDK into the program's own TikTok
 * entities. The entities cover categories, attributes with their values, category rules with their
 * certifications, and brands. Each kind has a single-item overload that copies fields into a new
 * entity and a sequence overload that maps every item through it into a List. Nested lists are
 * mapped by calling the sequence overload from inside the single one. Every overload returns null
 * for null input rather than an empty list.
 */
namespace JSON.GTA.TikTok.API.Mapper
{
	using System.Linq;
	using System.Collections.Generic;
	using JSON.GTA.TikTok.API.Mapper;
	using JSON.GTA.TikTok.Entity;
	using Ms.TikTok.Sdk.Standard.Model.Response.Product;

	public static class CategoryMapper
	{
		/// <summary>
		/// 转换为类目id带显示名称列表
		/// </summary>
		/// <param name="cagegoryIdLists">响应值</param>
		/// <returns>类目列表</returns>
		public static List<TikTokCategoryInfo> ToModel(this IEnumerable<CagegoryIdList> cagegoryIdLists)
		{
			if (cagegoryIdLists == null)
			{
				return null;
			}
			// Inside the lambda x has the element type, so ToModel(x) binds to the single-category
			// overload. Order and length are kept, and a null item becomes a null entry in the
			// list.
			return cagegoryIdLists.Select(x => ToModel(x)).ToList();
		}

		/// <summary>
		/// 转换为类目id带显示名称
		/// </summary>
		/// <param name="cagegoryIdLists">响应值</param>
		/// <returns>类目</returns>
		public static TikTokCategoryInfo ToModel(this CagegoryIdList cagegoryIdLists)
		{
			if (cagegoryIdLists == null)
			{
				return null;
			}
			// The SDK's localized display name becomes DisplayName, while Id and ParentId are
			// copied unchanged.
			return new TikTokCategoryInfo()
			{
				DisplayName = cagegoryIdLists.LocalDisplayName,
				Id = cagegoryIdLists.Id,
				IsLeaf = cagegoryIdLists.IsLeaf,
				ParentId = cagegoryIdLists.ParentId
			};
		}

		/// <summary>
		/// 转换为类目属性
		/// </summary>
		public static List<TikTokCategoryAttribute> ToModel(this IEnumerable<AttributesList> attributesLists)
		{
			if (attributesLists == null)
			{
				return null;
			}
			return attributesLists.Select(x => ToModel(x)).ToList();
		}

		/// <summary>
		/// 转换为类目属性
		/// </summary>
		public static TikTokCategoryAttribute ToModel(this AttributesList attributesLists)
		{
			if (attributesLists == null)
			{
				return null;
			}
			// InputType is read without a null check, so each response item must carry it. Its
			// three flags are flattened onto the attribute. A null Values list stays null, because
			// ?. skips the read-only wrapping.
			return new TikTokCategoryAttribute()
			{
				Id = attributesLists.Id,
				IsCustomized = attributesLists.InputType.IsCustomized,
				IsMandatory = attributesLists.InputType.IsMandatory,
				IsMultipleSelected = attributesLists.InputType.IsMultipleSelected,
				Name = attributesLists.Name,
				Values = attributesLists.Values.ToModel()?.ToReadOnlyCollection(),
				AttributeType = attributesLists.AttributeType.ToModel()
			};
		}

		/// <summary>
		/// 转换为属性列表值
		/// </summary>
		public static List<TikTokAttributesValue> ToModel(this IEnumerable<AttributesValues> attributesValues)
		{
			if (attributesValues == null)
			{
				return null;
			}
			return attributesValues.Select(x => ToModel(x)).ToList();
		}

		/// <summary>
		/// 转换为属性列表值
		/// </summary>
		public static TikTokAttributesValue ToModel(this AttributesValues attributesValues)
		{
			if (attributesValues == null)
			{
				return null;
			}
			// Id is turned into its string form, so attribute-value ids are always text whatever
			// type the SDK uses.
			return new TikTokAttributesValue()
			{
				Id = attributesValues.Id.ToString(),
				Name = attributesValues.Name
			};
		}

		/// <summary>
		/// 转换为类目规则值
		/// </summary>
		public static TikTokCategoryRule ToModel(this CategoryRuleList categoryRuleLists)
		{
			if (categoryRuleLists == null)
			{
				return null;
			}
			// ExemptionOfIdentifierCode must be present, because it is dereferenced directly. The
			// ?. cuts off the whole chain, so a missing certification list leaves
			// ProductCertifications null rather than an empty array.
			return new TikTokCategoryRule()
			{
				IsSizeChartMandatory = categoryRuleLists.IsSizeChartMandatory,
				SupportCod = categoryRuleLists.SupportCod,
				SupportIdentifierCodeExemption = categoryRuleLists.ExemptionOfIdentifierCode.SupportIdentifierCodeExemption,
				SupportSizeChart = categoryRuleLists.SupportSizeChart,
				ProductCertifications = categoryRuleLists.ProductCertifications?.ToModel().ToArray()
			};
		}

		/// <summary>
		/// 转换为类目规则值
		/// </summary>
		public static List<TikTokCategoryRule> ToModel(this IEnumerable<CategoryRuleList> categoryRuleLists)
		{
			if (categoryRuleLists == null)
			{
				return null;
			}
			return categoryRuleLists.Select(x => ToModel(x)).ToList();
		}

		/// <summary>
		/// 转换为产品认证
		/// </summary>
		public static TikTokProductCertifications ToModel(this ProductCertifications productCertifications)
		{
			if (productCertifications == null)
			{
				return null;
			}
			return new TikTokProductCertifications()
			{
				Id = productCertifications.Id,
				IsMandatory = productCertifications.IsMandatory,
				Name = productCertifications.Name,
				Sample = productCertifications.Sample
			};
		}

		/// <summary>
		/// 转换为产品认证
		/// </summary>
		public static List<TikTokProductCertifications> ToModel(this IEnumerable<ProductCertifications> productCertifications)
		{
			if (productCertifications == null)
			{
				return null;
			}
			return productCertifications.Select(x => ToModel(x)).ToList();
		}

		/// <summary>
		/// 转换为品牌
		/// </summary>
		public static TikTokCategoryBrand ToModel(this BrandList brandLists)
		{
			if (brandLists == null)
			{
				return null;
			}
			return new TikTokCategoryBrand()
			{
				Id = brandLists.Id,
				Name = brandLists.Name,
				AuthStatus = brandLists.AuthorizedStatus.ToModel(),
			};
		}

		/// <summary>
		/// 转换为品牌
		/// </summary>
		public static List<TikTokCategoryBrand> ToModel(this IEnumerable<BrandList> brandLists)
		{
			if (brandLists == null)
			{
				return null;
			}
			return brandLists.Select(x => ToModel(x)).ToList();
		}
	}
}
