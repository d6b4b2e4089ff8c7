/*
 * An InputWindowBase dialog over one shop's marketing modules. The list fills from the modules
 * object on Loaded. Add builds a module from GetProductDatas, narrowed by RandomProduct or else
 * the first products, saves it and reloads the list. Accept always passes when not opened for
 * selection; in selection mode it needs a chosen module and then sets ResultHtml and ModuleName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary.MarketingModuleNew
{
    /// <summary>
    /// The shop's marketing modules (blocks of products for descriptions): lists them and makes a new
    /// one from products picked at random among the shop's (GetProductDatas, RandomProduct). Opened to
    /// insert one, it gives the chosen module's HTML (ResultHtml) and name.
    /// </summary>
    public class MarketingModuleNew : InputWindowBase
    {
        private readonly MarketingModuleInfo _modules;
        private readonly bool _isSelect;
        private readonly ListBox _list = new ListBox { Height = 260, Width = 380, DisplayMemberPath = "ModuleName" };
        private readonly TextBox _name = new TextBox { Width = 200 };
        /// <summary>
        /// Starts at 4 products per new module.
        /// </summary>
        private readonly TextBox _count = new TextBox { Width = 50, Text = "4", Margin = new Thickness(6, 0, 6, 0) };

        public MarketingModuleNew(OnlineShop shop, MarketingModuleInfo modules, bool isSelect) : base(isSelect ? "插入营销模块" : "营销模块")
        {
            _modules = modules;
            _isSelect = isSelect;
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 6) };
            var add = new Button { Content = "新建模块", MinWidth = 80 };
            add.Click += (s, e) => Add();
            row.Children.Add(new TextBlock { Text = "名称：", VerticalAlignment = VerticalAlignment.Center });
            row.Children.Add(_name);
            row.Children.Add(new TextBlock { Text = "  产品数：", VerticalAlignment = VerticalAlignment.Center });
            row.Children.Add(_count);
            row.Children.Add(add);
            Panel.Children.Add(row);
            Panel.Children.Add(_list);
            AddButtons();
            // The list is read from the modules object each time Loaded is raised, not in the
            // constructor.
            Loaded += (s, e) => _list.ItemsSource = _modules.GetMarketingModuleNewList().ToList();
        }

        /// <summary>
        /// Optional; with no delegate, or a null result, the module is saved with no products.
        /// </summary>
        public Func<MarketingProductNew[]> GetProductDatas { get; set; }

        /// <summary>
        /// Optional; called with the count and all products. Without it the first products in order
        /// are taken.
        /// </summary>
        public Func<int, MarketingProductNew[], List<MarketingProductNew>> RandomProduct { get; set; }

        public string ResultHtml { get; private set; }

        public string ModuleName { get; private set; }

        private void Add()
        {
            int count;
            // A blank name, a count like "abc", or 0 or less is rejected before any product is
            // read.
            if (string.IsNullOrWhiteSpace(_name.Text) || !int.TryParse(_count.Text, out count) || count <= 0)
            {
                MessageBoxHelper.ShowMessage("请填写模块名称和产品数！");
                return;
            }
            var products = GetProductDatas == null ? new MarketingProductNew[0] : GetProductDatas() ?? new MarketingProductNew[0];
            var module = new API.Contract.MarketingModuleNew
            {
                ModuleName = _name.Text.Trim(),
                Products = RandomProduct == null ? products.Take(count).ToList() : RandomProduct(count, products) ?? new List<MarketingProductNew>()
            };
            if (!_modules.SaveModuleNew(module))
                MessageBoxHelper.ShowMessage("保存失败！");
            // Reloads after a failed save too; the name and count boxes keep their text.
            _list.ItemsSource = _modules.GetMarketingModuleNewList().ToList();
        }

        protected override bool Accept()
        {
            // Outside selection mode ResultHtml and ModuleName stay null.
            if (!_isSelect)
                return true;
            var module = _list.SelectedItem as API.Contract.MarketingModuleNew;
            if (module == null)
            {
                MessageBoxHelper.ShowMessage("请选择营销模块！");
                return false;
            }
            // Both values are set only once a module is chosen, so a caller reads them after
            // acceptance.
            ResultHtml = _modules.CreateModuleHtmlNew(module, false, false);
            ModuleName = module.ModuleName;
            return true;
        }
    }
}
