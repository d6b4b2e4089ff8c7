/*
 * Lists the watermarks that MarketingWatermarkApi.GetList returns in a combo box, shown by their
 * TempName, and on accept exposes the chosen one as Data.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.Ali.ViewModels
{
    /// <summary>
    /// Picks one of the seller's marketing watermarks (promotion badges) for a product's images.
    /// </summary>
    public class SelectMarketingWatermark : InputWindowBase
    {
        private readonly ComboBox _watermarks;

        public SelectMarketingWatermark(OnlineShop shop) : base("选择营销水印")
        {
            Panel.Children.Add(new TextBlock { Text = "营销水印：" });
            // The list is fetched once, when the window is built.
            _watermarks = new ComboBox { DisplayMemberPath = "TempName", ItemsSource = new MarketingWatermarkApi().GetList(), Margin = new Thickness(0, 0, 0, 6) };
            Panel.Children.Add(_watermarks);
            AddButtons();
        }

        /// <summary>
        /// The chosen watermark.
        /// </summary>
        public WatermarkPromotion Data { get; private set; }

        protected override bool Accept()
        {
            // The selection is read as WatermarkPromotion, so an item of any other type counts as
            // no choice; Data is assigned before the check and stays null after a refused accept.
            Data = _watermarks.SelectedItem as WatermarkPromotion;
            if (Data == null)
            {
                MessageBoxHelper.ShowMessage("请选择营销水印！");
                return false;
            }
            return true;
        }
    }
}
