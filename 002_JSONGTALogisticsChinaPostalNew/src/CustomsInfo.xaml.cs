/*
 * User control that edits the customs declaration lines of one order and suggests HS codes while
 * the user types. Datas holds the bound product lines, and HsCodeData holds the current
 * suggestions. The text handlers fill HsCodeData from OnlineHsCodeBLL.OnlineHsCodeData, and
 * selecting a suggestion in the list copies its Value into the TextBox kept in the list's Tag.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// CustomsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CustomsInfo : UserControl
    {
        /// <summary>
        /// Bound product lines; the delete handler removes items from this same collection.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null));
        public ObservableCollection<OrderProduct> Datas
        {
            get
            {
                return (ObservableCollection<OrderProduct>)GetValue(DatasProperty);
            }
            set
            {
                SetValue(DatasProperty, value);
            }
        }

        /// <summary>
        /// Current HS code suggestions, set to null when a search leaves none.
        /// </summary>
        public static readonly DependencyProperty HsCodeDataProperty = DependencyProperty.Register("HsCodeData", typeof(List<HsCodeCommonModel>), typeof(CustomsInfo), new PropertyMetadata(null));
        public List<HsCodeCommonModel> HsCodeData
        {
            get
            {
                return (List<HsCodeCommonModel>)GetValue(HsCodeDataProperty);
            }
            set
            {
                SetValue(HsCodeDataProperty, value);
            }
        }

        public CustomsInfo()
        {
            InitializeComponent();
        }
       

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var btn = (ImageButton)sender;
            var values = Datas;
            if (values != null)
            {
                // At least one declaration line must remain, so deletion is refused once only one
                // is left.
                if (values.Count > 1)
                {
                    if (MessageBoxHelper.Confirm("是否删除该项报关信息?"))
                    {
                        var product = btn.Tag as OrderProduct;

                        values.Remove(product);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("至少保留一项报关信息！");
                }
            }
        }

        private void _mult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list's Tag holds the TextBox it fills, and picking a suggestion writes that
            // entry's Value into it.
            var mult = sender as JSON.GTA.Controls.MultiFonctionListView;
            var name = mult.Tag as TextBox;
            var value = mult.SelectedItem as HsCodeCommonModel;

            if (value != null)
            {
                name.Text = value.Value;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            string SearchText = tb.Text;

            // A record matches when its Name or Value contains the typed text as a case-sensitive
            // substring; empty text matches every record.
            var matches = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            // When IsEmptyAndGreaterThanZero holds for the matches, they become the suggestions;
            // otherwise the suggestions are cleared.
            if (matches.IsEmptyAndGreaterThanZero())
            {
                // SetCurrentValue changes the value without replacing a binding set on HsCodeData,
                // unlike SetValue.
                SetCurrentValue(HsCodeDataProperty, matches);
            }
            else
            {
                SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        private void LostFocus_TextChanged(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            string SearchText = tb.Text;

            // Repeats the same search when the box loses focus, so the suggestions follow the
            // final text.
            var matches = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            if (matches.IsEmptyAndGreaterThanZero())
            {
                SetCurrentValue(HsCodeDataProperty, matches);
            }
            else
            {
                SetCurrentValue(HsCodeDataProperty, null);
            }
        }
    }
}
