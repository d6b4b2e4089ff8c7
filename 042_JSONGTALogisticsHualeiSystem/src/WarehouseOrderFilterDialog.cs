/*
 * A dialog for choosing shipping channels from a list box, either as a plain selection or, in
 * hidden mode, to pick which channels to show. In hidden mode, the constructor turns the stored
 * hidden ids into an initial selection of the listed channels that are not hidden. The select-all,
 * invert and checkbox handlers keep HideCount, the number of unselected items, current through
 * change notification. OK closes with true only when something is selected, and the caller reads
 * SelectedItems afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// WarehouseOrderFilterDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseOrderFilterDialog : ControlLibrary.BaseWindow, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged, shared by the explicit add and remove accessors.
        /// It stays null until a handler subscribes.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public WarehouseOrderFilterDialog(List<HualeiSystemChannel> itemsSource,bool isHidden,string[] hiddenLogistics=null)
        {
            InitializeComponent();
            listBox.ItemsSource = itemsSource;

            // HideCount starts as the number of stored hidden ids, which can include ids that are
            // not in the list.
            this.HideCount = hiddenLogistics == null ? 0 : hiddenLogistics.Length;

            if (isHidden)
            {
                this.Title = "请勾选要显示的发货渠道";
                btnInvertSelect.Visibility = Visibility.Visible;
                btnSelectALL.Visibility = Visibility.Visible;
                txtShowCount.Visibility = Visibility.Visible;

                /*************************
                 发货列表默认全选取消显示的和显示隐藏相反  
                 有可能是列表里没有的需要二次处理
                 * */
                if (hiddenLogistics != null && hiddenLogistics.Count() > 0)
                {
                    //这是真正要选择的
                    var exists = hiddenLogistics.ToList();
                    // Toggling each listed id against the hidden ids leaves the hidden ids that
                    // are not listed plus the listed ids that are not hidden. With listed {A,B,C}
                    // and hidden {B,X}, exists ends as {X,A,C}.
                    foreach (var item in itemsSource)
                    {
                        if (exists.Contains(l => l == item.Id))
                        {
                            exists.Remove(item.Id);
                        }
                        else
                        {
                            exists.Add(item.Id);
                        }
                    }
                    var selects = new List<HualeiSystemChannel>();
                    foreach (var serviceID in exists)
                    {
                        // Ids that are not in the list, such as X in the example, are dropped
                        // here, so only listed channels are selected: A and C.
                        var model = itemsSource.FirstOrDefault(l => l.Id == serviceID);
                        if (model != null)
                        {
                            selects.Add(model);
                        }
                    }
                    listBox.SelectedItems.Clear();
                    if (selects.Count > 0)
                    {
                        foreach (var item in selects)
                        {
                            this.listBox.SelectedItems.Add(item);
                        }
                    }


                    this.listBox.IsEnabled = true;
                }
                else
                {
                    // With no stored hidden ids, every channel starts selected.
                    this.listBox.SelectAll();
                }
            }
        }

        public HualeiSystemChannel[] SelectedItems
        {
            get
            {
                // Copies the current selection into a new array on each read.
                return listBox.SelectedItems.Cast<HualeiSystemChannel>().ToArray();
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Any selected channel is enough to close with true. Otherwise a message asks for a
            // choice, and the dialog stays open.
            if(listBox.SelectedItem != null)
            {
                DialogResult = true;
                return;
            }
            ControlLibrary.MessageBoxHelper.ShowMessage(Lang.NoSelectOption);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void SelectALL_Click(object sender, RoutedEventArgs e)
        {
            listBox.SelectAll();
            // HideCount is the number of items left unselected: 10 items with 7 selected give 3.
            HideCount = listBox.Items.Count - listBox.SelectedItems.Count;
        }

        private void InvertSelect_Click(object sender, RoutedEventArgs e)
        {
            // Each item's selection is flipped, so selected items become unselected and the rest
            // become selected.
            foreach (var item in listBox.Items)
            {
                if (listBox.SelectedItems.Contains(item))
                {
                    listBox.SelectedItems.Remove(item);
                }
                else
                {
                    listBox.SelectedItems.Add(item);
                }
            }
            HideCount = listBox.Items.Count - listBox.SelectedItems.Count;
        }
        private int hideCount;
        public int HideCount
        {
            get
            {
                return hideCount;
            }
            set
            {
                if (hideCount != value)
                {
                    hideCount = value;
                    OnPropertyChanged("HideCount");
                }

            }
        }


        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Recomputes the same unselected count as the button handlers, this time when a
            // checkbox is checked.
            HideCount = listBox.Items.Count - listBox.SelectedItems.Count;
        }
    }
}
