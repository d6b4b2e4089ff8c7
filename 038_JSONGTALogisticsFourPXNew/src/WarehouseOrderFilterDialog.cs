/*
 * Lets the user pick shipping channels from a list and returns them through SelectedItems after
 * OK. In hidden mode it shows select-all, invert and count controls. It also preselects every
 * channel whose code is not in hiddenLogistics. HideCount holds the number of unselected rows and
 * raises PropertyChanged so that the count display can bind to it. Each selection handler
 * recomputes it as the number of items minus the number selected.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.FourPXNew;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// WarehouseOrderFilterDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseOrderFilterDialog : BaseWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// 隐藏总数
        /// </summary>
        private int hideCount = 0;

        /// <summary>
        /// INotifyPropertyChanged 成员
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 当有属性更改时发生
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// 引发 PropertyChanged 事件
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public WarehouseOrderFilterDialog(List<Channel> itemsSource, bool isHidden, string[] hiddenLogistics = null)
        {
            InitializeComponent();

            this.listBox.ItemsSource = itemsSource;

            // Starts as the number of hidden codes passed in, which may include codes with no
            // matching channel; the handlers later replace it with the real unselected count.
            this.HideCount = hiddenLogistics == null ? 0 : hiddenLogistics.Length;

            if (isHidden)
            {
                this.Title = "请勾选要显示的发货渠道";
                this.btnInvertSelect.Visibility = Visibility.Visible;
                this.btnSelectALL.Visibility = Visibility.Visible;
                this.txtShowCount.Visibility = Visibility.Visible;
                #region 初始化
                if (hiddenLogistics != null && hiddenLogistics.Count() > 0)
                {
                    // The loop toggles each channel's code in this list: hidden codes are removed
                    // and all other codes are added. For channels A, B and C and hidden codes B
                    // and X, the list goes B,X → B,X,A → X,A → X,A,C.
                    var items = hiddenLogistics.ToList();
                    foreach (var p in itemsSource)
                    {
                        if (items.Contains(l => l == p.Code))
                        {
                            items.Remove(p.Code);
                        }
                        else
                        {
                            items.Add(p.Code);
                        }
                    }

                    var displayed = new List<Channel>();
                    foreach (var serviceID in items)
                    {
                        // Codes with no matching channel, such as X above, are skipped here, so A
                        // and C end up selected.
                        var name = itemsSource.FirstOrDefault(l => l.Code == serviceID);
                        if (name != null)
                            displayed.Add(name);
                    }

                    listBox.SelectedItems.Clear();
                    if (displayed.Count > 0)
                    {
                        foreach (var e in displayed)
                        {
                            listBox.SelectedItems.Add(e);
                        }
                    }
                    listBox.IsEnabled = true;
                }
                else
                {
                    // With no hidden codes, every channel starts selected.
                    listBox.SelectAll();
                }
                #endregion
            }
        }
        /// <summary>
        /// 获取选中项
        /// </summary>

        public Channel[] SelectedItems
        {
            get
            {
                // Casts each selected row back to Channel, in the ListBox's selection order.
                return listBox.SelectedItems.Cast<Channel>().ToArray();
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is non-null whenever at least one row is selected, so OK closes the
            // dialog only when the selection is not empty.
            if (listBox.SelectedItem != null)
            {
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(Lang.NoSelectOption);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window closes it, so no explicit Close call is
            // needed here.
            this.DialogResult = false;
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectALL_Click(object sender, RoutedEventArgs e)
        {
            this.listBox.SelectAll();
            // After select-all the count is normally zero, but it is still computed from the list
            // rather than set directly.
            this.HideCount = this.listBox.Items.Count - this.listBox.SelectedItems.Count;
        }

        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvertSelect_Click(object sender, RoutedEventArgs e)
        {
            // Iterates Items while changing only SelectedItems, so each row's selection flips
            // once. For five rows with two selected, three end up selected and HideCount becomes
            // 2.
            foreach (var item in this.listBox.Items)
            {
                if (this.listBox.SelectedItems.Contains(item))
                {
                    this.listBox.SelectedItems.Remove(item);
                }
                else
                {
                    this.listBox.SelectedItems.Add(item);
                }
            }
            this.HideCount = this.listBox.Items.Count - this.listBox.SelectedItems.Count;
        }
        /// <summary>
        /// 隐藏总数
        /// </summary>
        public int HideCount
        {
            get
            {
                return this.hideCount;
            }
            set
            {
                // Assigning the current value raises no notification.
                if (this.hideCount != value)
                {
                    this.hideCount = value;
                    this.OnPropertyChanged("HideCount");
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the count in step whenever a row's check box changes.
            this.HideCount = this.listBox.Items.Count - this.listBox.SelectedItems.Count;
        }
    }
}
