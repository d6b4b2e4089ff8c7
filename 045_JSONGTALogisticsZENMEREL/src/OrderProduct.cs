/*
 * Wraps one LogisticsProduct2 as a bindable declared item of an order. The constructor copies the
 * names, SKU, URL, quantity, HS code, weight and value into properties that raise PropertyChanged
 * only on a real change. IDataErrorInfo reports a missing Chinese name, which Order reads through
 * Error when it validates its product list.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.ZENMEREL
{
    /// <summary>
    /// 订单包含产品
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        string _productNameCn, _productNameEn, _merchantCode;
        double _productPrice;
        Int32 _productQuantity;
        double _productWeight;
        string _productHsCode, _productUrl;
        string _allocationRemark;

        /// <summary>
        /// A null HsCode becomes an empty string. Weight and value are copied, as double, only when
        /// above zero, so zero or negative source values leave them at 0.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            this.ProductNameCn = product.TradeNameCn;
            this.ProductNameEn = product.TradeNameEn;
            this.MerchantCode = product.SkuCode;
            this.ProuctUrl = product.ProductUrl;
            this.ProductQuantity = product.Quantity;
            this.ProductHsCode = product.HsCode == null ? "" : product.HsCode;
            if (product.DeclareWeight > 0)
            {
                this.ProductWeight = (double)product.DeclareWeight;
            }
            if (product.DeclareValue > 0)
            {
                this.ProductPrice = (double)product.DeclareValue;
            }
        }

        #region Public Properties
        public string ProductNameCn
        {
            get { return this._productNameCn; }
            set { if (this._productNameCn != value) { this._productNameCn = value; this.OnPropertyChanged("ProductNameCn"); } }
        }

        public string ProductNameEn
        {
            get { return this._productNameEn; }
            set { if (this._productNameEn != value) { this._productNameEn = value; this.OnPropertyChanged("ProductNameEn"); } }
        }

        public string MerchantCode
        {
            get { return this._merchantCode; }
            set { if (this._merchantCode != value) { this._merchantCode = value; this.OnPropertyChanged("MerchantCode"); } }
        }

        public double ProductPrice
        {
            get { return this._productPrice; }
            set { if (this._productPrice != value) { this._productPrice = value; this.OnPropertyChanged("ProductPrice"); } }
        }

        public int ProductQuantity
        {
            get { return this._productQuantity; }
            set { if (this._productQuantity != value) { this._productQuantity = value; this.OnPropertyChanged("ProductQuantity"); } }
        }

        public double ProductWeight
        {
            get { return this._productWeight; }
            set { if (this._productWeight != value) { this._productWeight = value; this.OnPropertyChanged("ProductWeight"); } }
        }

        public string ProductHsCode
        {
            get { return this._productHsCode; }
            set { if (this._productHsCode != value) { this._productHsCode = value; this.OnPropertyChanged("ProductHsCode"); } }
        }

        /// <summary>
        /// The property and its notification are both spelled ProuctUrl, so bindings must use that
        /// spelling.
        /// </summary>
        public string ProuctUrl
        {
            get { return this._productUrl; }
            set { if (this._productUrl != value) { this._productUrl = value; this.OnPropertyChanged("ProuctUrl"); } }
        }

        public string AllocationRemark
        {
            get { return this._allocationRemark; }
            set { if (this._allocationRemark != value) { this._allocationRemark = value; this.OnPropertyChanged("AllocationRemark"); } }
        }
        #endregion

        #region Implement IDataErrorInfo
        public string Error
        {
            get
            {
                // ProductNameCn is the only rule, so Error is an empty string when it passes.
                var message = new[]{
					this["ProductNameCn"],
				};
                return string.Join(Environment.NewLine, message.Where((e => !string.IsNullOrWhiteSpace(e))));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "ProductNameCn":
                        if (string.IsNullOrWhiteSpace(this.ProductNameCn))
                        {
                            return "中文品名不能为空";
                        }
                        break;
                }

                // Columns without a rule return null here, whereas Order's indexer returns an
                // empty string; WPF treats both as no error.
                return null;
            }
        }
        #endregion
    }
}
