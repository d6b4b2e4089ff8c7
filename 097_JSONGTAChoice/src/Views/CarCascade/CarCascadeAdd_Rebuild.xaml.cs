/*
 * A two-step WPF dialog for finding auto parts by OE number, keeping a chosen set of them, and
 * then looking up and picking the vehicle models those parts link to. The window's click handlers
 * act on a private ViewModel that is also the DataContext, and the ViewModel's property setters
 * chain further work. Assigning Datas rebuilds the part facets, and changing a group or brand
 * selection refilters the parts. Moving CurrentLevel forward to the second step queries vehicles
 * for the chosen parts, and the result fills VehicleModelDatas, whose country, make, model and
 * year facets VehicleSearch filters on. On confirmation the selected rows of listView1 are copied
 * into CarmodelFindbytecids, and DialogResult is set to true for the caller.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace JSON.GTA.Choice.Views.CarCascade
{
    /// <summary>
    /// CarCascadeAdd.xaml 的交互逻辑
    /// </summary>
    public partial class CarCascadeAdd : BaseWindow
    {
        /// <summary>
        /// Fills the three enum combo boxes and the fixed list of part search modes, then creates
        /// the ViewModel. The mode strings must stay identical to the case labels in ConvertDatas,
        /// because a mode without a matching label leaves every part unmatched once search text is
        /// given.
        /// </summary>
        public CarCascadeAdd(OnlineShop shop)
        {
            this.InitializeComponent();
            this._langComboBox.ItemsSource = Enum.GetValues(typeof(CarmodelLang));
            this._linkingTargetType.ItemsSource = Enum.GetValues(typeof(CarmodelLinkingTargetType));
            this._carmodelSearchType.ItemsSource = Enum.GetValues(typeof(CarmodelSearchType));
            this._combobox.ItemsSource = new string[] { "模糊搜索", "商品编号", "名称", "品牌", "分组" };
            // The same instance is kept in the viewModel field, so the handlers below change the
            // object the bindings read.
            this.DataContext = viewModel = new ViewModel(this, shop);
        }

        /// <summary>
        /// One step of the wizard, held in ViewModel.Navigations. Count raises PropertyChanged, so
        /// a binding on a step can refresh when a handler updates it.
        /// </summary>
        private class Navigation : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// The title also serves as the step's identity: the CurrentLevel setter and several
            /// handlers find steps by comparing against these literal titles, so renaming a step
            /// means changing those literals too.
            /// </summary>
            public string Title { get; set; }

            private int _count;
            public int Count
            {
                get { return this._count; }
                set
                {
                    if (this._count != value)
                    {
                        this._count = value;
                        OnPropertyChanged("Count");
                    }
                }
            }

            /// <summary>
            /// Only the step titled "选择车型" shows its count, as in "选择车型(12)" when Count is 12.
            /// Every other step shows the bare title, even when its Count has been set.
            /// </summary>
            public override string ToString()
            {
                return Title != "选择车型" ? Title : string.Format("{0}({1})", Title, Count);
            }
        }

        private CarCascadeAdd.ViewModel viewModel;
        /// <summary>
        /// Holds the dialog's whole state: the part search result and its filtered view, the chosen
        /// parts, the vehicle result with its facets and filtered view, and the wait indicator.
        /// Several setters have side effects, so assigning a property here can start filtering or a
        /// lookup.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// 导航列表
            /// </summary>
            private List<Navigation> _navigations;
            public List<Navigation> Navigations
            {
                get { return this._navigations; }
                set
                {
                    if (this._navigations != value)
                    {
                        this._navigations = value;
                        OnPropertyChanged("Navigations");
                    }
                }
            }

            /// <summary>
            /// LastStep_Click sets this to true for the length of a backward move, so the
            /// CurrentLevel setter skips the vehicle query; it stays false for forward moves.
            /// </summary>
            public bool IsCurrentLevel { get; set; }

            private Navigation _currentLevel;
            /// <summary>
            /// Entering the "选择车型" step while IsCurrentLevel is false starts the vehicle lookup for
            /// the chosen parts. The field is assigned and the change is raised before any query
            /// starts, so the step has already switched by the time the query runs or a message
            /// appears.
            /// </summary>
            public Navigation CurrentLevel
            {
                get { return this._currentLevel; }
                set
                {
                    if (this._currentLevel != value)
                    {
                        this._currentLevel = value;
                        OnPropertyChanged("CurrentLevel");
                        if (!IsCurrentLevel&& CurrentLevel.Title =="选择车型")
                        {
                            // OldDatas[0] holds the joined Gtin list of the last successful query
                            // and starts as null. string.Join never returns null, so the first
                            // arrival always queries, while a later arrival with the same list,
                            // for example "A1,B2" both times, keeps the current vehicle result.
                            if (string.Join(",", SelectedItemDatas.Select(i => i.Gtin)) != OldDatas[0]?.ToString())
                            {
                                if (SelectedItemDatas.IsEmptyAndGreaterThanZero())
                                {
                                    IsWaiting = true;
                                    WaitMessage = "正在查询车型....";
                                    // QueryVehicleModel is the work delegate, and the second
                                    // delegate receives a result that exposes HasError and Error.
                                    // IsWaiting and WaitMessage keep the wait indicator up until
                                    // that callback runs.
                                    ThreadProxy.Execute(() => QueryVehicleModel(), (result) =>
                                    {
                                        IsWaiting = false;
                                        WaitMessage = string.Empty;
                                        if (result.HasError)
                                        {
                                            MessageBoxHelper.ShowMessage(result.Error.Message);
                                            // Steps back to the previous entry of Navigations. The
                                            // target is the first step, whose title is not "选择车型",
                                            // so this nested assignment does not start another
                                            // query.
                                            CurrentLevel = Navigations[Navigations.IndexOf(CurrentLevel) - 1];
                                            return;
                                        }
                                        else
                                        {
                                            // The list is recorded only after a success, so a
                                            // failed query is tried again the next time the step
                                            // is entered.
                                            OldDatas[0] = string.Join(",", SelectedItemDatas.Select(i => i.Gtin));
                                           
                                        }
                                    }, null);
                                }
                                else
                                {
                                    // The step has already changed before this check, so the
                                    // message appears while the second step stays current and
                                    // VehicleModelDatas keeps its previous value.
                                    MessageBoxHelper.ShowMessage( "选择的配件为空");
                                }
                            }
                            
                            
                        }
                    }
                }
            }

            /// <summary>
            /// 配件数据源
            /// </summary>
            private CarmodelArticleDataSource[] _datas;
            /// <summary>
            /// Each new array rebuilds Groups and Brands through Load. DisplayDatas is not
            /// refreshed here, so callers such as Search_Click assign it themselves.
            /// </summary>
            public CarmodelArticleDataSource[] Datas
            {
                get { return this._datas; }
                set
                {
                    if (this._datas != value)
                    {
                        this._datas = value;
                        OnPropertyChanged("Datas");
                        Load();
                    }
                }
            }

            /// <summary>
            /// 显示的配件数据源
            /// </summary>
            private CarmodelArticleDataSource[] _displayDatas;
            /// <summary>
            /// The filtered view of Datas written by ConvertDatas or Search_Click. It can be the
            /// very same array as Datas when no filtering was done.
            /// </summary>
            public CarmodelArticleDataSource[] DisplayDatas
            {
                get { return this._displayDatas; }
                set
                {
                    if (this._displayDatas != value)
                    {
                        this._displayDatas = value;
                        OnPropertyChanged("DisplayDatas");
                    }
                }
            }

            /// <summary>
            /// 选择数据源的数量
            /// </summary>
            private int _selectDisplayDatasCount;
            public int SelectDisplayDatasCount
            {
                get { return this._selectDisplayDatasCount; }
                set
                {
                    if (this._selectDisplayDatasCount != value)
                    {
                        this._selectDisplayDatasCount = value;
                        OnPropertyChanged("SelectDisplayDatasCount");
                    }
                }
            }

            /// <summary>
            /// 统计DisplayDatas里面选中项
            /// </summary>
            public void DisplayDatasSelect()
            {
                // Counts only the rows of the filtered view, so parts kept in SelectedItemDatas
                // but absent from DisplayDatas are not counted.
                SelectDisplayDatasCount = DisplayDatas.Where(o => o.IsSelected).Count();
            }

            /// <summary>
            /// 已选择的配件数据
            /// </summary>
            private ObservableCollection<CarmodelArticleDataSource> _selectedItemDatas = new ObservableCollection<CarmodelArticleDataSource>();
            /// <summary>
            /// Parts the user has chosen, kept across searches. The handlers match entries to rows
            /// by LegacyArticleId rather than by reference. empty_Click replaces the whole
            /// collection, which is why this setter raises PropertyChanged.
            /// </summary>
            public ObservableCollection<CarmodelArticleDataSource> SelectedItemDatas
            {
                get { return this._selectedItemDatas; }
                set
                {
                    if (this._selectedItemDatas != value)
                    {
                        this._selectedItemDatas = value;
                        OnPropertyChanged("SelectedItemDatas");
                    }
                }
            }


            /// <summary>
            /// 是否是等待状态
            /// </summary>
            private bool _isWaiting;
            public bool IsWaiting
            {
                get { return this._isWaiting; }
                set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                        if (!_isWaiting)
                        {
                            WaitMessage = null;
                        }
                    }
                }
            }

            /// <summary>
            /// 等待的消息
            /// </summary>
            private string _waitMessage;
            public string WaitMessage
            {
                get { return this._waitMessage; }
                set
                {
                    if (this._waitMessage != value)
                    {
                        this._waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// 查询选择的语言
            /// </summary>
            private CarmodelLang _selectedItemLang;
            public CarmodelLang SelectedItemLang
            {
                get { return this._selectedItemLang; }
                set
                {
                    if (this._selectedItemLang != value)
                    {
                        this._selectedItemLang = value;
                        OnPropertyChanged("SelectedItemLang");
                    }
                }
            }

            /// <summary>
            /// 查询的目标只
            /// </summary>
            private CarmodelLinkingTargetType _selectedItemTarget = CarmodelLinkingTargetType.v;
            public CarmodelLinkingTargetType SelectedItemTarget
            {
                get { return this._selectedItemTarget; }
                set
                {
                    if (this._selectedItemTarget != value)
                    {
                        this._selectedItemTarget = value;
                        OnPropertyChanged("SelectedItemTarget");
                    }
                }
            }
            /// <summary>
            /// 查询的类型
            /// </summary>
            private CarmodelSearchType _selectedItemOeSearchType = CarmodelSearchType.Contains;
            /// <summary>
            /// Sent to the part search as its numeric enum value; the default is Contains.
            /// </summary>
            public CarmodelSearchType SelectedItemOeSearchType
            {
                get { return this._selectedItemOeSearchType; }
                set
                {
                    if (this._selectedItemOeSearchType != value)
                    {
                        this._selectedItemOeSearchType = value;
                        OnPropertyChanged("SelectedItemOeSearchType");
                    }
                }
            }
            /// <summary>
            /// 查询的OE码文本
            /// </summary>
            private string _oeSearchText = "";
            /// <summary>
            /// Starts as "" so that Search can call Trim on it, and Search_Click rejects
            /// whitespace-only text before any search runs.
            /// </summary>
            public string OeSearchText
            {
                get { return this._oeSearchText; }
                set
                {
                    if (this._oeSearchText != value)
                    {
                        this._oeSearchText = value;
                        OnPropertyChanged("OeSearchText");
                    }
                }
            }


            /// <summary>
            /// 配件分组查询
            /// </summary>
            private string[] _groups;
            public string[] Groups
            {
                get { return this._groups; }
                set
                {
                    if (this._groups != value)
                    {
                        this._groups = value;
                        OnPropertyChanged("Groups");
                    }
                }
            }

            /// <summary>
            /// 配件分组查询
            /// </summary>
            private string[] _selectedItemGroup;
            /// <summary>
            /// Changing the group or brand selection refilters the parts at once through
            /// ConvertDatas. A text change waits for Search_Click_1.
            /// </summary>
            public string[] SelectedItemGroup
            {
                get { return this._selectedItemGroup; }
                set
                {
                    if (this._selectedItemGroup != value)
                    {
                        this._selectedItemGroup = value;
                        OnPropertyChanged("SelectedItemGroup");
                        ConvertDatas();
                    }
                }
            }
            /// <summary>
            /// 配件品牌
            /// </summary>
            private string[] _brands;
            public string[] Brands
            {
                get { return this._brands; }
                set
                {
                    if (this._brands != value)
                    {
                        this._brands = value;
                        OnPropertyChanged("Brands");
                    }
                }
            }

            /// <summary>
            /// 配件品牌
            /// </summary>
            private string[] _selectedItemBrand;
            public string[] SelectedItemBrand
            {
                get { return this._selectedItemBrand; }
                set
                {
                    if (this._selectedItemBrand != value)
                    {
                        this._selectedItemBrand = value;
                        OnPropertyChanged("SelectedItemBrand");
                        ConvertDatas();
                    }
                }
            }

            /// <summary>
            /// Must equal one of the strings given to _combobox in the constructor, because
            /// ConvertDatas switches on this exact text.
            /// </summary>
            private string _selectedItemSearchType = "模糊搜索";
            public string SelectedItemSearchType
            {
                get { return this._selectedItemSearchType; }
                set
                {
                    if (this._selectedItemSearchType != value)
                    {
                        this._selectedItemSearchType = value;
                        OnPropertyChanged("SelectedItemSearchType");
                    }
                }
            }

            private string _seachText;
            /// <summary>
            /// SeachText and SeachTexts mirror each other, holding the same terms in comma form and
            /// in line-per-term form. Each setter writes the other, and the two keep calling each
            /// other until one receives the value it already holds, which the inequality guard
            /// turns into a no-op.
            /// </summary>
            public string SeachText
            {
                get { return this._seachText; }
                set
                {
                    if (this._seachText != value)
                    {
                        this._seachText = value;
                        OnPropertyChanged("SeachText");
                        if (!String.IsNullOrWhiteSpace(SeachText))
                        {
                            // Splits only on spaces and ASCII commas and drops empty pieces, so "a
                            // b,,c" becomes "a\r\nb\r\nc".
                            SeachTexts = string.Join("\r\n", SeachText.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                        }
                        else
                        {
                            SeachTexts = SeachText;
                        }
                    }
                }
            }

            /// <summary>
            /// 选择输入
            /// </summary>
            private string _seachTexts;
            public string SeachTexts
            {
                get { return this._seachTexts; }
                set
                {
                    if (this._seachTexts != value)
                    {
                        this._seachTexts = value;
                        OnPropertyChanged("SeachTexts");
                        // The line form is turned back into the comma form through SplitExt. Null
                        // or whitespace text is copied across unchanged.
                        if (!String.IsNullOrWhiteSpace(SeachTexts))
                        {
                            SeachText = string.Join(",", SeachTexts.SplitExt("\r\n"));
                        }
                        else
                        {
                            SeachText = SeachTexts;
                        }
                    }
                }
            }

            /// <summary>
            /// 车型数据源
            /// </summary>
            private CarmodelFindbytecidsDataSourceList[] _vehicleModelDatas;
            public CarmodelFindbytecidsDataSourceList[] VehicleModelDatas
            {
                get { return this._vehicleModelDatas; }
                set
                {
                    if (this._vehicleModelDatas != value)
                    {
                        this._vehicleModelDatas = value;
                        OnPropertyChanged("VehicleModelDatas");
                        // A new vehicle result first rebuilds the four facet lists through Screen
                        // and then shows the whole result. Facet selections and text that are
                        // already set are not reapplied until VehicleSearch runs again. Screen
                        // reads this array without a null check, so it must be given an array.
                        Screen();
                        DisplayVehicleModelDatas = VehicleModelDatas;
                    }
                }
            }

            /// <summary>
            /// 车型数据源
            /// </summary>
            private CarmodelFindbytecidsDataSourceList[] _displayVehicleModelDatas;
            public CarmodelFindbytecidsDataSourceList[] DisplayVehicleModelDatas
            {
                get { return this._displayVehicleModelDatas; }
                set
                {
                    if (this._displayVehicleModelDatas != value)
                    {
                        this._displayVehicleModelDatas = value;
                        OnPropertyChanged("DisplayVehicleModelDatas");
                    }
                }
            }

            /// <summary>
            /// 国家
            /// </summary>
            private string[] _vehicleCountrys;
            public string[] VehicleCountrys
            {
                get { return this._vehicleCountrys; }
                set
                {
                    if (this._vehicleCountrys != value)
                    {
                        this._vehicleCountrys = value;
                        OnPropertyChanged("VehicleCountrys");
                    }
                }
            }

            /// <summary>
            ///选择的国家
            /// </summary>
            private string[] _selectVehicleCountry;
            public string[] SelectVehicleCountry
            {
                get { return this._selectVehicleCountry; }
                set
                {
                    if (this._selectVehicleCountry != value)
                    {
                        this._selectVehicleCountry = value;
                        OnPropertyChanged("SelectVehicleCountry");
                        // Each vehicle facet setter reruns VehicleSearch, so the list refilters as
                        // soon as a facet selection changes. Changes to VehicleSearchText do not,
                        // and wait for VehicleSearch_Click.
                        VehicleSearch();
                    }
                }
            }

            /// <summary>
            /// 品牌
            /// </summary>
            private string[] _vehicleBrands;
            public string[] VehicleBrands
            {
                get { return this._vehicleBrands; }
                set
                {
                    if (this._vehicleBrands != value)
                    {
                        this._vehicleBrands = value;
                        OnPropertyChanged("VehicleBrands");
                    }
                }
            }

            /// <summary>
            ///选择的品牌
            /// </summary>
            private string[] _selectVehicleBrand;
            public string[] SelectVehicleBrand
            {
                get { return this._selectVehicleBrand; }
                set
                {
                    if (this._selectVehicleBrand != value)
                    {
                        this._selectVehicleBrand = value;
                        OnPropertyChanged("SelectVehicleBrand");
                        VehicleSearch();
                    }
                }
            }

            /// <summary>
            /// 车型
            /// </summary>
            private string[] _vehicleModels;
            public string[] VehicleModels
            {
                get { return this._vehicleModels; }
                set
                {
                    if (this._vehicleModels != value)
                    {
                        this._vehicleModels = value;
                        OnPropertyChanged("VehicleModels");
                    }
                }
            }

            /// <summary>
            ///选择的车型
            /// </summary>
            private string[] _selectVehicleModel;
            public string[] SelectVehicleModel
            {
                get { return this._selectVehicleModel; }
                set
                {
                    if (this._selectVehicleModel != value)
                    {
                        this._selectVehicleModel = value;
                        OnPropertyChanged("SelectVehicleModel");
                        VehicleSearch();
                    }
                }
            }

            /// <summary>
            /// 年份
            /// </summary>
            private string[] _vehicleYears;
            public string[] VehicleYears
            {
                get { return this._vehicleYears; }
                set
                {
                    if (this._vehicleYears != value)
                    {
                        this._vehicleYears = value;
                        OnPropertyChanged("VehicleYears");
                    }
                }
            }

            /// <summary>
            ///选择的年份
            /// </summary>
            private string[] _selectVehicleYear;
            public string[] SelectVehicleYear
            {
                get { return this._selectVehicleYear; }
                set
                {
                    if (this._selectVehicleYear != value)
                    {
                        this._selectVehicleYear = value;
                        OnPropertyChanged("SelectVehicleYear");
                        VehicleSearch();
                    }
                }
            }

            /// <summary>
            /// 文本
            /// </summary>
            private string _vehicleSearchText;
            public string VehicleSearchText
            {
                get
                {
                    return this._vehicleSearchText;
                }
                set
                {
                    if (this._vehicleSearchText != value)
                    {
                        this._vehicleSearchText = value;
                        OnPropertyChanged("VehicleSearchText");
                    }
                }
            }

            /// <summary>
            /// 选择的类型
            /// </summary>
            private int _vehicleSelectedIndex;
            public int VehicleSelectedIndex
            {
                get { return this._vehicleSelectedIndex; }
                set
                {
                    if (this._vehicleSelectedIndex != value)
                    {
                        this._vehicleSelectedIndex = value;
                        OnPropertyChanged("VehicleSelectedIndex");
                    }
                }
            }

            /// <summary>
            /// 筛选
            /// </summary>
            public void Screen()
            {
                // Each facet gets the distinct values of one field from the current vehicle
                // result, in first-seen order. A null field value becomes a null entry in its
                // facet.
                List<string> vehicleCountrys = VehicleModelDatas.Select(o => o.Country).Distinct().ToList();
                VehicleCountrys = vehicleCountrys.ToArray();

                List<string> vehicleBrands = VehicleModelDatas.Select(o => o.Make).Distinct().ToList();
                VehicleBrands = vehicleBrands.ToArray();

                List<string> vehicleModels = VehicleModelDatas.Select(o => o.Model).Distinct().ToList();
                VehicleModels = vehicleModels.ToArray();

                List<string> vehicleYears = VehicleModelDatas.Select(o => o.Year).Distinct().ToList();
                VehicleYears = vehicleYears.ToArray();
            }

            /// <summary>
            /// Created in the constructor from the shop and used by Search and QueryVehicleModel
            /// for the part and vehicle lookups.
            /// </summary>
            private BLL.CarmodelBLL carmodelBLL;

            private CarCascadeAdd Own;

            /// <summary>
            /// 搜索
            /// </summary>
            public void VehicleSearch()
            {
                // Filtering applies only when there is text or at least one facet selection passes
                // IsEmptyAndGreaterThanZero. Otherwise, and also when VehicleModelDatas fails that
                // check, the full result is shown.
                if (!string.IsNullOrWhiteSpace(VehicleSearchText) || SelectVehicleCountry.IsEmptyAndGreaterThanZero() || SelectVehicleBrand.IsEmptyAndGreaterThanZero() || SelectVehicleModel.IsEmptyAndGreaterThanZero() || SelectVehicleYear.IsEmptyAndGreaterThanZero())
                {
                    if (VehicleModelDatas.IsEmptyAndGreaterThanZero())
                    {
                        // Spaces, ASCII commas and full-width commas all separate terms, so "bmw,
                        // 2015" gives the terms "bmw" and "2015".
                        string[] searchTexts = VehicleSearchText?.Split(new char[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);

                        DisplayVehicleModelDatas = VehicleModelDatas.Where(u =>
                        {
                            // A vehicle passes the text test when any one term matches in the
                            // chosen mode, because the terms are alternatives. With the terms
                            // "bmw" and "audi" in mode 2, a vehicle whose Make is "Audi" passes.
                            if (searchTexts.IsEmptyAndGreaterThanZero() && !string.IsNullOrWhiteSpace(VehicleSearchText))
                            {
                                bool matched = false;
                                foreach (string searchText in searchTexts)
                                {
                                    // The index order follows the combo box items in the XAML: 0
                                    // is fuzzy search across all columns, and 1 to 7 are exact,
                                    // case-insensitive matches on country, make, model, year,
                                    // Afid, engine and trim. An index outside 0 to 7 leaves matched
                                    // false and rejects every vehicle.
                                    switch (VehicleSelectedIndex)
                                    {
                                        case 0:
                                            matched = u.Country?.ToLower().ToLower().Contains(searchText.ToLower()) == true ||
                                                   u.Make?.ToLower().Contains(searchText.ToLower()) == true ||
                                                   u.Model?.ToLower().Contains(searchText.ToLower()) == true ||
                                                   u.Year?.ToLower().Contains(searchText.ToLower()) == true ||
                                                   u.Afid?.ToLower().Contains(searchText.ToLower()) == true ||
                                                   u.Engine?.ToLower().Contains(searchText.ToLower()) == true ||
                                                   u.Trim?.ToLower()?.Contains(searchText.ToLower()) == true;
                                            break;
                                        case 1:
                                            matched = u.Country?.ToLower() == searchText.ToLower();
                                            break;
                                        case 2:
                                            matched = u.Make?.ToLower() == searchText.ToLower();
                                            break;
                                        case 3:
                                            matched = u.Model?.ToLower() == searchText.ToLower();
                                            break;
                                        case 4:
                                            matched = u.Year?.ToLower() == searchText.ToLower();
                                            break;
                                        case 5:
                                            matched = u.Afid?.ToLower() == searchText.ToLower();
                                            break;
                                        case 6:
                                            matched = u.Engine?.ToLower() == searchText.ToLower();
                                            break;
                                        case 7:
                                            matched = u.Trim?.ToLower() == searchText.ToLower();
                                            break;
                                    }

                                    // The first matching term ends the loop, since later terms
                                    // cannot change the outcome.
                                    if (matched)
                                    {
                                        break;
                                    }
                                }

                                if (!matched)
                                {
                                    return false;
                                }
                            }

                            // The facets then narrow the result further and are combined with AND.
                            // A vehicle's country, make, model and year must each appear in every
                            // facet that has a selection, and these comparisons are exact and
                            // case-sensitive, unlike the text modes.
                            if (SelectVehicleCountry.IsEmptyAndGreaterThanZero() && !SelectVehicleCountry.Contains(u.Country))
                            {
                                return false;
                            }

                            if (SelectVehicleBrand.IsEmptyAndGreaterThanZero() && !SelectVehicleBrand.Contains(u.Make))
                            {
                                return false;
                            }

                            if (SelectVehicleModel.IsEmptyAndGreaterThanZero() && !SelectVehicleModel.Contains(u.Model))
                            {
                                return false;
                            }

                            if (SelectVehicleYear.IsEmptyAndGreaterThanZero() && !SelectVehicleYear.Contains(u.Year))
                            {
                                return false;
                            }

                            return true;
                        }).ToArray();
                        return;
                    }
                }
                // Reached both when no criteria are set and when the vehicle result fails the
                // IsEmptyAndGreaterThanZero check.
                DisplayVehicleModelDatas = VehicleModelDatas;
            }


            /// <summary>
            /// Index 0 holds the joined Gtin list of the last successful vehicle query; the
            /// CurrentLevel setter both reads and writes it.
            /// </summary>
            public object[] OldDatas = new object[3];
            /// <summary>
            /// Navigations is assigned before CurrentLevel because the CurrentLevel setter reads
            /// the new level's Title. Starting on the first step runs no query, which matters
            /// because carmodelBLL is only created after that assignment.
            /// </summary>
            public ViewModel(CarCascadeAdd own, OnlineShop shop)
            {
                Navigations = new List<Navigation>() { new Navigation() { Title = "车型识别信息" }, 
                    new Navigation() { Title = "选择车型" } };
                Own = own;
                CurrentLevel = Navigations[0];
                carmodelBLL = new BLL.CarmodelBLL(shop);
            }

            /// <summary>
            /// 加载
            /// </summary>
            public void Load()
            {
                // Groups come from GenericArticleDescription and brands from MfrName, each with
                // duplicates removed. When Datas fails the IsEmptyAndGreaterThanZero check, both
                // become empty arrays rather than null.
                List<string> groups = new List<string>();
                if (Datas.IsEmptyAndGreaterThanZero())
                {
                    groups.AddRange(Datas.Select(i => i.GenericArticleDescription).Distinct());
                }
                Groups = groups.ToArray();

                List<string> brands = new List<string>();
                if (Datas.IsEmptyAndGreaterThanZero())
                {
                    brands.AddRange(Datas.Select(i => i.MfrName).Distinct());
                }
                Brands = brands.ToArray();
            }

            /// <summary>
            /// 获取转换查询的数据
            /// </summary>
            public void ConvertDatas()
            {
                // Unlike VehicleSearch, this filters whenever Datas passes the check, even with no
                // text or selection. In that case every row passes into a new array.
                if (Datas.IsEmptyAndGreaterThanZero())
                {
                    // Terms are split as in the vehicle text, on spaces, ASCII commas and
                    // full-width commas, and any one matching term is enough.
                    string[] searchTexts = SeachText?.Split(new char[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                    DisplayDatas = Datas.Where(i =>
                    {
                        if (searchTexts.IsEmptyAndGreaterThanZero() && !string.IsNullOrWhiteSpace(SeachText))
                        {
                            bool matched = false;
                            foreach (string searchText in searchTexts)
                            {
                                switch (SelectedItemSearchType)
                                {
                                    case "模糊搜索":
                                        // As in the vehicle filter, these fields are read with
                                        // "?.", so a part with a null description, number, brand
                                        // or OE number counts as no match.
                                        matched = i.GenericArticleDescription?.ToLower().Contains(searchText.ToLower()) == true || i.ArticleNumber?.ToLower().Contains(searchText.ToLower()) == true || i.MfrName?.ToLower().Contains(searchText.ToLower()) == true || i.OemNumber?.ToLower().Contains(searchText.ToLower()) == true;
                                        break;
                                    case "商品编号":
                                        // The exact modes compare case-insensitively against a
                                        // single field: "商品编号" checks ArticleNumber, "名称"
                                        // OemNumber, "品牌" MfrName and "分组"
                                        // GenericArticleDescription. A partial value such as "12"
                                        // against "1234" fails these modes but passes fuzzy
                                        // search.
                                        matched = i.ArticleNumber?.ToLower() == searchText.ToLower();
                                        break;
                                    case "名称":
                                        matched = i.OemNumber?.ToLower() == searchText.ToLower();
                                        break;
                                    case "品牌":
                                        matched = i.MfrName?.ToLower() == searchText.ToLower();
                                        break;
                                    case "分组":
                                        matched = i.GenericArticleDescription?.ToLower() == searchText.ToLower();
                                        break;
                                }
                                if (matched)
                                {
                                    break;
                                }
                            }
                            if (!matched)
                            {
                                return false;
                            }
                        }

                        // The group and brand selections must also hold, together with the text
                        // test. They use exact, case-sensitive matches on
                        // GenericArticleDescription and MfrName.
                        if (SelectedItemGroup.IsEmptyAndGreaterThanZero() && !SelectedItemGroup.Contains(i.GenericArticleDescription))
                        {
                            return false;
                        }
                        if (SelectedItemBrand.IsEmptyAndGreaterThanZero() && !SelectedItemBrand.Contains(i.MfrName))
                        {
                            return false;
                        }
                        return true;
                    }).ToArray();
                }
                else
                {
                    // When Datas fails the check, DisplayDatas takes the same value, which may be
                    // null or an empty array.
                    DisplayDatas = Datas;
                }
            }

            /// <summary>
            /// 搜索
            /// </summary>
            /// <returns></returns>
            public CarmodelArticleDataSource[] Search()
            {

                // Passes the language as its enum name, the trimmed OE text, and the search type
                // as its numeric enum value; "  123 " is sent as "123".
                return carmodelBLL.CarmodelGetArticle(SelectedItemLang.ToString(), OeSearchText.Trim(), (long)SelectedItemOeSearchType);
            }

            /// <summary>
            /// 根据已选择的配配件数据确定车型信息
            /// </summary>
            internal void QueryVehicleModel()
            {
                // Requests link targets for the chosen parts by LegacyArticleId, with the fixed
                // arguments "zh" and "v" rather than the language and target type chosen in the
                // combo boxes.
                string[] carmodelLinktarget = carmodelBLL.CarmodelGetLinktarget(SelectedItemDatas.Select(o => o.LegacyArticleId.ToString()).ToArray(), "zh", "v");
                // Each returned id goes through ConvertExt.ToInt64, and a null result becomes 0.
                // Assigning VehicleModelDatas then rebuilds the facets and the displayed list.
                VehicleModelDatas = carmodelBLL.CarmodelFindByTecIds(carmodelLinktarget.Select(i => ConvertExt.ToInt64(i).GetValueOrDefault()).ToArray()).ToArray();
            }

            /// <summary>
            /// 是与选择的车型不兼容的产品数量
            /// </summary>
            private int _nonsupportProduct;
            public int NonsupportProduct
            {
                get { return this._nonsupportProduct; }
                set
                {
                    if (this._nonsupportProduct != value)
                    {
                        this._nonsupportProduct = value;
                        OnPropertyChanged("NonsupportProduct");
                        // A positive count switches IsNonsupportProduct to "Visible". Setting the
                        // count back to zero does not collapse it again through this setter.
                        if(NonsupportProduct > 0)
                        {
                            IsNonsupportProduct = "Visible";
                        }
                    }
                }
            }
            /// <summary>
            /// 是否显示与选择的车型不兼容的产品数
            /// </summary>
            private string _isNonsupportProduct = "Collapsed";
            /// <summary>
            /// Holds a Visibility member name as text and starts at "Collapsed".
            /// </summary>
            public string IsNonsupportProduct
            {
                get { return this._isNonsupportProduct; }
                set
                {
                    if (this._isNonsupportProduct != value)
                    {
                        this._isNonsupportProduct = value;
                        OnPropertyChanged("IsNonsupportProduct");
                    }
                }
            }
        }
        
        /// <summary>
        /// Select-all for the displayed parts. It adds or removes them in SelectedItemDatas by
        /// LegacyArticleId, so a part already chosen is not added twice.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).IsChecked == true)
            {
                #region 20项以上
                foreach (var item in viewModel.DisplayDatas)
                {
                    // The limit tests the size of the whole search result, not the number chosen.
                    // With 25 results the message shows at the first row and nothing is selected;
                    // with 20 or fewer, every displayed row is selected.
                    if (viewModel.Datas.Count() <= 20)
                    {
                        item.IsSelected = true;
                        if (viewModel.SelectedItemDatas.FirstOrDefault(i => i.LegacyArticleId == item.LegacyArticleId) == null)
                        {
                            viewModel.SelectedItemDatas.Add(item);
                        }
                    }
                    else
                    { 
                        MessageBoxHelper.ShowMessage("当前OE码最多只能选择20项"); break;
                    }
                }
                #endregion
            }
            else
            {
                foreach (var item in viewModel.DisplayDatas)
                {
                    item.IsSelected = false;
                    var selected = viewModel.SelectedItemDatas.FirstOrDefault(i => i.LegacyArticleId == item.LegacyArticleId);
                    if (selected != null)
                    {
                        // The entry matched by id is removed, so an entry added from another
                        // search result with the same id leaves the list too.
                        viewModel.SelectedItemDatas.Remove(selected);
                    }
                }
            }
            // Stores the number of chosen parts on the first step's Count.
            viewModel.Navigations.FirstOrDefault(i => i.Title == "车型识别信息").Count = viewModel.SelectedItemDatas?.Count ?? 0;
        }

        /// <summary>
        /// Raises IsCurrentLevel only around the assignment, so the CurrentLevel setter treats the
        /// move as backward and runs no vehicle query. It must run only from a step after the
        /// first, because index -1 makes the list indexer throw.
        /// </summary>
        private void LastStep_Click(object sender, RoutedEventArgs e)
        {
            viewModel.IsCurrentLevel = true;
            viewModel.CurrentLevel = viewModel.Navigations[viewModel.Navigations.IndexOf(viewModel.CurrentLevel)-1];
            viewModel.IsCurrentLevel =false;

        }
        /// <summary>
        /// Moving forward goes through the CurrentLevel setter, which starts the vehicle query on
        /// reaching "选择车型". Run from the last step, the index would point past the end of the list.
        /// </summary>
        private void NextStep_Click(object sender, RoutedEventArgs e)
        {
            viewModel.CurrentLevel = viewModel.Navigations[viewModel.Navigations.IndexOf(viewModel.CurrentLevel) + 1];
        }

        /// <summary>
        /// Searches parts by OE text and replaces Datas and DisplayDatas with the result. It then
        /// re-marks rows whose parts are already in SelectedItemDatas, so earlier choices show as
        /// checked in the new list.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(viewModel.OeSearchText))
            {
                viewModel.IsWaiting = true;
                viewModel.WaitMessage = "正在搜索....";

                Utilities.ThreadProxy.Execute(() =>
                {
                    return viewModel.Search();
                }, (result) =>
                {
                    viewModel.IsWaiting = false;
                    viewModel.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        // The chained assignment sets DisplayDatas first and then Datas, whose
                        // setter runs Load and empties the group and brand lists.
                        viewModel.Datas = viewModel.DisplayDatas = new CarmodelArticleDataSource[] { };
                        return;
                    }
                    else
                    {
                        
                        viewModel.Datas = viewModel.DisplayDatas = result.Result as CarmodelArticleDataSource[];
                        foreach (var item in viewModel.Datas)
                        {
                            // Matching is by LegacyArticleId, because the chosen entries can be
                            // different objects from the new rows.
                            if (viewModel.SelectedItemDatas.Contains(i => i.LegacyArticleId == item.LegacyArticleId))
                            {
                                item.IsSelected = true;
                            }
                        }
                    }
                }, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请输入识别码再查询配件");
            }
        }

        /// <summary>
        /// Applies the part text search on demand; group and brand changes already refilter through
        /// their setters.
        /// </summary>
        private void Search_Click_1(object sender, RoutedEventArgs e)
        {
            viewModel.ConvertDatas();
        }

        /// <summary>
        /// Handles a row checkbox in the part list. It adds or removes the row's part in
        /// SelectedItemDatas and then refreshes the count of checked rows.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            CarmodelArticleDataSource data = checkBox.DataContext as CarmodelArticleDataSource;
            if (checkBox.IsChecked == true)
            {
                #region 20项以上
                // The limit counts rows of the current Datas whose IsSelected is set, not the
                // entries in SelectedItemDatas, so parts kept from earlier searches do not count
                // toward it. When the limit is exceeded, the box is unchecked again and nothing is
                // added.
                if (viewModel.Datas.Where(o => o.IsSelected)?.Count() <= 20)
                {
                    viewModel.SelectedItemDatas.Add(data);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("当前OE码最多只能选择20项");
                    checkBox.IsChecked = false;
                }
                #endregion

            }
            else
            {
                // The entry is found by LegacyArticleId, since the chosen entry may be a different
                // object from this row; its flag is then cleared and it is removed.
                var d = viewModel.SelectedItemDatas.FirstOrDefault(i => i.LegacyArticleId == data.LegacyArticleId);
                if (d != null)
                {
                    d.IsSelected = false;
                    viewModel.SelectedItemDatas.Remove(d);
                }
            }
            viewModel.DisplayDatasSelect();
        }
        /// <summary>
        /// Clears the flags both on the chosen entries and on the current rows, since these may be
        /// different objects, then swaps in a fresh collection. OldDatas is left as it was, so the
        /// next entry to the second step still compares against the last queried list.
        /// </summary>
        private void empty_Click(object sender, RoutedEventArgs e)
        {
            foreach (CarmodelArticleDataSource Item in viewModel.SelectedItemDatas)
            {
                Item.IsSelected = false;
            }
            if (viewModel.Datas != null)
            {
                foreach (CarmodelArticleDataSource row in viewModel.Datas)
                {
                    row.IsSelected = false;
                }
            }

            viewModel.SelectedItemDatas = new ObservableCollection<CarmodelArticleDataSource>();
        }

        /// <summary>
        /// Removes a chosen part through its row's delete button. It expects the row's
        /// LegacyArticleId to be in SelectedItemDatas, because a missing entry leaves
        /// carmodelArticleDataSource null before IsSelected is written.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            ImageButton imageButton = sender as ImageButton;
            CarmodelArticleDataSource data = imageButton.DataContext as CarmodelArticleDataSource;
            CarmodelArticleDataSource carmodelArticleDataSource = viewModel.SelectedItemDatas.FirstOrDefault(i => i.LegacyArticleId == data.LegacyArticleId);
            carmodelArticleDataSource.IsSelected = false;
            viewModel.SelectedItemDatas.Remove(carmodelArticleDataSource);
        }

        /// <summary>
        /// Selects or clears every vehicle row in listView1. ListView1_SelectionChanged then
        /// updates the second step's count.
        /// </summary>
        private void SelectAll1_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).IsChecked == true)
            {
                this.listView1.SelectAll();
            }
            else
            {
                this.listView1.UnselectAll();
            }
        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false, and
        /// CarmodelFindbytecids is not assigned.
        /// </summary>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With a NewNavigation parameter, sets the flag on every entry of its DataSourceLists;
        /// otherwise selects all rows of listView1.
        /// </summary>
        private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is NewNavigation)
            {
                foreach (var dataSourceList in ((NewNavigation)(e.Parameter)).DataSourceLists)
                {
                    dataSourceList.IsSelected = true;
                }
            }
            else
            {
                this.listView1.SelectAll();
            }
        }

        /// <summary>
        /// With a NewNavigation parameter, each entry's flag is flipped. Otherwise the list's
        /// selection is inverted by copying the selected rows before clearing, since clearing first
        /// would lose which rows were selected: rows A, B and C with B selected end with A and C
        /// selected.
        /// </summary>
        private void Inverse_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is NewNavigation)
            {
                foreach (var dataSourceList in ((NewNavigation)(e.Parameter)).DataSourceLists)
                {
                    dataSourceList.IsSelected = !dataSourceList.IsSelected;
                }
            }
            else
            {
                //全部项目
                List<CarmodelFindbytecidsDataSourceList> source = this.listView1.Items.OfType<CarmodelFindbytecidsDataSourceList>().ToList();

                //需要排除的
                List<CarmodelFindbytecidsDataSourceList> SelectedItems = this.listView1.SelectedItems?.OfType<CarmodelFindbytecidsDataSourceList>()?.ToList();
                //清空
                this.listView1.SelectedItems.Clear();

                //反选选择
                foreach (var item in source)
                {
                    if (!(SelectedItems?.Contains(item) == true))
                    {
                        this.listView1.SelectedItems.Add(item);
                    }
                }
            }
        }

        private void VehicleSearch_Click(object sender, RoutedEventArgs e)
        {
            viewModel.VehicleSearch();
        }

        /// <summary>
        /// Copies the clicked text block's Tag to the clipboard. The Tag must be set, because
        /// ToString is called on it directly.
        /// </summary>
        private void MouseLeftButtonDown_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClipboardUtility.SetText((sender as TextBlock).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        /// <summary>
        /// Keeps the second step's count equal to the number of selected vehicle rows, which
        /// Navigation.ToString shows as "选择车型(n)".
        /// </summary>
        private void ListView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            viewModel.Navigations.FirstOrDefault(i => i.Title == "选择车型").Count = this.listView1.SelectedItems?.Count ?? 0;
        }

        /// <summary>
        /// 无需传值
        /// </summary>
        public List<CarmodelFindbytecidsDataSourceList> CarmodelFindbytecids { get; set; }

        /// <summary>
        /// Accepts at most 5000 selected vehicles: with 5001 selected, the message ends with
        /// "当前为5001项" and the dialog stays open.
        /// </summary>
        private void determine_Click(object sender, RoutedEventArgs e)
        {
            if(listView1.SelectedItems?.Count>0 && listView1.SelectedItems?.Count > 5000)
            {
                MessageBoxHelper.ShowMessage("OME最多为5000项,当前为"+ listView1.SelectedItems?.Count.ToString()+"项");
                return;
            }
            // Only rows of the vehicle type are copied, and they are copied before DialogResult is
            // set, so the list is ready when ShowDialog returns true; setting DialogResult also
            // closes a window shown with ShowDialog.
            this.CarmodelFindbytecids = this.listView1.SelectedItems.OfType<CarmodelFindbytecidsDataSourceList>().ToList();
            DialogResult = true;
        }
    }
}
