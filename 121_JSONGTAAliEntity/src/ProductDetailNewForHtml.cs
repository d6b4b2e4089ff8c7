/*
 * Holds a module of raw html: ConvertHtml copies Contents into the preview unencoded, and the JSON
 * stores it under html.content.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情中的 html 模块
    /// </summary>
    public class ProductDetailNewForHtml : ProductDetailNew
    {
        public override string ModuleType => "html";

        public override NewMobileDetailType Type => NewMobileDetailType.Html;

        public string Contents { get; set; }
    }
}
