/*
 * Holds one marketplace order line as a bindable object: each settable property writes a private
 * field and raises PropertyChanged only when the new value differs, so bound views refresh on real
 * edits and not on repeated assignments. Customs-declaration values form a second path:
 * GetDeclareJson serializes them to JSON text, and SetDeclare reads such text back through the
 * same property setters, so the zero and null fallbacks for declared price and weight apply in
 * both directions. Copy and Clone move each public settable property by reflection, reading
 * through the getters, so resolved fallbacks rather than raw fields reach the target. Price should
 * hold its final value before SetDeclare runs or a zero declared price is assigned, because that
 * fallback reads Price at the moment of assignment.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Web;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace MS.Wish
{
    /// <summary>
    /// Serves only as a container for the nested WishOrder type; it declares no members of its own.
    /// </summary>
    public class WishOrderModel
    {
      
        /// <summary>
        /// Each settable property follows the same pattern: compare with the stored field, store,
        /// then raise PropertyChanged with the property name as a literal string, so renaming a
        /// property means updating that string too or bound views stop refreshing.
        /// </summary>
        public class WishOrder : INotifyPropertyChanged
        {
            /// <summary>
            /// NonSerialized keeps the subscriber list out of binary serialization, so views and
            /// other handlers attached to the event are not written out with the order data.
            /// </summary>
            [field: NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            private string _orderID;
            private string _transactionID;
            /// <summary>
            /// Backs ReferencenNo; the name is kept as spelled in both the field and the raised
            /// property name, and these must match for binding to work.
            /// </summary>
            private Int64 _referencenNo;
            private bool is_wish_express;
            private bool _isCombinedOrder;
            private string _productID;
            private string _variantID;
            private int _quantity;

            /// <summary>
            /// Backs Weight; unlike DeclareWeight it has no fallback, so an unset weight reads as
            /// 0.
            /// </summary>
            private double weight;

            private string _sKU;
            private string _size;
            private string _color;
            private string _shippingProvider;
            private string _trackingNumber;
            private DateTime? _shippingDate;
            private string _shipNote;
            private DateTime _lastUpdate;
            private double _orderTotal;
            private int _daysToFulfill;
            private double _price;
            private double _cost;
            private double? _shipping;
            private double? _shippingCost;
            private string _productName;
            private string _productImageUrl;
            private DateTime _orderTime;
            private string _shippingDetails;
            private string _refundedBy;
            private DateTime? _refundedTime;
            private string _refundedReason;
            private WishReceiver _receiver;
            private string _shippingError;
            private string _buyerID;
            private string _declareTradeName;
            private string _declareTradeNameCN;
            private string _declareRemark;
            private double? _declarePrice;
            private double? _declareCost;
            private double? _declareWeight;
            /// <summary>
            /// Backs OnlineState; as a value of WishOrderOnlineState it starts at that type's
            /// default until assigned.
            /// </summary>
            private WishOrderOnlineState _onlineState;

            /// <summary>
            /// The lower-case auto-properties below raise no change notification, so views bound to
            /// them do not refresh when they are set; Copy and Clone still transfer them because
            /// they have public setters.
            /// </summary>
            public string currency_code { get; set; }

            public bool advanced_logistics { get; set; }

            public string requires_delivery_confirmation { get; set; }

            public string tracking_confirmed { get; set; }

            public bool is_fbw { get; set; }


            /// <summary>
            /// Format templates with one slot each; OrderUrl fills the first with OrderID and
            /// ProductUrl fills the second with ProductID.
            /// </summary>
            private readonly string OrderDefaultUrl = "https://merchant.wish.com/transaction/{0}";
            private readonly string DefaultUrl = "https://wish.com/c/{0}";
            /// <summary>
            /// Starts with an empty receiver so callers can fill receiver fields without a null
            /// check; Copy and Clone replace it with the source order's receiver reference.
            /// </summary>
            public WishOrder()
            {
                this.Receiver = new WishReceiver();
            }


            /// <summary>
            /// Builds a new order and assigns it every public property of this order that has a
            /// public setter; read-only properties such as OrderUrl, ProductUrl and SkuDisplayText
            /// are skipped because they derive from copied ones. Reference-typed values such as
            /// Receiver are assigned, not duplicated, so both orders then share the same receiver
            /// object, and event subscribers are not carried over because they live in a field.
            /// </summary>
            public WishOrder Copy()
            {
                WishOrder order = new WishOrder();

                // Using the runtime type means a derived order would have its extra public
                // properties copied too, as long as the new WishOrder exposes a settable property
                // with the same name.
                Type sourceType = this.GetType();
                Type targetType = order.GetType();
                var sourceProps = sourceType.GetProperties();
                foreach (PropertyInfo sourceProp in sourceProps)
                {
                    var targetProp = targetType.GetProperty(sourceProp.Name);
                    // Only properties with a public setter are written; GetSetMethod returns null
                    // for getter-only and non-public setters, which avoids an exception from
                    // SetValue.
                    if (targetProp != null && targetProp.GetSetMethod() != null)
                    {
                        // The value is read through the source getter, so a null declared price
                        // arrives as the source Price and a null declared weight arrives as 0.1;
                        // the copy then holds these as explicit values and no longer follows later
                        // changes to Price.
                        targetProp.SetValue(order, sourceProp.GetValue(this, null), null);
                    }
                }
                return order;
            }

            /// <summary>
            /// Explicit accessors route subscriptions into the private delegate field, which is
            /// what OnPropertyChanged invokes and what the NonSerialized attribute covers.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    this._propertyChanged += value;
                }
                remove
                {
                    this._propertyChanged -= value;
                }
            }

            /// <summary>
            /// Raises PropertyChanged for one property name; every setter calls it after storing
            /// the new value, so handlers read the updated state.
            /// </summary>
            protected void OnPropertyChanged(string propertyName)
            {
                // With no subscribers the delegate is null, and invoking it without this check
                // would throw.
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Assigning the same ID again raises nothing; OrderUrl is derived from this value but
            /// no change is raised for OrderUrl, so a view showing the link must re-read it itself.
            /// </summary>
            public string OrderID
            {
                get { return this._orderID; }
                set
                {
                    if (this._orderID != value)
                    {
                        this._orderID = value;
                        this.OnPropertyChanged("OrderID");
                    }
                }
            }

            public string TransactionID
            {
                get { return this._transactionID; }
                set
                {
                    if (this._transactionID != value)
                    {
                        this._transactionID = value;
                        this.OnPropertyChanged("TransactionID");
                    }
                }
            }

            public Int64 ReferencenNo
            {
                get { return this._referencenNo; }
                set
                {
                    if (this._referencenNo != value)
                    {
                        this._referencenNo = value;
                        this.OnPropertyChanged("ReferencenNo");
                    }
                }
            }

            public bool IsWishExpress
            {
                get { return this.is_wish_express; }
                set
                {
                    if (this.is_wish_express != value)
                    {
                        this.is_wish_express = value;
                        this.OnPropertyChanged("IsWishExpress");
                    }
                }
            }

            /// <summary>
            /// 合并订单
            /// </summary>
            public bool IsCombinedOrder
            {
                get { return this._isCombinedOrder; }
                set
                {
                    if (this._isCombinedOrder != value)
                    {
                        this._isCombinedOrder = value;
                        this.OnPropertyChanged("IsCombinedOrder");
                    }
                }
            }

            public string ProductID
            {
                get { return this._productID; }
                set
                {
                    if (this._productID != value)
                    {
                        this._productID = value;
                        this.OnPropertyChanged("ProductID");
                    }
                }
            }

            public string VariantID
            {
                get { return this._variantID; }
                set
                {
                    if (this._variantID != value)
                    {
                        this._variantID = value;
                        this.OnPropertyChanged("VariantID");
                    }
                }
            }

            /// <summary>
            /// No range check is made, so zero or negative quantities are stored as given.
            /// </summary>
            public int Quantity
            {
                get { return this._quantity; }
                set
                {
                    if (this._quantity != value)
                    {
                        this._quantity = value;
                        this.OnPropertyChanged("Quantity");
                    }
                }
            }


            /// <summary>
            /// 重量
            /// </summary>
            public double Weight
            {
                get { return this.weight; }
                set
                {
                    if (this.weight != value)
                    {
                        this.weight = value;
                        this.OnPropertyChanged("Weight");
                    }
                }
            }

            public string SKU
            {
                get { return this._sKU; }
                set
                {
                    if (this._sKU != value)
                    {
                        this._sKU = value;
                        this.OnPropertyChanged("SKU");
                    }
                }
            }

            public string Size
            {
                get { return this._size; }
                set
                {
                    if (this._size != value)
                    {
                        this._size = value;
                        this.OnPropertyChanged("Size");
                    }
                }
            }

            public string Color
            {
                get { return this._color; }
                set
                {
                    if (this._color != value)
                    {
                        this._color = value;
                        this.OnPropertyChanged("Color");
                    }
                }
            }

            /// <summary>
            /// Builds a display line from size and color, each prefixed with its label, separated
            /// by one space. Example: Size M and Color Red give the size label with M, a space,
            /// then the color label with Red; string.Join turns a null entry into empty text while
            /// keeping the separator, so with only Size set the result ends in a space, and with
            /// neither set it is a single space.
            /// </summary>
            public string SkuDisplayText
            {
                get
                {
                    List<string> displayTexts = new List<string>();
                    // IsNullOrWhiteSpace treats null, empty and blank-only values alike, so a size
                    // of spaces produces no labelled entry.
                    displayTexts.Add(string.IsNullOrWhiteSpace(this.Size) ? null : "尺寸 " + this.Size);
                    displayTexts.Add(string.IsNullOrWhiteSpace(this.Color) ? null : "颜色 " + this.Color);
                    return string.Join(" ", displayTexts);

                }
            }

            /// <summary>
            /// 物流提供商
            /// </summary>
            public string ShippingProvider
            {
                get { return this._shippingProvider; }
                set
                {
                    if (this._shippingProvider != value)
                    {
                        this._shippingProvider = value;
                        this.OnPropertyChanged("ShippingProvider");
                    }
                }
            }

            public string TrackingNumber
            {
                get { return this._trackingNumber; }
                set
                {
                    if (this._trackingNumber != value)
                    {
                        this._trackingNumber = value;
                        this.OnPropertyChanged("TrackingNumber");
                    }
                }
            }

            /// <summary>
            /// Null stands for an order that has no shipping date yet; the nullable comparison
            /// below treats null and a date as different, so clearing the date raises a change.
            /// </summary>
            public DateTime? ShippingDate
            {
                get { return this._shippingDate; }
                set
                {
                    if (this._shippingDate != value)
                    {
                        this._shippingDate = value;
                        this.OnPropertyChanged("ShippingDate");
                    }
                }
            }

            public string ShipNote
            {
                get { return this._shipNote; }
                set
                {
                    if (this._shipNote != value)
                    {
                        this._shipNote = value;
                        this.OnPropertyChanged("ShipNote");
                    }
                }
            }
            public DateTime LastUpdate
            {
                get { return this._lastUpdate; }
                set
                {
                    if (this._lastUpdate != value)
                    {
                        this._lastUpdate = value;
                        this.OnPropertyChanged("LastUpdate");
                    }
                }
            }
            public double OrderTotal
            {
                get { return this._orderTotal; }
                set
                {
                    if (this._orderTotal != value)
                    {
                        this._orderTotal = value;
                        this.OnPropertyChanged("OrderTotal");
                    }
                }
            }

            public int DaysToFulfill
            {
                get { return this._daysToFulfill; }
                set
                {
                    if (this._daysToFulfill != value)
                    {
                        this._daysToFulfill = value;
                        this.OnPropertyChanged("DaysToFulfill");
                    }
                }
            }

            /// <summary>
            /// 售价
            /// </summary>
            public double Price
            {
                get { return this._price; }
                set
                {
                    if (this._price != value)
                    {
                        this._price = value;
                        this.OnPropertyChanged("Price");
                    }
                }
            }


            public double Cost
            {
                get { return this._cost; }
                set
                {
                    if (this._cost != value)
                    {
                        this._cost = value;
                        this.OnPropertyChanged("Cost");
                    }
                }
            }

            /// <summary>
            /// Nullable so that an unknown shipping amount stays distinct from a real zero; no
            /// fallback is applied on read.
            /// </summary>
            public double? Shipping
            {
                get { return this._shipping; }
                set
                {
                    if (this._shipping != value)
                    {
                        this._shipping = value;
                        this.OnPropertyChanged("Shipping");
                    }
                }
            }

            public double? ShippingCost
            {
                get { return this._shippingCost; }
                set
                {
                    if (this._shippingCost != value)
                    {
                        this._shippingCost = value;
                        this.OnPropertyChanged("ShippingCost");
                    }
                }
            }
            public string ProductName
            {
                get { return this._productName; }
                set
                {
                    if (this._productName != value)
                    {
                        this._productName = value;
                        this.OnPropertyChanged("ProductName");
                    }
                }
            }

            public string ProductImageUrl
            {
                get { return this._productImageUrl; }
                set
                {
                    if (this._productImageUrl != value)
                    {
                        this._productImageUrl = value;
                        this.OnPropertyChanged("ProductImageUrl");
                    }
                }
            }

            public DateTime OrderTime
            {
                get { return this._orderTime; }
                set
                {
                    if (this._orderTime != value)
                    {
                        this._orderTime = value;
                        this.OnPropertyChanged("OrderTime");
                    }
                }
            }

            public string ShippingDetails
            {
                get { return this._shippingDetails; }
                set
                {
                    if (this._shippingDetails != value)
                    {
                        this._shippingDetails = value;
                        this.OnPropertyChanged("ShippingDetails");
                    }
                }
            }

            public string RefundedBy
            {
                get { return this._refundedBy; }
                set
                {
                    if (this._refundedBy != value)
                    {
                        this._refundedBy = value;
                        this.OnPropertyChanged("RefundedBy");
                    }
                }
            }

            public DateTime? RefundedTime
            {
                get { return this._refundedTime; }
                set
                {
                    if (this._refundedTime != value)
                    {
                        this._refundedTime = value;
                        this.OnPropertyChanged("RefundedTime");
                    }
                }
            }

            public string RefundedReason
            {
                get { return this._refundedReason; }
                set
                {
                    if (this._refundedReason != value)
                    {
                        this._refundedReason = value;
                        this.OnPropertyChanged("RefundedReason");
                    }
                }
            }

            /// <summary>
            /// Built on each read from the current OrderID; a null OrderID is formatted as empty
            /// text, leaving the template with an empty slot.
            /// </summary>
            public string OrderUrl
            {
                get { return string.Format(this.OrderDefaultUrl, this.OrderID); }
            }

            /// <summary>
            /// Built on each read from the current ProductID, with the same null handling as
            /// OrderUrl.
            /// </summary>
            public string ProductUrl
            {
                get { return string.Format(this.DefaultUrl, this.ProductID); }
            }

            /// <summary>
            /// Holds the buyer's receiving details; it is non-null after construction but can be
            /// set to null by callers or by Copy and Clone if the source's receiver is null.
            /// </summary>
            public WishReceiver Receiver
            {
                get { return this._receiver; }
                set
                {
                    if (this._receiver != value)
                    {
                        this._receiver = value;
                        this.OnPropertyChanged("Receiver");
                    }
                }
            }

            public string ShippingError
            {
                get { return this._shippingError; }
                set
                {
                    if (this._shippingError != value)
                    {
                        this._shippingError = value;
                        this.OnPropertyChanged("ShippingError");
                    }
                }
            }

            public string BuyerID
            {
                get { return this._buyerID; }
                set
                {
                    if (this._buyerID != value)
                    {
                        this._buyerID = value;
                        this.OnPropertyChanged("BuyerID");
                    }
                }
            }

            public string DeclareTradeName
            {
                get { return this._declareTradeName; }
                set
                {
                    if (this._declareTradeName != value)
                    {
                        this._declareTradeName = value;
                        this.OnPropertyChanged("DeclareTradeName");
                    }
                }
            }

            public string DeclareTradeNameCN
            {
                get { return this._declareTradeNameCN; }
                set
                {
                    if (this._declareTradeNameCN != value)
                    {
                        this._declareTradeNameCN = value;
                        this.OnPropertyChanged("DeclareTradeNameCN");
                    }
                }
            }

            public string DeclareRemark
            {
                get { return this._declareRemark; }
                set
                {
                    if (this._declareRemark != value)
                    {
                        this._declareRemark = value;
                        this.OnPropertyChanged("DeclareRemark");
                    }
                }
            }

            /// <summary>
            /// Declared customs value, with two fallbacks to the sale price: null reads as the
            /// current Price, and zero is replaced by Price when assigned.
            /// </summary>
            public double? DeclarePrice
            {
                // The null case follows Price live: with nothing stored and Price 12.5 this
                // returns 12.5, and if Price later becomes 15 it returns 15.
                get { return _declarePrice == null ? this.Price : this._declarePrice; }
                set
                {
                    // The check is against the raw field, not the getter, so assigning null when
                    // nothing is stored raises nothing even though the getter already shows Price.
                    if (this._declarePrice != value)
                    {
                        this._declarePrice = value;
                        // 当设置为0时按照销售价格申报
                        if (this._declarePrice == 0)
                        {
                            // Zero is replaced with Price as it stands now and stored, so it no
                            // longer follows Price: with Price 12.5, assigning 0 stores 12.5, and
                            // a later Price of 15 leaves this at 12.5.
                            this._declarePrice = Price;
                        }
                        this.OnPropertyChanged("DeclarePrice");
                    }
                }
            }

            public double? DeclareCost
            {
                get { return this._declareCost; }
                set
                {
                    if (this._declareCost != value)
                    {
                        this._declareCost = value;
                        this.OnPropertyChanged("DeclareCost");
                    }
                }
            }

            /// <summary>
            /// Declared weight with a floor for missing values: null reads as 0.1 and zero is
            /// stored as 0.1 when assigned; other values, including negatives, are stored as given.
            /// </summary>
            public double? DeclareWeight
            {
                // Reading an unset weight gives 0.1, so serialized declarations and copies never
                // carry a null weight.
                get { return this._declareWeight == null ? 0.1 : this._declareWeight; }
                set
                {
                    if (this._declareWeight != value)
                    {
                        this._declareWeight = value;
                        // 当设置为0时 默认申报重量为0.1
                        if (this._declareWeight == 0)
                        {
                            // Example: assigning 0 stores 0.1, and a later assignment of 0.1 then
                            // raises nothing because the stored value already matches.
                            this._declareWeight = 0.1;
                        }
                        this.OnPropertyChanged("DeclareWeight");
                    }
                }
            }

            /// <summary>
            /// These declaration and inventory fields are plain auto-properties, so they raise no
            /// change notification but are still serialized by GetDeclareJson and restored by
            /// SetDeclare.
            /// </summary>
            public int DeclareNumber { get; set; }
            public string InventoryName { get; set; }
            public string InventoryRemark { get; set; }
            public string InventoryPositions { get; set; }
            public string InventoryProperties { get;  set; }

            /// <summary>
            /// Serializes the declaration and inventory fields into one JSON object keyed by
            /// property name; SetDeclare reads the same keys, so renaming a member here without
            /// changing it there breaks the round trip.
            /// </summary>
            public string GetDeclareJson()
            {
                // Values are read through the getters, so a null declared price is written as the
                // current Price and a null weight as 0.1; reading the text back then stores them
                // as explicit values.
                object declare = new
                {
                    DeclareCost = this.DeclareCost,
                    DeclarePrice = this.DeclarePrice,
                    DeclareTradeName = this.DeclareTradeName,
                    DeclareTradeNameCN = this.DeclareTradeNameCN,
                    DeclareRemark = this.DeclareRemark,
                    DeclareWeight = this.DeclareWeight,
                    DeclareNumber = this.DeclareNumber,
                    InventoryName = this.InventoryName,
                    InventoryRemark = this.InventoryRemark,
                    InventoryPositions = this.InventoryPositions,
                    InventoryProperties = this.InventoryProperties,
                };
                // Newtonsoft writes the anonymous object's members as JSON properties named after
                // the member names, so null strings are written as JSON null.
                return JsonConvert.SerializeObject(declare);
            }

            /// <summary>
            /// Restores declaration and inventory fields from the text produced by GetDeclareJson,
            /// assigning each through its property so the zero fallbacks for weight and price apply
            /// again.
            /// </summary>
            public void SetDeclare(string str)
            {
                // Null, empty or blank text leaves every declaration field unchanged rather than
                // clearing them.
                if (string.IsNullOrWhiteSpace(str))
                {
                    return;
                }
                // Parsing finishes before any field is assigned, so malformed text makes the
                // deserializer throw and leaves the order as it was.
                JObject jobject = JsonConvert.DeserializeObject<JObject>(str);
                // A JSON zero weight passes through the setter and is stored as 0.1.
                DeclareWeight = jobject.Value<double?>("DeclareWeight");
                DeclareTradeNameCN = jobject.Value<string>("DeclareTradeNameCN");
                DeclareTradeName = jobject.Value<string>("DeclareTradeName");
                // A zero declared price is replaced with Price as it stands at this moment, so
                // Price must already be set for the replacement to be meaningful.
                DeclarePrice = jobject.Value<double?>("DeclarePrice");
                DeclareCost = jobject.Value<double?>("DeclareCost");
                DeclareRemark = jobject.Value<string>("DeclareRemark");
                // DeclareNumber is not nullable, unlike the declared amounts above, so it is read
                // as a plain int.
                DeclareNumber = jobject.Value<int>("DeclareNumber");
                InventoryName = jobject.Value<string>("InventoryName");
                InventoryRemark = jobject.Value<string>("InventoryRemark");
                InventoryPositions = jobject.Value<string>("InventoryPositions");
                InventoryProperties = jobject.Value<string>("InventoryProperties");
            }

            /// <summary>
            /// Static form of Copy that writes into an existing target instead of creating one;
            /// target setters raise PropertyChanged for each value that actually changes, so views
            /// bound to the target refresh. Source and target must not be null, since GetType is
            /// called on both.
            /// </summary>
            public static void Clone(WishOrder source, WishOrder target)
            {
                // The property list comes from the source's runtime type and each name is looked
                // up again on the target, so names missing on the target are skipped.
                Type soureType = source.GetType();
                PropertyInfo[] sourceProperties = soureType.GetProperties();
                Type targetType = target.GetType();
                foreach (PropertyInfo sourceProperty in sourceProperties)
                {
                    var targetProperty = targetType.GetProperty(sourceProperty.Name);
                    // Getter-only properties such as the URL properties are skipped, since they
                    // are derived from values that are copied.
                    if (targetProperty != null && targetProperty.GetSetMethod() != null)
                    {
                        targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                    }
                }
            }

            /// <summary>
            /// Suggests a trade name from the product name by taking its first word. Example: a
            /// name "Cotton Shirt Blue" gives "Cotton", a name with no space is returned whole, and
            /// a null or blank name gives an empty string.
            /// </summary>
            public string GetDefaultTradeName()
            {
                if (string.IsNullOrWhiteSpace(this.ProductName))
                {
                    return string.Empty;
                }
                else
                {
                    // Only a plain space separates words; tabs and other whitespace are kept
                    // inside the first word, and a name starting with a space gives an empty
                    // string because the index is 0.
                    int index = this.ProductName.IndexOf(' ');
                    if (index != -1)
                    {
                        return this.ProductName.Substring(0, index);
                    }
                    return this.ProductName;
                }
            }

            /// <summary>
            /// Holds the order's online state and raises a change only when the new state differs
            /// from the stored one.
            /// </summary>
            public WishOrderOnlineState OnlineState
            {
                get { return this._onlineState; }
                set
                {
                    if (this._onlineState != value)
                    {
                        this._onlineState = value;
                        this.OnPropertyChanged("OnlineState");
                    }
                }
            }
        }
    }
}
