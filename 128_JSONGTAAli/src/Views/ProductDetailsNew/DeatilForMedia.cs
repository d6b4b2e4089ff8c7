using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Ali.Views.ProductDetailsNew
{
    /// <summary>
    /// Adds the video module of a detail; the module carries no field of its own to edit.
    /// </summary>
    public class DeatilForMedia : InputWindowBase
    {
        public DeatilForMedia(ProductDetailNew detail) : base("视频模块")
        {
            Media = detail as ProductDetailNewForMedia ?? new ProductDetailNewForMedia();
            Panel.Children.Add(new System.Windows.Controls.TextBlock { Text = "添加商品视频模块" });
            AddButtons();
        }

        public ProductDetailNewForMedia Media { get; private set; }

        protected override bool Accept()
        {
            return true;
        }
    }
}
