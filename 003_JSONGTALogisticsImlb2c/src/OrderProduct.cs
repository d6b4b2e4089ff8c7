/*
 * Editable, change-notifying copy of one LogisticsProduct2 line inside an order view. The
 * constructor copies the SKU, customs names, HS code and identifiers, and supplies defaults when
 * the declared value or weight is missing. IDataErrorInfo flags a quantity below 1 or a blank SKU,
 * so bound controls can mark the row.
 */
using JSON.GTA.Logistics;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.Imlb2c
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Handlers are kept out of binary serialization; the event accessors below route to this
        /// field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Values are copied once; later edits here do not flow back into the source product.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            Sku = product.SkuCode;
            // A null declared value becomes 0.
            DeclareValue = product.DeclareValue != null ? (double)product.DeclareValue : 0;
            // A null declared weight defaults to 0.2 rather than 0, while a weight that is present
            // is kept even when it is 0.
            Weight = product.DeclareWeight == null ? 0.2 : (double)product.DeclareWeight;
            Quantity = product.Quantity;
            CustomsTitleCn = product.TradeNameCn;
            CustomsTitleEn = product.TradeNameEn;
            SkuProperties = product.SkuProperties;
            HsCode = product.HsCode;
            // ItemId receives the product's order id and TransactionId receives its product id.
            ItemId = product.OrderId;
            TransactionId = product.ProductId;
        }

        private string itemId;

        /// <summary>
        /// 交易ID 订单编号
        /// </summary>
        public string ItemId
        {
            get { return itemId; }
            set
            {
                if (itemId != value)
                {
                    itemId = value;
                    OnPropertyChanged("ItemId");
                }
            }
        }
        private string transactionId;

        /// <summary>
        /// 交易ID 产品ID
        /// </summary>
        public string TransactionId
        {
            get { return transactionId; }
            set
            {
                if (transactionId != value)
                {
                    transactionId = value;
                    OnPropertyChanged("TransactionId");
                }
            }
        }
        private string skuProperties;

        /// <summary>
        /// SKU属性
        /// </summary>
        public string SkuProperties
        {
            get { return skuProperties; }
            set
            {
                if (skuProperties != value)
                {
                    skuProperties = value;
                    OnPropertyChanged("SkuProperties");
                }
            }
        }
        private string hsCode;

        /// <summary>
        /// 海关编码
        /// </summary>
        public string HsCode
        {
            get { return hsCode; }
            set
            {
                if (hsCode != value)
                {
                    hsCode = value;
                    OnPropertyChanged("HsCode");
                }
            }
        }
        private string sku;

        /// <summary>
        /// SKU编码
        /// </summary>
        public string Sku
        {
            get { return sku; }
            set
            {
                if (sku != value)
                {
                    sku = value;
                    OnPropertyChanged("Sku");
                }
            }
        }
        private double declareValue;

        /// <summary>
        /// 申报金额
        /// </summary>
        public double DeclareValue
        {
            get { return declareValue; }
            set
            {
                // Doubles are compared exactly, so any difference, however small, raises a change.
                if (declareValue != value)
                {
                    declareValue = value;
                    OnPropertyChanged("DeclareValue");
                }
            }
        }
        private double weight;

        /// <summary>
        /// 重量
        /// </summary>
        public double Weight
        {
            get { return weight; }
            set
            {
                if (weight != value)
                {
                    weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }
        private int quantity;

        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity
        {
            get { return quantity; }
            set
            {
                if (quantity != value)
                {
                    quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        private string customsTitleEn;

        /// <summary>
        /// 英文申报品名
        /// </summary>
        public string CustomsTitleEn
        {
            get { return customsTitleEn; }
            set
            {
                if (customsTitleEn != value)
                {
                    customsTitleEn = value;
                    OnPropertyChanged("CustomsTitleEn");
                }
            }
        }
        private string customsTitleCn;

        /// <summary>
        /// 中文申报品名
        /// </summary>
        public string CustomsTitleCn
        {
            get { return customsTitleCn; }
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
        /// Joins the non-blank results of the Quantity and Sku checks with newlines and is empty
        /// when both pass; a quantity of 0 with a blank SKU gives two lines.
        /// </summary>
        public string Error
        {
            get
            {
                string[] attrs = new string[] 
                {
                    this["Quantity"],
                    this["Sku"],
                };
                return string.Join(Environment.NewLine, attrs.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Quantity must be at least 1 and Sku must not be blank; other columns are never flagged
        /// and return an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName) 
                {
                    case "Quantity":
                        // Zero and negative quantities both fail this check.
                        if (Quantity < 1)
                            return "申报数量不能小于1";
                        break;
                    case "Sku":
                        if (string.IsNullOrWhiteSpace(Sku))
                            return "商品编码不能为空……";
                        break; 
                }
                return string.Empty;
            }
        }
    }
}
