/*
 * Editable, bindable copy of one product line of a package. Values come from a LogisticsProduct2,
 * with a default weight and declared value filled in when the source has none. Every setter raises
 * PropertyChanged only when the value actually changes. Validation runs through IDataErrorInfo.
 * Helper.Submit reads the weight, value, count, names, SKU and HS code of each instance to build
 * the declaration and the totals.
 */
using Bussiness = JSON.GTA.BLL;
using JSON.GTA.Logistics.QFH.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.QFH
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Explicit accessors route subscriptions into the _propertyChanged field rather than a
        /// compiler-generated one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local first means an unsubscribe on another thread between the null
            // check and the call cannot leave a null delegate to invoke.
            var propertyChanged = _propertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Keeps the source item. It is assigned only in the constructor.
        /// </summary>
        public LogisticsProduct2 Owner { get; private set; }
        public OrderProduct(LogisticsProduct2 data)
        {
            this.Owner = data;
            CnName = data.TradeNameCn;
            EnName = data.TradeNameEn;
            Count = data.Quantity;
            // A missing weight defaults to 0.1 and a missing value to 2, and Submit's totals use
            // these figures. For example, three units with no weight add 0.3 to the total weight.
            Weigth = data.DeclareWeight ?? 0.1;
            DelcareValue = data.DeclareValue ?? 2d;
            Sku = data.SkuCode;
            SkuProperties = data.SkuProperties;
            Title = data.Title;
            ImagUrl = data.ImageUri;
            ProductUrl = data.ProductUrl;
        }
        private string _enName;
        public string EnName
        {
            get { return _enName; }
            set
            {
                // Strings compare by content, so assigning equal text raises no event. The same
                // guard is used by every property below.
                if (_enName != value)
                {
                    _enName = value;
                    this.OnPropertyChanged("EnName");
                }
            }
        }
        private string _cnName;
        public string CnName
        {
            get { return _cnName; }
            set
            {
                if (_cnName != value)
                {
                    _cnName = value;
                    this.OnPropertyChanged("CnName");
                }
            }
        }
        private int _count;
        public int Count
        {
            get { return _count; }
            set
            {
                if (_count != value)
                {
                    _count = value;
                    this.OnPropertyChanged("Count");
                }
            }
        }
        /// <summary>
        /// Not filled by the constructor, so it stays null until edited. It is not part of the
        /// submit JSON.
        /// </summary>
        private string _unit;
        public string Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    this.OnPropertyChanged("Unit");
                }
            }
        }
        private double _weigth;
        public double Weigth
        {
            get { return _weigth; }
            set
            {
                // Doubles compare exactly: any difference raises the event, and since NaN != NaN,
                // assigning NaN raises it every time.
                if (_weigth != value)
                {
                    _weigth = value;
                    this.OnPropertyChanged("Weigth");
                }
            }
        }
        private double _delcareValue;
        public double DelcareValue
        {
            get { return _delcareValue; }
            set
            {
                if (_delcareValue != value)
                {
                    _delcareValue = value;
                    this.OnPropertyChanged("DelcareValue");
                }
            }
        }
        /// <summary>
        /// Origin, Description and TaxationID, like Unit, start null and are not read by
        /// GetSubmitJson.
        /// </summary>
        private string _origin;
        public string Origin
        {
            get { return _origin; }
            set
            {
                if (_origin != value)
                {
                    _origin = value;
                    this.OnPropertyChanged("Origin");
                }
            }
        }
        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }
        private string _taxationID;
        public string TaxationID
        {
            get { return _taxationID; }
            set
            {
                if (_taxationID != value)
                {
                    _taxationID = value;
                    this.OnPropertyChanged("TaxationID");
                }
            }
        }

        private string _sku;
        public string Sku
        {
            get { return _sku; }
            set
            {
                if (_sku != value)
                {
                    _sku = value;
                    this.OnPropertyChanged("Sku");
                }
            }
        }

        private string _skuProperties;
        public string SkuProperties
        {
            get { return _skuProperties; }
            set
            {
                if (_skuProperties != value)
                {
                    _skuProperties = value;
                    this.OnPropertyChanged("SkuProperties");
                }
            }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        private string _imagUrl;
        public string ImagUrl
        {
            get { return _imagUrl; }
            set
            {
                if (_imagUrl != value)
                {
                    _imagUrl = value;
                    this.OnPropertyChanged("ImagUrl");
                }
            }
        }

        /// <summary>
        /// Not filled by the constructor, so it stays null unless edited. It is sent as each
        /// declaration's hsCode.
        /// </summary>
        private string _hsCodes;
        public string HsCodes
        {
            get { return _hsCodes; }
            set
            {
                if (_hsCodes != value)
                {
                    _hsCodes = value;
                    this.OnPropertyChanged("HsCodes");
                }
            }
        }

        private string _productUrl;
        public string ProductUrl
        {
            get { return _productUrl; }
            set
            {
                if (_productUrl != value)
                {
                    _productUrl = value;
                    this.OnPropertyChanged("ProductUrl");
                }
            }
        }
        /// <summary>
        /// Only the EnName rule takes part here. A blank EnName yields the NotNull resource text,
        /// while a blank CnName alone leaves Error empty. Blank results are dropped and the rest
        /// are joined by newlines.
        /// </summary>
        public string Error
        {
            get
            {
                List<String> list = new List<string>();
                list.Add(this["EnName"]);
                return string.Join(Environment.NewLine, list.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Per-column rules for binding validation. Any column without a case, or a filled one,
        /// returns an empty string, which means valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "EnName":
                        if (string.IsNullOrWhiteSpace(EnName)) { return Properties.Resources.NotNull; }
                        break;
                    case "CnName":
                        if (string.IsNullOrWhiteSpace(CnName)) { return Properties.Resources.NotNull; }
                        break;
                }
                return string.Empty;
            }
        }
    }
}
