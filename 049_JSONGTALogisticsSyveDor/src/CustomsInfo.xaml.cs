/*
 * User control for editing an order's customs product lines, with HS code suggestions. Datas is
 * the bound product collection; removal is confirmed and always keeps at least one line. Typing in
 * or focusing a text box filters OnlineHsCodeBLL.OnlineHsCodeData into HsCodeData. Picking a
 * suggestion writes its Value into the TextBox stored in the suggestion list's Tag.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.SyveDor.Properties;
using JSON.LogisticsDock;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.SyveDor
{
    public partial class CustomsInfo : UserControl
    {
        public CustomsInfo()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Bound product lines; the delete handler edits this collection in place.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register(
           "Datas", typeof(ObservableCollection<OrderProductLDO>), typeof(CustomsInfo));

        public ObservableCollection<OrderProductLDO> Datas
        {
            get { return (ObservableCollection<OrderProductLDO>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        /// <summary>
        /// Current HS code suggestions; null means nothing matched.
        /// </summary>
        public static readonly DependencyProperty HsCodeDataProperty = DependencyProperty.Register(
         "HsCodeData", typeof(List<HsCodeCommonModel>), typeof(CustomsInfo));

        public List<HsCodeCommonModel> HsCodeData
        {
            get { return (List<HsCodeCommonModel>)GetValue(HsCodeDataProperty); }
            set { SetValue(HsCodeDataProperty, value); }
        }

        /// <summary>
        /// The clicked button's Tag carries the product line to remove, and deletion is refused
        /// when only one line is left.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            var datasTemp = Datas;
            if (datasTemp != null)
            {
                if (datasTemp.Count > 1)
                {
                    if (MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts))
                    {
                        var info = btn.Tag as OrderProductLDO;
                        datasTemp.Remove(info);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Properties.Resources.ProductContainsAtLeastOneCustoms);
                }
            }
        }

        //键入文本也带出海关编码
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            var SearchText = tb.Text;

            #region 这里写筛选的方法，根据自己的需求
            // Matches on either Name or Value with ordinal, case-sensitive Contains; empty text
            // matches every entry, since Contains("") is true.
            var list = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            #endregion

            if (list.IsEmptyAndGreaterThanZero())
            {
                // SetCurrentValue changes the value without replacing any binding set on the
                // property.
                SetCurrentValue(HsCodeDataProperty, list);
            }
            else
            {
                SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox1_TextChanged(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            var SearchText = tb.Text;

            #region 这里写筛选的方法，根据自己的需求
            var list = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            #endregion

            if (list.IsEmptyAndGreaterThanZero())
            {
                SetCurrentValue(HsCodeDataProperty, list);
            }
            else
            {
                SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        /// <summary>
        /// The list's Tag must hold the TextBox to fill; when no item is selected, the text is left
        /// unchanged.
        /// </summary>
        private void _mult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var mult = sender as JSON.GTA.Controls.MultiFonctionListView;
            var txt = mult.Tag as TextBox;
            var cm = mult.SelectedItem as HsCodeCommonModel;
            if (cm != null)
            {
                txt.Text = cm.Value;
            }
        }
    }
}
