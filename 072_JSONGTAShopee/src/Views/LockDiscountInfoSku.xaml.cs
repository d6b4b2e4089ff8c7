/*
 * Shows one discount item, bound directly as DataContext and opened from the discount detail
 * window; its hyperlink opens the item's page with the same URL building as that window.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using System.Windows;
using System.Windows.Documents;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// LockDiscountInfoSku.xaml 的交互逻辑
    /// </summary>
    public partial class LockDiscountInfoSku : BaseWindow
    {
        private readonly MarketingBLL _marketingBLL = null;
        public LockDiscountInfoSku(DiscountItem item, MarketingBLL marketingBLL)
        {
            InitializeComponent();
            _marketingBLL = marketingBLL;
            this.DataContext = item;
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            // Tag must be non-null since ToString is called on it; CurrentShop supplies the shop
            // identity and site for the URL.
            var url = WebUtility.GetHref(JSON.GTA.Utilities.HrefFormats.商品首页, _marketingBLL.CurrentShop.ShopIdentity.ToString(), hyperlink.Tag.ToString(), _marketingBLL.CurrentShop.ShopSite.ToString());
            if (url != null)
            {
                WebUtility.OpenUrl(url);
            }
        }

    }
}
