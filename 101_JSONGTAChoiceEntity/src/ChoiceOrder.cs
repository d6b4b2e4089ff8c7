/*
 * Models one order with per-property change notification for binding: each setter that has a
 * backing field compares against the stored value and calls OnPropertyChanged from
 * NotifyPropertyBase only when it differs. Assigning OrderProducts is the one setter that fans
 * out. It notifies OrderProducts and FirstOrderProduct, recomputes OrderProductQuantity as the sum
 * of product quantities, and rebuilds StoreCodes from the products' barcodes. CurrentShop,
 * PurchaseOrderNo and SupplierId are plain auto-properties and raise nothing.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceOrder : NotifyPropertyBase
    {
        int _localId;
        bool _stick;
        OrderLocalState _localState;
        OrderOnlineState _onlineState;
        MarkCollection _marks;
        string _supplierName;
        string _creator;
        bool _hasPacket;
        DateTime? _preArriveTime;
        DateTime _gmtCreate;
        DateTime? _gmtExpiration;
        double _totalAmount;
        int _totalQuantity;
        int _totalSkuCount;
        string _storeName;
        string _StoreCode;
        string _statusDesc;
        ChoiceOrderProduct[] _orderProducts;
        int _orderProductQuantity;
        string _storeCodes;
        string _localRemark;
        public int LocalId
        {
            get { return _localId; }
            set
            {
                if (_localId != value)
                {
                    _localId = value;
                    OnPropertyChanged("LocalId");
                }
            }
        }

        /// <summary>
        /// Auto-properties with no notification: a binding shows whatever value is present when it
        /// first reads, and later assignments go unseen.
        /// </summary>
        public OnlineShop CurrentShop { get; set; }

        public string PurchaseOrderNo { get; set; }

        public long SupplierId { get; set; }

        public bool Stick
        {
            get { return _stick; }
            set
            {
                if (_stick != value)
                {
                    _stick = value;
                    OnPropertyChanged("Stick");
                }
            }
        }

        public OrderLocalState LocalState
        {
            get { return _localState; }
            set
            {
                if (_localState != value)
                {
                    _localState = value;
                    OnPropertyChanged("LocalState");
                }
            }
        }

        public OrderOnlineState OnlineState
        {
            get { return _onlineState; }
            set
            {
                if (_onlineState != value)
                {
                    _onlineState = value;
                    OnPropertyChanged("OnlineState");
                }
            }
        }

        /// <summary>
        /// Compared by reference, so adding to or removing from the same MarkCollection raises no
        /// "Marks" notification; only assigning a different instance does.
        /// </summary>
        public MarkCollection Marks
        {
            get { return _marks; }
            set
            {
                if (_marks != value)
                {
                    _marks = value;
                    OnPropertyChanged("Marks");
                }
            }
        }

        public string SupplierName
        {
            get { return _supplierName; }
            set
            {
                if (_supplierName != value)
                {
                    _supplierName = value;
                    OnPropertyChanged("SupplierName");
                }
            }
        }

        public string Creator
        {
            get { return _creator; }
            set
            {
                if (_creator != value)
                {
                    _creator = value;
                    OnPropertyChanged("Creator");
                }
            }
        }

        public bool HasPacket
        {
            get { return _hasPacket; }
            set
            {
                if (_hasPacket != value)
                {
                    _hasPacket = value;
                    OnPropertyChanged("HasPacket");
                }
            }
        }

        /// <summary>
        /// The nullable comparison is lifted: null to null raises nothing, while null to a date or
        /// a date to null raises "PreArriveTime".
        /// </summary>
        public DateTime? PreArriveTime
        {
            get { return _preArriveTime; }
            set
            {
                if (_preArriveTime != value)
                {
                    _preArriveTime = value;
                    OnPropertyChanged("PreArriveTime");
                }
            }
        }

        public DateTime GmtCreate
        {
            get { return _gmtCreate; }
            set
            {
                if (_gmtCreate != value)
                {
                    _gmtCreate = value;
                    OnPropertyChanged("GmtCreate");
                }
            }
        }

        public DateTime? GmtExpiration
        {
            get { return _gmtExpiration; }
            set
            {
                if (_gmtExpiration != value)
                {
                    _gmtExpiration = value;
                    OnPropertyChanged("GmtExpiration");
                }
            }
        }

        /// <summary>
        /// Exact double comparison: setting 10.0 twice raises once, but a rounding difference such
        /// as 0.1 + 0.2 versus 0.3 counts as a change and raises again.
        /// </summary>
        public double TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (_totalAmount != value)
                {
                    _totalAmount = value;
                    OnPropertyChanged("TotalAmount");
                }
            }
        }

        public int TotalQuantity
        {
            get { return _totalQuantity; }
            set
            {
                if (_totalQuantity != value)
                {
                    _totalQuantity = value;
                    OnPropertyChanged("TotalQuantity");
                }
            }
        }

        public int TotalSkuCount
        {
            get { return _totalSkuCount; }
            set
            {
                if (_totalSkuCount != value)
                {
                    _totalSkuCount = value;
                    OnPropertyChanged("TotalSkuCount");
                }
            }
        }

        public string StoreName
        {
            get { return _storeName; }
            set
            {
                if (_storeName != value)
                {
                    _storeName = value;
                    OnPropertyChanged("StoreName");
                }
            }
        }

        public string StoreCode
        {
            get { return _StoreCode; }
            set
            {
                if (_StoreCode != value)
                {
                    _StoreCode = value;
                    OnPropertyChanged("StoreCode");
                }
            }
        }

        public string StatusDesc
        {
            get { return _statusDesc; }
            set
            {
                if (_statusDesc != value)
                {
                    _statusDesc = value;
                    OnPropertyChanged("StatusDesc");
                }
            }
        }

        /// <summary>
        /// Compared by reference: a new array with identical contents still triggers every step
        /// below, while editing elements of the current array triggers none of them.
        /// </summary>
        public ChoiceOrderProduct[] OrderProducts
        {
            get { return _orderProducts; }
            set
            {
                if (_orderProducts != value)
                {
                    _orderProducts = value;
                    OnPropertyChanged("OrderProducts");
                    // FirstOrderProduct has no setter or backing field, so its notification has to
                    // be raised here whenever the array it reads from is replaced.
                    OnPropertyChanged("FirstOrderProduct");
                    // A null array gives 0; otherwise this is the plain sum of Quantity, e.g.
                    // products with quantities 2, 3 and 5 give 10. A later change to a product's
                    // Quantity does not update this total until the array is reassigned.
                    OrderProductQuantity = _orderProducts == null ? 0 : _orderProducts.Sum(s => s.Quantity);
                    // Runs after the new array is stored because UpdateStoreCodes reads it back
                    // through the OrderProducts getter.
                    UpdateStoreCodes();
                }
            }
        }

        /// <summary>
        /// Derived, not stored: null when OrderProducts is null or empty, otherwise its first
        /// element.
        /// </summary>
        public ChoiceOrderProduct FirstOrderProduct
        {
            get
            {
                if (OrderProducts == null)
                {
                    return null;
                }
                return OrderProducts.FirstOrDefault();
            }
        }

        public int OrderProductQuantity
        {
            get { return _orderProductQuantity; }
            // Private setter: the value changes only as a side effect of assigning OrderProducts.
            private set
            {
                if (_orderProductQuantity != value)
                {
                    _orderProductQuantity = value;
                    OnPropertyChanged("OrderProductQuantity");
                }
            }
        }

        /// <summary>
        /// Rebuilds StoreCodes from the Barcode values of the current products, not from their
        /// StoreCode values. Blank or whitespace-only barcodes are skipped and repeats kept once,
        /// then the list is sorted and joined with "、". For example, barcodes "B7", "A2", "B7" and
        /// " " give "A2、B7". When OrderProducts is null, StoreCodes keeps its previous text.
        /// Barcode on ChoiceOrderProduct raises no notification, so StoreCodes changes only when
        /// this method runs.
        /// </summary>
        internal void UpdateStoreCodes()
        {
            if (OrderProducts != null)
            {
                List<string> storeCodes = new List<string>();
                foreach (var o in OrderProducts)
                {
                    if (!String.IsNullOrWhiteSpace(o.Barcode) && !storeCodes.Contains(o.Barcode))
                    {
                        storeCodes.Add(o.Barcode);
                    }
                }
                // Sorting with the default string comparer makes the text independent of product
                // order. The same set of barcodes then yields the same string, and the StoreCodes
                // setter's equality check can suppress a repeat notification.
                storeCodes.Sort();
                StoreCodes = string.Join("、", storeCodes);
            }
            // Raised even when StoreCodes did not change or OrderProducts is null, so listeners
            // re-read it after every call; when the value did change they receive "StoreCodes"
            // twice.
            OnPropertyChanged("StoreCodes");
        }

        public string StoreCodes
        {
            get { return _storeCodes; }
            // Private setter; written only by UpdateStoreCodes.
            private set
            {
                if (_storeCodes != value)
                {
                    _storeCodes = value;
                    OnPropertyChanged("StoreCodes");
                }
            }
        }


        public string LocalRemark
        {
            get { return _localRemark; }
            set
            {
                if (_localRemark != value)
                {
                    _localRemark = value;
                    OnPropertyChanged("LocalRemark");
                }
            }
        }

        string[] _whcOrderNoList;

        /// <summary>
        /// The array is compared by reference; changing an element in place raises no
        /// "WhcOrderNoList" notification.
        /// </summary>
        public string[] WhcOrderNoList
        {
            get { return _whcOrderNoList; }
            set
            {
                if (_whcOrderNoList != value)
                {
                    _whcOrderNoList = value;
                    OnPropertyChanged("WhcOrderNoList");
                }
            }
        }


        ChoiceOrderType _orderType;

        public ChoiceOrderType OrderType
        {
            get { return _orderType; }
            set
            {
                if (_orderType != value)
                {
                    _orderType = value;
                    OnPropertyChanged("OrderType");
                }
            }
        }


    }
}
