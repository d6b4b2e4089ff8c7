/*
 * Provides an editable list of customs-declaration products with a search-as-you-type picker for
 * HS codes. Datas holds the products shown; the delete button's Tag carries the product it
 * removes. Each text change filters OnlineHsCodeBLL.OnlineHsCodeData into HsCodeData, and picking
 * an entry copies its Value into the TextBox that the list keeps in its Tag.
 */
namespace JSON.GTA.Logistics.CydaTix
{
    using Controls;
    using ControlLibrary;
    using Entity;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using BLL;

    public partial class CustomsInfo : UserControl
    {
        public CustomsInfo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Registered with a null default, so Datas stays null until the host binds or sets a
        /// collection; the delete handler checks for that.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null));

        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }
        /// <summary>
        /// Holds the current filtered HS code candidates; the text-change handlers set it to null
        /// when a search gives no usable result.
        /// </summary>
        public static readonly DependencyProperty HsCodeDataProperty = DependencyProperty.Register("HsCodeData", typeof(List<HsCodeCommonModel>), typeof(CustomsInfo), new PropertyMetadata(null));
        public List<HsCodeCommonModel> HsCodeData
        {
            get { return (List<HsCodeCommonModel>)GetValue(HsCodeDataProperty); }
            set { SetValue(HsCodeDataProperty, value); }
        }
        /// <summary>
        /// Removes the product in the clicked button's Tag after a confirmation, but never removes
        /// the last remaining product. When Datas is null, nothing happens.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            ImageButton imgBtn = (ImageButton)sender;
            if (this.Datas != null)
            {
                if (this.Datas.Count > 1)
                {
                    if (MessageBoxHelper.Confirm("确定移除指定的报关产品？"))
                    {
                        OrderProduct deletePro = imgBtn.Tag as OrderProduct;
                        this.Datas.Remove(deletePro);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("至少保留一项报关信息！");
                }
            }
        }

        /// <summary>
        /// The list's Tag must hold the TextBox to fill; a cleared selection (null item) leaves the
        /// text unchanged.
        /// </summary>
        private void _mult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var _mult = sender as MultiFonctionListView;
            var tb = _mult.Tag as TextBox;
            var data = _mult.SelectedItem as HsCodeCommonModel;
            if (data != null)
            {
                tb.Text = data.Value;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;

            string SearchText = textBox.Text;
            // string.Contains is case-sensitive and matches on either Name or Value, so an empty
            // search text matches every entry.
            List<HsCodeCommonModel> FiterResult = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            if (FiterResult.IsEmptyAndGreaterThanZero())
            {
                // SetCurrentValue changes the value without removing any binding set on
                // HsCodeData.
                SetCurrentValue(HsCodeDataProperty, FiterResult);
            }
            else
            {
                this.SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        /// <summary>
        /// Same filter as TextBox_TextChanged, wired through a RoutedEventArgs event signature.
        /// </summary>
        private void TextBox1_TextChanged(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;

            string SearchText = textBox.Text;
            List<HsCodeCommonModel> FiterResult = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            if (FiterResult.IsEmptyAndGreaterThanZero())
            {
                SetCurrentValue(HsCodeDataProperty, FiterResult);
            }
            else
            {
                this.SetCurrentValue(HsCodeDataProperty, null);
            }
        }
    }
}
