/*
 * Dialog that offers the sheet's column names in two combo boxes plus a mode box. On OK, Accept
 * requires both columns to be chosen. It maps each chosen name back to its column number through
 * the dictionary given to the constructor and stores the numbers in _viewModel. The mode box's
 * index becomes selectExcute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// Chooses, for a stock import from Excel, the sheet's SKU code column and stock column, and whether
    /// the imported stock replaces the new stock (selectExcute 0) or is added to it (1).
    /// </summary>
    public class SelectColumnBatchSkuStock : InputWindowBase
    {
        private readonly ComboBox _sku, _stock, _mode;

        public SelectColumnBatchSkuStock(Dictionary<string, int> columns) : base("选择导入列")
        {
            _sku = Choice("商家编码列：", columns.Keys);
            _stock = Choice("库存列：", columns.Keys);
            _mode = Choice("导入方式：", new[] { "替换库存", "增加库存" });
            // Index 0 is preselected, so selectExcute stays 0 (replace) unless the user picks the
            // second entry.
            _mode.SelectedIndex = 0;
            AddButtons();
            // _columns is only read in Accept, which runs after the constructor finishes, so
            // assigning it last is harmless.
            _columns = columns;
        }

        private readonly Dictionary<string, int> _columns;

        public ColumnChoice _viewModel { get; } = new ColumnChoice();

        public int selectExcute { get; private set; }

        private ComboBox Choice(string label, IEnumerable<string> items)
        {
            Panel.Children.Add(new TextBlock { Text = label });
            // ToList gives each box its own copy of the keys, in the dictionary's enumeration
            // order.
            var box = new ComboBox { ItemsSource = items.ToList(), Margin = new Thickness(0, 0, 0, 6) };
            Panel.Children.Add(box);
            return box;
        }

        protected override bool Accept()
        {
            if (_sku.SelectedItem == null || _stock.SelectedItem == null)
            {
                MessageBoxHelper.ShowMessage("请选择商家编码列和库存列！");
                return false;
            }
            // The lookup cannot miss, because the box items are the same dictionary's keys. For
            // example, with {"编码":2,"库存":5}, choosing those names gives 2 and 5.
            _viewModel.SelectItemSkuColumnNum = _columns[(string)_sku.SelectedItem];
            _viewModel.SelectItemStockColumnNum = _columns[(string)_stock.SelectedItem];
            selectExcute = _mode.SelectedIndex;
            return true;
        }

        /// <summary>The column numbers chosen.</summary>
        public class ColumnChoice
        {
            public int SelectItemSkuColumnNum { get; set; }

            public int SelectItemStockColumnNum { get; set; }
        }
    }
}
