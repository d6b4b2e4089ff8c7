/*
 * Shows a list of choices and lets the user pick which ones to show, then returns the picked items
 * through SelectedItems. With isHidden set, the constructor changes the title, reveals the
 * select-all and invert buttons and the count, and preselects every item whose value is not among
 * the hidden values. HideCount holds the number of items left unselected and raises
 * PropertyChanged so the count display follows it. The select-all, invert and checkbox handlers
 * each recompute it after the selection changes. OK closes the dialog only when at least one item
 * is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.QFH
{
    public partial class WarehouseOrderFilterDialog : BaseWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event; [NonSerialized]
        /// keeps handlers out of any serialization of the window.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public WarehouseOrderFilterDialog(List<MyTypes> itemsSource, bool isHidden, string[] hiddenLogistics = null)
        {
            InitializeComponent();

            this.listBox.ItemsSource = itemsSource;
            // The count starts as the number of hidden values passed in, not as a count taken from
            // the selection.
            this.HideCount = hiddenLogistics == null ? 0 : hiddenLogistics.Length;

            // Without isHidden, nothing is preselected and the extra buttons and the count keep
            // their XAML settings.
            if (isHidden)
            {
                this.Title = "请勾选要显示的发货渠道";
                this.btnInvertSelect.Visibility = Visibility.Visible;
                this.btnSelectALL.Visibility = Visibility.Visible;
                this.txtShowCount.Visibility = Visibility.Visible;
                if (hiddenLogistics != null && hiddenLogistics.Count() > 0)
                {
                    // Toggles each item's value against a copy of the hidden list: a hidden value
                    // is removed and any other value is added. Example: items A, B, C with hidden
                    // [B] give [B, A], then [A], then [A, C].
                    var list = hiddenLogistics.ToList();
                    foreach (var item in itemsSource)
                    {
                        if (list.Contains(l => l == item.Value))
                        {
                            list.Remove(item.Value);
                            continue;
                        }
                        list.Add(item.Value);
                    }
                    // Maps the remaining values back to items in list order. Hidden values with no
                    // matching item are still in the list and are skipped here because
                    // FirstOrDefault returns null.
                    var newSource = new List<MyTypes>();
                    foreach (var serviceID in list)
                    {
                        var service = itemsSource.FirstOrDefault(l => l.Value == serviceID);
                        if (service != null)
                        {
                            newSource.Add(service);
                        }
                    }
                    this.listBox.SelectedItems.Clear();
                    if (newSource.Count > 0)
                    {
                        foreach (var item in newSource)
                        {
                            this.listBox.SelectedItems.Add(item);
                        }
                    }
                    this.listBox.IsEnabled = true;
                }
                else
                {
                    // No hidden values means every item starts selected.
                    this.listBox.SelectAll();
                }
            }
        }

        public MyTypes[] SelectedItems
        {
            get
            {
                // Read after the dialog closes; holds the selection in the order the ListBox keeps
                // it.
                return this.listBox.SelectedItems.Cast<MyTypes>().ToArray();
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is non-null exactly when at least one item is selected.
            if (this.listBox.SelectedItem != null)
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
            // After SelectAll this is normally 0.
            HideCount = listBox.Items.Count - listBox.SelectedItems.Count;
        }

        private void InvertSelect_Click(object sender, RoutedEventArgs e)
        {
            // Flips each item: selected items are removed from the selection and the others are
            // added.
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
            HideCount = listBox.Items.Count - listBox.SelectedItems.Count;
        }

        private int hideCount;
        public int HideCount
        {
            get { return hideCount; }
            set
            {
                // Notifies only on a real change, so recomputing the same count raises nothing.
                if (hideCount != value)
                {
                    hideCount = value;
                    OnPropertyChanged("HideCount");
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Recomputes the unselected count from the ListBox when the checkbox event fires.
            HideCount = listBox.Items.Count - listBox.SelectedItems.Count;
        }
    }
}
