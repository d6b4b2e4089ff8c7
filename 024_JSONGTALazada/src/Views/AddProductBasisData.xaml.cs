/*
 * Shows a window for creating or editing a product template. Each constructor builds a view model
 * and binds it as the DataContext. When a template is passed in, the window switches to edit mode,
 * keeps the template's current name and shows the Delete button. Save checks the typed name
 * against the names in BasisItems, then copies it onto the template. It runs the save through
 * ThreadProxy and closes when the callback reports true. Delete runs synchronously and closes on
 * success.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// AddProductBasisData.xaml 的交互逻辑
    /// </summary>
    public partial class AddProductBasisData : BaseWindow
    {
        /// <summary>
        /// Stays true unless a template is passed in, and decides which duplicate-name rule Save
        /// applies.
        /// </summary>
        private bool IsNew = true;
        /// <summary>
        /// Holds the name the template had when the window opened, so in edit mode keeping that
        /// name does not count as a clash with itself.
        /// </summary>
        private string TemplateName;
        private AddProductBasisDataViewModel _viewModel;
        public AddProductBasisData(BasicTemplateBLL basicTemplateBLL, OnlineShop shop, ProductTemplate productTemplate = null)
        {
            // The DataContext is set before InitializeComponent, so the view model already exists
            // when the XAML bindings are created.
            this.DataContext = _viewModel = new AddProductBasisDataViewModel(basicTemplateBLL, shop);
            this.InitializeComponent();
            if (productTemplate != null)
            {
                IsNew = false;
                _viewModel.Template = productTemplate;
                this._viewModel.FileName = productTemplate.FileName;
                TemplateName = productTemplate.FileName;
                Delete.Visibility = Visibility.Visible;
            }
        }

        public AddProductBasisData(BasicTemplateBLL basicTemplateBLL, List<string> Brands, OnlineShop shop, ProductTemplate productTemplate = null)
        {
            this.DataContext = _viewModel = new AddProductBasisDataViewModel(basicTemplateBLL, shop);
            this.InitializeComponent();
            // Only this overload fills the brands list; the other constructor leaves its
            // ItemsSource unset.
            brands.ItemsSource = Brands;
            if (productTemplate != null)
            {
                IsNew = false;
                TemplateName = productTemplate.FileName;
                _viewModel.Template = productTemplate;
                this._viewModel.FileName = productTemplate.FileName;
                Delete.Visibility = Visibility.Visible;
            }
        }


        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (!IsNew)
            {
                // Editing "A" and keeping "A" skips the lookup, but renaming "A" to "B" is refused
                // when "B" already exists.
                if (_viewModel.FileName != TemplateName && _viewModel.BasicTemplateBLL.BasisItems.Where(m => m.FileName == _viewModel.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            else if (_viewModel.BasicTemplateBLL.BasisItems.Where(m => m.FileName == _viewModel.FileName).Count() > 0)
            {
                // A new template is refused whenever any existing item has the typed name.
                MessageBoxHelper.ShowMessage("已存在模板名称!");
                return;
            }
            // The name reaches the template only after the checks pass, so a rejected name never
            // changes the template.
            _viewModel.Template.FileName = this._viewModel.FileName;
            // SaveInfo runs through ThreadProxy, and its bool result reaches DefaultCallBack.
            ThreadProxy.Execute<bool>(_viewModel.SaveInfo, DefaultCallBack, null);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // A null or false result leaves the window open with no message.
            if (result != null && Convert.ToBoolean(result.Result))
            {
                MessageBoxHelper.ShowMessage("操作成功");
                this.Close();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Unlike saving, the delete call runs directly in the click handler. A false result
            // keeps the window open.
            if (_viewModel.DeleteInfo())
            {
                MessageBoxHelper.ShowMessage("删除成功");
                this.Close();
            }
        }
    }
}
