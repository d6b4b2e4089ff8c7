/*
 * Lets the user pick which Imlb2c warehouse a shop type and logistics company pair maps to, saves
 * that choice as a JSON file, and returns the picked warehouse. The static ShowDialog entry point
 * moves the call onto the UI thread, builds the window and, once the dialog closes with true,
 * reads the choice back from the shared static view model. The constructor stores the shop type
 * and company in static fields before it creates the view model, because the view model's
 * constructor reads the saved mapping through those fields to preselect a warehouse. OK saves the
 * description and code pair only when validation reports no error.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Logistics.Imlb2c
{
    public partial class WarehouseMap :BaseWindow
    {
        /// <summary>
        /// Bound as the window's DataContext; holds the warehouse list and the current choice, and
        /// validates through IDataErrorInfo, so the bindings and OK_Click use the same rule.
        /// </summary>
        class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }


            ReadOnlyCollection<Imlb2cWareHouse> _Imlb2cWareHouses;
            Imlb2cWareHouse _Imlb2cWareHouse;

            public ViewModel(ReadOnlyCollection<Imlb2cWareHouse> Imlb2cWareHouses1)
            {
                _Imlb2cWareHouses = Imlb2cWareHouses1;

                // Preselects the warehouse whose description equals the saved key; if there is no
                // file or the read fails the key is "", and FirstOrDefault gives null unless some
                // warehouse has that description.
                _Imlb2cWareHouse = Imlb2cWareHouses1.FirstOrDefault(o => o.Warehouse_desc == ReadMapping(_shopType, _company));
            }

            /// <summary>
            /// Creates the settings folder under the executable path on first use, so a later
            /// serialize has somewhere to write.
            /// </summary>
            public static  string LogisticsHelper()
            {
                var RootConfig = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");
                if (!Directory.Exists(RootConfig))
                    Directory.CreateDirectory(RootConfig);

                return RootConfig;
            }
            string GetMappingFile(ShopType shopType, LogisticsCompany company)
            {
                // For example, a shop type named X and a company named Y give "XToYWarehouse.json"
                // in that folder.
                return Path.Combine(LogisticsHelper(), shopType.ToString() + "To" + company.ToString() + "Warehouse.json");
            }
            /// <summary>
            /// Any serialization exception is swallowed and reported only as a false return.
            /// </summary>
            public bool SaveMapping(ShopType shopType, LogisticsCompany company, KeyValuePair<string, string> maps)
            {
                try
                {
                    SerializeHelper.Serialize(maps, GetMappingFile(shopType, company), SerializeType.Json);

                    return true;
                }
                catch { }

                return false;
            }
            string ReadMapping(ShopType shopType, LogisticsCompany company)
            {
                try
                {
                    // Uses the static pair set by the WarehouseMap constructor, so the constructor
                    // must assign those fields before it creates the view model.
                    var outdata = SerializeHelper.Deserialize<KeyValuePair<string, string>>(GetMappingFile(_shopType, _company), SerializeType.Json);

                    return outdata.Key;
                }
                catch { }

                return "";
            }            

            public ReadOnlyCollection<Imlb2cWareHouse> Imlb2cWareHouses
            {
                get
                {
                    return this._Imlb2cWareHouses;
                }
                set
                {
                    if (this._Imlb2cWareHouses != value)
                    {
                        this._Imlb2cWareHouses = value;
                        this.OnPropertyChanged("Imlb2cWareHouses");
                    }
                }
            }
            public Imlb2cWareHouse Imlb2cWareHouse
            {
                get { return this._Imlb2cWareHouse; }
                set
                {
                    if (this._Imlb2cWareHouse != value)
                    {
                        this._Imlb2cWareHouse = value;
                        this.OnPropertyChanged("Imlb2cWareHouse");
                    }
                }
            }

            /// <summary>
            /// Joins every non-blank message; an empty result means valid, which is the test
            /// OK_Click makes.
            /// </summary>
            public string Error
            {
                get
                {
                    List<string> errors = new List<string>();
                    errors.Add(this["Imlb2cWareHouse"]);

                    return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "Imlb2cWareHouse")
                    {
                        // Both description and code are required, since OK_Click saves them as the
                        // mapping's key and value.
                        if (Imlb2cWareHouse == null || string.IsNullOrWhiteSpace(Imlb2cWareHouse.Warehouse_desc) || string.IsNullOrWhiteSpace(Imlb2cWareHouse.Warehouse_code))
                        {
                            return "仓库不能为空";
                        }
                    }

                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Static so that ShowDialog can still read the choice after the window has closed; each
        /// new window replaces it.
        /// </summary>
        static ViewModel _viewModel;
        static ShopType _shopType;
        static LogisticsCompany _company;

        public WarehouseMap(ReadOnlyCollection<Imlb2cWareHouse> Imlb2cWareHouses1, ShopType shopType, LogisticsCompany company)
        {
            this.Title = Helper.Company.GetDisplayName();
            _shopType = shopType;
            _company = company;

            this.InitializeComponent();
            // InitializeComponent runs first so the XAML controls exist before the bindings
            // receive their data.
            this.DataContext = _viewModel = new ViewModel(Imlb2cWareHouses1);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the dialog when valid; otherwise the window stays open and shows the
            // joined messages.
            if (string.IsNullOrEmpty(_viewModel.Error))
            {
                var exchange= new KeyValuePair<string, string>(_viewModel.Imlb2cWareHouse.Warehouse_desc, _viewModel.Imlb2cWareHouse.Warehouse_code);  //保存Value对应真实的Warehouse_Code
                _viewModel.SaveMapping(_shopType, _company, exchange);    

                this.DialogResult = true;
            }
            else
            {
                MessageBox.Show(_viewModel.Error);
            }
        }

        /// <summary>
        /// Returns the chosen warehouse when the dialog ends with true, and null when it is
        /// cancelled or closed without a result.
        /// </summary>
        public static Imlb2cWareHouse ShowDialog(ReadOnlyCollection<Imlb2cWareHouse> Imlb2cWareHouses, ShopType shopType, LogisticsCompany company, CreateOrder ower)
        {
            if (Application.Current.IsUIThread())
            {
                var page = new WarehouseMap(Imlb2cWareHouses, shopType, company);
                page.Owner = ower;
                if (page.ShowDialog().Value)
                {
                    return _viewModel.Imlb2cWareHouse;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // On a non-UI thread, calls itself again through the dispatcher and blocks until
                // the dialog on the UI thread returns its result.
                return (Imlb2cWareHouse)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<Imlb2cWareHouse>, ShopType, LogisticsCompany, CreateOrder, Imlb2cWareHouse>(ShowDialog), Imlb2cWareHouses, shopType, company, ower);
            }            
        }
    }
}
