/*
 * Converts products in both directions between the PMS format and the Lazada platform format.
 * ConvertFromPMS always copies the shared fields, such as brand, model, package sizes and images.
 * It fills SKU prices, variation info, category attributes and extra fields only for products
 * imported from Lazada. Those extras live in the PMS Expand1 to Expand7 string slots, some of them
 * as JSON, and ConvertToPMS writes them back into the same slots. Changing the meaning of a slot
 * in one method therefore means changing the other method to match.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.PMS.IConvert;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.PMS.ProductConvert
{
	/// <summary>
	/// Lazada产品转换工具
	/// </summary>
	public class LazadaProductConvertProvider : BaseProductConvertProvider
	{
		public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
		{
			var lazadaProduct = new LazadaProduct()
			{
				ShopId = pdmProduct.ShopId,
				Subject = pdmProduct.Subject
			};
			lazadaProduct.ShopId = pdmProduct.ShopId;
			lazadaProduct.Brand = pdmProduct.Brand;
			lazadaProduct.Description = pdmProduct.Detail;
			lazadaProduct.Model = pdmProduct.Model;
			// If OnlineProductId is not a valid long, for example "abc", the error is swallowed
			// and ProductId stays unset instead of failing the conversion.
			try
			{
				if (!string.IsNullOrWhiteSpace(pdmProduct.OnlineProductId))
					lazadaProduct.ProductId = long.Parse(pdmProduct.OnlineProductId);
			}
			catch (Exception)
			{
			}
			// At most the first eight PMS images are passed to LazadaProImage.Create.
			if (pdmProduct.Images.IsEmptyAndGreaterThanZero())
			{
				lazadaProduct.Images = LazadaProImage.Create(pdmProduct.Images?.Take(8).ToArray());
			}
			lazadaProduct.PackageHeight = pdmProduct.PackageHeight;
			lazadaProduct.PackageWidth = pdmProduct.PackageWidth;
			lazadaProduct.PackageLength = pdmProduct.PackageLength;
			lazadaProduct.PackageWeight = pdmProduct.PackageWeight;
			lazadaProduct.ProductIdentity = pdmProduct.ProductIdentity;

			lazadaProduct.Subject = pdmProduct.Subject;
			// Only products that came from Lazada get SKU prices, attributes, category and
			// Expand-slot data, so products from other sources carry only the fields set above.
			if (pdmProduct.ImportSoure == ShopType.Lazada)
			{
				if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any())
				{
					var skuPriceList = new List<LazadaSkuPrice>();
					foreach (var priceProp in pdmProduct.PriceSkuList)
					{
						var skulist = new List<LazadaAttribute>();

						if (priceProp.SkuPropertyList != null && priceProp.SkuPropertyList.Any())
						{
							foreach (var skuProp in priceProp.SkuPropertyList)
							{
								skulist.Add(new LazadaAttribute()
								{
									Label = skuProp.PropertyName,
									AttrName = skuProp.PropertyName,
									AttrValue = skuProp.PropertyValueName,
								});
							}
						}
						List<LazadaProImage> skuprice_images = null;
						// A SKU's Image string is split on ';'. When Image is null, the SKU's
						// property images are used instead. Blank entries are skipped below, so
						// "a.jpg;;b.jpg" yields two images.
						var imgs = priceProp.Image?.Split(';') ?? priceProp.SkuPropertyList?.Select(m => m.PropertyValueImage).ToArray();
						if (imgs != null && imgs.Any())
						{
							skuprice_images = new List<LazadaProImage>();
							foreach (var img in imgs)
							{
								if (!string.IsNullOrWhiteSpace(img))
									skuprice_images.Add(new LazadaProImage(img));
							}
						}
						// A null Stock becomes 0 and feeds both Available and Quantity.
						// MarketPrice becomes SpecialPrice, and Expand1 carries Taxes.
						// VenturesSkuPrice is JSON text, and unlike the id parses, malformed JSON
						// here is not caught.
						skuPriceList.Add(new LazadaSkuPrice
						{
							Available = priceProp.Stock.GetValueOrDefault(),
							Price = priceProp.Price,
							ProductContent = priceProp.ProductContent,
							ProductHeight = priceProp.ProductHeight,
							ProductLength = priceProp.ProductLength,
							ProductWeight = priceProp.ProductWeight,
							ProductWidth = priceProp.ProductWidth,
							Quantity = priceProp.Stock.GetValueOrDefault(),
							SellerSku = priceProp.StoreCode,
							SpecialFromTime = priceProp.SaleStartDate,
							SpecialToTime = priceProp.SaleEndDate,
							Status = priceProp.Active,
							SpecialPrice = priceProp.MarketPrice,
							VenturesSkuPrice = string.IsNullOrWhiteSpace(priceProp.VenturesSkuPrice) ? null : JsonConvert.DeserializeObject<LazadaVenturesSkuPrice[]>(priceProp.VenturesSkuPrice),
							SkuAttributes = new ReadOnlyCollection<LazadaAttribute>(skulist),
							ImageUrls = skuprice_images?.ToArray(),
							Taxes = priceProp.Expand1,
						});
					}
					lazadaProduct.SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(skuPriceList);
					// Expand7 holds the variation info as a JSON list and is read only when SKU
					// prices exist; a JSON "null" leaves SkuVariationInfo unset.
					if (!pdmProduct.Expand7.IsEmpty())
					{
						var variationInfo = JsonConvert.DeserializeObject<List<LazadaVariationInfo>>(pdmProduct.Expand7);
						if (variationInfo != null)
							lazadaProduct.SkuVariationInfo = new ReadOnlyCollection<LazadaVariationInfo>(variationInfo);
					}
				}
				#region 类目属性
				// Category properties become attributes with only a name and value, without the
				// Label that SKU attributes get.
				if (pdmProduct.CagegoryProperty != null && pdmProduct.CagegoryProperty.Any())
				{
					var atts = new List<LazadaAttribute>();
					foreach (var prop in pdmProduct.CagegoryProperty)
					{
						atts.Add(new LazadaAttribute()
						{
							AttrName = prop.PropertyName,
							AttrValue = prop.PropertyValueName
						});
					}
					lazadaProduct.LazadaAttributes = atts?.ToArray();
				}
				#endregion
				// An unparsable CategoryId is ignored, leaving the Lazada category id at its
				// default.
				try
				{
					lazadaProduct.CategoryId = long.Parse(pdmProduct.CategoryId);
				}
				catch
				{

				}
				lazadaProduct.CategoryName = pdmProduct.CategoryNameEn;
				// Expand1 is a JSON list of site types, and Expand3 equal to "1" turns on auto
				// stock allocation. A non-blank Expand6 replaces the Detail-based description set
				// earlier.
				lazadaProduct.Ventures = string.IsNullOrWhiteSpace(pdmProduct.Expand1) ? null : JsonConvert.DeserializeObject<System.Collections.Generic.List<LazadaSiteTypes>>(pdmProduct.Expand1);
				lazadaProduct.VideoUrl = pdmProduct.Expand2;
				lazadaProduct.AutoAllocateStock = pdmProduct.Expand3 == "1";
				lazadaProduct.ShortDescription = pdmProduct.Expand4;
				lazadaProduct.PackageContent = pdmProduct.Expand5;
				if (!string.IsNullOrWhiteSpace(pdmProduct.Expand6))
					lazadaProduct.Description = pdmProduct.Expand6;
			}

			return lazadaProduct;


		}

		public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
		{
			// The cast below assumes every product reporting the Lazada shop type is a
			// LazadaProduct.
			if (fromProduct.FromShopType != ShopType.Lazada) throw new ConvertFailException($"产品的平台{fromProduct.FromShopType.ToString()}不属于此提供器");
			var pdmProduct = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);

			var product = (LazadaProduct)fromProduct;
			pdmProduct.ImportSoure = ShopType.Lazada;
			pdmProduct.Brand = product.Brand;
			pdmProduct.CategoryId = product.CategoryId.ToString();
			pdmProduct.CategoryNameCn = pdmProduct.CategoryNameEn = product.CategoryName;
			// Detail is the description and short description joined by CRLF. Expand6 separately
			// keeps the plain description, and ConvertFromPMS prefers it, so the joined text does
			// not grow on a round trip.
			pdmProduct.Detail = product.Description + "\r\n" + product.ShortDescription;
			// These SKU images are only a fallback, because product-level images, when present,
			// overwrite them below.
			pdmProduct.Images = product.SkuPrices?.FirstOrDefault()?.ImageUrls?.Select(t => t.ImageUri).ToArray();
			pdmProduct.LocalId = product.LocalId;
			pdmProduct.Model = product.Model;
			pdmProduct.OnlineProductId = product.ProductId?.ToString();

			pdmProduct.PackageHeight = product.PackageHeight;
			pdmProduct.PackageWidth = product.PackageWidth;
			pdmProduct.PackageLength = product.PackageLength;
			pdmProduct.PackageWeight = product.PackageWeight;
			pdmProduct.ProductIdentity = product.ProductIdentity;
			// Price is the highest SKU price, while Sku, Stock and CostPrice come from the first
			// SKU; for example, SKU prices 10 and 15 give a Price of 15.
			pdmProduct.Price = product.SkuPrices != null && product.SkuPrices.Any() ? product.SkuPrices.Max(p => p.Price) : 0;
			pdmProduct.Sku = product.SkuPrices != null && product.SkuPrices.Any() ? product.SkuPrices[0].SellerSku : string.Empty;
			pdmProduct.Stock = product.SkuPrices != null && product.SkuPrices.Any() ? product.SkuPrices[0].Quantity.ToInt32() : 0;

			pdmProduct.Subject = product.Subject;
			pdmProduct.CostPrice = product.SkuPrices != null && product.SkuPrices.Any() ? product.SkuPrices[0].SpecialPrice : 0;
			if (product.Images.IsEmptyAndGreaterThanZero())
			{
				pdmProduct.Images = product.Images.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri)).Select(o => o.ImageUri).ToArray();
			}

			pdmProduct.MutualCount = product.MutualCount;
			pdmProduct.IsImport = product.IsImport;
			if (product.SkuPrices != null && product.SkuPrices.Any())
			{
				var skulist = new List<PMSSkuPriceProperty>();
				foreach (var sp in product.SkuPrices)
				{
					var skus = new List<PMSProperty>();
					if (sp.SkuAttributes != null && sp.SkuAttributes.Any())
					{
						foreach (var attr in sp.SkuAttributes)
						{
							skus.Add(new PMSProperty()
							{
								PropertyName = attr.AttrName,
								PropertyValueName = attr.AttrValue,
								PropertyValueImage = (attr.AttrName?.Contains("颜色") ?? false) || (attr.AttrName?.Contains("color") ?? false) ? (sp.ImageUrls != null ? string.Join(";", sp.ImageUrls?.Select(tp => tp.ImageUri)) : string.Empty) : string.Empty
							});
						}
					}
					// A null SpecialPrice becomes a MarketPrice of 0. Ventures prices are stored
					// as JSON text, or as an empty string when absent, which ConvertFromPMS reads
					// back as none.
					skulist.Add(new PMSSkuPriceProperty
					{
						MarketPrice = sp.SpecialPrice ?? 0,
						Image = sp.ImageUrls != null ? string.Join(";", sp.ImageUrls?.Select(t => t.ImageUri)) : string.Empty,
						StoreCode = sp.SellerSku,
						Price = sp.Price,
						Stock = sp.Quantity.ToInt32(),
						Weight = sp.ProductWeight,
						SaleStartDate = sp.SpecialFromTime,
						SaleEndDate = sp.SpecialToDate,
						ProductContent = sp.ProductContent,
						ProductHeight = sp.ProductHeight,
						ProductLength = sp.ProductLength,
						ProductWeight = sp.ProductWeight,
						ProductWidth = sp.ProductWidth,
						SkuPropertyList = skus?.ToArray(),
						VenturesSkuPrice = sp.VenturesSkuPrice == null ? string.Empty : JsonConvert.SerializeObject(sp.VenturesSkuPrice),
						Active = sp.Status,
						Expand1 = sp.Taxes,
					});
				}
				pdmProduct.PriceSkuList = skulist?.ToArray();
			}
			if (product.LazadaAttributes != null && product.LazadaAttributes.Any())
			{
				var propertylist = new List<PMSProperty>();
				foreach (var attr in product.LazadaAttributes)
				{
					// The description_ms and propCascade attributes are dropped from the category
					// properties.
					if (attr.AttrName != "description_ms" && attr.AttrName != "propCascade")
					{
						propertylist.Add(new PMSProperty()
						{
							PropertyName = attr.AttrName,
							PropertyValueName = attr.AttrValue,
						});
					}
				}
				pdmProduct.CagegoryProperty = propertylist?.ToArray();
			}

			// Ventures go into Expand1 in the JSON list form ConvertFromPMS reads, and an empty
			// string stands for none.
			pdmProduct.Expand1 = product.Ventures == null ? string.Empty : JsonConvert.SerializeObject(product.Ventures as List<LazadaSiteTypes>);
			pdmProduct.Expand2 = product.VideoUrl;
			pdmProduct.Expand3 = product.AutoAllocateStock ? "1" : "0";
			pdmProduct.Expand4 = product.ShortDescription;
			pdmProduct.Expand6 = product.Description;
			pdmProduct.Expand5 = product.PackageContent;
			// Expand7 is always written; a null SkuVariationInfo serializes as "null", which
			// deserializes back to null and is then skipped.
			pdmProduct.Expand7 = JsonConvert.SerializeObject(product.SkuVariationInfo);

			return pdmProduct;
		}
	}
}
