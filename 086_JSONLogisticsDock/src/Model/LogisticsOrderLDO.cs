/*
 * A logistics order as it is edited on screen, with a carrier-specific subclass, its product
 * lines, the sender and pickup names, and the enums the subclass uses. Properties written through
 * Set raise PropertyChanged; plain auto-properties change without notice. Validation follows
 * IDataErrorInfo. The indexer reads the ValidationAttribute rules on one property through
 * TypeDescriptor and joins the messages of the rules that fail. Error runs the indexer over every
 * property and joins the non-empty results. Only properties that carry such attributes can produce
 * errors, and in the shown types that is LogisticsWay alone.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace JSON.LogisticsDock
{
    /// <summary>
    /// 物流订单
    /// </summary>
    public class LogisticsOrderLDO : NotifyLDO, IDataErrorInfo
    {
        private string _tel;
        private string _mobile;
        private string _postcode;
        private string _errorMessage;
        private bool _isSubmited;
        private LogisticsChannelLDO _logisticsWay;

        public string Number { get; set; }

        public string TrackingNumber { get; set; }

        /// <summary>
        /// Required fails while no channel is chosen. Because ErrorMessage has no placeholder,
        /// FormatErrorMessage returns that text unchanged, so Error then reads exactly this
        /// message.
        /// </summary>
        [Required(ErrorMessage = "请选择物流方式")]
        public LogisticsChannelLDO LogisticsWay { get => _logisticsWay; set => Set(ref _logisticsWay, value); }

        public string Contact { get; set; }

        public string Company { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        public string Postcode { get => _postcode; set => Set(ref _postcode, value); }

        public string CountryCode { get; set; }

        public string CountryCn { get; set; }

        public string CountryEn { get; set; }

        public string Tel { get => _tel; set => Set(ref _tel, value); }

        public string Mobile { get => _mobile; set => Set(ref _mobile, value); }

        public string Email { get; set; }

        public decimal DeclaleValue { get; set; }

        public decimal DeclaleWeight { get; set; }

        public int Quantity { get; set; }

        public string Remark { get; set; }

        public AddressLDO Sender { get; set; }

        public AddressLDO Pickup { get; set; }

        /// <summary>
        /// Null until a caller assigns a collection. The collection raises its own change events,
        /// separate from this object's PropertyChanged, and validation does not look inside it.
        /// </summary>
        public ObservableCollection<OrderProductLDO> ProductList { get; set; }

        /// <summary>
        /// 下订单错误信息
        /// </summary>
        public string ErrorMessage { get => _errorMessage; set => Set(ref _errorMessage, value); }

        public bool IsSubmited { get => _isSubmited; set => Set(ref _isSubmited, value); }

        /// <summary>
        /// 数据校验错误，无错误时为空
        /// </summary>
        public string Error => string.Join(" ", TypeDescriptor.GetProperties(this).Cast<PropertyDescriptor>().Select(p => this[p.Name]).Where(e => !string.IsNullOrEmpty(e)));

        /// <summary>
        /// Returns null for an unknown name and for a property with no validation attributes.
        /// Otherwise it joins the messages of the failing rules with spaces, which gives an empty
        /// string when every rule passes. Example: with LogisticsWay null it returns the Required
        /// message; once a channel is set it returns "".
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // The lookup runs on this instance's runtime type, so subclass properties are
                // found as well. A miss gives null, and the ?. on the next line turns that into
                // null rules.
                var property = TypeDescriptor.GetProperties(this)[columnName];
                var rules = property?.Attributes.OfType<ValidationAttribute>().ToList();
                if (rules == null || rules.Count == 0)
                    return null;
                // Reads the current value through the descriptor; for example, an unset
                // LogisticsWay gives null, and IsValid checks that null.
                var value = property.GetValue(this);
                return string.Join(" ", rules.Where(a => !a.IsValid(value)).Select(a => a.FormatErrorMessage(columnName)));
            }
        }
    }

    /// <summary>
    /// 牛门物流订单
    /// </summary>
    public class NiumenLogisticsOrderLDO : LogisticsOrderLDO
    {
        private string _postArea;
        private NiumenPayWay _niumenPayWay;

        /// <summary>
        /// 报关单号
        /// </summary>
        public string CCNo { get; set; }

        public string CGUnit { get; set; }

        public string CMoney { get; set; }

        public string COrigin { get; set; }

        public string EmsDefineKind { get; set; }

        public string FDValue { get; set; }

        public string FGCRate { get; set; }

        public string FGCustom { get; set; }

        public string FGoods { get; set; }

        public NiumenItemType NiumenItemType { get; set; }

        public NiumenLanguage NiumenLanguage { get; set; }

        /// <summary>
        /// Raises PropertyChanged when the pay way changes. Most of the other Niumen fields are
        /// plain auto-properties and do not notify.
        /// </summary>
        public NiumenPayWay NiumenPayWay { get => _niumenPayWay; set => Set(ref _niumenPayWay, value); }

        /// <summary>
        /// 邮编分区
        /// </summary>
        public string PostArea { get => _postArea; set => Set(ref _postArea, value); }

        /// <summary>
        /// 收件人身份证
        /// </summary>
        public string CRIDCard { get; set; }

        /// <summary>
        /// 申报单号
        /// </summary>
        public string CSIDCard { get; set; }

        /// <summary>
        /// Defaults to None (0) until it is assigned.
        /// </summary>
        public NiumenCPayDir CPayDir { get; set; }
    }

    /// <summary>
    /// 订单商品
    /// </summary>
    public class OrderProductLDO : NotifyLDO
    {
        private string _tradeNameCn;
        private string _tradeNameEn;
        private decimal _declareValue;
        private decimal _declareWeight;
        private int _quantity;
        private string _unit;
        private string _hsCode;

        public string TradeNameCn { get => _tradeNameCn; set => Set(ref _tradeNameCn, value); }

        public string TradeNameEn { get => _tradeNameEn; set => Set(ref _tradeNameEn, value); }

        public decimal DeclareValue { get => _declareValue; set => Set(ref _declareValue, value); }

        public decimal DeclareWeight { get => _declareWeight; set => Set(ref _declareWeight, value); }

        public int Quantity { get => _quantity; set => Set(ref _quantity, value); }

        public string Unit { get => _unit; set => Set(ref _unit, value); }

        public string HSCode { get => _hsCode; set => Set(ref _hsCode, value); }

        /// <summary>
        /// A plain auto-property, so changing it raises no notification, unlike the declared values
        /// above.
        /// </summary>
        public bool IsEditDeclareValue { get; set; }

        /// <summary>
        /// Null until a caller assigns the list of units.
        /// </summary>
        public ObservableCollection<string> Units { get; set; }

        public string Distribution { get; set; }

        public string ImageUri { get; set; }

        public string ProductUri { get; set; }

        public string OrderID { get; set; }

        public string ProductId { get; set; }

        public string ProductName { get; set; }

        public string Remark { get; set; }

        public string SkuCode { get; set; }

        public string SkuProperties { get; set; }

        public string UnitPrice { get; set; }
    }

    /// <summary>
    /// 发件人、揽件人
    /// </summary>
    public class AddressLDO
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// 付款方向
    /// </summary>
    public enum NiumenCPayDir
    {
        /// <summary>
        /// None is 0, so a new order's CPayDir is None until it is set.
        /// </summary>
        None,
        PayArrive,
        PayMouth,
        PayNow,
        /// <summary>
        /// The Chinese members are aliases that share the values of PayArrive and PayMouth, so
        /// parsing either spelling gives the same value. The enum does not fix which name ToString
        /// returns for such a value.
        /// </summary>
        收件人付 = PayArrive,
        发件人月结 = PayMouth
    }

    public enum NiumenItemType
    {
        /// <summary>
        /// 文件 is 0, so it is the default item type.
        /// </summary>
        文件,
        包裹
    }

    public enum NiumenLanguage
    {
        英文,
        简体中文
    }

    public enum NiumenPayWay
    {
        /// <summary>
        /// Monthly is 0, so it is the default pay way until another is set.
        /// </summary>
        Monthly,
        Prepaid,
        Collect
    }
}
