/*
 * A product line of an order whose SKU, count and weight the user edits, built from a
 * LogisticsProduct2. Each property raises PropertyChanged only when its value actually changes, so
 * bound cells refresh. Validation goes through IDataErrorInfo: the indexer checks one column, and
 * Error gathers the messages for count and SKU.
 */
using System;
using System.Linq;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// 订单中的货品类
    /// </summary>
    public class OrderProduct : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// The handler sits in an explicit field marked NonSerialized, so subscribers are left out
        /// when the object is serialized.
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

        public OrderProduct(LogisticsProduct2 product)
        {
            this.Count = product.Quantity;
            this.Sku = product.SkuCode;
            this.ProId = product.ProductId;

            // Without a declared weight, the product starts at 0.01.
            this.Weight = product.DeclareWeight.HasValue ? product.DeclareWeight.Value : 0.01;
        }

        /// <summary>
        /// 货品Id
        /// </summary>
        public string ProId { get; set; }

        private string sku;
        /// <summary>
        /// sku属性
        /// </summary>
        public string Sku
        {
            get
            {
                return sku;
            }
            set
            {
                if (sku != value)
                {
                    sku = value;
                    OnPropertyChanged("SKU");
                }
            }
        }

        private int _count;
        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                // Only a real change raises the event, so assigning the same value again causes no
                // UI refresh.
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
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        public string Error
        {
            get
            {
                string[] validationProperties = new[]
                {
                    this["Count"],
                    this["Sku"]
                };

                // Joins the non-empty messages with line breaks; empty when both are valid, e.g.
                // count 0 with a blank SKU gives both messages on two lines.
                return string.Join(Environment.NewLine, validationProperties.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Only Sku and Count are checked; any other column name reports no error.
                switch (columnName)
                {
                    case "Sku":
                        if (string.IsNullOrWhiteSpace(Sku))
                        {
                            return ("Sku属性不能为空");
                        }
                        break;
                    case "Count":
                        if (Count < 1)
                        {
                            return ("货品数量必须大于0");
                        }
                        break;
                }

                return string.Empty;
            }
        }
    }
}
