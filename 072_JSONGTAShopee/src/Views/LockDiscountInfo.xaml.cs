/*
 * Detail window for one discount: the constructor shows a progress indicator, refetches the
 * discount by its id through MarketingBLL, then binds the fetched copy or shows the error.
 * Hyperlinks in the bound content open an item's shop page or a per-item detail window.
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
    /// LockDiscountInfo.xaml 的交互逻辑
    /// </summary>
    public partial class LockDiscountInfo : BaseWindow
    {
        private readonly MarketingBLL _marketingBLL = null;
        public LockDiscountInfo(DiscountInfo info, MarketingBLL marketingBLL)
        {
            InitializeComponent();
            _marketingBLL = marketingBLL;
            progress.IsShow = true;
            progress.Message = "正在加载详情，请稍后...";
            // The callback sees the refetched info because the lambda captures the parameter
            // variable itself; DataContext is set only on success, so a failed load leaves the
            // window unbound.
            ThreadProxy.Execute(() =>
            {
                info = marketingBLL.GetDiscount(info.DiscountId);
            },
            result =>
            {
                progress.IsShow = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    this.DataContext = info;
                }
            }, null);
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            // Builds the link from the current shop's identity and site plus the hyperlink's Tag;
            // a null URL opens nothing.
            var url = WebUtility.GetHref(JSON.GTA.Utilities.HrefFormats.商品首页, _marketingBLL.CurrentShop.ShopIdentity.ToString(), hyperlink.Tag.ToString(), _marketingBLL.CurrentShop.ShopSite.ToString());
            if (url != null)
            {
                WebUtility.OpenUrl(url);
            }
        }

        private void More_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as Hyperlink).Tag as DiscountItem;
            if (item != null)
            {
                new LockDiscountInfoSku(item, _marketingBLL).ShowDialog();
            }
        }

    }
}
