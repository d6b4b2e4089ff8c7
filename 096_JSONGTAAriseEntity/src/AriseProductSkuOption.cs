/*
 * Holds one SKU's fixed identity and price data together with a stock value that is being edited.
 * The constructor starts SourceIpmSkuStock and TargetIpmSkuStock equal, so IsChanged is false
 * until the target is edited. Both stock setters also raise IsChanged so a bound view refreshes
 * that flag. The IDataErrorInfo members check the target range, and SetSucceed commits the target
 * as the new source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 速卖通货品库存选择
    /// </summary>
    public class AriseProductSkuOption : INotifyPropertyChanged, IDataErrorInfo
    {
        public AriseProductSkuOption(long skuId, long productId, string subject, string productImage, long categoryId, AriseProductProperty[] skuPropertyList, double price, double? salePrice, string skuCode, int ipmSkuStock)
        {
            this.ProductId = productId;
            this.Subject = subject;
            this.ProductImage = productImage;
            this.CategoryId = categoryId;
            this.SkuPropertyList = skuPropertyList;
            this.Price = price;
            this.SkuCode = skuCode;
            this.SalePrice = salePrice;
            this.SkuId = skuId;
            // Source and target start equal, so a freshly built option reports no change.
            SourceIpmSkuStock = TargetIpmSkuStock = ipmSkuStock;
        }

        /// <summary>
        /// 产品在云平台的主键
        /// </summary>
        public long ProductId { get; private set; }
        /// <summary>
        /// 产品的标题
        /// </summary>
        public string Subject { get; private set; }
        /// <summary>
        /// 产品首图的URI
        /// </summary>
        public string ProductImage { get; private set; }
        /// <summary>
        /// 所属的平台级目录
        /// </summary>
        /// <remarks>速卖通是全球主题导购类目</remarks>
        public long CategoryId { get; private set; }
        /// <summary>
        /// SKU属性列表
        /// </summary>
        public AriseProductProperty[] SkuPropertyList { get; private set; }

        public string DisplaySkuProperty
        {
            get
            {
                // A null list gives null and an empty list gives an empty string. Each property
                // adds "AttrName:AttrValue" plus a newline, so Color/Red and Size/L yield two
                // lines with a trailing newline.
                if (SkuPropertyList != null)
                {
                    string property = "";
                    foreach (AriseProductProperty p in SkuPropertyList)
                    {
                        property += p.AttrName + ":" + p.AttrValue + Environment.NewLine;
                    }

                    return property;
                }

                return null;
            }
        }

        /// <summary>
        /// SKU零售价
        /// </summary>
        public double Price { get; private set; }
        /// <summary>
        /// SKU折扣价
        /// </summary>
        public double? SalePrice { get; private set; }
        /// <summary>
        /// SKU在急速的主键
        /// </summary>
        public long SkuId { get; private set; }
        public string SkuCode { get; private set; }


        int _sourceIpmSkuStock;


        public int SourceIpmSkuStock
        {
            get { return _sourceIpmSkuStock; }
            // Private setter: only the constructor and SetSucceed move the source value.
            private set
            {
                if (_sourceIpmSkuStock != value)
                {
                    _sourceIpmSkuStock = value;
                    OnPropertyChanged("SourceIpmSkuStock");
                    OnPropertyChanged("IsChanged");
                }
            }
        }
        int _targetIpmSkuStock;
        public int TargetIpmSkuStock
        {
            get { return _targetIpmSkuStock; }
            set
            {
                if (_targetIpmSkuStock != value)
                {
                    _targetIpmSkuStock = value;
                    OnPropertyChanged("TargetIpmSkuStock");
                    OnPropertyChanged("IsChanged");
                }
            }
        }


        public bool IsChanged
        {
            get
            {
                // True while the edited target differs from the last committed source, for example
                // source 10 and target 12.
                return TargetIpmSkuStock != SourceIpmSkuStock;
            }
        }


        public void SetSucceed()
        {
            // Copying target into source makes IsChanged false again, and the source setter raises
            // IsChanged when the values differed.
            this.SourceIpmSkuStock = this.TargetIpmSkuStock;
            this.Message = "修改成功";
        }

        string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Error reports only the TargetIpmSkuStock check, which is the sole column validated.
        /// </summary>
        public string Error { get { return this["TargetIpmSkuStock"]; } }
        public string this[string columnName]
        {
            get
            {
                if (columnName == "TargetIpmSkuStock")
                {
                    // Inclusive range: -1 and 1000000 fail, while 0 and 999999 pass.
                    if (TargetIpmSkuStock < 0 || TargetIpmSkuStock > 999999)
                    {
                        return "可售库存必须在0～999999之间";
                    }
                }
                return string.Empty;
            }
        }


        /// <summary>
        /// Excluded from serialization so subscribed handlers are not serialized with the option;
        /// the event accessors combine and remove handlers on this field.
        /// </summary>
        [NonSerialized()]
        PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged = Delegate.Combine(_propertyChanged, value) as PropertyChangedEventHandler;
            }
            remove
            {
                _propertyChanged = Delegate.Remove(_propertyChanged, value) as PropertyChangedEventHandler;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
