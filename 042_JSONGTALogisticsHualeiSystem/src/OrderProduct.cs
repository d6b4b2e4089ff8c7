/*
 * Models one declared product line of an order with change notification, so bound views update
 * when a field is edited. The constructor copies a LogisticsProduct2 into the declaration fields:
 * the total declared amount, the piece count, the English and Chinese names, the unit weight, a
 * message built from the colour property and SKU code, and a product page address. Each setter
 * raises PropertyChanged only when the value actually changes. It does so through
 * OnPropertyChanged and the explicit event accessors, which share one handler field.
 */
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace JSON.GTA.Logistics.HualeiSystem
{
    public class OrderProduct : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// 产品HS编码
        /// </summary>
        public string HGCode
        {
            get
            {
                return _hGCode;
            }
            set
            {
                if (_hGCode != value)
                {
                    _hGCode = value;
                    OnPropertyChanged("HGCode");
                }
            }
        }

        /// <summary>
        /// 产品申报总金额 
        /// </summary>
        public double? InvoiceAmount
        {
            get
            {
                return _invoiceAmount;
            }
            set
            {
                if (_invoiceAmount != value)
                {
                    _invoiceAmount = value;
                    OnPropertyChanged("InvoiceAmount");
                }
            }
        }


        /// <summary>
        /// 产品数量
        /// </summary>
        public int InvoicePcs
        {
            get
            {
                return _invoicePcs;
            }
            set
            {
                if (_invoicePcs != value)
                {
                    _invoicePcs = value;
                    OnPropertyChanged("InvoicePcs");
                }
            }
        }

        /// <summary>
        /// 申报英文品名
        /// </summary>
        public string InvoiceTitle
        {
            get
            {
                return _invoiceTitle;
            }
            set
            {
                if (_invoiceTitle != value)
                {
                    _invoiceTitle = value;
                    OnPropertyChanged("InvoiceTitle");
                }
            }
        }

        /// <summary>
        /// 单品申报重量
        /// </summary>
        public double? InvoiceWeight
        {
            get
            {
                return _invoiceWeight;
            }
            set
            {
                if (_invoiceWeight != value)
                {
                    _invoiceWeight = value;
                    OnPropertyChanged("InvoiceWeight");
                }
            }
        }



        /// <summary>
        /// 申报品牌／sku
        /// </summary>
        public string Sku
        {
            // A blank or whitespace-only SKU reads as null, so empty input is treated the same as
            // no value.
            get
            {
                if (string.IsNullOrWhiteSpace(_sku))
                    return null;
                return _sku;
            }
            set
            {
                if (_sku != value)
                {
                    _sku = value;
                    OnPropertyChanged("Sku");
                }
            }
        }

        public string ProductMessage
        {
            get
            {
                return _productMessage;
            }
            set
            {
                if(_productMessage != value)
                {
                    _productMessage = value;
                    OnPropertyChanged("ProductMessage");
                }
            }
        }


        /// <summary>
        /// Set once in the constructor from SkuCode and ProductId; it has no setter and raises no
        /// change event.
        /// </summary>
        public string ProductUrl { get; }


        public string Invoice_purpose
        {
            get
            {
                return _invoice_purpose;
            }
            set
            {
                if(_invoice_purpose != value)
                {
                    _invoice_purpose = value;
                    this.OnPropertyChanged("Invoice_purpose");
                }
            }
        }
        public string Invoice_material
        {
            get
            {
                return _invoice_material;
            }
            set
            {
                if(_invoice_material != value)
                {
                    _invoice_material = value;
                    this.OnPropertyChanged("Invoice_material");
                }
            }
        }

        /// <summary>
        /// Backing delegate for PropertyChanged. The NonSerialized attribute keeps subscribers out
        /// of serialization by formatters that honour it.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        private string _hGCode;
        private double? _invoiceAmount;
        private int _invoicePcs;
        private string _invoiceTitle;
        private double? _invoiceWeight;
        private string _sku;
        private string _productMessage;
        private string _invoice_purpose;
        private string _invoice_material;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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

        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached, which is always the case while the
            // constructor runs.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public OrderProduct(LogisticsProduct2 product)
        {
            // The amount is a total, unit value times quantity: 2.5 and 4 give 10. A unit value of
            // zero or below declares 0 instead.
            if(product.DeclareValue > 0)
            {
                this.InvoiceAmount = product.DeclareValue * product.Quantity;
            }
            else
                this.InvoiceAmount = 0;
            this.InvoicePcs = product.Quantity;
            this.InvoiceTitle = product.TradeNameEn;
            // Without a positive weight, InvoiceWeight stays null rather than 0.
            if(product.DeclareWeight > 0)
            {
                this.InvoiceWeight = product.DeclareWeight;
            }
            // Sku takes the Chinese trade name, not a SKU code.
            this.Sku = product.TradeNameCn;
            // SkuProperties is split on the Chinese enumeration comma, and empty parts are
            // dropped.
            string[] arr = product.SkuProperties.Split(new string[] { "、" }, StringSplitOptions.RemoveEmptyEntries);
            var skus = string.Empty;
            foreach (var item in arr)
            {
                // The last part naming a colour, in Chinese or English, wins. For
                // "Size:L、Color:Red" and SkuCode "A1", the message is "Color:Red A1". With no
                // colour part, skus stays empty and the message starts with a space.
                if (item.Contains("颜色") || item.Contains("Color"))
                {
                    skus = item;
                }
            }
            this.ProductMessage = skus + " " + product.SkuCode;

            this.ProductUrl = string.Format("https://www.aliexpress.com/item/{0}/{1}.html", product.SkuCode, product.ProductId);
        }
    }
}
