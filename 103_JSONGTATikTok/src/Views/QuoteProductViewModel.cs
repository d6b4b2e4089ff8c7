/*
 * Supplies the shop list and the selected shop for the QuoteProduct dialog. The constructor fills
 * the list with displayed TikTok shops from AppContext. It picks a starting shop from the saved
 * setting, the current shop or the first listed shop, and falls back to the shop passed in when
 * the list is empty. Setting SelectShop saves its id as the last chosen shop and navigates the
 * owning window's frame to that shop's selection page, so the window reference must be set before
 * any shop is chosen.
 */
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.BLL;

namespace JSON.GTA.TikTok.Views
{
    public class QuoteProductViewModel : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private OnlineShop _selectShop;
        /// <summary>
        /// 选择的店铺
        /// </summary>
        public OnlineShop SelectShop
        {
            get
            {
                return _selectShop;
            }
            set
            {
                // Only a different shop triggers saving and navigation, so re-selecting the same
                // shop keeps the current page and its selection.
                if (_selectShop != value)
                {
                    _selectShop = value;
                    OnPropertyChanged("SelectShop");

                    if (_selectShop != null)
                    {
                        //保存网店查询最后选择的网店
                        SettingBLL.CreateInstance().SaveSetting(SettingKeys.SearchProductsSelectShopId, _selectShop.ShopId.ToString());
                    }
                    //搜索页
                    Page SearchComponentsPage = SelectShop.Contrller.CreateSelectProduct(SelectShop, null, true);
                    this.ondow.mainFrame.Navigate(SearchComponentsPage);
                }
            }
        }

        private ObservableCollection<OnlineShop> _selectShopInfos;
        /// <summary>
        /// 网店类型为TIKTOK的网店店铺信息
        /// </summary>
        public ObservableCollection<OnlineShop> SelectShopInfos
        {
            get
            {
                return _selectShopInfos;
            }
            set
            {
                if (_selectShopInfos != value)
                {
                    _selectShopInfos = value;
                    OnPropertyChanged("SelectShopInfos");
                }
            }
        }

        public QuoteProduct ondow;

        public QuoteProductViewModel(OnlineShop onlineShop, QuoteProduct quoteProduct)
        {
            // Assigned first because setting SelectShop below navigates through this window's
            // frame.
            ondow = quoteProduct;
            // OrderBy is a stable sort and each call replaces the previous key, so the final order
            // is by Sort, with ties kept in ShopType order and then in ShopId order.
            this.SelectShopInfos = new ObservableCollection<OnlineShop>(AppContext.AssociatedShops.Where(t => t.ShopType == ShopType.TikTok && t.IsDisplay)
                                                                                                 .OrderBy(o => o.ShopId)
                                                                                                 .OrderBy(o => o.ShopType)
                                                                                                 .OrderBy(o => o.Sort));
            if (this.SelectShopInfos?.Any() == true)
            {
                //获取网店查询最后选择的网店
                var settingvalue = SettingBLL.CreateInstance().GetSetting(SettingKeys.SearchProductsSelectShopId);

                // Without a saved choice, the app's current shop is preferred when it appears in
                // the list; otherwise the first listed shop is used.
                if (string.IsNullOrWhiteSpace(settingvalue))
                {
                    if (this.SelectShopInfos.Contains(s => s.ShopId == AppContext.CurrentShop.ShopId))
                    {
                        this.SelectShop = this.SelectShopInfos.FirstOrDefaultForThread(s => s.ShopId == AppContext.CurrentShop.ShopId);
                    }
                    else
                    {
                        this.SelectShop = this.SelectShopInfos.FirstOrDefault();
                    }
                }
                else
                {
                    int value;
                    // A saved value that is not an integer leaves SelectShop unset, so the frame
                    // shows no page until the user picks a shop.
                    if (int.TryParse(settingvalue, out value))
                    {
                        this.SelectShop = this.SelectShopInfos.FirstOrDefaultForThread(s => s.ShopId == value);
                    }
                }
            }
            else
            {
                // With no TikTok shop to list, the shop passed in is used directly, and that
                // assignment still navigates the frame.
                this.SelectShop = onlineShop;
            }

        }
    }

}
