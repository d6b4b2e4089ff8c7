/*
 * Dialog for creating or editing a basic product template; it binds to
 * AddProductBasisDataViewModel1 and fills the brand picker. On Save it rejects a name already used
 * by another template, then hands the save to the view model. Passing a template switches the
 * dialog to edit mode, which remembers the original name and shows the Delete button.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// AddProductBasisDataInteractive.xaml 的交互逻辑
    /// </summary>
    public partial class AddProductBasisDataInteractive : BaseWindow
    {
        private AddProductBasisDataViewModel1 _viewModel;
        /// <summary>
        /// Set to false when a template is passed in; Save_Click uses it to choose which
        /// duplicate-name rule applies.
        /// </summary>
        private bool IsNew = true;
        /// <summary>
        /// Original name of the edited template, so saving without renaming does not count as a
        /// duplicate.
        /// </summary>
        private string TemplateName;

        public AddProductBasisDataInteractive(BasicTemplateBLL basicTemplateBLL, OnlineShop shop, ProductTemplate productTemplate = null)
        {
            // The view model becomes the binding source before the XAML controls are created.
            DataContext = _viewModel = new AddProductBasisDataViewModel1(basicTemplateBLL, shop);
            InitializeComponent();
            if (productTemplate != null)
            {
                IsNew = false;
                TemplateName = productTemplate.FileName;
                _viewModel.FileName = productTemplate.FileName;
                // Holds the caller's template object itself, so the name change in Save_Click
                // lands on the caller's instance.
                _viewModel.Template = productTemplate;
                Delete.Visibility = Visibility.Visible;
            }
            // Reads a per-site brand file in the Lazada platform folder, e.g. site MY reads
            // MYLazadaBrand.txt; if the file is missing, the picker gets no items.
            var brandPath = Path.Combine(OnlineShop.GetPlatformPath(ShopType.Lazada), string.Format(shop.ShopSite.ToString() + "LazadaBrand.txt"));
            if (File.Exists(brandPath)) {
                // Blank lines are dropped, duplicates removed and the rest sorted; "No Brand" is
                // then appended after the sorted names.
                var brandNames = File.ReadAllLines(brandPath)
                    ?.Where(w => !string.IsNullOrWhiteSpace(w))?.Distinct()?.OrderBy(o => o)?.ToList();
                brandNames.Add("No Brand");
                brands.ItemsSource = brandNames;
            }
        }

        public AddProductBasisDataInteractive(BasicTemplateBLL basicTemplateBLL, List<string> Brands,OnlineShop shop, ProductTemplate productTemplate = null)
        {
            DataContext = _viewModel = new AddProductBasisDataViewModel1(basicTemplateBLL, shop);
            InitializeComponent();
            // Brands are used exactly as the caller gives them, with no file lookup and no added
            // No Brand entry.
            brands.ItemsSource = Brands;
            if (productTemplate != null)
            {
                IsNew = false;
                TemplateName = productTemplate.FileName;
                _viewModel.FileName = productTemplate.FileName;
                _viewModel.Template = productTemplate;
                Delete.Visibility = Visibility.Visible;
            }
        
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // When editing "A", saving it as "A" skips the check. Renaming it to "B" while "B"
            // exists, or creating a new "B" when one exists, shows a message and stops.
            if (!IsNew)
            {
                if (_viewModel.FileName!=TemplateName && _viewModel.BasicTemplateBLL.BasisItems.Where(m => m.FileName == _viewModel.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            else
            {
                if (_viewModel.BasicTemplateBLL.BasisItems.Where(m => m.FileName == _viewModel.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!"); return;
                }
            }
            // The typed name is copied into the template only after the duplicate check passes.
            _viewModel.Template.FileName = _viewModel.FileName;
            // SaveInfo is run through ThreadProxy, and its result is delivered to DefaultCallBack.
            ThreadProxy.Execute<bool>(_viewModel.SaveInfo, DefaultCallBack);
        }
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            if (result != null)
            {
                // The dialog closes only on a true result; a null or false result leaves it open
                // with no message.
                if (Convert.ToBoolean(result.Result))
                {
                    MessageBoxHelper.ShowMessage("操作成功");
                    Close();
                }
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Deletes by Template.ID; the Delete button is made visible only in edit mode.
            if (_viewModel.DeleteInfo())
            {
                MessageBoxHelper.ShowMessage("删除成功");
                Close();
            }
        }
    }
}
