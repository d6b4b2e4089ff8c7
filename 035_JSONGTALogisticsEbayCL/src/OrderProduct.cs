/*
 * Wraps a LogisticsProduct2 as an editable, bindable line item. The constructor copies and
 * converts its fields, and every setter raises PropertyChanged only when the value actually
 * changes. IDataErrorInfo validates only CustomsTitleEn: a blank value makes both the indexer and
 * Error return the NotNull resource text. LiBatteryTypes supplies the choices whose Value strings
 * BatteryType holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Linq.Expressions;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using JSON.GTA.Logistics.EbayCL.Properties;
namespace JSON.GTA.Logistics.EbayCL
{
    public class OrderProduct:INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// NonSerialized keeps subscribed handlers out of binary serialization of the item. The
        /// explicit add/remove accessors exist because the attribute has to sit on a field.
        /// </summary>
        [System.NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        /// <summary>
        /// Allocates event args only when at least one handler is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public OrderProduct(LogisticsProduct2 product)
        {
            this.StoreCode = product.SkuCode;
            this.Property = product.SkuProperties;
            // A missing declared value becomes 0, and the nullable decimal is cast to double.
            this.DeclareValue = product.DeclareValue.HasValue?(double)product.DeclareValue.Value:0;
            // The declared weight is scaled by 1000, so 0.25 becomes 250. A missing weight gives 0
            // rather than an error.
            this.Weight = product.DeclareWeight.HasValue? (double)product.DeclareWeight.Value * 1000:0;
            this.Quantity = product.Quantity;
            this.CustomsTitleCn = product.TradeNameCn;
            this.CustomsTitleEn = product.TradeNameEn;
            // Starts at "0", which matches the first entry of LiBatteryTypes.
            this.BatteryType = "0";
            // ItemId takes the product's OrderId, and TransactionId takes its ProductId.
            this.ItemId = product.OrderId;
            this.TransactionId = product.ProductId;
        }
        private String _itemId;
        public String ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                if (_itemId != value)
                {
                    _itemId = value;
                    OnPropertyChanged("ItemId");
                }
            }
        }
        private String _transactionId;
        public String TransactionId
        {
            get
            {
                return _transactionId;
            }
            set
            {
                if (_transactionId != value)
                {
                    _transactionId = value;
                    OnPropertyChanged("TransactionId");
                }
            }
        }
        /// <summary>
        /// Builds a fresh four-entry list with values "0" to "3" on every read, so no list is
        /// shared between calls or instances.
        /// </summary>
        public List<MyTypes> LiBatteryTypes
        {
            get
            {
                return new List<MyTypes> {
                new MyTypes { Name="无锂电池", Value="0" },
                new MyTypes { Name="内置电池", Value="1" },
                new MyTypes { Name="纯电池", Value="2" },
                new MyTypes { Name="配套电池", Value="3" }
            };
            }
        }
        private String _liBatteryType;
        public String BatteryType
        {
            get
            {
                return _liBatteryType;
            }
            set
            {
                if (_liBatteryType != value)
                {
                    _liBatteryType = value;
                    OnPropertyChanged("BatteryType");
                }
            }
        }
        private String _property;
        public String Property
        {
            get
            {
                return _property;
            }
            set
            {
                if (_property != value)
                {
                    _property = value;
                    OnPropertyChanged("Property");
                }
            }
        }
        private String _storeCode;
        public String StoreCode
        {
            get
            {
                return _storeCode;
            }
            set
            {
                if (_storeCode != value)
                {
                    _storeCode = value;
                    OnPropertyChanged("StoreCode");
                }
            }
        }
        private Double declareValue;
        public Double DeclareValue
        {
            get
            {
                return declareValue;
            }
            set
            {
                // Uses exact double equality, so any differing value, however small the
                // difference, raises a notification.
                if (declareValue != value)
                {
                    declareValue = value;
                    OnPropertyChanged("DeclareValue");
                }
            }
        }
        private Double weight;
        public Double Weight
        {
            get
            {
                return weight;
            }
            set
            {
                if (weight != value)
                {
                    weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }
        private Int32 quantity;
        public Int32 Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                if (quantity != value)
                {
                    quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        private String customsTitleEn;
        public String CustomsTitleEn
        {
            get
            {
                return customsTitleEn;
            }
            set
            {
                if (customsTitleEn != value)
                {
                    customsTitleEn = value;
                    OnPropertyChanged("CustomsTitleEn");
                }
            }
        }
        private String customsTitleCn;
        public String CustomsTitleCn
        {
            get
            {
                return customsTitleCn;
            }
            set
            {
                if (customsTitleCn != value)
                {
                    customsTitleCn = value;
                    OnPropertyChanged("CustomsTitleCn");
                }
            }
        }

        /// <summary>
        /// Joins the non-blank messages of the checked columns with newlines. With only
        /// CustomsTitleEn checked, the result is either that message or an empty string.
        /// </summary>
        public string Error
        {
            get { return 
                string.Join(
                    Environment.NewLine,new[]{
                        this["CustomsTitleEn"]
                        }.Where(e=>! string.IsNullOrWhiteSpace(e))); }
        }

        /// <summary>
        /// Any column other than CustomsTitleEn yields an empty string, meaning valid. A null,
        /// empty or whitespace CustomsTitleEn yields Resources.NotNull.
        /// </summary>
        public string this[string columnName]
        {
            get {
                if (columnName == "CustomsTitleEn" && string.IsNullOrWhiteSpace(this.CustomsTitleEn))
                {
                    return Properties.Resources.NotNull;
                }
                return string.Empty;
            }
        }
    }
}
