/*
 * Editable copies of host orders for the carrier's order windows. Order and OrderProduct copy the
 * host order and its goods lines, raise a change through NotifyObject.Set whenever a value
 * actually differs, and report blank required fields through IDataErrorInfo so the window can flag
 * them. OrderEUB is a separate, flatter copy that folds all goods into one summed line. Apart from
 * its IsSubmitted and ErrorMessage, its properties are plain and raise no change. None of these
 * classes talk to the carrier; they only hold and check values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Logistics.CydaTix
{
    /// <summary>
    /// Base of the editable order copies: raises PropertyChanged for each changed value.
    /// </summary>
    public abstract class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter passes only its
        /// field and value. A value equal to the stored one, by the type's default equality,
        /// changes nothing and raises no event, so setting Receiver to the same string twice raises
        /// only once.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            // The event is raised after the field is stored, so handlers that read the property
            // see the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One order as the carrier takes it (PreInputSet): channel, receiver, options and goods, filled
    /// from the host order and editable in the order window.
    /// </summary>
    public class Order : NotifyObject, IDataErrorInfo
    {
        /// <summary>Item types: 0 document, 1 parcel.</summary>
        public static readonly List<MyType> ItemTypes = new List<MyType> { new MyType("1", "包裹"), new MyType("0", "文件") };

        /// <summary>Languages of the label: 0 English, 1 Simplified Chinese.</summary>
        public static readonly List<MyType> NLanguages = new List<MyType> { new MyType("0", "英文"), new MyType("1", "简体中文") };

        /// <summary>Payment ways: 0 monthly, 1 prepaid, 2 collect.</summary>
        public static readonly List<MyType> NPayWays = new List<MyType> { new MyType("0", "月结"), new MyType("1", "预付"), new MyType("2", "到付") };

        /// <summary>
        /// The option fields start null. Reset fills all of them except _emsKind, which nothing in
        /// this class sets.
        /// </summary>
        MyType _emsKind, _itemType, _nLanguage, _npayWay;
        string _trackingNumber, _receiver, _street1, _street2, _rCity, _rProvince, _rPostCode, _rPhone, _rEmail, _rSms, _taxNo, _memo, _num, _ccNo, _errorMessage;
        Country2 _rcountry;
        double? _fiValue;
        bool _isSubmitted;
        ObservableCollection<OrderProduct> _containProducts;

        public Order(LogisticsOrder2 source)
        {
            // A null host order is rejected here, because Reset dereferences Source.
            Source = source ?? throw new ArgumentNullException("source");
            Reset();
        }

        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// Fills every field again from the host order; the options go back to parcel, Chinese and
        /// monthly payment.
        /// </summary>
        public void Reset()
        {
            // Unlike Source.Products, the receiver is not null-checked, so a host order without a
            // receiver throws on the next line.
            var receiver = Source.Receiver;
            TrackingNumber = Source.OldLogistics?.TrackingNumber;
            Receiver = receiver.Name;
            Street1 = receiver.Street1;
            Street2 = receiver.Street2;
            RCity = receiver.City;
            RProvince = receiver.Province;
            RPostCode = receiver.Postcode;
            // The mobile number is preferred for the phone, and the landline is the fallback. The
            // SMS number is always the mobile, even when it is blank.
            RPhone = string.IsNullOrWhiteSpace(receiver.Mobile) ? receiver.Tel : receiver.Mobile;
            RSMS = receiver.Mobile;
            REmail = receiver.Email;
            Rcountry = receiver.Country;
            TaxNo = Source.DutyCpf;
            Memo = Source.Remark;
            // The host order number fills both the reference number and the customs declaration
            // number.
            NUM = Source.Number;
            CCNo = Source.Number;
            // Null means no insured value is set.
            FIValue = null;
            // The indexes pick by list position, not by code: ItemTypes[0] holds code 1,
            // NLanguages[1] holds code 1 and NPayWays[0] holds code 0.
            ItemType = ItemTypes[0];
            NLanguage = NLanguages[1];
            NpayWay = NPayWays[0];
            // A new collection of fresh copies replaces the old one, so product edits are lost,
            // and a null product list becomes empty. EMSKIND, IsSubmitted and ErrorMessage keep
            // their values.
            ContainProducts = new ObservableCollection<OrderProduct>((Source.Products ?? new List<LogisticsProduct2>()).Select(p => new OrderProduct(p)));
        }

        /// <summary>The carrier channel (its code in Name).</summary>
        public MyType EMSKIND { get => _emsKind; set => Set(ref _emsKind, value); }

        public string TrackingNumber { get => _trackingNumber; set => Set(ref _trackingNumber, value); }

        public string Receiver { get => _receiver; set => Set(ref _receiver, value); }

        public string Street1 { get => _street1; set => Set(ref _street1, value); }

        public string Street2 { get => _street2; set => Set(ref _street2, value); }

        public string RCity { get => _rCity; set => Set(ref _rCity, value); }

        public string RProvince { get => _rProvince; set => Set(ref _rProvince, value); }

        public string RPostCode { get => _rPostCode; set => Set(ref _rPostCode, value); }

        public string RPhone { get => _rPhone; set => Set(ref _rPhone, value); }

        public string RSMS { get => _rSms; set => Set(ref _rSms, value); }

        public string REmail { get => _rEmail; set => Set(ref _rEmail, value); }

        public Country2 Rcountry { get => _rcountry; set => Set(ref _rcountry, value); }

        /// <summary>The receiver's tax or ID number.</summary>
        public string TaxNo { get => _taxNo; set => Set(ref _taxNo, value); }

        public string Memo { get => _memo; set => Set(ref _memo, value); }

        /// <summary>The customer's reference number.</summary>
        public string NUM { get => _num; set => Set(ref _num, value); }

        /// <summary>The customs declaration number.</summary>
        public string CCNo { get => _ccNo; set => Set(ref _ccNo, value); }

        /// <summary>The insured value, when insured.</summary>
        public double? FIValue { get => _fiValue; set => Set(ref _fiValue, value); }

        public MyType ItemType { get => _itemType; set => Set(ref _itemType, value); }

        public MyType NLanguage { get => _nLanguage; set => Set(ref _nLanguage, value); }

        public MyType NpayWay { get => _npayWay; set => Set(ref _npayWay, value); }

        public ObservableCollection<OrderProduct> ContainProducts { get => _containProducts; set => Set(ref _containProducts, value); }

        public bool IsSubmitted { get => _isSubmitted; set => Set(ref _isSubmitted, value); }

        public string ErrorMessage { get => _errorMessage; set => Set(ref _errorMessage, value); }

        public string Error
        {
            // Joins the messages of the three checked fields, one per line, and gives an empty
            // string when all pass. A missing channel and a missing country give two lines.
            get { return string.Join(Environment.NewLine, new[] { this["EMSKIND"], this["Receiver"], this["Rcountry"] }.Where(e => !string.IsNullOrWhiteSpace(e))); }
        }

        public string this[string columnName]
        {
            get
            {
                // Property names are matched as literal strings, so renaming a property without
                // updating its case here silently drops its check.
                switch (columnName)
                {
                    case "EMSKIND":
                        return EMSKIND == null ? "请选择物流渠道" : string.Empty;
                    case "Receiver":
                        return string.IsNullOrWhiteSpace(Receiver) ? "收件人不能为空" : string.Empty;
                    case "Rcountry":
                        return Rcountry == null ? "国家不能为空" : string.Empty;
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// One goods line as it is declared.
    /// </summary>
    public class OrderProduct : NotifyObject, IDataErrorInfo
    {
        string _declareNameCn, _declareNameEn, _skuCode, _hsCode;
        double _declarePrice, _declareWeight;
        int _declareQuantity;

        public OrderProduct(LogisticsProduct2 product)
        {
            // The product must not be null. Price and weight are per piece: the declared value
            // wins over the unit price, and a missing declared weight becomes 0.
            DeclareNameCn = product.TradeNameCn;
            DeclareNameEn = product.TradeNameEn;
            SkuCode = product.SkuCode;
            HsCode = product.HsCode;
            DeclareQuantity = product.Quantity;
            DeclarePrice = product.DeclareValue ?? product.UnitPrice;
            DeclareWeight = product.DeclareWeight ?? 0;
            ProductUrl = product.ProductUrl;
        }

        public string DeclareNameCn { get => _declareNameCn; set => Set(ref _declareNameCn, value); }

        public string DeclareNameEn { get => _declareNameEn; set => Set(ref _declareNameEn, value); }

        public string SkuCode { get => _skuCode; set => Set(ref _skuCode, value); }

        public string HsCode { get => _hsCode; set => Set(ref _hsCode, value); }

        public double DeclarePrice { get => _declarePrice; set => Set(ref _declarePrice, value); }

        /// <summary>The weight of one piece, in kilograms.</summary>
        public double DeclareWeight { get => _declareWeight; set => Set(ref _declareWeight, value); }

        public int DeclareQuantity { get => _declareQuantity; set => Set(ref _declareQuantity, value); }

        /// <summary>
        /// A plain property, so changing it raises no notification.
        /// </summary>
        public string ProductUrl { get; set; }

        public string Error
        {
            // Only the two trade names are required; quantity, price and weight are never checked.
            get { return string.Join(Environment.NewLine, new[] { this["DeclareNameCn"], this["DeclareNameEn"] }.Where(e => !string.IsNullOrWhiteSpace(e))); }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "DeclareNameCn":
                        return string.IsNullOrWhiteSpace(DeclareNameCn) ? "中文品名不能为空" : string.Empty;
                    case "DeclareNameEn":
                        return string.IsNullOrWhiteSpace(DeclareNameEn) ? "英文品名不能为空" : string.Empty;
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// An order as the EUB (e-packet) service takes it (EPostUpload): one goods line for the parcel.
    /// </summary>
    public class OrderEUB : NotifyObject
    {
        string _errorMessage;
        bool _isSubmitted;

        public OrderEUB(LogisticsOrder2 source)
        {
            // Unlike Order, there is no null check, so a null source or receiver throws on the
            // next lines.
            Source = source;
            var receiver = source.Receiver;
            NUM = source.Number;
            Receiver = receiver.Name;
            // Both street lines are merged into one, skipping blank parts. Street1 A with a null
            // Street2 gives A, and both set gives A B.
            Street1 = string.Join(" ", new[] { receiver.Street1, receiver.Street2 }.Where(s => !string.IsNullOrWhiteSpace(s)));
            RCity = receiver.City;
            RProvince = receiver.Province;
            RPostCode = receiver.Postcode;
            // Here the landline is preferred and the mobile is the fallback, which is the reverse
            // of Order.Reset.
            RPhone = string.IsNullOrWhiteSpace(receiver.Tel) ? receiver.Mobile : receiver.Tel;
            RSMS = receiver.Mobile;
            Rcountry = receiver.Country;
            var products = source.Products ?? new List<LogisticsProduct2>();
            // Only the first goods line's names are kept, and with no products both names are
            // null.
            CGoods = products.Select(p => p.TradeNameCn).FirstOrDefault();
            CGoodsA = products.Select(p => p.TradeNameEn).FirstOrDefault();
            // Quantity, value and weight cover all goods lines, each line weighted by its
            // quantity. Example: 2 pieces at 3.5 and 1 piece at 10 give IQuantity 3 and FPrice 17,
            // and weights of 0.2 and 0.5 give FWeight 0.9.
            IQuantity = products.Sum(p => p.Quantity);
            FPrice = products.Sum(p => (p.DeclareValue ?? p.UnitPrice) * p.Quantity);
            FWeight = products.Sum(p => (p.DeclareWeight ?? 0) * p.Quantity);
        }

        public LogisticsOrder2 Source { get; private set; }

        public string NUM { get; set; }

        /// <summary>The EUB channel code.</summary>
        public string EMSKIND { get; set; }

        public Country2 Rcountry { get; set; }

        public double FWeight { get; set; }

        public string Receiver { get; set; }

        public string Street1 { get; set; }

        public string RCity { get; set; }

        public string RProvince { get; set; }

        public string RPostCode { get; set; }

        public string RPhone { get; set; }

        public string RSMS { get; set; }

        public string CGoods { get; set; }

        public string CGoodsA { get; set; }

        public int IQuantity { get; set; }

        public double FPrice { get; set; }

        /// <summary>
        /// The constructor leaves this null, as it does EMSKIND.
        /// </summary>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Only this and ErrorMessage raise a change; the other properties are plain.
        /// </summary>
        public bool IsSubmitted { get => _isSubmitted; set => Set(ref _isSubmitted, value); }

        public string ErrorMessage { get => _errorMessage; set => Set(ref _errorMessage, value); }
    }
}
