namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情中的图文模块
    /// </summary>
    public class ProductDetailNewFroTextImage : ProductDetailNew
    {
        public override string ModuleType => "text-image";

        public override NewMobileDetailType Type => NewMobileDetailType.TextImage;

        public string Text { get; set; }

        /// <summary>The module's text under the name the editors use.</summary>
        public string Content { get => Text; set => Text = value; }

        public string ContentTitle { get; set; }

        public bool IsHasMargin { get; set; }

        public MobileDetailForImageItem[] Images { get; set; }
    }
}
