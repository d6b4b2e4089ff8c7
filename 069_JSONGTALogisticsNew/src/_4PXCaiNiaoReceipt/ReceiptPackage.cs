/*
 * Runs a dialog in which the user marks packages of a shipment for removal. The nested ViewModel
 * keeps two observable lists: Packages holds the ones still kept and RemovePackages holds the ones
 * moved out, and RemovePackage moves an item from the first to the second. Changing SearchText
 * calls back into the window to refresh the list view, which runs listView_Filter again against
 * the new text. OK sets DialogResult to true, after a confirmation when something was removed. The
 * caller then reads the removed set through GetRemovePackages.
 */
namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    using JSON.GTA.BLL;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using JSON.GTA.Entity.FourPXBig;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ReceiptPackage : BaseWindow
    {
        /// <summary>
        /// Keeps a reference to its owning window so that a change to the search text can trigger a
        /// refresh of that window's list view.
        /// </summary>
        private class ViewModel  : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// 当属性更改时发生.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    this._propertyChanged += value;
                }
                remove
                {
                    this._propertyChanged -= value;
                }
            }

            /// <summary>
            /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public ViewModel(ReceiptPackage owner, FourPXPackageRecord[] records)
            {
                // The kept list starts as a copy of the given array, and the removed list starts
                // empty.
                this.Packages = new System.Collections.ObjectModel.ObservableCollection<FourPXPackageRecord>(records);
                this.RemovePackages = new System.Collections.ObjectModel.ObservableCollection<FourPXPackageRecord>();
                this.Owner = owner;
            }

            public System.Collections.ObjectModel.ObservableCollection<FourPXPackageRecord> Packages { get; private set; }

            public System.Collections.ObjectModel.ObservableCollection<FourPXPackageRecord> RemovePackages { get; private set; }

            internal void RemovePackage(FourPXPackageRecord package)
            {
                // Remove returns false when the item is not in Packages, which includes null or an
                // item already removed. So clicking remove twice on the same package adds it to
                // RemovePackages only once.
                if (this.Packages.Remove(package))
                {
                    this.RemovePackages.Add(package);
                }
            }
            public ReceiptPackage Owner { get; private set; }

            private string _searchText = null;

            public string SearchText
            {
                get
                {
                    return this._searchText;
                }
                set
                {
                    if (this._searchText != value)
                    {
                        this._searchText = value;
                        OnPropertyChanged("SearchText");
                        // Refresh makes the list view run listView_Filter again with the new text,
                        // so the visible rows follow what is typed.
                        this.Owner.OnRefresh();
                    }
                }
            }
        }

        private readonly ViewModel _viewModel;
        public ReceiptPackage(FourPXPackageRecord[] packages)
        {
            // An empty array is rejected with the same exception as a null one, so the dialog
            // always starts with at least one package.
            if (packages == null || packages.Length == 0)
            {
                throw new ArgumentNullException("packages");
            }

            this.InitializeComponent();
            // The ViewModel is given this window as its owner, which is what lets SearchText call
            // OnRefresh.
            this.DataContext = this._viewModel = new ViewModel(this, packages);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Sorts on IsSubmitted in descending order, so submitted packages (true) appear above
            // the ones not yet submitted (false).
            this.listView.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("IsSubmitted", System.ComponentModel.ListSortDirection.Descending));
        }

        protected void OnRefresh()
        {
            this.listView.Refresh();
        }

        public FourPXPackageRecord[] GetRemovePackages()
        {
            // Returns a snapshot array, so later changes to the collection do not reach the
            // caller.
            return this._viewModel.RemovePackages.ToArray();
        }

        private void Remove_Click( object sender,  RoutedEventArgs e )
        {
            // If the sender is not a Hyperlink or its parameter is not a package record, null is
            // passed on and RemovePackage leaves both lists unchanged.
            FourPXPackageRecord package = (sender as System.Windows.Documents.Hyperlink)?.CommandParameter as FourPXPackageRecord;
            this._viewModel.RemovePackage(package);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // When nothing was marked, the dialog closes without asking. Otherwise the prompt
            // shows the count, and when Packages is empty it adds a warning that removing every
            // package amounts to removing the whole shipment. For example, 3 removed and 0 left
            // gives the count 3 plus that warning.
            if (this._viewModel.RemovePackages.Count == 0 || MessageBoxHelper.Confirm(string.Format("确定移除 {0} 个包裹{1}？", this._viewModel.RemovePackages.Count, this._viewModel.Packages.Count == 0 ? "，<b>移除全部包裹相当于移除当前发货单</b>" : "")))
            {
                this.DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// A blank search accepts every row. Otherwise a row is kept when the text occurs, ignoring
        /// case, in PackagerID, OrderNumber or the text of OrderID. For example, "ab" matches a
        /// PackagerID of "XAB1". A null PackagerID counts as no match through the -1 fallback.
        /// </summary>
        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this._viewModel.SearchText))
            {
                e.Accepted = true;
                return;
            }
            var package = e.Item as FourPXPackageRecord;
            e.Accepted = package != null && ((package.PackagerID?.IndexOf(this._viewModel.SearchText, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0 || package.OrderNumber.IndexOf(this._viewModel.SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0 || package.OrderID.ToString().IndexOf(this._viewModel.SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private void SelectAll_Click( object sender,  RoutedEventArgs e)
        {
            this.listView.SelectAll();
        }

        private void RemoveSelect_Click( object sender,  RoutedEventArgs e)
        {
            // Asks for confirmation only when the list reports a selection, then moves each
            // selected package through RemovePackage.
            if (this.listView.CheckIsSelected())
            {
                var packages = this.listView.GetSelectedItems<FourPXPackageRecord>();
                if (MessageBoxHelper.Confirm(string.Format("确定移除选中 {0} 笔包裹？", packages.Count())))
                {
                    foreach (var item in packages)
                    {
                        this._viewModel.RemovePackage(item);
                    }
                }
            }
        }
    }
}
