/*
 * Turns a host order into the editable form the carrier takes, and checks it. Order copies the
 * receiver, tax code and goods lines from Source when it is built and again on each Reset. Unit,
 * goods type and battery start at the first entry of the shared static lists, while the channel is
 * left for the user to choose. Validation goes through IDataErrorInfo: the indexer checks four
 * fields and Error joins their messages. OrderProduct copies one host product line, falling back
 * to the unit price and to zero weight.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// A host order as the carrier takes it: product (channel), receiver, tax code, goods type, battery,
    /// unit and goods lines; filled from the host order and editable.
    /// </summary>
    public class Order : NotifyPropertyBase, IDataErrorInfo
    {
        /// <summary>The units of measure (valuationUnit).</summary>
        public static List<MyType> Units { get; } = new List<MyType> { new MyType("件"), new MyType("个"), new MyType("套"), new MyType("双") };

        /// <summary>The goods types (productType).</summary>
        public static List<MyType> Goodstypes { get; } = new List<MyType> { new MyType("包裹"), new MyType("文件") };

        /// <summary>Whether the goods hold a battery (isBattery).</summary>
        public static List<MyType> Electrics { get; } = new List<MyType> { new MyType("N"), new MyType("Y") };

        public Order(LogisticsOrder2 source)
        {
            // A null order is rejected here because Reset reads Source straight away.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Reset();
        }

        /// <summary>
        /// Reloads every field from the host order, dropping the edits.
        /// </summary>
        public void Reset()
        {
            // A missing receiver is replaced by an empty one, so the receiver fields take its
            // defaults rather than throwing.
            var receiver = Source.Receiver ?? new Receiver();
            OrderNumber = Source.Number;
            RecipientName = receiver.Name;
            // Street wins; Street1 is used only when Street is null.
            RecipientAddress1 = receiver.Street ?? receiver.Street1;
            RecipientAddress2 = receiver.Street2;
            RecipientCity = receiver.City;
            RecipientProvince = receiver.Province;
            RecipientPostCode = receiver.Postcode;
            RecipientTelephone = receiver.Tel;
            // Mobile and email become empty strings when null, unlike the other receiver fields,
            // which may stay null.
            RecipientMobile = receiver.Mobile ?? string.Empty;
            RecipientEmail = receiver.Email ?? string.Empty;
            // Uses the instance from Country2Collection.Current with the same code, falling back
            // to the receiver's own Country when none matches; a null country stays null.
            RecipientCountryCode = receiver.Country == null ? null : Country2Collection.Current.FirstOrDefault(c => c.Code == receiver.Country.Code) ?? receiver.Country;
            RecieveTaxCode = Source.DutyCpf;
            // These three are references into the shared static lists, so a reset always selects
            // their first entries; OrderChannel is not touched here and keeps its choice.
            Unit = Units[0];
            Goodstype = Goodstypes[0];
            Electric = Electrics[0];
            // A new collection replaces the old one on each reset; null Products gives an empty
            // one.
            ContainProduct = new ObservableCollection<OrderProduct>((Source.Products ?? new List<LogisticsProduct2>()).Select(p => new OrderProduct(p)));
            ErrorMessage = string.Empty;
            // Raised with an empty name, which WPF bindings read as every property changing; it is
            // needed because the plain auto-properties above raise nothing when set.
            OnPropertyChanged(string.Empty);
        }

        public LogisticsOrder2 Source { get; private set; }

        public string OrderNumber { get; set; }

        public Channel OrderChannel { get; set; }

        public string RecipientName { get; set; }

        public string RecipientAddress1 { get; set; }

        public string RecipientAddress2 { get; set; }

        public string RecipientCity { get; set; }

        public string RecipientProvince { get; set; }

        public string RecipientPostCode { get; set; }

        public string RecipientTelephone { get; set; }

        public string RecipientMobile { get; set; }

        public string RecipientEmail { get; set; }

        public Country2 RecipientCountryCode { get; set; }

        public string RecieveTaxCode { get; set; }

        public MyType Unit { get; set; }

        public MyType Goodstype { get; set; }

        public MyType Electric { get; set; }

        public ObservableCollection<OrderProduct> ContainProduct { get; private set; }

        private bool _isSubmitted;
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            // Raises the change even when the value is the same.
            set { _isSubmitted = value; OnPropertyChanged(nameof(IsSubmitted)); }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
        }

        /// <summary>
        /// Only these four columns are checked; any other name yields an empty string, meaning
        /// valid.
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
                        return RecipientCountryCode == null ? "目的国不能为空" : string.Empty;
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                // Joins the non-empty messages with line breaks, for example a missing channel and
                // a blank name give two lines; the result is empty when all four pass.
                return string.Join(Environment.NewLine, new[] { nameof(OrderChannel), nameof(RecipientName), nameof(RecipientAddress1), nameof(RecipientCountryCode) }
                    .Select(p => this[p]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
    }

    /// <summary>
    /// One goods line as it is declared: names, quantity, price and weight, customs code, SKU and remark.
    /// </summary>
    public class OrderProduct
    {
        /// <summary>
        /// The product must not be null, since every property is read from it.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            ProductNameCn = product.TradeNameCn;
            ProductNameEn = product.TradeNameEn;
            ProductQuantity = product.Quantity;
            // The declared value is used when present, otherwise the unit price.
            ProductPrice = product.DeclareValue ?? product.UnitPrice;
            // Zero when no declared weight is given.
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
