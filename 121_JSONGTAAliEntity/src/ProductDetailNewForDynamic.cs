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
    }
}
