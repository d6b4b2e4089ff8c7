/*
 * A delivery-service multi-select control that keeps its list box source and selection in step
 * with the Items and SelectedItemDatas properties. Setting Items rebinds the list box and then
 * reapplies the saved selection. Setting SelectedItemDatas selects the list box entries with
 * matching DeliveryServiceId values. User changes in the list box, and per-item delete buttons,
 * write a new array back into SelectedItemDatas. As in the sibling control, the IsRemove flag
 * stops deselections made by code from being echoed back.
 */
using JSON.GTA.TikTok.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// MultiComboBoxControlNew.xaml 的交互逻辑
    /// </summary>
    public partial class MultiComboBoxControlNew : UserControl
    {
        private bool IsRemove;

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable<TikTokDeliveryService>), typeof(MultiComboBoxControlNew), new PropertyMetadata(new PropertyChangedCallback(ItemsDatasEventArg)));
        public IEnumerable<TikTokDeliveryService> Items
        {
            get { return (IEnumerable<TikTokDeliveryService>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// The selection is read before ItemsSource is replaced, because swapping the source can
        /// drop list box selections and SelectionChanged would then overwrite SelectedItemDatas.
        /// Writing the saved value back runs the selection callback, which reselects entries
        /// against the new items by id.
        /// </summary>
        private static void ItemsDatasEventArg(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            MultiComboBoxControlNew thisObj = d as MultiComboBoxControlNew;
            var _SelectedItemDatas = thisObj.SelectedItemDatas;
            var datas = e.NewValue as IEnumerable<TikTokDeliveryService>;
            thisObj.PART_ListBox.ItemsSource = datas;
            thisObj.SelectedItemDatas = _SelectedItemDatas;
        }

        public static readonly DependencyProperty SelectedItemDatasProperty = DependencyProperty.Register("SelectedItemDatas", typeof(IEnumerable<TikTokDeliveryService>), typeof(MultiComboBoxControlNew), new PropertyMetadata(new PropertyChangedCallback(SelectedItemDatasEventArg)));

        public IEnumerable<TikTokDeliveryService> SelectedItemDatas
        {
            get { return (IEnumerable<TikTokDeliveryService>)GetValue(SelectedItemDatasProperty); }
            set { SetValue(SelectedItemDatasProperty, value); }
        }

        /// <summary>
        /// Entries are matched only by DeliveryServiceId. The list box always receives the
        /// instances from Items, not the ones passed in.
        /// </summary>
        private static void SelectedItemDatasEventArg(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiComboBoxControlNew thisObj = d as MultiComboBoxControlNew;
            var datas = e.NewValue as IEnumerable<TikTokDeliveryService>;
            if (thisObj != null)
            {
                if (datas.IsEmptyAndGreaterThanZero())
                {
                    // This needs Items to be set first. With a non-empty selection and a null
                    // Items, it throws. Selections absent from the new value are removed first.
                    foreach (var old in thisObj.PART_ListBox.SelectedItems.OfType<TikTokDeliveryService>().ToList())
                    {
                        if (!datas.Contains(o => o.DeliveryServiceId == old.DeliveryServiceId))
                        {
                            thisObj.IsRemove = true;
                            thisObj.PART_ListBox.SelectedItems.Remove(old);
                            thisObj.IsRemove = false;
                        }
                    }
                    // Walks Items rather than the new value, so an id that is missing from Items
                    // is never selected.
                    foreach (var item in thisObj.Items)
                    {
                        if (datas.Contains(o => o.DeliveryServiceId == item.DeliveryServiceId))
                        {
                            thisObj.PART_ListBox.SelectedItems.Add(item);

                            // This changes the passed-in object in place, copying the option name
                            // from the matching Items entry so the selected data shows the name
                            // that the current item list holds.
                            datas.FirstOrDefault(o => o.DeliveryServiceId == item.DeliveryServiceId).DeliveryOptionName = item.DeliveryOptionName;
                        }
                    }
                }
                else
                {
                    thisObj.PART_ListBox.SelectedItems.Clear();
                }
            }
        }
        /// <summary>Handles the SelectionChanged event of the PART_ListBox control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void PART_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox thisObj = sender as ListBox;
            if (!IsRemove)
            {
                List<TikTokDeliveryService> arrayList = new List<TikTokDeliveryService>();
                if (thisObj.SelectedItems?.Count > 0)
                {
                    arrayList.AddRange(thisObj.SelectedItems.OfType<TikTokDeliveryService>().ToList());
                }

                // An array is written because the delete handler also reads SelectedItemDatas back
                // as a sequence and writes a copy of it.
                this.SetValue(SelectedItemDatasProperty, arrayList.ToArray());
            }
        }

        /// <summary>
        /// Takes the service bound to the clicked button off the selection and writes the shorter
        /// array, and the property callback then deselects it in the list box. SelectedItemDatas
        /// must be non-null here, because List.AddRange throws on a null source.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            List<TikTokDeliveryService> arrayList = new List<TikTokDeliveryService>();
            arrayList.AddRange(this.SelectedItemDatas);
            arrayList.Remove((sender as Button).DataContext as TikTokDeliveryService);
            this.SetValue(SelectedItemDatasProperty, arrayList.ToArray());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MultiComboBoxControlNew()
        {
            InitializeComponent();
        }

        private void root_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This moves the popup left by the control width, less 16. For example, an ActualWidth
            // of 200 gives an offset of -184.
            this._PopupContentControl.HorizontalOffset = -this.ActualWidth + 16;
        }
    }
}
