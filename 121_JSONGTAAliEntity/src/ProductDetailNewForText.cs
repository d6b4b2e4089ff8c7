namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A text module of a detail: a title and a text, each with its style.
    /// </summary>
    public class ProductDetailNewForText : ProductDetailNew
    {
        public override string ModuleType => "text";

        public override NewMobileDetailType Type => NewMobileDetailType.Text;

        public string Content { get; set; }

        public string ContentTitle { get; set; }

        public string TitleStyle { get; set; }

        public string ContentStyle { get; set; }
    }
}
