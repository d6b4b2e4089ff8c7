/*
 * Models one order queued for printing together with its products, and tracks the print outcome
 * through change-notifying PrintStatus, Msg and Detail. The full constructor takes the order's
 * identity, shop data and a PrintOrderProduct array, and flattens the products into two
 * comma-separated summaries, ProductAttr and ProductSku. Most values are fixed at construction
 * through private setters; TrackingNumber, OrderMemo and OrderType stay publicly settable.
 */
using System;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Utilities;
using Newtonsoft.Json;

namespace JSON.GTA.Entity.CaiNiao
{
    public class CaiNiaoPrintOrder : INotifyPropertyChanged
    {
        /// <summary>
        /// orderProducts must not be null, since both summaries call Select on it; an empty array
        /// yields two empty strings.
        /// </summary>
        public CaiNiaoPrintOrder(string orderId, string shopIdentity, string shopName, string lpNumber, string packageID, string trackingNumber, PrintOrderProduct[] orderProducts, string orderRemark, OnlineShop currentShop, string memo, string type)
        {
            OrderId = orderId;
            ShopIdentity = shopIdentity;
            ShopName = shopName;
            LpNumber = lpNumber;
            OrderProducts = orderProducts;
            PackageID = packageID;
            TrackingNumber = trackingNumber;
            // Each product becomes ProductID, AnalyzeSku and Quantity separated by spaces, and
            // products are joined by commas: products (A1, Red, 2) and (B7, Blue, 1) give "A1 Red
            // 2,B7 Blue 1". This summary is built once here and never recomputed.
            ProductAttr = String.Join(",", orderProducts.Select(p => p.ProductID + " " + p.AnalyzeSku + " " + p.Quantity));
            // Uses the same products, written as Sku followed by the quantity in parentheses, for
            // example "S1(2),S2(1)".
            ProductSku = String.Join(",", orderProducts.Select(p => p.Sku + "(" + p.Quantity + ")"));
            OrderRemark = orderRemark;
            CurrentShop = currentShop;
            OrderMemo = memo;
            OrderType = type;
        }

        /// <summary>
        /// Leaves every property at its default: null strings and array, PrintStatus at the enum's
        /// default value, and no ProductAttr or ProductSku summary.
        /// </summary>
        public CaiNiaoPrintOrder()
        {
        }

        /// <summary>
        /// JsonIgnore keeps the shop object out of Newtonsoft.Json serialization of the order; its
        /// name and identity still travel through ShopName and ShopIdentity.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; private set; }

        public String OrderId { get; private set; }

        public String ShopName { get; private set; }

        public String ShopIdentity { get; private set; }

        public String LpNumber { get; private set; }

        public String PackageID { get; private set; }

        public String TrackingNumber { get; set; }

        public String OrderRemark { get; private set; }

        public String OrderMemo { get; set; }

        public String OrderType { get; set; }

        public PrintOrderProduct[] OrderProducts { get; private set; }

        public String ProductAttr { get; private set; }

        public String ProductSku { get; private set; }

        /// <summary>
        /// NonSerialized keeps the subscribers in this field out of binary serialization.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Invokes the handlers only when at least one is attached, passing this order and the
        /// property name.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
       
        /// <summary>
        /// Only PrintStatus, Msg and Detail raise change notifications, so a bound view updates for
        /// these print outcome fields but not for the constructor-set ones.
        /// </summary>
        private PrintStatus _printStatus;
        /// <summary>
        /// 打印状态
        /// </summary>
        public PrintStatus PrintStatus
        {
            get { return _printStatus; }
            set
            {
                if (_printStatus != value)
                {
                    _printStatus = value;
                    OnPropertyChanged("PrintStatus");
                }
            }
        }

        private string _msg;
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg
        {
            get { return _msg; }
            set
            {
                if (_msg != value)
                {
                    _msg = value;
                    OnPropertyChanged("Msg");
                }
            }
        }

        private string _detail;
        /// <summary>
        /// 详细
        /// </summary>
        public string Detail
        {
            get { return _detail; }
            set
            {
                if (_detail != value)
                {
                    _detail = value;
                    OnPropertyChanged("Detail");
                }
            }
        }
    }
    /// <summary>
    /// Holds one product line of a print order; every value comes from the constructor except
    /// TotalQuantity, which the constructor never sets and which therefore starts at 0 until
    /// assigned.
    /// </summary>
    public class PrintOrderProduct
    {
        public PrintOrderProduct(String productID, String imageUrl, string sku, String analyzeSku, int quantity, String unit, String remark, String inventoryPositions, String inventoryName, String productName, String tradeNameCN, String tradeNameEN, double? price, String sendLogistics)
        {
            ImageUrl = imageUrl;
            Sku = sku;
            AnalyzeSku = analyzeSku;
            Quantity = quantity;
            Unit = unit;
            Remark = remark;
            ProductID = productID;
            InventoryPositions = inventoryPositions;
            InventoryName = inventoryName;
            ProductName = productName;
            TradeNameCN = tradeNameCN;
            TradeNameEN = tradeNameEN;
            Price = price;
            SendLogistics = sendLogistics;
        }

        public String ProductID { get; private set; }
        public String ImageUrl { get; private set; }
        public string Sku { get; private set; }
        public String AnalyzeSku { get; private set; }
        public int Quantity { get; private set; }
        public int TotalQuantity { get; set; }
        public String Unit { get; private set; }
        public String Remark { get; private set; }
        public String InventoryPositions { get; private set; }
        public String InventoryName { get; private set; }
        public String ProductName { get; private set; }
        public String TradeNameCN { get; private set; }
        public String TradeNameEN { get; private set; }
        public double? Price { get; private set; }
        public String SendLogistics { get; private set; }
    }
}
