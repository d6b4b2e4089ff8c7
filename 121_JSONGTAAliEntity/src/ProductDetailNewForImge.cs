/*
 * Holds a module of pictures; Images round-trip through JSON as url and targetUrl pairs, while
 * ToConvertString does not write IsHasMargin.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情中的图片模块
    /// </summary>
    public class ProductDetailNewForImge : ProductDetailNew
    {
        public override string ModuleType => "image";

        public override NewMobileDetailType Type => NewMobileDetailType.Image;

        public bool IsHasMargin { get; set; }

        public MobileDetailForImageItem[] Images { get; set; }
    }
}
