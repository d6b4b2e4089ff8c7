/*
 * Lets the user choose one shop per region for pushing the given products. Each combo box
 * selection updates a map keyed by region, and OK copies that map's values into ShopInfos. Outside
 * timer mode, OK also opens the push window with the chosen shops before closing with a true
 * result. If nothing is chosen, the dialog stays open and shows a prompt.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// Interaction logic for CnscPushShopSelect.xaml
    /// </summary>
    public partial class CnscPushShopSelect : BaseWindow
    {
        /// <summary>
        /// Keyed by ShopRegion, so each region holds at most one shop and a later pick replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<string, CnscShopInfo> pairs = new Dictionary<string, CnscShopInfo>();
        public CnscPushShopSelect(ProductBLL productBLL, bool isTimer = false, params ShopeeProductSimply[] pros)
        {
            InitializeComponent();
            this._isTimer = isTimer;
            this._products = pros;
            this.productBLL = productBLL;
            this.DataContext = this._viewModel = new CnscPushShopSelectViewModel(productBLL, pros);
        }
        public List<CnscShopInfo> ShopInfos { get; private set; }
        private CnscPushShopSelectViewModel _viewModel;
        private ShopeeProductSimply[] _products;
        private ProductBLL productBLL;
        private bool _isTimer;
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilt from scratch on each OK click, so an earlier attempt leaves nothing behind.
            this.ShopInfos = new List<CnscShopInfo>();
            if (this.pairs.Any())
            {
                foreach (var item in this.pairs)
                    this.ShopInfos.Add(item.Value);
                // In timer mode the push window is skipped, and the caller gets only ShopInfos.
                if (!_isTimer)
                    new CnscProductPush(productBLL, ShopInfos, _products).ShowDialog();
                this.DialogResult = true;
            }
            else
                MessageBoxHelper.ShowMessage("请选择要发布的站点！");
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = ((ComboBox)sender).SelectedItem as CnscShopInfo;
            // Items with no region are ignored.
            if (item != null && item.ShopRegion != null)
            {
                if (this.pairs.ContainsKey(item.ShopRegion))
                {
                    // A ShopId of 0 clears the region. For example, picking shop 5 and then the 0
                    // entry removes that region from the map.
                    if (item.ShopId == 0)
                        this.pairs.Remove(item.ShopRegion);
                    else
                        this.pairs[item.ShopRegion] = item;
                }
                else
                {
                    // A region not yet in the map is added only for a positive id.
                    if (item.ShopId > 0)
                        this.pairs.Add(item.ShopRegion, item);
                }
            }
        }
    }
}
