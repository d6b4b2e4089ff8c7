/*
 * Dialog for picking one TikTok product to quote from. Its view model chooses a shop and navigates
 * mainFrame to that shop's product selection page. The Import command and the Save button then ask
 * that page for details of the selected items in the background. The callback keeps the first item
 * in SelectedItems and closes with a true DialogResult, and a waiting overlay covers navigation
 * and loading.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace JSON.GTA.TikTok.Views
{
    /// <summary>
    /// QuoteProduct.xaml 的交互逻辑
    /// </summary>
    public partial class QuoteProduct : BaseWindow
    {
        private QuoteProductViewModel ViewModel;
        public static readonly ICommand Import = new RoutedCommand();

        public QuoteProduct(OnlineShop onlineShop)
        {
            // InitializeComponent must run before the view model is built, because choosing a shop
            // in the view model's constructor navigates mainFrame.
            InitializeComponent();
            ViewModel = new QuoteProductViewModel(onlineShop, this);
            DataContext = ViewModel;
            CommandBindings.Add(new CommandBinding(Import, Import_Executed));
        }

        private void Import_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The frame's current page supplies the selection; a page that does not implement
            // ISelectProduct is treated as no selection.
            ISelectProduct selectPage = mainFrame.Content as ISelectProduct;
            if (selectPage != null && selectPage.IsSelected)
            {
                waiting.IsShow = true;
                waiting.Message = "正在加载产品……";
                selectPage.AsyncGetSelectedItemsForDatail(true, GetSelectedItemsForDatailCallbcak);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要引用的产品");
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Import command, a missing page here is reported as no shop chosen,
            // separately from an empty selection.
            ISelectProduct SelectPage = mainFrame.Content as ISelectProduct;
            if (SelectPage != null)
            {
                if (SelectPage.IsSelected)
                {
                    waiting.IsShow = true;
                    waiting.Message = "正在加载产品……";
                    SelectPage.AsyncGetSelectedItemsForDatail(true, GetSelectedItemsForDatailCallbcak);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("没有选择任何线上产品");
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请先选择网店");
            }
        }

        public ICrossPlatform SelectedItems { get; private set; }

        private void GetSelectedItemsForDatailCallbcak(ThreadProxyCallbackResult result)
        {
            // The overlay is cleared before checking for errors, so it never stays up after a
            // failed load.
            waiting.IsShow = false;
            waiting.Message = "";
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // Only the first of the selected items is kept, even when several were chosen.
            SelectedItems = (result.Result as ICrossPlatform[]).FirstOrDefault();
            if (SelectedItems != null)
            {
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要引用的产品");
            }
        }


        private void mainFrame_ContentRendered(object sender, EventArgs e)
        {
            waiting.IsShow = false;
            waiting.Message = "";
        }

        /// <summary>
        /// The overlay is shown as soon as navigation starts, and mainFrame_ContentRendered hides
        /// it once the page has been drawn.
        /// </summary>
        private void mainFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            waiting.IsShow = true;
            waiting.Message = "正在加载产品……";
        }

        private void mainFrame_Navigating(object sender, NavigationEventArgs e)
        {
            waiting.IsShow = true;
            waiting.Message = "正在加载产品……";
        }

        private void mainFrame_Navigated(object sender, NavigationEventArgs e)
        {
        }
    }

}
