namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情中的图片模块
    /// </summary>
    public class ProductDetailNewForImge : ProductDetailNew
    {
        public override string ModuleType => "image";

        public MobileDetailForImageItem[] Images { get; set; }
    }
}
