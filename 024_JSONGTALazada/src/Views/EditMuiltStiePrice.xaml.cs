/*
 * Shows a modal dialog for editing one LazadaSkuPrice. A nested view model copies the price, the
 * special price and, when present, the per-site venture prices into bindable fields. It validates
 * them through IDataErrorInfo and writes them back into the same LazadaSkuPrice only when OK
 * passes validation. Multi-site mode builds one SitePrice row per venture entry, with a currency
 * code looked up from its country code; single-site mode hides the site-price area and labels the
 * price with the current shop's currency. Closing sets DialogResult, so callers read true as saved
 * and false as cancelled.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Lazada.Views
{
    public partial class EditMuiltStiePrice : BaseWindow
    {
       
        /// <summary>
        /// Also set as the DataContext, so the bindings and Ok_Click read the same instance.
        /// </summary>
        ViewModel _viewModel;

        public EditMuiltStiePrice(LazadaSkuPrice skuPrice,bool isSpecialPrice)
        {
            InitializeComponent();
            // The view model receives this window so its constructor can set the title, the
            // currency label and the visibility of named elements. It must therefore run after
            // InitializeComponent, which creates those elements.
            this.DataContext = _viewModel = new ViewModel(skuPrice,isSpecialPrice,this);
        }

        private void Ok_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var msg = _viewModel.Error;
            // Site rows are checked only when the main special price is valid, so at most one
            // group of messages is shown at a time.
            if (string.IsNullOrWhiteSpace(msg) && _viewModel.VenturesSkuPrice.IsEmptyAndGreaterThanZero())
            {
                // Joins each site row's error with CRLF; rows with an empty Error are skipped, so
                // a list with no errors yields an empty message.
                msg = string.Join("\r\n", _viewModel.VenturesSkuPrice.Where(o => !string.IsNullOrWhiteSpace(o.Error)).Select(o => o.Error));
            }

            if (string.IsNullOrWhiteSpace(msg))
            {
                // Writing back happens only after validation passes; setting DialogResult then
                // closes the dialog with true.
                _viewModel.SetPrice();
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(msg);
            }
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Bindable edit buffer that holds copies of the values, so Cancel leaves the
        /// LazadaSkuPrice untouched because SetPrice never runs.
        /// </summary>
        class ViewModel : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
        {
            EditMuiltStiePrice Ownm;
            /// <summary>
            /// Maps each supported country code to its currency code; an incoming venture with any
            /// other code makes the dictionary indexer throw KeyNotFoundException during
            /// construction.
            /// </summary>
            Dictionary<string, string> valuePairs = new Dictionary<string, string>();
            public ViewModel(LazadaSkuPrice skuPrice, bool isSpecialPrice, EditMuiltStiePrice ownm)
            {
                valuePairs.Add("MY", "MYR");
                valuePairs.Add("ID", "IDR");
                valuePairs.Add("PH", "PHP");
                valuePairs.Add("SG", "SGD");
                valuePairs.Add("TH", "THB");
                valuePairs.Add("VN", "VND");
                this.Ownm = ownm;
                SkuPrice = skuPrice;
                IsSpecialPrice = isSpecialPrice;
                Price = skuPrice.Price;
                SpecialPrice = skuPrice.SpecialPrice;
                // A non-null venture list switches the dialog to multi-site mode; otherwise only
                // the single price fields are edited.
                if (skuPrice.VenturesSkuPrice!=null)
                {
                    Ownm.Title = "编辑多站点价格";
                    Ownm._defaultText.Text = "(CNY)";
                    VenturesSkuPrice = new List<SitePrice>();
                    foreach (var item in skuPrice.VenturesSkuPrice)
                    {
                        // Nullable prices become text, and a missing value prints as an empty
                        // string, which SetPrice turns back into null.
                        VenturesSkuPrice.Add(new SitePrice(item.CountryCode) {  Price=item.Price.ToString(),SpecialPrice=item.SpecialPrice.ToString(),Currency= valuePairs[item.CountryCode] } );
                    }
                }
                else
                {
                    Ownm.Title = "编辑单站点价格";
                    Ownm._defaultText.Text =  "(" + AppContext.CurrentShop.ToCurrency() + ")";
                    // Collapses the site-price area, since VenturesSkuPrice stays null in this
                    // mode.
                    Ownm._skuprice.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            public bool IsSpecialPrice
            {
                get;
                private set;
            }

            private double _price;
            public double Price
            {
                get { return _price; }
                set
                {
                    if (_price != value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                        // Raising SpecialPrice as well makes its binding re-query validation,
                        // because the special-price rule depends on Price.
                        OnPropertyChanged("SpecialPrice");
                    }
                }
            }

            private double? _specialPrice;
            public double? SpecialPrice
            {
                get { return _specialPrice; }
                set
                {
                    if (_specialPrice != value)
                    {
                        _specialPrice = value;
                        OnPropertyChanged("SpecialPrice");
                    }
                }
            }

            private List<SitePrice> _veturesSkuPrice;
            public List<SitePrice> VenturesSkuPrice
            {
                get { return _veturesSkuPrice; }
                set
                {
                    if (_veturesSkuPrice != value)
                    {
                        _veturesSkuPrice = value;
                        OnPropertyChanged("VenturesSkuPrice");
                    }
                }
            }
           
            public LazadaSkuPrice SkuPrice { get; private set; }
            #region IDataErrorInfo 成员
            /// <summary>
            /// Only the special-price rule exists, so Error equals that column's message; Ok_Click
            /// uses it as the overall check.
            /// </summary>
            public string Error { get { return this["SpecialPrice"]; } }

            public string this[string columnName]
            {
                get
                {
                    // 用 索引名称 来表示此 对象的某个属性的状态。  
                    if (columnName == "SpecialPrice")
                    {
                        var price = this.SpecialPrice;
                        // With a null SpecialPrice both lifted comparisons are false, so an empty
                        // special price never fails.
                        if (price > this.Price)
                        {
                            return "促销价必须要小于单价";
                        }

                        price = this.SpecialPrice;
                        // The lower bound is 20% of Price: with Price 100, a special price of 15
                        // fails, 20 through 100 pass, and 101 fails the earlier check.
                        if (price < this.Price * 0.2)
                        {
                            return "促销价不能低于单价的20%";
                        }
                    }

                    return string.Empty;
                }
            }

            #endregion

            /// <summary>
            /// Copies the buffered values into the LazadaSkuPrice passed to the constructor,
            /// changing the caller's object in place.
            /// </summary>
            public void SetPrice()
            {
                this.SkuPrice.Price = this.Price;
                this.SkuPrice.SpecialPrice = this.SpecialPrice;
                // Site rows are matched to venture entries by comparing the enum name with the
                // stored country-code string; a venture with no matching row keeps its old prices.
                if (this.VenturesSkuPrice!=null&& this.SkuPrice.VenturesSkuPrice!=null)
                {
                    foreach (var item in this.SkuPrice.VenturesSkuPrice)
                    {
                        foreach (var sitePrice in this.VenturesSkuPrice)
                        {
                            if (sitePrice.CountryCode.ToString()==item.CountryCode)
                            {
                                if (string.IsNullOrWhiteSpace(sitePrice.Price))
                                {
                                    item.Price = null;
                                }
                                else
                                {
                                    item.Price = Convert.ToDouble(sitePrice.Price);
                                }
                                if (string.IsNullOrWhiteSpace(sitePrice.SpecialPrice))
                                {
                                    item.SpecialPrice = null;
                                }
                                else
                                {
                                    item.SpecialPrice = Convert.ToDouble(sitePrice.SpecialPrice);
                                }
                            }
                        }
                    }
                }
            }

            #region INotifyPropertyChanged成员

            /// <summary>
            /// NonSerialized keeps subscribed handlers out of any serialization of the object.
            /// </summary>
            [NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
           
        }
        /// <summary>
        /// 站点价格
        /// </summary>
        private class SitePrice : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
        {
            /// <summary>
            /// The text code is converted to LazadaSiteTypes through ToEmun, with
            /// LazadaSiteTypes.MY passed as its second argument; SetPrice later compares this
            /// enum's name with the original code.
            /// </summary>
            public SitePrice(string countryCode)
            {
                this.CountryCode = countryCode.ToEmun<LazadaSiteTypes>(LazadaSiteTypes.MY);
            }

            public LazadaSiteTypes CountryCode
            {
                get;set;
            }

            private string _price;
            public string Price
            {
                get { return _price; }
                set
                {
                    if (_price != value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                        // Both text setters raise Price and SpecialPrice, because a change to
                        // either one can change the validation message of the other.
                        OnPropertyChanged("SpecialPrice");
                    }
                }
            }

            private string _specialPrice;
            public string SpecialPrice
            {
                get { return _specialPrice; }
                set
                {
                    if (_specialPrice != value)
                    {
                        _specialPrice = value;
                        OnPropertyChanged("SpecialPrice");
                        OnPropertyChanged("Price");
                    }
                }
            }

            private string _currency;
            public string Currency
            {
                get { return _currency; }
                set
                {
                    if (_currency != value)
                    {
                        _currency = value;
                        OnPropertyChanged("Currency");
                    }
                }
            }


            #region IDataErrorInfo 成员
            /// <summary>
            /// Row-level error used by Ok_Click; it covers both fields because the SpecialPrice
            /// column also checks that Price is numeric.
            /// </summary>
            public string Error { get { return this["SpecialPrice"]; } }

            public string this[string columnName]
            {
                // A non-numeric Price is reported on both columns, so the Error property, which
                // asks only for SpecialPrice, still catches a bad Price.
                get
                {
                    // 用 索引名称 来表示此 对象的某个属性的状态。  
                    if ((columnName == "Price" || columnName == "SpecialPrice") && !string.IsNullOrWhiteSpace(Price) && Price.ToDouble() == null)
                    {
                        return "单价必须是数字";
                    }
                    // A blank special price skips all special-price rules and is saved as null;
                    // otherwise it must parse and lie between 20% of Price and Price, for example
                    // 20 to 100 when Price is "100".
                    if (columnName == "SpecialPrice" && !string.IsNullOrWhiteSpace(SpecialPrice))
                    {
                        var price = SpecialPrice.ToDouble();
                        if (price == null)
                        {
                            return "促销价必须是数字";
                        }
                        if (price > this.Price.ToDouble())
                        {
                            return "促销价必须要小于单价";
                        }

                        price = SpecialPrice.ToDouble();
                        if (price < this.Price.ToDouble() * 0.2)
                        {
                            return "促销价不能低于单价的20%";
                        }
                    }
                    return string.Empty;
                }
            }

            #endregion

            #region INotifyPropertyChanged成员

            [NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
        }
    }
}
