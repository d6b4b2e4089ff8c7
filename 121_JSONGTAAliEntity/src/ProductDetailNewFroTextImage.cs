namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情中的图文模块
    /// </summary>
    public class ProductDetailNewFroTextImage : ProductDetailNew
    {
        public override string ModuleType => "text-image";

        public string Text { get; set; }

        public MobileDetailForImageItem[] Images { get; set; }
    }
}
