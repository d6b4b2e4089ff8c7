/*
 * Answer models for product, variant, image and custom-collection calls. ProductInfo is generic
 * over its variant type. The three variant classes share ProductVariantBase and differ only in how
 * price and weight are typed: plain doubles for lists, nullable doubles for a single product, and
 * a text price for create and edit answers. Edit and update answers inherit the create answers
 * unchanged. The product and collection lists carry the same paging pair as orders: a flag plus a
 * next-page address.
 */
using System;

namespace MS.Shopify.Sdk.Response
{
    public class ProductsListResponse : BeseResponse
    {
        public ProductInfo<ProductVariant>[] products { get; set; }

        public bool IsNext { get; set; }

        /// <summary>
        /// Address of the next page, taken from the Link header.
        /// </summary>
        public string ProductUrl { get; set; }
    }

    public class SingleProductResponse : BeseResponse
    {
        /// <summary>
        /// Uses SingleProductVariant, so a missing price or weight stays null here instead of 0 as
        /// in the list.
        /// </summary>
        public ProductInfo<SingleProductVariant> product { get; set; }
    }

    public class CreateProductResponse : BeseResponse
    {
        /// <summary>
        /// With CreatedProductVariant, price is text here, while the list and single answers give
        /// numbers.
        /// </summary>
        public ProductInfo<CreatedProductVariant> product { get; set; }
    }

    /// <summary>
    /// An edit answer reads exactly like a create answer; fields added here leave the create answer
    /// unchanged.
    /// </summary>
    public class EditProductResponse : CreateProductResponse
    {
    }

    public class ProductAndVariantImagetResponse : BeseResponse
    {
        public ProductImage image { get; set; }
    }

    /// <summary>
    /// Likewise, an update reads like the base image answer; fields added here stay off the base.
    /// </summary>
    public class UpdateProductAndVariantImageResponse : ProductAndVariantImagetResponse
    {
    }

    public class CreateProductVariantResponse : BeseResponse
    {
        public CreatedProductVariant variant { get; set; }
    }

    /// <summary>
    /// The same for variants: an update answer has exactly the create answer's fields.
    /// </summary>
    public class UpdateProductVariantResponse : CreateProductVariantResponse
    {
    }

    /// <summary>
    /// TVariant picks the variant class, so one product shape serves the list, single and create
    /// answers with their different price types.
    /// </summary>
    public class ProductInfo<TVariant>
    {
        public long id { get; set; }
        public string title { get; set; }
        public string body_html { get; set; }
        public string vendor { get; set; }
        public string product_type { get; set; }
        public DateTime created_at { get; set; }
        public string handle { get; set; }
        public DateTime updated_at { get; set; }
        public DateTime? published_at { get; set; }
        /// <summary>
        /// Typed object, so whatever JSON value arrives is kept without a fixed type; check for
        /// null before use.
        /// </summary>
        public object template_suffix { get; set; }
        public string published_scope { get; set; }
        public string tags { get; set; }
        public string admin_graphql_api_id { get; set; }
        /// <summary>
        /// Elements are TVariant, for example ProductVariant in ProductsListResponse.
        /// </summary>
        public TVariant[] variants { get; set; }
        public ProductOption[] options { get; set; }
        public ProductImage[] images { get; set; }
        /// <summary>
        /// The single image field sits beside the images array; both use ProductImage.
        /// </summary>
        public ProductImage image { get; set; }
    }

    /// <summary>
    /// Holds every variant field whose type is the same in all three variant classes. Price and
    /// weight are left to the subclasses because their types differ.
    /// </summary>
    public class ProductVariantBase
    {
        public long id { get; set; }
        public long product_id { get; set; }
        public string title { get; set; }
        public string sku { get; set; }
        public int position { get; set; }
        public string inventory_policy { get; set; }
        /// <summary>
        /// Nullable already at the base, so a missing compare price is null in every variant class.
        /// </summary>
        public double? compare_at_price { get; set; }
        public string fulfillment_service { get; set; }
        public string inventory_management { get; set; }
        public string option1 { get; set; }
        public string option2 { get; set; }
        public string option3 { get; set; }
        public DateTime created_at { get; set; }
        public DateTime updated_at { get; set; }
        public bool taxable { get; set; }
        public string barcode { get; set; }
        public int grams { get; set; }
        /// <summary>
        /// Null when the answer gives no image id.
        /// </summary>
        public long? image_id { get; set; }
        public string weight_unit { get; set; }
        public long inventory_item_id { get; set; }
        public int inventory_quantity { get; set; }
        public int old_inventory_quantity { get; set; }
        public bool requires_shipping { get; set; }
        public string admin_graphql_api_id { get; set; }
    }

    /// <summary>
    /// Variant of a product list; a missing price or weight reads as 0.
    /// </summary>
    public class ProductVariant : ProductVariantBase
    {
        public double price { get; set; }
        public double weight { get; set; }
    }

    public class SingleProductVariant : ProductVariantBase
    {
        /// <summary>
        /// Nullable here, unlike ProductVariant, so a missing price can be told apart from a price
        /// of 0.
        /// </summary>
        public double? price { get; set; }
        public double? weight { get; set; }
    }

    /// <summary>
    /// Variant as a create or edit call returns it, with the price text as sent back.
    /// </summary>
    public class CreatedProductVariant : ProductVariantBase
    {
        public string price { get; set; }
        /// <summary>
        /// Weight is nullable, as in SingleProductVariant; only price is text.
        /// </summary>
        public double? weight { get; set; }
    }

    public class ProductOption
    {
        public long id { get; set; }
        public long product_id { get; set; }
        public string name { get; set; }
        public int position { get; set; }
        public string[] values { get; set; }
    }

    public class ProductImage
    {
        public long id { get; set; }
        public long product_id { get; set; }
        public int position { get; set; }
        public DateTime created_at { get; set; }
        public DateTime updated_at { get; set; }
        /// <summary>
        /// Typed object like template_suffix, so null or any JSON value fits.
        /// </summary>
        public object alt { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public string src { get; set; }
        public long[] variant_ids { get; set; }
        public string admin_graphql_api_id { get; set; }
    }

    #region 自定义集合
    /// <summary>
    /// Collection list with the same paging pair as products: IsNext and CollectUrl.
    /// </summary>
    public class GetCustomCollectsListResponse : BeseResponse
    {
        public CustomCollection[] custom_collections { get; set; }

        public bool IsNext { get; set; }

        /// <summary>
        /// Next-page address for collections, the counterpart of ProductUrl and OrderUrl.
        /// </summary>
        public string CollectUrl { get; set; }
    }

    public class GetSingleCollectsListResponse : BeseResponse
    {
        public CustomCollection custom_collection { get; set; }
    }

    public class CustomCollection
    {
        public long id { get; set; }
        public string title { get; set; }
        public string handle { get; set; }
        public string body_html { get; set; }
        /// <summary>
        /// Nullable, so a missing publish time reads as null. updated_at is not nullable and reads
        /// as DateTime.MinValue when missing.
        /// </summary>
        public DateTime? published_at { get; set; }
        public DateTime updated_at { get; set; }
        public string sort_order { get; set; }
        public string published_scope { get; set; }
    }
    #endregion
}
