/*
 * Holds one shipment for the order grid, copied from the host's order by Reset and validated
 * through IDataErrorInfo. Every property with a setter goes through Set, which raises
 * PropertyChanged only when the value really changes, so grid edits and Reset both update the
 * view. Error gathers the failing rules for six columns, and the ProductList rule pulls in each
 * SXOrderProduct's own Error. The static choice lists are shared by every order; only the VAT list
 * has entries. SXOrderProduct copies one product line in the same pattern and checks its names,
 * quantity and unit price.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.BelbeDex.Entity
{
    /// <summary>
    /// One shipment in the order window, read from the host's order; edited in the grid and checked
    /// before it is sent.
    /// </summary>
    public class SXOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The VAT prepayment kinds of this order-interface family; "1300" (IOSS) is the default.
        /// </summary>
        public static List<SXPostType> PrePaymentOfVats = new List<SXPostType>
        {
            new SXPostType("IOSS", "1300"),
            new SXPostType("NO-IOSS", "1301"),
            new SXPostType("OTHER", "1302")
        };

        // The carrier's own option codes are not in the code; these lists stay empty and the
        // optional fields are left out of the request.
        public static EPackType[] EpackTypes = new EPackType[0];

        /// <summary>
        /// Static and mutable: anything added to these lists becomes a choice for every order at
        /// once.
        /// </summary>
        public static List<SXPostType> MyTypes = new List<SXPostType>();

        public static List<SXPostType> PackageTypes = new List<SXPostType>();

        public static List<SXPostType> GoodsTypes = new List<SXPostType>();

        public static List<SXPostType> Batterys = new List<SXPostType>();

        public SXOrder(LogisticsOrder2 order)
        {
            // A null order throws before Reset reads it.
            this.Source = order ?? throw new ArgumentNullException("order");
            Reset();
        }

        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// Reloads every field from the host's order, dropping edits.
        /// </summary>
        public void Reset()
        {
            // The receiver must be non-null: its members are read without a check.
            var receiver = Source.Receiver;
            ReceiverName = receiver.Name;
            CompanyName = receiver.CompanyName;
            // A blank first street line falls back to the second one.
            Address1 = string.IsNullOrWhiteSpace(receiver.Street1) ? receiver.Street2 : receiver.Street1;
            // Always the second street line. When the first is blank, Address1 and Address2 both
            // hold it (for example "Apt 3").
            Address2 = receiver.Street2;
            City = receiver.City;
            State = receiver.Province;
            Country = receiver.Country?.Code;
            Zip = receiver.Postcode;
            Email = receiver.Email;
            // A number of 4 characters or fewer counts as missing.
            Phone = string.IsNullOrWhiteSpace(receiver.Tel) || receiver.Tel.Length <= 4 ? receiver.Mobile : receiver.Tel;
            // Mirrors Phone but prefers the mobile. Example: Tel "1234" and mobile "5551234567"
            // put the mobile in both fields.
            Tel = string.IsNullOrWhiteSpace(receiver.Mobile) || receiver.Mobile.Length <= 4 ? receiver.Tel : receiver.Mobile;
            Reccontaxno = Source.DutyCpf;
            CustomerOrderNo = Source.Number;
            TrackNum = Source.OldLogistics?.TrackingNumber;
            Vatnumber = Source.IossNum;
            // Resets to the first entry, IOSS.
            PrePaymentOfVat = PrePaymentOfVats[0];
            // A null product list gives an empty collection.
            ProductList = new ObservableCollection<SXOrderProduct>((Source.Products ?? new List<LogisticsProduct2>()).Select(p => new SXOrderProduct(p)));
            // Example: 2 x 0.3 plus 1 x 0.5 gives 1.1.
            TotalWeight = ProductList.Sum(p => (p.Weight ?? 0) * p.Num);
        }

        /// <summary>
        /// Backing fields for the notifying properties below; each is written only through Set.
        /// </summary>
        string _receiverName, _companyName, _address1, _address2, _city, _state, _country, _zip, _email, _phone, _tel;
        string _reccontaxno, _customerOrderNo, _trackNum, _vatnumber, _errorMessage;
        SXPostType _postType, _packageType, _goodsType, _prePaymentOfVat;
        double _totalWeight, _length, _width, _height;
        bool _isSubmitted;
        ObservableCollection<SXOrderProduct> _productList;

        public string ReceiverName { get { return _receiverName; } set { Set(ref _receiverName, value); } }

        public string CompanyName { get { return _companyName; } set { Set(ref _companyName, value); } }

        public string Address1 { get { return _address1; } set { Set(ref _address1, value); } }

        public string Address2 { get { return _address2; } set { Set(ref _address2, value); } }

        public string City { get { return _city; } set { Set(ref _city, value); } }

        public string State { get { return _state; } set { Set(ref _state, value); } }

        public string Country { get { return _country; } set { Set(ref _country, value); } }

        public string Zip { get { return _zip; } set { Set(ref _zip, value); } }

        public string Email { get { return _email; } set { Set(ref _email, value); } }

        public string Phone { get { return _phone; } set { Set(ref _phone, value); } }

        public string Tel { get { return _tel; } set { Set(ref _tel, value); } }

        /// <summary>The receiver's tax number.</summary>
        public string Reccontaxno { get { return _reccontaxno; } set { Set(ref _reccontaxno, value); } }

        public string CustomerOrderNo { get { return _customerOrderNo; } set { Set(ref _customerOrderNo, value); } }

        public string TrackNum { get { return _trackNum; } set { Set(ref _trackNum, value); } }

        public string Vatnumber { get { return _vatnumber; } set { Set(ref _vatnumber, value); } }

        public SXPostType PostType { get { return _postType; } set { Set(ref _postType, value); } }

        public SXPostType PackageType { get { return _packageType; } set { Set(ref _packageType, value); } }

        public SXPostType GoodsType { get { return _goodsType; } set { Set(ref _goodsType, value); } }

        public SXPostType PrePaymentOfVat { get { return _prePaymentOfVat; } set { Set(ref _prePaymentOfVat, value); } }

        public double TotalWeight { get { return _totalWeight; } set { Set(ref _totalWeight, value); } }

        public double Length { get { return _length; } set { Set(ref _length, value); } }

        public double Width { get { return _width; } set { Set(ref _width, value); } }

        public double Height { get { return _height; } set { Set(ref _height, value); } }

        /// <summary>
        /// Replaced only by Reset; the view is told through Set.
        /// </summary>
        public ObservableCollection<SXOrderProduct> ProductList { get { return _productList; } private set { Set(ref _productList, value); } }

        public bool IsSubmitted { get { return _isSubmitted; } set { Set(ref _isSubmitted, value); } }

        public string ErrorMessage { get { return _errorMessage; } set { Set(ref _errorMessage, value); } }

        /// <summary>
        /// Every failing field rule, one a line; empty when the order, its products included, may be sent.
        /// </summary>
        public string Error
        {
            get
            {
                // Messages come out in this column order.
                return string.Join(Environment.NewLine, new[] { "PostType", "Country", "ReceiverName", "Address1", "City", "ProductList" }
                    .Select(c => this[c]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Names not listed return empty, so they always pass.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PostType":
                        return PostType == null ? "运输方式不能为空" : string.Empty;
                    case "Country":
                        return string.IsNullOrWhiteSpace(Country) ? "国家不能为空" : string.Empty;
                    case "ReceiverName":
                        return string.IsNullOrWhiteSpace(ReceiverName) ? "收件人姓名不能为空" : string.Empty;
                    case "Address1":
                        return string.IsNullOrWhiteSpace(Address1) ? "地址1不能为空" : string.Empty;
                    case "City":
                        return string.IsNullOrWhiteSpace(City) ? "城市不能为空" : string.Empty;
                    case "ProductList":
                        // An empty product list yields no message, so an order without lines
                        // passes this rule.
                        return string.Join(Environment.NewLine, ProductList.Select(p => p.Error).Where(e => !string.IsNullOrWhiteSpace(e)));
                }
                return string.Empty;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compares with object.Equals and raises the event under the caller's property name,
        /// supplied by CallerMemberName, only when the value differs.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// One declared line of the shipment.
    /// </summary>
    public class SXOrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        public SXOrderProduct(LogisticsProduct2 product)
        {
            PkgCnName = product.TradeNameCn;
            PkgEnName = product.TradeNameEn;
            Num = product.Quantity;
            ItemCode = product.SkuCode;
            Property = product.SkuProperties;
            // Picking text: the SKU properties and the SKU code joined by ";".
            Distribution = product.SkuProperties + ";" + product.SkuCode;
            // A missing declared weight becomes 0, so the line adds nothing to the order's
            // TotalWeight.
            Weight = product.DeclareWeight ?? 0;
            // A missing declared value becomes 0, which fails the UnitPrice rule until it is
            // edited.
            UnitPrice = product.DeclareValue ?? 0;
            HaikwanCode = product.HsCode;
            ProductLink = product.ProductUrl;
            // ProductLink takes the product page URL and ProductUrl takes the image URI.
            ProductUrl = product.ImageUri;
            // Every line starts in US dollars.
            Unit = new SXPostType("美元", "USD");
        }

        string _pkgCnName, _pkgEnName, _itemCode, _distribution, _haikwanCode;
        int _num;
        double? _weight;
        double _unitPrice;

        public string PkgCnName { get { return _pkgCnName; } set { Set(ref _pkgCnName, value); } }

        public string PkgEnName { get { return _pkgEnName; } set { Set(ref _pkgEnName, value); } }

        public int Num { get { return _num; } set { Set(ref _num, value); } }

        public string ItemCode { get { return _itemCode; } set { Set(ref _itemCode, value); } }

        public string Distribution { get { return _distribution; } set { Set(ref _distribution, value); } }

        public double? Weight { get { return _weight; } set { Set(ref _weight, value); } }

        public double UnitPrice { get { return _unitPrice; } set { Set(ref _unitPrice, value); } }

        public string HaikwanCode { get { return _haikwanCode; } set { Set(ref _haikwanCode, value); } }

        /// <summary>
        /// Set only here in the constructor and never raises a change.
        /// </summary>
        public string Property { get; private set; }

        public string ProductLink { get; private set; }

        public string ProductUrl { get; private set; }

        public SXPostType Unit { get; set; }

        public string Error
        {
            get
            {
                // Only these four columns are checked; the others always pass.
                return string.Join(Environment.NewLine, new[] { "PkgEnName", "PkgCnName", "Num", "UnitPrice" }
                    .Select(c => this[c]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PkgEnName":
                        return string.IsNullOrWhiteSpace(PkgEnName) ? "英文品名不能为空" : string.Empty;
                    case "PkgCnName":
                        return string.IsNullOrWhiteSpace(PkgCnName) ? "中文品名不能为空" : string.Empty;
                    case "Num":
                        // Zero or a negative quantity fails.
                        return Num <= 0 ? "数量必须大于0" : string.Empty;
                    case "UnitPrice":
                        return UnitPrice <= 0 ? "单价必须大于零" : string.Empty;
                }
                return string.Empty;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same change-only notification as SXOrder.Set.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
