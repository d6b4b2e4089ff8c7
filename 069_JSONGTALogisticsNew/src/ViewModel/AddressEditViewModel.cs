/*
 * Edits a shipping address with cascading country, province, city and county pickers. The
 * constructor fetches the country and province lists through ThreadProxy.Execute and copies the
 * given address into a fresh Addresser. It then restores each picker by matching stored names
 * against the loaded lists: Chinese names for AddressType.China, English names otherwise. Picking
 * a province or city starts a background fetch of the next level and raises a loading flag, and
 * the constructor spins on that flag so the next list exists before it matches. Save writes the
 * picks back into AddressInfo and hands it to the business layer.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew.ViewModel
{
    /// <summary>
    /// 发货地址
    /// </summary>
    public class AddressEditViewModel:INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged on whichever thread ran the setter, including the
        /// ThreadProxy.Execute actions that assign the region lists.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public AddressEditViewModel(Addresser addresser)
        {
            // Created before the load starts because GetRegions, called from the background
            // action, goes through it.
            this.LogisticsBLL = LogisticsBLL.CreateInstance();
            // A fresh Addresser is edited instead of the caller's object, and the pickers' setters
            // write into this instance.
            this.AddressInfo = new Addresser();

            this.IsWaiting = true;
            this.WaitMessage = "正在加载数据，请稍后...";
            
            ThreadProxy.Execute(() =>
                {
                    // Countries and provinces come from the same region id, fetched once with
                    // isChild false and once with true; both lists are ready before any picker is
                    // restored.
                    this.Countrys = this.GetRegions(18, false).ToList();
                    this.Provinces = this.GetRegions(18, true).ToList();
                    if (addresser != null)
                    {
                        // Copying must come before the matching below, which reads Country, Type,
                        // Province, City and County from AddressInfo.
                        this.Clone(addresser, this.AddressInfo);
                        // A match writes its Code back to AddressInfo.Country; with no match the
                        // setter sees no change, so the copied value stays.
                        this.SelectCountry = this.Countrys.FirstOrDefault(s => s.Code == this.AddressInfo.Country);
                        // China addresses store Chinese names and others English names, the same
                        // rule Save uses, so a saved address matches its own names when reopened.
                        if (this.AddressInfo.Type == AddressType.China)
                        {
                            // A match runs the SelectProvinces setter, which sets _citysLoading
                            // and starts fetching that province's cities before returning.
                            this.SelectProvinces = this.Provinces.FirstOrDefault(s => s.NameCn == this.AddressInfo.Province);
                            // A city is matched only when both City and Province are filled, since
                            // the city list depends on the province pick.
                            if (!string.IsNullOrWhiteSpace(this.AddressInfo.City))
                            {
                                if (!string.IsNullOrWhiteSpace(this.AddressInfo.Province))
                                {
                                    // Spins until the load started by the SelectProvinces setter
                                    // assigns Citys or ends. If no province matched, SelectProvinces is
                                    // null, no load was started, and the loop is skipped.
                                    while (this.Citys == null && this.SelectProvinces != null && _citysLoading)
                                    {
                                    }
                                    // Citys stays null when no province matched or the fetch
                                    // failed, and then no city is picked.
                                    if (this.Citys != null)
                                    {
                                        // A match writes the city name into AddressInfo.City and
                                        // starts the county fetch that the loop below waits for.
                                        this.SelectCity = this.Citys.FirstOrDefault(s => s.NameCn == this.AddressInfo.City);
                                    }
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(this.AddressInfo.County))
                            {
                                if (!string.IsNullOrWhiteSpace(this.AddressInfo.City))
                                {
                                    // Waits on the county fetch the same way the city loop waits
                                    // on the province fetch.
                                    while (this.Countys == null && this.SelectCity != null && _countysLoading)
                                    {
                                    }
                                    if (this.Countys != null)
                                    {
                                        this.SelectCounty = this.Countys.FirstOrDefault(s => s.NameCn == this.AddressInfo.County);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-China addresses repeat the same steps, matching on NameEn.
                            this.SelectProvinces = this.Provinces.FirstOrDefault(s => s.NameEn == this.AddressInfo.Province);
                            if (!string.IsNullOrWhiteSpace(this.AddressInfo.City))
                            {
                                if (!string.IsNullOrWhiteSpace(this.AddressInfo.Province))
                                {
                                    while (this.Citys == null && this.SelectProvinces != null && _citysLoading)
                                    {
                                    }
                                    if (this.Citys != null)
                                    {
                                        this.SelectCity = this.Citys.FirstOrDefault(s => s.NameEn == this.AddressInfo.City);
                                    }
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(this.AddressInfo.County))
                            {
                                if (!string.IsNullOrWhiteSpace(this.AddressInfo.City))
                                {
                                    while (this.Countys == null && this.SelectCity != null && _countysLoading)
                                    {
                                    }
                                    if (this.Countys != null)
                                    {
                                        this.SelectCounty = this.Countys.FirstOrDefault(s => s.NameEn == this.AddressInfo.County);
                                    }
                                }
                            }
                        }
                        
                    }
                }, result =>
                {
                    // Runs after the load action, successful or not, and clears the busy state.
                    this.IsWaiting = false;
                    this.WaitMessage = string.Empty;
                });
        }

        public LogisticsBLL LogisticsBLL { get; private set; }

        /// <summary>
        /// Copies every public property of source's runtime type onto the same-named property of
        /// target, skipping names the target lacks or that have no public setter. Each value is
        /// assigned exactly as the source getter returns it.
        /// </summary>
        public void Clone(Addresser source, Addresser target)
        {
            PropertyInfo[] propertys = source.GetType().GetProperties();
            Type t = target.GetType();
            foreach (PropertyInfo pi in propertys)
            {
                PropertyInfo tpi = t.GetProperty(pi.Name);
                if (tpi != null && tpi.GetSetMethod() != null)
                {
                    tpi.SetValue(target, pi.GetValue(source, null), null);
                }
            }
        }

        private bool _isWaiting;
        /// <summary>
        /// 忙碌中（网络访问或运算时）
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            set
            {
                // Notifies only on a real change, so repeated sets to the same value from
                // overlapping loads raise nothing.
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        /// <summary>
        /// 忙碌中提示文本
        /// </summary>
        private string _waitMessage;
        public string WaitMessage
        {
            get
            {
                return _waitMessage;
            }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        private Addresser _addressInfo;
        public Addresser AddressInfo
        {
            get
            {
                return _addressInfo;
            }
            set
            {
                if(_addressInfo!=value)
                {
                    _addressInfo = value;
                    OnPropertyChanged("AddressInfo");
                }
            }
        }

        private List<Regions> _countrys;
        public List<Regions> Countrys
        {
            get
            {
                return _countrys;
            }
            set
            {
                if (_countrys != value)
                {
                    _countrys = value;
                    OnPropertyChanged("Countrys");
                }
            }
        }

        private List<Regions> _provinces;
        public List<Regions> Provinces
        {
            get
            {
                return _provinces;
            }
            set
            {
                if (_provinces != value)
                {
                    _provinces = value;
                    OnPropertyChanged("Provinces");
                }
            }
        }

        private List<Regions> _citys;
        /// <summary>
        /// True from just before a city fetch starts until its completion callback runs; volatile
        /// so the constructor's empty spin loop re-reads it on every pass.
        /// </summary>
        private volatile bool _citysLoading;
        public List<Regions> Citys
        {
            get
            {
                return _citys;
            }
            set
            {
                if (_citys != value)
                {
                    _citys = value;
                    OnPropertyChanged("Citys");
                }
            }
        }

        private List<Regions> _countys;
        /// <summary>
        /// Plays the same role as _citysLoading for the county fetch started by SelectCity.
        /// </summary>
        private volatile bool _countysLoading;
        public List<Regions> Countys
        {
            get
            {
                return _countys;
            }
            set
            {
                if (_countys != value)
                {
                    _countys = value;
                    OnPropertyChanged("Countys");
                }
            }
        }

        private Regions _selectCountry;
        public Regions SelectCountry
        {
            get
            {
                return _selectCountry;
            }
            set
            {
                if(_selectCountry!=value)
                {
                    _selectCountry = value;
                    OnPropertyChanged("SelectCountry");
                    // The window checks the address's required Country and City before its save, so the picks fill them.
                    this.AddressInfo.Country = value?.Code;
                }
            }
        }

        /// <summary>
        /// Unlike SelectCity, this setter does not write AddressInfo.Province; Save fills that from
        /// the pick. Setting null leaves Citys and SelectCity as they were.
        /// </summary>
        private Regions _selectProvinces;
        public Regions SelectProvinces
        {
            get
            {
                return _selectProvinces;
            }
            set
            {
                if (_selectProvinces != value)
                {
                    _selectProvinces = value;
                    OnPropertyChanged("SelectProvinces");
                    if (value != null)
                    {
                        this.IsWaiting = true;
                        this.WaitMessage = "正在加载，请稍后...";

                        // Raised before the fetch starts so the constructor's wait loop, which
                        // runs right after this setter returns, already sees a load in progress.
                        _citysLoading = true;
                        ThreadProxy.Execute(() => {
                            // Citys is assigned inside the background action, so its
                            // PropertyChanged is raised there too.
                            Citys = GetRegions(value.Id, true).ToList();
                        }, result =>
                        {
                            // Cleared whether or not the fetch failed, which releases the
                            // constructor's wait loop in both cases; on failure Citys keeps its
                            // previous value.
                            _citysLoading = false;
                            this.IsWaiting = false;
                            if(result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error.Message);
                            }
                        });
                    }
                }
            }
        }

        private Regions _selectCity;
        public Regions SelectCity
        {
            get
            {
                return _selectCity;
            }
            set
            {
                if (_selectCity != value)
                {
                    _selectCity = value;
                    OnPropertyChanged("SelectCity");
                    // City is stored as NameCn for China addresses and NameEn otherwise; clearing
                    // the pick sets it to null.
                    this.AddressInfo.City = this.AddressInfo.Type == AddressType.China ? value?.NameCn : value?.NameEn;
                    if (value != null)
                    {
                        this.IsWaiting = true;
                        this.WaitMessage = "正在加载，请稍后...";

                        // Set before the fetch so the constructor's county wait loop sees it.
                        _countysLoading = true;
                        ThreadProxy.Execute(() =>
                        {
                            Countys = GetRegions(value.Id, true).ToList();
                        }, result =>
                        {
                            _countysLoading = false;
                            this.IsWaiting = false;
                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error.Message);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Only stored here; Save copies its name into AddressInfo.County, and a null pick saves a
        /// null County.
        /// </summary>
        private Regions _selectCounty;
        public Regions SelectCounty
        {
            get
            {
                return _selectCounty;
            }
            set
            {
                if (_selectCounty != value)
                {
                    _selectCounty = value;
                    OnPropertyChanged("SelectCounty");
                }
            }
        }

        /// <summary>
        /// Passes straight to the business layer. The constructor calls it with id 18 both ways,
        /// and the province and city setters pass the picked region's Id with isChild true to get
        /// the next level down.
        /// </summary>
        public Regions[] GetRegions(int id, bool isChild)
        {
            return this.LogisticsBLL.GetRegionsById(id, isChild);
        }

        public bool Save()
        {
            // SelectCountry, SelectProvinces and SelectCity are dereferenced without null checks,
            // so all three must be picked before calling Save; the county is optional.
            this.AddressInfo.Country = this.SelectCountry.Code;

            // Names follow the same rule the constructor uses for matching: NameCn for China
            // addresses, NameEn otherwise.
            if (this.AddressInfo.Type == AddressType.China)
            {
                this.AddressInfo.Province = SelectProvinces.NameCn;
                this.AddressInfo.City = SelectCity.NameCn;
                this.AddressInfo.County = SelectCounty?.NameCn;
            }
            else
            {
                this.AddressInfo.Province = SelectProvinces.NameEn;
                this.AddressInfo.City = SelectCity.NameEn;
                this.AddressInfo.County = SelectCounty?.NameEn;
            }
            // Returns whatever the business layer reports for the save.
            return this.LogisticsBLL.SaveOrUpdateAddress(this.AddressInfo);
        }
    }
}
