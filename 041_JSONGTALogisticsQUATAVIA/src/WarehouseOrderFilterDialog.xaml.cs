/*
 * A dialog that lists shipping channels for multi-selection and reports the chosen ones through
 * SelectedItems after OK. In hidden mode, the constructor shows the select-all and invert buttons
 * and pre-selects every channel whose code is not among the hidden codes. HideCount holds the
 * number of unselected channels. It starts from the hidden-code count and is refreshed by the
 * button and checkbox handlers.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    ///过滤发货渠道
    /// </summary>
    public partial class WarehouseOrderFilterDialog : BaseWindow, INotifyPropertyChanged
    {
        public WarehouseOrderFilterDialog(List<QUATAVIABusiness> itemsSource, bool isHidden, string[] hiddenLogistics = null)
        {
            InitializeComponent();

            this.listBox.ItemsSource = itemsSource;

            // This starting count is the number of hidden codes passed in, including any that
            // match no listed channel.
            this.HideCount = hiddenLogistics == null ? 0 : hiddenLogistics.Length;
            if (isHidden)
            {
                this.Title = "请勾选要显示的发货渠道";
                this.btnInvertSelect.Visibility = System.Windows.Visibility.Visible;
                this.btnSelectALL.Visibility = System.Windows.Visibility.Visible;
                this.txtShowCount.Visibility = System.Windows.Visibility.Visible;
                // With no hidden codes, the else branch selects every channel instead.
                if (hiddenLogistics != null && hiddenLogistics.Count() > 0)
                {
                    // The toggle loop leaves the codes found in exactly one of the two sets.
                    // Example: channels A, B, C and hidden [B] go [B] → [B, A] → [A] → [A, C], so
                    // A and C end up selected.
                    List<string> selectCodes = hiddenLogistics.ToList();

                    foreach (var item in itemsSource)
                    {
                        if (selectCodes.Contains(l => l == item.Code)) selectCodes.Remove(item.Code);
                        else selectCodes.Add(item.Code);
                    }

                    List<QUATAVIABusiness> newsource = new List<QUATAVIABusiness>();
                    foreach (var serviceID in selectCodes)
                    {
                        // Hidden codes with no matching channel stay in the list, but find nothing
                        // here and are skipped.
                        QUATAVIABusiness service = itemsSource.FirstOrDefault(l => l.Code == serviceID);
                        if (service != null) newsource.Add(service);
                    }
                    this.listBox.SelectedItems.Clear();
                    if (newsource.Count > 0)
                    {
                        foreach (var service in newsource)
                        {
                            this.listBox.SelectedItems.Add(service);
                        }
                    }

                    this.listBox.IsEnabled = true;
                }
                else this.listBox.SelectAll();
            }
        }

        /// <summary>
        /// Casts each selected row back to QUATAVIABusiness; the rows come from itemsSource, so
        /// they are of that type.
        /// </summary>
        public QUATAVIABusiness[] SelectedItems { get { return listBox.SelectedItems.Cast<QUATAVIABusiness>().ToArray(); } }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is non-null when at least one row is selected; otherwise a message is
            // shown and the dialog stays open.
            if (listBox.SelectedItem != null)
            {
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(Lang.NoSelectOption);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void SelectALL_Click(object sender, RoutedEventArgs e)
        {
            this.listBox.SelectAll();

            // With every row selected this gives 0.
            this.HideCount = this.listBox.Items.Count - this.listBox.SelectedItems.Count;
        }

        private void InvertSelect_Click(object sender, RoutedEventArgs e)
        {
            // Each row's state is flipped, so HideCount becomes the old selected count. For
            // example, 5 rows with 2 selected go to 3 selected and HideCount 2.
            foreach (var item in this.listBox.Items)
            {
                if (this.listBox.SelectedItems.Contains(item)) this.listBox.SelectedItems.Remove(item);
                else this.listBox.SelectedItems.Add(item);
            }

            this.HideCount = this.listBox.Items.Count - this.listBox.SelectedItems.Count;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Kept as a field so NonSerialized can apply, leaving subscribers out of binary
        /// serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private int hideCount;
        public int HideCount
        {
            get { return hideCount; }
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
            // Uses the same formula as the buttons: 5 rows with 2 selected give HideCount 3.
            this.HideCount = this.listBox.Items.Count - this.listBox.SelectedItems.Count;
        }
    }
}
