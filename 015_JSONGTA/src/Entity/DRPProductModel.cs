using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A product of the distributor (DRP) platform, as FindProducts reads it from the product list
    /// and the product details, and as it is posted back when the seller adds it to a shop.
    /// </summary>
    public class DRPProductModel
    {
        /// <summary>
        /// The platform quotes in yuan; the shops sell in US dollars at the current rate.
        /// </summary>
        public static decimal PriceForUSD(decimal price)
        {
            return (decimal)RateHelper.Current.GetRateConverPrice((double)price, "CNY");
        }

        /// <summary>
        /// Row number in the list.
        /// </summary>
        public int ID { get; set; }

        public string ProductId { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// Image urls joined with "丨".
        /// </summary>
        public string Image { get; set; }

        public string EnterpriseId { get; set; }

        public string EnterpriseName { get; set; }

        public string BrandName { get; set; }

        public string ProductPlaceName { get; set; }

        public string ModelName { get; set; }

        public string SkuCode { get; set; }

        public int IpmSkuStock { get; set; }

        public decimal MaxPrice { get; set; }

        public decimal MinPrice { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// True when the details came back for the product.
        /// </summary>
        public bool IsDRP { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public long CategoryId { get; set; }

        public decimal GrossWeight { get; set; }

        public int PackageLength { get; set; }

        public int PackageWidth { get; set; }

        public int PackageHeight { get; set; }

        public int Unit { get; set; }

        /// <summary>
        /// English description.
        /// </summary>
        public string detail { get; set; }

        public ProductPropertyDRP[] ProductPropertyList { get; set; }

        public CustomPropertie[] CustomProperties { get; set; }

        public ProductSpecification[] ProductSpecifications { get; set; }

        /// <summary>
        /// The shop's platform and the product's id there, sent when the product is added to a shop.
        /// </summary>
        public ShopType PlatformType { get; set; }

        public string OnlineId { get; set; }
    }

    public class ProductPropertyDRP
    {
        public string Id { get; set; }

        public ProductPropertyValue[] Values { get; set; }
    }

    public class ProductPropertyValue
    {
        public string Id { get; set; }

        public string Value { get; set; }
    }

    public class CustomPropertie
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// One SKU of a DRP product, its prices already in US dollars.
    /// </summary>
    public class ProductSpecification
    {
        public string SkuCode { get; set; }

        public decimal PurchasePrice { get; set; }

        public decimal DistributorMinSalePrice { get; set; }

        public decimal SalePrice { get; set; }

        public int IpmSkuStock { get; set; }

        public string ImageUrl { get; set; }

        public SpecificationProperty[] SpecificationPropertyList { get; set; }
    }

    public class SpecificationProperty
    {
        public string Id { get; set; }

        public SpecificationPropertyValue[] Values { get; set; }
    }

    public class SpecificationPropertyValue
    {
        public string Id { get; set; }

        public string CustomName { get; set; }
    }
}
