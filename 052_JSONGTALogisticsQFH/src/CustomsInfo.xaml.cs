/*
 * Shows and edits the customs-declaration products bound through Datas, and suggests HS codes
 * while the user types. Text changes filter the shared online HS code list by name or value into
 * HsCodeData, which feeds a suggestion list. Choosing a suggestion writes its value into the text
 * box held in that list's Tag. Deleting products is refused when only one remains.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using System.Collections.Generic;
using JSON.GTA.Controls;
using MessageBoxHelper = JSON.GTA.ControlLibrary.MessageBoxHelper;

namespace JSON.GTA.Logistics.QFH
{
    /// <summary>
    /// CustomsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CustomsInfo : UserControl
    {
        public CustomsInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to null; while it is null, delete clicks do nothing.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null));

        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set
            {
                SetValue(DatasProperty, value);
            }
        }

        /// <summary>
        /// Holds the current suggestion matches; it is null when nothing matches.
        /// </summary>
        public static readonly DependencyProperty HsCodeDataProperty = DependencyProperty.Register("HsCodeData", typeof(List<HsCodeCommonModel>), typeof(CustomsInfo), new PropertyMetadata(null));
        /// <summary>
        /// 海关编码数据源
        /// </summary>
        public List<HsCodeCommonModel> HsCodeData
        {
            get { return (List<HsCodeCommonModel>)GetValue(HsCodeDataProperty); }
            set { SetValue(HsCodeDataProperty, value); }
        }


        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var bt = (sender as ControlLibrary.ImageButton);

            var ds = Datas;
            if (ds != null)
            {
                // A product list keeps at least one entry; the last one cannot be removed and a
                // message is shown instead.
                if (ds.Count > 1)
                {
                    if ((MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts)))
                    {
                        ds.Remove((bt.Tag as OrderProduct));
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Properties.Resources.ProductContainsAtLeastOneCustoms);
                }
            }
        }

        private void _mult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //选中强制赋值      

            var m = sender as MultiFonctionListView;
            // The suggestion list's Tag holds the text box it fills; a null selection, such as one
            // that has just been cleared, writes nothing.
            var textBox = m.Tag as TextBox;
            var item = m.SelectedItem as HsCodeCommonModel;
            if (item != null)
            {
                textBox.Text = item.Value;
            }
        }

        #region 海关验证

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var value = sender as TextBox;

            var SearchText = value.Text;

            // string.Contains is an ordinal, case-sensitive substring test, and empty text matches
            // every entry.
            List<HsCodeCommonModel> data = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => (o.Name.Contains(SearchText)) || o.Value.Contains(SearchText)).ToList();
            if (data.IsEmptyAndGreaterThanZero())
            {
                // SetCurrentValue changes the value without replacing any binding set on the
                // property, which SetValue would do.
                SetCurrentValue(HsCodeDataProperty, data);
            }
            else
            {
                SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        /// <summary>
        /// Same filtering as TextBox_TextChanged, but with a routed-event signature so it can be
        /// attached to other events.
        /// </summary>
        private void TextBox1_TextChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            var value = sender as TextBox;
            var SearchText = value.Text;
            List<HsCodeCommonModel> data = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => (o.Name.Contains(SearchText)) || o.Value.Contains(SearchText)).ToList();
            if (data.IsEmptyAndGreaterThanZero())
            {
                SetCurrentValue(HsCodeDataProperty, data);
            }
            else
            {
                SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        #endregion
    }
}
