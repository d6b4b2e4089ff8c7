/*
 * Converts products both ways between the internal PMS product model and the Jumia platform model.
 * ConvertFromPMS copies the basic fields, images, category properties and price/SKU rows into a
 * JumiaProduct, and fills category data only when the PMS product came from Jumia. ConvertToPMS
 * accepts only Jumia products and maps them back, working out an overall price, a SKU list and a
 * total stock from the variants. ConvertFromPMS also writes a rebuilt Variation back onto each PMS
 * SKU row it reads, so its input object is changed.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.PMS.IConvert;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.PMS.ProductConvert
{
	public class JumiaProductConvertProvider : BaseProductConvertProvider
	{
		public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
		{
			JumiaProduct jumiaProduct = new JumiaProduct()
			{
				ShopId = pdmProduct.ShopId,
				Subject = pdmProduct.Subject,
				Description = pdmProduct.Detail
			};
			List<JumiaProImage> jumiaProImages = new List<JumiaProImage>();
			// A null or empty image list gives an empty array rather than null, because the list
			// is always created.
			if (pdmProduct.Images != null && pdmProduct.Images.Any<string>())
			{
				string[] images = pdmProduct.Images;
				for (int i = 0; i < images.Length; i++)
				{
					string image = images[i];
					jumiaProImages.Add(new JumiaProImage(image));
				}
			}
			jumiaProduct.Images = jumiaProImages?.ToArray();
			jumiaProduct.Model = pdmProduct.Model;
			jumiaProduct.Brand = pdmProduct.Brand;
			List<JumiaAttribute> jumiaAttributes = new List<JumiaAttribute>();
			// Each category property becomes one Jumia attribute in the same order, with the value
			// name stored as AttrValue.
			if (pdmProduct.CagegoryProperty != null && pdmProduct.CagegoryProperty.Any<PMSProperty>())
			{
				PMSProperty[] cagegoryProperty = pdmProduct.CagegoryProperty;
				for (int i = 0; i < cagegoryProperty.Length; i++)
				{
					PMSProperty property = cagegoryProperty[i];
					jumiaAttributes.Add(new JumiaAttribute()
					{
						Name = property.PropertyName,
						AttrValue = property.PropertyValueName
					});
				}
			}
			jumiaProduct.ProductAttrs = jumiaAttributes?.ToArray();
			List<JumiaProductVariant> jumiaProductVariants = new List<JumiaProductVariant>();
			if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any<PMSSkuPriceProperty>())
			{
				PMSSkuPriceProperty[] priceSkuList = pdmProduct.PriceSkuList;
				for (int i = 0; i < priceSkuList.Length; i++)
				{
					PMSSkuPriceProperty price = priceSkuList[i];
					// Variation is rebuilt from the SKU property value names joined with "-", so
					// values "Red" and "XL" give "Red-XL". This assignment overwrites Variation on
					// the caller's PMS row. Rows without SKU properties keep the Variation they
					// already had.
					if (price.SkuPropertyList != null && price.SkuPropertyList.Any<PMSProperty>())
					{
						List<string> values = new List<string>();
						PMSProperty[] skuPropertyList = price.SkuPropertyList;
						for (int j = 0; j < skuPropertyList.Length; j++)
						{
							PMSProperty skuProperty = skuPropertyList[j];
							values.Add(skuProperty.PropertyValueName);
						}
						price.Variation = string.Join("-", values);
					}
					jumiaProductVariants.Add(new JumiaProductVariant()
					{
						Variation = price.Variation,
						SellerSku = price.StoreCode,
						ISBNId = price.SkuBarcode,
						Price = price.Price,
						Quantity = price.Stock.GetValueOrDefault(),
						SalePrice = price.CostPrice,
						SaleStartDate = price.SaleStartDate,
						SaleEndDate = price.SaleEndDate
					});
				}
			}
			jumiaProduct.ProductVariant = new ReadOnlyCollection<JumiaProductVariant>(jumiaProductVariants);
			// The category id, primary category and short description are carried over only for
			// products imported from Jumia.
			if (pdmProduct.ImportSoure == ShopType.JUMIA_COM)
			{
				try
				{
					// A null category id or one that is not a valid long is swallowed and leaves
					// CategoryId at its default.
					jumiaProduct.CategoryId = long.Parse(pdmProduct.CategoryId);
				}
				catch (Exception)
				{
				}
				jumiaProduct.PrimaryCategory = pdmProduct.CategoryNameEn;
				jumiaProduct.ShortDescription = pdmProduct.Expand1;
			}
			return jumiaProduct;
		}

		public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
		{
			// The cast below assumes that a product reporting JUMIA_COM is a JumiaProduct.
			if (fromProduct.FromShopType != ShopType.JUMIA_COM)
			{
				throw new ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType.ToString()));
			}
			PMSProduct pMSProduct = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);
			JumiaProduct jumiaProduct = (JumiaProduct)fromProduct;
			pMSProduct.ImportSoure = ShopType.JUMIA_COM;
			pMSProduct.LocalId = jumiaProduct.ProLocalId;
			string productId = jumiaProduct.ProductId;
			pMSProduct.OnlineProductId = productId?.ToString();
			pMSProduct.ShopId = (int)jumiaProduct.ShopId;
			pMSProduct.CategoryId = jumiaProduct.CategoryId.ToString();
			pMSProduct.Brand = jumiaProduct.Brand;
			string primaryCategory = jumiaProduct.PrimaryCategory;
			pMSProduct.CategoryNameEn = primaryCategory;
			// The single Jumia category name fills both the English and the Chinese name fields.
			pMSProduct.CategoryNameCn = primaryCategory;
			pMSProduct.Detail = jumiaProduct.Description;
			JumiaProImage[] images = jumiaProduct.Images;
			string[] imageUris;
			if (images == null)
			{
				imageUris = null;
			}
			else
			{
				IEnumerable<string> uris = images.Select<JumiaProImage, string>((JumiaProImage t) => t.ImageUri);
				imageUris = (uris != null ? uris.ToArray<string>() : null);
			}
			pMSProduct.Images = imageUris;
			double? lowestPrice;
			// With no variants the price is 0. Otherwise it is the lowest variant price, so
			// variants at 12.5 and 9.9 give 9.9.
			if (jumiaProduct.ProductVariant == null || !jumiaProduct.ProductVariant.Any<JumiaProductVariant>())
			{
				lowestPrice = new double?(0);
			}
			else
			{
				ReadOnlyCollection<JumiaProductVariant> productVariant = jumiaProduct.ProductVariant;
				lowestPrice = (productVariant != null ? new double?(productVariant.Min<JumiaProductVariant>((JumiaProductVariant t) => t.Price)) : null);
			}
			pMSProduct.Price = lowestPrice;
			pMSProduct.Model = jumiaProduct.Model;
			pMSProduct.ProductIdentity = jumiaProduct.ProductIdentity;
			ReadOnlyCollection<JumiaProductVariant> productVariants = jumiaProduct.ProductVariant;
			IEnumerable<string> sellerSkus = (productVariants != null ? productVariants.Select<JumiaProductVariant, string>((JumiaProductVariant t) => t.SellerSku) : null);
			// Seller SKUs are joined with ";", so "A1" and "A2" give "A1;A2", and stock is the sum
			// of the variant quantities. A null variant collection leaves both Sku and Stock null,
			// while an empty one gives "" and 0.
			pMSProduct.Sku = (sellerSkus != null ? string.Join(";", sellerSkus) : null);
			int? totalStock = (productVariants != null ? new int?(productVariants.Sum<JumiaProductVariant>((JumiaProductVariant t) => t.Quantity)) : null);
			pMSProduct.Stock = totalStock;
			pMSProduct.Subject = jumiaProduct.Subject;
			// This sets OnlineProductId again with the same ProductId value that was assigned
			// earlier.
			pMSProduct.OnlineProductId = jumiaProduct.ProductId;
			pMSProduct.MutualCount = jumiaProduct.MutualCount;
			pMSProduct.IsImport = jumiaProduct.IsImport;
			List<PMSProperty> properties = new List<PMSProperty>();
			if (jumiaProduct.ProductAttrs != null && jumiaProduct.ProductAttrs.Any<JumiaAttribute>())
			{
				JumiaAttribute[] productAttrs = jumiaProduct.ProductAttrs;
				for (int i = 0; i < productAttrs.Length; i++)
				{
					JumiaAttribute attribute = productAttrs[i];
					properties.Add(new PMSProperty()
					{
						PropertyName = attribute.Name,
						PropertyValueName = attribute.AttrValue
					});
				}
				// CagegoryProperty is assigned only when there are attributes. Otherwise it keeps
				// whatever the PMSProduct constructor set.
				pMSProduct.CagegoryProperty = properties?.ToArray();
			}
			List<PMSSkuPriceProperty> propertyValueName = new List<PMSSkuPriceProperty>();
			if (jumiaProduct.ProductVariant != null && jumiaProduct.ProductVariant.Any<JumiaProductVariant>())
			{
				ReadOnlyCollection<JumiaProductVariant> productVariant1 = jumiaProduct.ProductVariant;
				for (int i = 0; i < productVariant1.Count; i++)
				{
					JumiaProductVariant product = productVariant1[i];
					// Variants with a blank Variation are left out of PriceSkuList, although they
					// still count toward Sku and Stock above.
					if (!string.IsNullOrWhiteSpace(product.Variation))
					{
						propertyValueName.Add(new PMSSkuPriceProperty()
						{
							Price = product.Price,
							CostPrice = product.SalePrice,
							SkuBarcode = product.ISBNId,
							Stock = new int?(product.Quantity),
							SkuPropertyList = new PMSProperty[] { new PMSProperty() { PropertyName = "规格", PropertyValueName = product.Variation } },
							StoreCode = product.SellerSku,
							Variation = product.Variation,
							SaleStartDate = product.SaleStartDate,
							SaleEndDate = product.SaleEndDate
						});
					}
				}
				pMSProduct.PriceSkuList = propertyValueName?.ToArray();
			}
			// Expand1 comes back from ShortDescription, which ConvertFromPMS fills only for Jumia
			// imports.
			pMSProduct.Expand1 = jumiaProduct.ShortDescription;
			return pMSProduct;
		}
	}
}
