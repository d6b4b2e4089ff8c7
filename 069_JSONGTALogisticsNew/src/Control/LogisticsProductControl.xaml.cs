/*
 * Code-behind for a WPF control that edits an order's declared products, bound through `Datas`.
 * Deleting a row asks for confirmation and refuses to remove the last row. Typing in an HS code
 * box filters `OnlineHsCodeBLL.OnlineHsCodeData` into `HsCodeData`, and picking from that list
 * writes the chosen code into the text box held in the list's `Tag`. Quantity and amount edits
 * recompute the row's declared total, and a hyperlink opens an HS code search page.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace JSON.GTA.LogisticsNew.Control
{
    /// <summary>
    /// LogisticsProductControl.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class LogisticsProductControl : System.Windows.Controls.UserControl
    {
      
        public static readonly DependencyProperty DatasProperty =
         DependencyProperty.Register("Datas", typeof(ObservableCollection<LogisticsOrderProduct>), typeof(LogisticsProductControl), new PropertyMetadata(null));

        public static readonly DependencyProperty HsCodeDataProperty =
        DependencyProperty.Register("HsCodeData", typeof(List<JSON.GTA.Entity.HsCodeCommonModel>), typeof(LogisticsProductControl), new PropertyMetadata(null));

        public LogisticsProductControl()
        {
            InitializeComponent();
        }

        public ObservableCollection<LogisticsOrderProduct> Datas
        {
            get { return (ObservableCollection<LogisticsOrderProduct>)GetValue(DatasProperty); }
            set
            {
                SetValue(DatasProperty, value);
            }
        }

      
     

        /// <summary>
        /// 删除申报
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // Each delete button's `Tag` carries the row it belongs to.
            ImageButton imageBtn = (ImageButton)sender;
            var data = this.Datas;
            if (data != null)
            {
                // At least one declaration must remain; with a count of 1 only a message is shown.
                if (data.Count > 1)
                {
                    if (MessageBoxHelper.Confirm("确定移除指定申报信息？"))
                    {
                        LogisticsOrderProduct logisticsOrderProduct = imageBtn.Tag as LogisticsOrderProduct;
                        data.Remove(logisticsOrderProduct);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("至少包含一个申报信息！");
                }
            }
        }

        /// <summary>
        /// 海关编码
        /// </summary>
        public List<JSON.GTA.Entity.HsCodeCommonModel> HsCodeData
        {
            get { return (List<JSON.GTA.Entity.HsCodeCommonModel>)GetValue(HsCodeDataProperty); }
            set
            {
                SetValue(HsCodeDataProperty, value);
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            var SearchText = txt.Text;
            // A row matches when the text occurs in its `Name` or `Value`, compared with
            // `Contains`.
            var result = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            // `SetCurrentValue` sets the value without replacing any binding on `HsCodeData`.
            // Empty text matches every row, but the whitespace check then sets the list to null,
            // as it also does when nothing matches.
            if (result.IsEmptyAndGreaterThanZero() && !string.IsNullOrWhiteSpace(SearchText))
                this.SetCurrentValue(HsCodeDataProperty, result);
            else
                this.SetCurrentValue(HsCodeDataProperty, null);
        }

        private void _mult_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var mul = sender as MultiFonctionListView;
            // The list's `Tag` holds the text box that receives the selected code.
            var txt = mul.Tag as TextBox;
            var seleceModel = mul.SelectedItem as JSON.GTA.Entity.HsCodeCommonModel;
            if (seleceModel != null)
                txt.Text = seleceModel.Value;
        }
        private void SelectHsCode_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's `Tag` is the search keyword; without one, the site's home page
            // opens.
            var parm = (sender as System.Windows.Documents.Hyperlink).Tag?.ToString();
            var url = "https://www.hsbianma.com/";
            if (!string.IsNullOrWhiteSpace(parm))
            {
                url = $"https://www.hsbianma.com/search?keywords={parm}";
            }

            WebUtility.OpenUrl(url);
        }

        private void num_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            var objData = txt.Tag as LogisticsOrderProduct;
            // Total is quantity times unit amount, for example 3 × 4 = 12.
            objData.ProductDeclareTotalAmount = objData.ProductNum * objData.ProductDeclareAmount;

        }

        private void Amount_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            var objData = txt.Tag as LogisticsOrderProduct;
            // Uses the same formula as `num_TextChanged`, so a change to either field refreshes
            // the total.
            objData.ProductDeclareTotalAmount = objData.ProductNum * objData.ProductDeclareAmount;

        }
    }
}
