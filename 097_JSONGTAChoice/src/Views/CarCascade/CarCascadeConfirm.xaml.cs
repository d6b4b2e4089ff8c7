/*
 * Shows a dialog that collects vehicle-model rows and groups them into four flat navigation lists:
 * country, make, model and year. Each child navigation points back to its Parent. The nested view
 * model gets rows in one of two ways: it maps saved CarCascadeData, or it opens a CarCascadeAdd
 * dialog. It then rebuilds the navigations with Convert on ThreadProxy while IsWaiting is raised.
 * The window's commands select, invert, filter and delete through those shared collections, and
 * each ends by recounting selected rows. The confirm button returns selected rows through
 * CarmodelFindbytecids; other buttons publish products or save the rows as a template.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace JSON.GTA.Choice.Views.CarCascade
{
    /// <summary>
    /// CarCascadeConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class CarCascadeConfirm : BaseWindow
    {
        #region CarCascadeConfirmViewModel
        /// <summary>
        /// Bound as the window's DataContext and used as the single store for the row list, the
        /// four navigation collections and the wait, search and selection flags.
        /// </summary>
        private class CarCascadeConfirmViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Owning window, used for FindResource when a search option changes so the filtered
            /// list view can be refreshed.
            /// </summary>
            private CarCascadeConfirm Own;

            /// <summary>
            /// Shop handed on to the CarCascadeAdd and CarCascadePublishProduct dialogs.
            /// </summary>
            public OnlineShop Shop;

            /// <summary>
            /// 判断是否是删除属性的方法 ture为删除，false为添加
            /// </summary>
            public bool IsDelete;

            /// <summary>
            /// Set to true only by the product-update constructor; the saved-data constructor
            /// leaves it false.
            /// </summary>
            public bool IsBatch
            {
                get { return _isBatch; }
                set
                {
                    if (_isBatch != value)
                    {
                        _isBatch = value;
                        OnPropertyChanged("IsBatch");
                    }
                }
            }

            private bool _isBatch;

            /// <summary>
            /// 需要更新的part数据
            /// </summary>
            public AliProductItem[] AliProductItems;

            /// <summary>
            /// Setting a positive value also switches IsNonsupportProduct to "Visible"; the setter
            /// never moves it back to "Collapsed".
            /// </summary>
            public int NonsupportProduct
            {
                get { return _nonsupportProduct; }
                set
                {
                    if (_nonsupportProduct != value)
                    {
                        _nonsupportProduct = value;
                        OnPropertyChanged("NonsupportProduct");
                        if (NonsupportProduct > 0)
                        {
                            IsNonsupportProduct = "Visible";
                        }
                    }
                }
            }
            /// <summary>
            /// Visibility given as a string, starting at "Collapsed" through its backing field.
            /// </summary>
            public string IsNonsupportProduct
            {
                get { return _isNonsupportProduct; }
                set
                {
                    if (_isNonsupportProduct != value)
                    {
                        _isNonsupportProduct = value;
                        OnPropertyChanged("IsNonsupportProduct");
                    }
                }
            }

            private string _isNonsupportProduct = "Collapsed";

            private int _nonsupportProduct;

            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// Handlers are stored in the explicit delegate field, and OnPropertyChanged raises
            /// them only when at least one is attached.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Every row gathered so far, selected or not; the navigation lists are rebuilt from it
            /// by Convert, and template saving reads it directly.
            /// </summary>
            private List<CarmodelFindbytecidsDataSourceList> _selectModelDatas = new List<CarmodelFindbytecidsDataSourceList>();

            /// <summary>
            /// Year navigations are the leaves: only they carry DataSourceLists, and selection
            /// counts and results are read from them.
            /// </summary>
            private ObservableCollection<NewNavigation> _yearNavigations;

            private ObservableCollection<NewNavigation> _countryNavigations;

            private ObservableCollection<NewNavigation> _makeNavigations;

            private ObservableCollection<NewNavigation> _modelNavigations;

            /// <summary>
            /// 用于显示搜索后勾中的车型数量的
            /// </summary>
            private int _yearNavigationsSelectedCount;

            /// <summary>
            /// 车型列表数据，供输入界面读取
            /// </summary>
            public ObservableCollection<NewNavigation> YearNavigations
            {
                get { return _yearNavigations; }
                set
                {
                    if (_yearNavigations != value)
                    {
                        _yearNavigations = value;
                        OnPropertyChanged("YearNavigations");
                    }
                }
            }

            public List<CarmodelFindbytecidsDataSourceList> SelectModelDatas
            {
                get { return _selectModelDatas; }
                set
                {
                    if (_selectModelDatas != value)
                    {
                        _selectModelDatas = value;
                        OnPropertyChanged("SelectModelDatas");
                    }
                }
            }

            public ObservableCollection<NewNavigation> CountryNavigations
            {
                get { return _countryNavigations; }
                set
                {
                    if (_countryNavigations != value)
                    {
                        _countryNavigations = value;
                        OnPropertyChanged("CountryNavigations");
                    }
                }
            }

            public ObservableCollection<NewNavigation> MakeNavigations
            {
                get { return _makeNavigations; }
                set
                {
                    if (_makeNavigations != value)
                    {
                        _makeNavigations = value;
                        OnPropertyChanged("MakeNavigations");
                    }
                }
            }

            public ObservableCollection<NewNavigation> ModelNavigations
            {
                get { return _modelNavigations; }
                set
                {
                    if (_modelNavigations != value)
                    {
                        _modelNavigations = value;
                        OnPropertyChanged("ModelNavigations");
                    }
                }
            }

            /// <summary>
            /// 获取年份信息选中的数量
            /// </summary>
            public int YearNavigationsSelectedCount
            {
                get { return _yearNavigationsSelectedCount; }
                set
                {
                    if (_yearNavigationsSelectedCount != value)
                    {
                        _yearNavigationsSelectedCount = value;
                        OnPropertyChanged("YearNavigationsSelectedCount");
                    }
                }
            }
            /// <summary>
            /// Turning waiting off also clears WaitMessage, so a stale message is not shown next
            /// time.
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");

                        if (!_isWaiting)
                        {
                            WaitMessage = null;
                        }
                    }
                }
            }
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            private bool _isWaiting;

            private string _waitMessage;

            /// <summary>
            /// Runs on ThreadProxy from SaveTemplate_Click; the rows passed in are the selected
            /// ones only.
            /// </summary>
            public void SaveTemplate(CarmodelFindbytecidsDataSourceList[] carCascadeDatas, string title)
            {
                CarCascadeBLL.InsertOrUpdateTemp(new CarCascadeTemp(title, carCascadeDatas));
            }

            /// <summary>
            /// Removes each make whose Parent is the given country, then cascades to that make's
            /// models and years. ToArray snapshots the matches so the collection can be changed
            /// inside the loop.
            /// </summary>
            public void MakeNavigationsRemove(NewNavigation pa)
            {
                foreach (NewNavigation model in MakeNavigations.Where(i => i.Parent == pa).ToArray())
                {
                    MakeNavigations.Remove(model);
                    ModelNavigationsRemove(model);
                }
            }

            /// <summary>
            /// Same cascade one level down: removes the models under a make, then their years.
            /// </summary>
            public void ModelNavigationsRemove(NewNavigation pa)
            {
                foreach (NewNavigation model in ModelNavigations.Where(i => i.Parent == pa).ToArray())
                {
                    ModelNavigations.Remove(model);
                    YearNavigationsRemove(model);
                }
            }

            /// <summary>
            /// Bottom of the cascade; removing a year navigation leaves its rows in
            /// SelectModelDatas.
            /// </summary>
            public void YearNavigationsRemove(NewNavigation pa)
            {
                foreach (NewNavigation model in YearNavigations.Where(i => i.Parent == pa).ToArray())
                {
                    YearNavigations.Remove(model);
                }
            }

            /// <summary>
            /// Read by CollectionViewSource_Filter; typing refreshes the view through
            /// SearchText_TextChanged rather than through this setter.
            /// </summary>
            public string NavigationSearchText { get { return _navigationSearchText; } set { if (_navigationSearchText != value) { _navigationSearchText = value; OnPropertyChanged("NavigationSearchText"); } } }
            private string _navigationSearchText;

            /// <summary>
            /// When true, the search text is split on spaces into several terms. Changing it
            /// re-runs the filter by refreshing the view of the window's "CollectionViewSource"
            /// resource.
            /// </summary>
            public bool SearchMulti { get { return _searchMulti; } set { if (_searchMulti != value) { _searchMulti = value; OnPropertyChanged("SearchMulti"); (Own.FindResource("CollectionViewSource") as CollectionViewSource)?.View?.Refresh(); } } }
            private bool _searchMulti;

            /// <summary>
            /// Passed to NewNavigation.Search on every filter pass; changing it refreshes the same
            /// view so the filter runs again.
            /// </summary>
            public bool AlwaysShowSelected { get { return _alwaysShowSelected; } set { if (_alwaysShowSelected != value) { _alwaysShowSelected = value; OnPropertyChanged("AlwaysShowSelected"); (Own.FindResource("CollectionViewSource") as CollectionViewSource)?.View?.Refresh(); } } }
            private bool _alwaysShowSelected;

            /// <summary>
            /// Counts selected rows in each year's DisplayDataSourceLists rather than
            /// DataSourceLists, so the total follows what the current search leaves shown.
            /// </summary>
            public void YearNavigationsSelectedCountconvert()
            {
                YearNavigationsSelectedCount = YearNavigations.Sum(o => o.DisplayDataSourceLists.Where(u => u.IsSelected).Count());
            }

            /// <summary>
            /// Rebuilds all four navigation lists from SelectModelDatas and replaces the bound
            /// collections. Every row is reset to selected, so deselections made before a rebuild
            /// do not survive it.
            /// </summary>
            public void Convert()
            {
                List<NewNavigation> countryNavigations = new List<NewNavigation>();
                List<NewNavigation> makeNavigations = new List<NewNavigation>();
                List<NewNavigation> modelNavigations = new List<NewNavigation>();
                List<NewNavigation> yearNavigations = new List<NewNavigation>();
                // The groups are nested, so a make name that appears under two countries becomes
                // two separate make navigations. Each list keeps the order in which keys first
                // appear.
                foreach (var g in SelectModelDatas.GroupBy(o => o.Country))
                {
                    // Count is the number of rows under the node. Example: two US/Ford/F-150/2010
                    // rows and one US/Ford/F-150/2011 row give the US, Ford and F-150 nodes a
                    // Count of 3, and the two year nodes 2 and 1.
                    NewNavigation model = new NewNavigation() { Title = g.FirstOrDefault().Country, Count = g.Count() };
                    foreach (var g1 in g.GroupBy(o => o.Make))
                    {
                        NewNavigation model1 = new NewNavigation() { Title = g1.FirstOrDefault().Make, Parent = model, Count = g1.Count() };
                        foreach (var g2 in g1.GroupBy(o => o.Model))
                        {
                            NewNavigation model2 = new NewNavigation() { Title = g2.FirstOrDefault().Model, Parent = model1, Count = g2.Count() };
                            foreach (var g3 in g2.GroupBy(o => o.Year))
                            {
                                // Only year nodes get DataSourceLists, holding the rows of that
                                // exact country, make, model and year.
                                NewNavigation model3 = new NewNavigation() { Title = g3.FirstOrDefault().Year, Parent = model2, Count = g3.Count(), DataSourceLists = g3.ToArray() };
                                foreach (var a in g3)
                                {
                                    // Each row is linked to its year node and marked selected, so
                                    // a fresh tree starts fully selected.
                                    a.Parent = model3;
                                    a.IsSelected = true;
                                }
                                // SelectedQty starts equal to Count, matching the rows just marked
                                // selected.
                                model3.SelectedQty = g3.Count();
                                yearNavigations.Add(model3);
                            }
                            modelNavigations.Add(model2);
                        }
                        makeNavigations.Add(model1);
                    }
                    countryNavigations.Add(model);
                }
                // New collections are assigned through the setters so bindings receive change
                // notifications for the whole list.
                CountryNavigations = new ObservableCollection<NewNavigation>(countryNavigations);
                MakeNavigations = new ObservableCollection<NewNavigation>(makeNavigations);
                ModelNavigations = new ObservableCollection<NewNavigation>(modelNavigations);
                YearNavigations = new ObservableCollection<NewNavigation>(yearNavigations);
                // Recount once the year list exists; with the example above the total is 3.
                YearNavigationsSelectedCountconvert();
            }

            /// <summary>
            /// Product-update entry: keeps the delete flag, the target products and the shop, then
            /// immediately opens the add dialog to gather rows.
            /// </summary>
            public CarCascadeConfirmViewModel(bool isDelete, AliProductItem[] oldaliProductItems, AliProductItem[] aliProductItems, CarCascadeConfirm own, OnlineShop shop)
            {
                IsDelete = isDelete;

                IsBatch = true;
                AliProductItems = aliProductItems;

                Own = own;
                Shop = shop;

                // Number of products dropped from the original list. For example, 10 old and 7 new
                // items give 3, which also makes IsNonsupportProduct "Visible".
                NonsupportProduct = oldaliProductItems.Length - aliProductItems.Length;

                AddCarCascade_Click();
            }

            /// <summary>
            /// Asks for rows on ThreadProxy through AddCarCascadeClick, then merges them into
            /// SelectModelDatas and rebuilds the navigations. An error shows its message and
            /// nothing changes.
            /// </summary>
            public void AddCarCascade_Click()
            {
                ThreadProxy.Execute<bool, List<CarmodelFindbytecidsDataSourceList>>(AddCarCascadeClick, false, addResult =>
                {
                    if (addResult.HasError)
                    {
                        MessageBoxHelper.ShowMessage(addResult.Error.Message);
                        return;
                    }

                    var result = addResult.Result as List<CarmodelFindbytecidsDataSourceList>;
                    // A cancelled add dialog returns an empty list, which fails
                    // IsEmptyAndGreaterThanZero and leaves the current data as it is.
                    if (result.IsEmptyAndGreaterThanZero())
                    {
                        SelectModelDatas.AddRange(result);
                        // Rows already held come first, so on a duplicate Afid the earlier row is
                        // kept and the new copy is dropped.
                        SelectModelDatas = SelectModelDatas.DistinctBy(i => i.Afid).ToList();
                        IsWaiting = true;
                        // Rebuild on ThreadProxy behind the waiting flag, which is lowered in the
                        // callback whether or not Convert failed.
                        ThreadProxy.Execute(Convert, (convertResult) =>
                        {
                            IsWaiting = false;
                            if (convertResult.HasError)
                            {
                                MessageBoxHelper.ShowMessage(convertResult.Error.Message);
                            }
                        });
                    }
                });
            }

            /// <summary>
            /// Shows CarCascadeAdd modally and returns its rows, or an empty list if the dialog is
            /// not confirmed. The aaaa argument is only passed along on the dispatcher re-call.
            /// </summary>
            public List<CarmodelFindbytecidsDataSourceList> AddCarCascadeClick(bool aaaa)
            {
                // A window must be created on the UI thread, so off that thread the method calls
                // itself again through Dispatcher.Invoke and returns that result.
                if (Application.Current.IsUIThread())
                {
                    var Own = new CarCascadeAdd(this.Shop);
                    if ((Own.ShowDialog() == true))
                    {
                        return Own.CarmodelFindbytecids;
                    }

                    return new List<CarmodelFindbytecidsDataSourceList>();
                }

                return Application.Current.Dispatcher.Invoke(new Func<bool, List<CarmodelFindbytecidsDataSourceList>>(AddCarCascadeClick), aaaa) as List<CarmodelFindbytecidsDataSourceList>;
            }

            /// <summary>
            /// Saved-data entry: IsDelete, IsBatch and AliProductItems keep their defaults here.
            /// </summary>
            public CarCascadeConfirmViewModel(CarCascadeData[] carCascadeDatas, CarCascadeConfirm own, OnlineShop shop)
            {
                Own = own;
                Shop = shop;

                // Saved entries are copied into fresh rows marked selected. With nothing saved,
                // the add dialog opens instead.
                if (carCascadeDatas.IsEmptyAndGreaterThanZero())
                {
                    var selectModelDatas = new List<CarmodelFindbytecidsDataSourceList>();
                    foreach (var carCascadeData in carCascadeDatas)
                    {
                        selectModelDatas.Add(new CarmodelFindbytecidsDataSourceList()
                        {
                            Afid = carCascadeData.Afid,
                            CarType = carCascadeData.CarType,
                            Country = carCascadeData.Country,
                            Engine = carCascadeData.Engine,
                            IsSelected = true,
                            Make = carCascadeData.Make,
                            Model = carCascadeData.Model,
                            Trim = carCascadeData.Trim,
                            Year = carCascadeData.Year
                        });
                    }
                    // The list is replaced instead of appended to, since this constructor starts
                    // from nothing.
                    SelectModelDatas = selectModelDatas;

                    IsWaiting = true;
                    ThreadProxy.Execute(Convert, (result) =>
                    {
                        IsWaiting = false;
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                    });
                }
                else
                {
                    // Same path as the product-update constructor when there is no saved data.
                    AddCarCascade_Click();
                }
            }
        }

        #endregion

        /// <summary>
        /// Same instance as DataContext; the event handlers reach the data through this field.
        /// </summary>
        CarCascadeConfirmViewModel viewModel;

        /// <summary>
        /// The view model is created after InitializeComponent, so XAML resources exist before the
        /// add dialog it opens returns.
        /// </summary>
        public CarCascadeConfirm(bool isDelete, AliProductItem[] oldaliProductItems, AliProductItem[] aliProductItems, OnlineShop shop)
        {
            InitializeComponent();
            DataContext = viewModel = new CarCascadeConfirmViewModel(isDelete, oldaliProductItems, aliProductItems, this, shop);
        }

        /// <summary>
        /// Opens with saved car-cascade rows, or with the add dialog when there are none.
        /// </summary>
        public CarCascadeConfirm(CarCascadeData[] carCascadeDatas, OnlineShop shop)
        {
            InitializeComponent();
            DataContext = viewModel = new CarCascadeConfirmViewModel(carCascadeDatas, this, shop);
        }

        /// <summary>
        /// A null parameter selects every row under every year; a NewNavigation parameter selects
        /// only that node's rows. The count is refreshed in both cases.
        /// </summary>
        private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses DataSourceLists, so rows hidden by the current search are selected too, though
            // the count includes only displayed rows.
            if (e.Parameter == null)
            {
                if (viewModel.YearNavigations.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in viewModel.YearNavigations)
                    {
                        foreach (var model in item.DataSourceLists)
                        {
                            model.IsSelected = true;
                        }
                    }
                    viewModel.YearNavigationsSelectedCountconvert();
                }
            }
            else if (e.Parameter is NewNavigation)
            {
                foreach (var model in (e.Parameter as NewNavigation).DataSourceLists)
                {
                    model.IsSelected = true;
                }
                viewModel.YearNavigationsSelectedCountconvert();
            }
        }

        /// <summary>
        /// Flips each row's IsSelected with the same scope as select-all: all years when the
        /// parameter is null, one node otherwise.
        /// </summary>
        private void Inverse_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                if (viewModel.YearNavigations.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in viewModel.YearNavigations)
                    {
                        foreach (var model in item.DataSourceLists)
                        {
                            model.IsSelected = !model.IsSelected;
                        }
                    }
                    viewModel.YearNavigationsSelectedCountconvert();
                }
            }
            else if (e.Parameter is NewNavigation)
            {
                foreach (var model in (e.Parameter as NewNavigation).DataSourceLists)
                {
                    model.IsSelected = !model.IsSelected;
                }
                viewModel.YearNavigationsSelectedCountconvert();
            }
        }

        /// <summary>
        /// Recount after a single checkbox changes a row's selection.
        /// </summary>
        private void Select_Click(object sender, RoutedEventArgs e)
        {
            viewModel.YearNavigationsSelectedCountconvert();
        }

        /// <summary>
        /// Decides per navigation item whether it stays visible. An item is kept when the box is
        /// blank, when its Name contains any term ignoring case, or when Search leaves it displayed
        /// rows.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var model = e.Item as NewNavigation;
            string[] str = null;
            // Search runs first with a null term array, before the text is checked, so it happens
            // on every pass, including when the box is blank.
            model.Search(str, viewModel.AlwaysShowSelected);

            if (!string.IsNullOrWhiteSpace(viewModel.NavigationSearchText))
            {
                if (viewModel.SearchMulti)
                {
                    // Example: "ford  f150" gives the terms "ford" and "f150"; RemoveEmptyEntries
                    // drops the empty piece left by the double space.
                    str = viewModel.NavigationSearchText?.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    // In single mode the whole trimmed text is one term, so "ford f150" must
                    // appear as written.
                    str = new string[] { viewModel.NavigationSearchText.Trim() };
                }

                // A name match accepts at once, so for that item the term-based Search below is
                // skipped and its display list stays as the null-term call left it.
                foreach (var t in str)
                {
                    if (model.Name.ToLower().Contains(t.ToLower()))
                    {
                        e.Accepted = true;
                        return;
                    }
                }
                // On no name match, the terms are applied to the item's rows, and the item is kept
                // only if some rows remain displayed.
                model.Search(str, viewModel.AlwaysShowSelected);

                if (model.DisplayDataSourceLists.IsEmptyAndGreaterThanZero())
                {
                    e.Accepted = true;
                    return;
                }
                else
                {
                    e.Accepted = false;
                    return;
                }
            }
            else
            {
                e.Accepted = true;
                return;
            }
        }

        /// <summary>
        /// Re-runs CollectionViewSource_Filter for every item after each edit to the search box.
        /// </summary>
        private void SearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            (this.FindResource("CollectionViewSource") as CollectionViewSource)?.View?.Refresh();
        }

        /// <summary>
        /// Finds which level the delete came from by comparing the source ListBox's ItemsSource
        /// with each collection. It removes that navigation and cascades to its descendants; rows
        /// stay in SelectModelDatas.
        /// </summary>
        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var pa = e.Parameter as NewNavigation;
            var itemsControl = e.Source as ListBox;
            if (itemsControl.ItemsSource.Equals(viewModel.CountryNavigations))
            {
                viewModel.CountryNavigations.Remove(pa);
                viewModel.MakeNavigationsRemove(pa);
            }
            else if (itemsControl.ItemsSource.Equals(viewModel.MakeNavigations))
            {
                viewModel.MakeNavigations.Remove(pa);
                viewModel.ModelNavigationsRemove(pa);
            }
            else if (itemsControl.ItemsSource.Equals(viewModel.ModelNavigations))
            {
                viewModel.ModelNavigations.Remove(pa);
                viewModel.YearNavigationsRemove(pa);
            }
            else if (itemsControl.ItemsSource.Equals(viewModel.YearNavigations))
            {
                viewModel.YearNavigations.Remove(pa);
            }
            // Recount, since the removed years' rows no longer add to the total.
            viewModel.YearNavigationsSelectedCountconvert();
        }

        /// <summary>
        /// 用于批量更新的
        /// </summary>
        public List<CarmodelFindbytecidsDataSourceList> CarmodelFindbytecids { get; set; }

        /// <summary>
        /// Collects the selected, displayed rows of every year into CarmodelFindbytecids and closes
        /// the dialog with a true result when the total is within the limit.
        /// </summary>
        private void determine_Click(object sender, RoutedEventArgs e)
        {
            CarmodelFindbytecids = new List<CarmodelFindbytecidsDataSourceList>();
            if (viewModel.YearNavigations.IsEmptyAndGreaterThanZero())
            {
                foreach (var model in viewModel.YearNavigations)
                {
                    // Rows hidden by the current search are not in DisplayDataSourceLists and so
                    // are left out of the result.
                    foreach (var data in model.DisplayDataSourceLists)
                    {
                        if (data.IsSelected)
                        {
                            CarmodelFindbytecids.Add(data);
                        }
                    }
                }
            }

            // Over 5000 rows, for example 5001, shows a message and keeps the dialog open.
            // CarmodelFindbytecids still holds the collected rows.
            if (CarmodelFindbytecids.Count() > 5000)
            {
                MessageBoxHelper.ShowMessage("OME最多为5000项,当前为" + CarmodelFindbytecids.Count() + "项");
                return;
            }

            // Setting DialogResult ends the modal ShowDialog call with true.
            base.DialogResult = true;
        }

        private void save_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false for the caller.
        /// </summary>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Hands the year navigations, product items, delete flag and shop to the publish dialog
        /// and waits for it to close.
        /// </summary>
        private void UpdateProduct_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.YearNavigations.IsEmptyAndGreaterThanZero())
            {
                var publishWindow = new CarCascadePublishProduct(viewModel.IsDelete, viewModel.AliProductItems, viewModel.YearNavigations, viewModel.Shop);
                publishWindow.ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择相应的车型库");
            }
        }

        /// <summary>
        /// Lets the user add more rows to the current set through the view model's add flow.
        /// </summary>
        private void AddCarCascade_Click(object sender, RoutedEventArgs e)
        {
            viewModel.AddCarCascade_Click();
        }

        /// <summary>
        /// Asks for a template name, then saves the selected rows on ThreadProxy and reports the
        /// outcome. A cancelled name prompt does nothing.
        /// </summary>
        private void SaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            var templateName = string.Empty;
            if (InputDialog.ShowInputDialog("模版名", ref templateName))
            {
                // Reads SelectModelDatas rather than the navigations, so selected rows whose
                // navigations were deleted are still included.
                if (!viewModel.SelectModelDatas.Where(i => i.IsSelected).IsEmptyAndGreaterThanZero())
                {
                    MessageBoxHelper.ShowMessage("请先选择好完整的车型库属性。");
                }
                else if (viewModel.SelectModelDatas?.Where(i => i.IsSelected)?.Count() > 5000)
                {
                    MessageBoxHelper.ShowMessage("OME最多为5000项,当前为" + viewModel.SelectModelDatas.Where(i => i.IsSelected).Count() + "项");
                }
                else
                {
                    viewModel.IsWaiting = true;

                    // The selected rows are copied to an array before the background save starts.
                    ThreadProxy.Execute(viewModel.SaveTemplate, viewModel.SelectModelDatas.Where(i => i.IsSelected).ToArray(), templateName, result =>
                    {
                        viewModel.IsWaiting = false;
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                        else
                        {
                            // The waiting flag is already cleared before either message is shown.
                            MessageBoxHelper.ShowMessage("添加模版成功");
                        }
                    });
                }
            }
        }
    }
}
