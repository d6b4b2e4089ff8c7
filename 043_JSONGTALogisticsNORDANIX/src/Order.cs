/*
 * Wraps one host logistics order in an editable copy for the carrier's order window. The
 * constructor copies the host values through Reset, the window edits the properties, and the
 * IDataErrorInfo members report which required fields are still blank. Goods lines are copied into
 * OrderProduct objects, and each takes its declared price and weight from the host product.
 * IsSubmitted and ErrorMessage are the only members whose setters raise a change. The other
 * properties are plain and are refreshed in bindings by the single all-properties notification at
 * the end of Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// A host order as the carrier takes it: product (channel), receiver, tax number, currency, return
    /// and payment options, insured value and goods lines; filled from the host order and editable.
    /// </summary>
    public class Order : NotifyPropertyBase, IDataErrorInfo
    {
        /// <summary>Whether the parcel is returned (isReturnsign): the name is sent.</summary>
        public static List<Channel> ContentIndicators { get; } = new List<Channel> { new Channel("N", "不退回"), new Channel("Y", "退回") };

        /// <summary>Who pays (ccPayment): the name is sent.</summary>
        public static List<Channel> Ccpayments { get; } = new List<Channel> { new Channel("PP", "寄件人付"), new Channel("CC", "收件人付") };

        public Order(LogisticsOrder2 source)
        {
            // A null host order is rejected here, because Reset and every reader of Source
            // dereference it.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Reset();
        }

        /// <summary>
        /// Reloads every field from the host order, dropping the edits.
        /// </summary>
        public void Reset()
        {
            // A missing receiver is replaced by an empty one, so every receiver field below
            // becomes null instead of throwing.
            var receiver = Source.Receiver ?? new Receiver();
            OrderNumber = Source.Number;
            TrackingNumber = Source.OldLogistics?.TrackingNumber;
            RecipientName = receiver.Name;
            RecipientMobile = receiver.Mobile;
            RecipientTelephone = receiver.Tel;
            // Street wins whenever it is non-null, even when it is empty; Street1 is used only
            // when Street is null.
            RecipientAddress1 = receiver.Street ?? receiver.Street1;
            RecipientAddress2 = receiver.Street2;
            RecipientCountryCode = receiver.Country?.Code;
            RecipientProvince = receiver.Province;
            RecipientCity = receiver.City;
            RecipientPostCode = receiver.Postcode;
            TaxNo = Source.DutyCpf;
            Remarks = Source.Remark;
            // Currency, insured value and the two options do not come from the host order: each
            // Reset sets USD, 0 and the first entry of each option list.
            Currency = "USD";
            InsuranceValue = 0;
            ContentIndicator = ContentIndicators[0];
            Ccpayment = Ccpayments[0];
            // A new collection of fresh copies is built each time, so edited goods lines are
            // discarded, and a null product list gives an empty collection. OrderChannel and
            // IsSubmitted are not touched, so a chosen channel and the submitted flag survive a
            // Reset.
            ContainProduct = new ObservableCollection<OrderProduct>((Source.Products ?? new List<LogisticsProduct2>()).Select(p => new OrderProduct(p)));
            ErrorMessage = string.Empty;
            // An empty property name tells bound views that all properties changed, which is how
            // the plain auto-properties above get reread.
            OnPropertyChanged(string.Empty);
        }

        public LogisticsOrder2 Source { get; private set; }

        public string OrderNumber { get; set; }

        public string TrackingNumber { get; set; }

        public Channel OrderChannel { get; set; }

        public string RecipientName { get; set; }

        public string RecipientMobile { get; set; }

        public string RecipientTelephone { get; set; }

        public string RecipientAddress1 { get; set; }

        public string RecipientAddress2 { get; set; }

        /// <summary>The receiver's two-letter country code.</summary>
        public string RecipientCountryCode { get; set; }

        public string RecipientProvince { get; set; }

        public string RecipientCity { get; set; }

        public string RecipientPostCode { get; set; }

        public string TaxNo { get; set; }

        public string Remarks { get; set; }

        public string Currency { get; set; }

        public double InsuranceValue { get; set; }

        public Channel ContentIndicator { get; set; }

        public Channel Ccpayment { get; set; }

        public ObservableCollection<OrderProduct> ContainProduct { get; private set; }

        private bool _isSubmitted;
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set { _isSubmitted = value; OnPropertyChanged(nameof(IsSubmitted)); }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
        }

        /// <summary>
        /// Per-property validation for the window: a non-empty message marks the field invalid, and
        /// properties not listed in the switch are never flagged.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(OrderChannel):
                        return OrderChannel == null ? "请选择物流渠道" : string.Empty;
                    case nameof(RecipientName):
                        return string.IsNullOrWhiteSpace(RecipientName) ? "收件人姓名不能为空" : string.Empty;
                    case nameof(RecipientAddress1):
                        return string.IsNullOrWhiteSpace(RecipientAddress1) ? "收件人地址不能为空" : string.Empty;
                    case nameof(RecipientCountryCode):
                        return string.IsNullOrWhiteSpace(RecipientCountryCode) ? "目的国不能为空" : string.Empty;
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                // Collects the four required-field messages, one per line, and leaves out those
                // that pass. An order with no channel and a blank name gives two lines, and a
                // complete one gives an empty string.
                return string.Join(Environment.NewLine, new[] { nameof(OrderChannel), nameof(RecipientName), nameof(RecipientAddress1), nameof(RecipientCountryCode) }
                    .Select(p => this[p]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
    }

    /// <summary>
    /// One goods line as it is declared: names, quantity, price and weight of one piece, customs code, SKU and remark.
    /// </summary>
    public class OrderProduct
    {
        public OrderProduct(LogisticsProduct2 product)
        {
            // The product must not be null. The Chinese and English trade names are copied as they
            // are, even when blank.
            ProductNameCn = product.TradeNameCn;
            ProductNameEn = product.TradeNameEn;
            ProductQuantity = product.Quantity;
            // The declared value wins, and the unit price is used only when no declared value
            // exists; a missing declared weight becomes 0.
            ProductPrice = product.DeclareValue ?? product.UnitPrice;
            ProductWeight = product.DeclareWeight ?? 0;
            ProductHsCode = product.HsCode;
            MerchantCode = product.SkuCode;
            AllocationRemark = product.SkuProperties;
        }

        public string ProductNameCn { get; set; }

        public string ProductNameEn { get; set; }

        public int ProductQuantity { get; set; }

        public double ProductPrice { get; set; }

        /// <summary>In kilograms.</summary>
        public double ProductWeight { get; set; }

        public string ProductHsCode { get; set; }

        public string MerchantCode { get; set; }

        public string AllocationRemark { get; set; }
    }
}
