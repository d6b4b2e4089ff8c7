/*
 * Lets the user pick one product from a shop's online listing and hands it back to the caller
 * through SelectedItems. A frame shows a selection page for the shop chosen in
 * QuoteProductViewModel. The Import command and the Save button both ask that page to load the
 * chosen items with details asynchronously. While loading or navigating, a waiting overlay is
 * shown; the callback hides it, keeps the first loaded item and closes the dialog with true.
 */
namespace JSON.GTA.Arise.Views
{
    using JSON.GTA.Arise.BLL;
    using JSON.GTA.Arise.Controls;
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using JSON.GTA.Arise.API;
    using JSON.GTA.Utilities;
    using System.Windows.Controls;
    using JSON.GTA.Controls;
    using JSON.GTA.API.Contract;

    /// <summary>
    /// QuoteProduct.xaml 的交互逻辑
    /// </summary>
    public partial class QuoteProduct : BaseWindow
    {
        public static readonly ICommand Import = new RoutedCommand();

        QuoteProductViewModel ViewModel;
        public QuoteProduct(OnlineShop onlineShop)
        {
            this.InitializeComponent();
            // InitializeComponent must run first, because the view model constructor selects the
            // shop and navigates mainFrame right away.
            this.DataContext = this.ViewModel = new QuoteProductViewModel(onlineShop,this);
            this.CommandBindings.Add(new CommandBinding(Import, Import_Executed));

        }
        void Import_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The frame holds an ISelectProduct page only once a shop has been selected, so any
            // other content is treated as no shop chosen.
            var child = this.mainFrame.Content as ISelectProduct;
            if (child == null)
            {
                MessageBoxHelper.ShowMessage("请先选择网店");
                return;
            }
            if (child.IsSelected)
            {
                this.waiting.IsShow = true;
                this.waiting.Message = "正在加载产品……";
                // The overlay stays up until the callback clears it.
                child.AsyncGetSelectedItemsForDatail(true, GetSelectedItemsForDatailCallbcak);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要引用的产品");
            }
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            var child = this.mainFrame.Content as ISelectProduct;
            if (child != null)
            {
                if (child.IsSelected)
                {
                    this.waiting.IsShow = true;
                    this.waiting.Message = "正在加载产品……";
                    child.AsyncGetSelectedItemsForDatail(true, GetSelectedItemsForDatailCallbcak);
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

        /// <summary>
        /// 取得选中的商品
        /// </summary>
        public ICrossPlatform SelectedItems { get;private set; }
        /// <summary>
        /// Runs when the asynchronous load finishes, and it is where the overlay raised by Import
        /// or Save is cleared.
        /// </summary>
        void GetSelectedItemsForDatailCallbcak(ThreadProxyCallbackResult obj)
        {
            this.waiting.IsShow = false;
            this.waiting.Message = "";

            if (obj.HasError)
            {
                MessageBoxHelper.ShowMessage(obj.Error.Message);
            }
            else
            {
                // Only the first loaded item is kept even when several were selected; an empty
                // result leaves SelectedItems null and keeps the dialog open.
                this.SelectedItems = (obj.Result as ICrossPlatform[]).FirstOrDefault();

                if (SelectedItems != null)
                {
                    this.DialogResult = true;
                }
                else
                {
                    MessageBoxHelper.ShowMessage("请选择需要引用的产品");
                }
            }
        }

        /// <summary>
        /// Clears the overlay shown by the navigating handlers once the new page has rendered.
        /// </summary>
        private void mainFrame_ContentRendered(object sender, System.EventArgs e)
        {
            this.waiting.IsShow = false;
            this.waiting.Message = "";
        }

        private void mainFrame_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            this.waiting.IsShow = true;
            this.waiting.Message = "正在加载产品……";
        }

        private void mainFrame_Navigating(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            this.waiting.IsShow = true;
            this.waiting.Message = "正在加载产品……";
        }

        private void mainFrame_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
        }
    }
}
