namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A media (video) module of a detail; product moving leaves it out.
    /// </summary>
    public class ProductDetailNewForMedia : ProductDetailNew
    {
        public override string ModuleType => "media";

        public override NewMobileDetailType Type => NewMobileDetailType.Media;
    }
}
