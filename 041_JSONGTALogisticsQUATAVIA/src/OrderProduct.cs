/*
 * Editable, bindable line item for an outgoing order, filled from a LogisticsProduct2. Every
 * property setter raises PropertyChanged only when the value changes. The IDataErrorInfo members
 * report blank declared-name and SKU fields so a data-bound editor can display them.
 */
using JSON.GTA.Logistics.QUATAVIA.Properties;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.QUATAVIA
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        public OrderProduct(LogisticsProduct2 product)
        {
            this.Name = product.TradeNameEn;
            this.CnName = product.TradeNameCn;
            this.Count = product.Quantity;
            // A missing declared weight defaults to 0.1; otherwise it is rounded to three
            // decimals. The result is then multiplied by 1000 below, so 0.25 becomes 250 and the
            // default becomes 100.
            this.Weight = product.DeclareWeight == null ? 0.1 : Math.Round(Convert.ToDouble(product.DeclareWeight), 3);
            // A missing declared value defaults to 2; otherwise it is rounded to ten decimals.
            this.Amount = product.DeclareValue == null ? 2 : Math.Round(Convert.ToDouble(product.DeclareValue), 10);
            Weight = Weight * 1000;
            this.SkuCode = product.SkuCode;
            this.SkuProperties = product.SkuProperties;
        }

        /// <summary>
        /// The handler field is excluded from serialization, so subscribers are not serialized
        /// along with the item.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Does nothing when no handler has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Strings compare by value, so assigning equal text raises no event.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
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
                    OnPropertyChanged("Count");
                }
            }
        }

        private double _weight;
        /// <summary>
        /// 重量
        /// </summary>
        public double Weight
        {
            get { return _weight; }
            set
            {
                // Doubles are compared exactly, so any different value, however small the gap,
                // raises the event.
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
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
                    OnPropertyChanged("CnName");
                }
            }
        }

        private double _amount;
        /// <summary>
        /// 价格
        /// </summary>
        public double Amount
        {
            get { return _amount; }
            set
            {
                if (_amount != value)
                {
                    _amount = value;
                    OnPropertyChanged("Amount");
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
                    OnPropertyChanged("SkuProperties");
                }
            }
        }

        private string _skuCode;
        public string SkuCode
        {
            get { return _skuCode; }
            set
            {
                if (_skuCode != value)
                {
                    _skuCode = value;
                    OnPropertyChanged("SkuCode");
                }
            }
        }

        /// <summary>
        /// Joins the messages for Name, SkuCode and SkuProperties with newlines and drops empty
        /// ones; when all are valid the result is an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new[]
                {
                    this["Name"],
                    this["SkuCode"],
                    this["SkuProperties"]
                };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns a message only for the three checked column names; Count, Weight, Amount, CnName
        /// and any unknown name always get an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Name")
                {
                    if (string.IsNullOrWhiteSpace(Name))
                    {
                        // The message is a fixed label followed by the shared NotNull resource
                        // string.
                        return string.Format("申报名称{0}", Resources.NotNull);
                    }
                }
                else if (columnName == "SkuCode")
                {
                    if (string.IsNullOrWhiteSpace(SkuCode))
                    {
                        return string.Format("SkuCode{0}", Resources.NotNull);
                    }
                }
                else if (columnName == "SkuProperties")
                {
                    if (string.IsNullOrWhiteSpace(SkuCode))
                    {
                        return string.Format("SkuProperties{0}", Resources.NotNull);
                    }
                }

                return string.Empty;
            }
        }
    }

}
