/*
 * Edits the customs product lines of one order through the Datas collection and suggests HS codes.
 * Typing in a code box filters OnlineHsCodeBLL.OnlineHsCodeData by name or value into HsCodeData.
 * Picking a suggestion writes its Value back into the text box that is linked through the list's
 * Tag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// CustomsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CustomsInfo : UserControl
    {
        /// <summary>
        /// The bound product collection is null by default, and while it is null the delete button
        /// does nothing.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null));

        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        public static readonly DependencyProperty HsCodeDataProperty = DependencyProperty.Register("HsCodeData", typeof(List<HsCodeCommonModel>), typeof(CustomsInfo), new PropertyMetadata(null));

        public List<HsCodeCommonModel> HsCodeData
        {
            get { return (List<HsCodeCommonModel>)GetValue(HsCodeDataProperty); }
            set { SetValue(HsCodeDataProperty, value); }
        }

        public CustomsInfo()
        {
            InitializeComponent();
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var button = (ImageButton)sender;
            var datas = Datas;
            if (datas != null)
            {
                // Removal is refused when only one product remains, so an order always keeps at
                // least one customs line.
                if (datas.Count > 1)
                {
                    var confirm = MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts);
                    if (confirm)
                    {
                        var product = button.Tag as OrderProduct;
                        datas.Remove(product);
                    }
                }
                else
                    MessageBoxHelper.ShowMessage(Properties.Resources.ProductContainsAtLeastOneCustoms);
            }
        }

        private void _mult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var mult = sender as MultiFonctionListView;
            // The list's Tag must hold the target TextBox; a selection that is not an
            // HsCodeCommonModel, such as a cleared selection, changes nothing.
            var txt = mult.Tag as TextBox;
            var selectValue = mult.SelectedItem as HsCodeCommonModel;
            if (selectValue != null)
            {
                txt.Text = selectValue.Value;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            var SearchText = txt.Text;
            // Contains is case-sensitive, and an empty search text matches every entry, so
            // clearing the box lists all the codes.
            var matches = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            if (matches.IsEmptyAndGreaterThanZero())
            {
                // SetCurrentValue changes the value without replacing any binding on HsCodeData;
                // when the check fails, the suggestions are cleared to null.
                this.SetCurrentValue(HsCodeDataProperty, matches);
            }
            else
            {
                this.SetCurrentValue(HsCodeDataProperty, null);
            }
        }

        private void TextBox1_TextChanged(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            var SearchText = txt.Text;
            // Same filter as the TextChanged handler, with a RoutedEventArgs signature so it can
            // be attached to a routed event.
            var matches = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name.Contains(SearchText) || o.Value.Contains(SearchText)).ToList();
            if (matches.IsEmptyAndGreaterThanZero())
            {
                this.SetCurrentValue(HsCodeDataProperty, matches);
            }
            else
            {
                this.SetCurrentValue(HsCodeDataProperty, null);
            }
        }
    }
}
