using System;
using System.Linq;
using System.Windows;
using GTA.Collect.Model.CollectBox;
using GTA.Collect.Model.Paging;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// The account's collect box, a page at a time: the selected products are read back and handed to the
    /// platform part.
    /// </summary>
    public partial class CaptureProducts : BaseWindow
    {
        private const int PageSize = 50;
        private readonly CaptureViewModel _viewModel;
        private readonly CaptureBLL _captureBLL;
        private int _pageIndex = 1;
        private int _pageCount = 1;

        public CaptureProducts(OnlineShop currentShop, ImportProduct importProduct) : this(new CaptureViewModel(currentShop, importProduct))
        {
        }

        public CaptureProducts(OnlineShop currentShop, ImportProductToShop importProduct) : this(new CaptureViewModel(currentShop, importProduct))
        {
        }

        private CaptureProducts(CaptureViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            _captureBLL = CaptureBLL.CreateInstance(viewModel.CurrentShop);
            Loaded += (s, e) => LoadPage();
        }

        private void LoadPage()
        {
            var query = new QueryInfo { SearchValue = txtSearch.Text, PageIndex = _pageIndex, PageSize = PageSize, IsImport = chkNotImported.IsChecked == true ? false : (bool?)null };
            txtMessage.Text = "正在加载...";
            ThreadProxy.Execute(() => _captureBLL.GetList(query), result =>
            {
                txtMessage.Text = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                var page = result.Result as PageList<ProductListInfo>;
                productList.ItemsSource = page?.Data;
                _pageCount = Math.Max(1, page?.TotalPage ?? 1);
                txtPage.Text = _pageIndex + "/" + _pageCount;
            });
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            _pageIndex = 1;
            LoadPage();
        }

        private void PreviousPage_Click(object sender, RoutedEventArgs e)
        {
            if (_pageIndex > 1)
            {
                _pageIndex--;
                LoadPage();
            }
        }

        private void NextPage_Click(object sender, RoutedEventArgs e)
        {
            if (_pageIndex < _pageCount)
            {
                _pageIndex++;
                LoadPage();
            }
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            var ids = productList.SelectedItems.OfType<ProductListInfo>().Select(p => p.Id).ToArray();
            if (ids.Length == 0)
            {
                MessageBoxHelper.ShowMessage("请选择要导入的产品");
                return;
            }
            var isDirectly = chkDirectly.IsChecked == true;
            btnImport.IsEnabled = false;
            ThreadProxy.Execute(() => _captureBLL.Import(ids.Select(_captureBLL.GetProduct).ToArray(), isDirectly, _viewModel.ImportProduct, _viewModel.DetailTemplates), result =>
            {
                btnImport.IsEnabled = true;
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else if (result.Result as bool? == true)
                    LoadPage();
            });
        }
    }
}
