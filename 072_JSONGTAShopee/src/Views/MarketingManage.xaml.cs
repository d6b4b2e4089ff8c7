using System.Windows.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// The shop's marketing page: discounts, boosted products and top picks, on the shop's MarketingBLL.
    /// </summary>
    public partial class MarketingManage : Page
    {
        public MarketingManage(OnlineShop currentShop)
        {
            InitializeComponent();
            var marketingBLL = MarketingBLL.CreateInstance(currentShop);
            discount.MarketingBLL = marketingBLL;
            boosted.MarketingBLL = marketingBLL;
            topPicks.MarketingBLL = marketingBLL;
        }
    }
}
