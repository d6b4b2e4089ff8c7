namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A related-products module of a detail, edited on the platform by its module id.
    /// </summary>
    public class ProductDetailNewForDynamic : ProductDetailNew
    {
        public override string ModuleType => "dynamic";

        public override NewMobileDetailType Type => NewMobileDetailType.Dynamic;

        public long ModuleId { get; set; }

        /// <summary>
        /// The kind of module: related products unless the platform says a custom one.
        /// </summary>
        public ModuleType MarketingType { get; set; } = Entity.ModuleType.Product;
    }
}
