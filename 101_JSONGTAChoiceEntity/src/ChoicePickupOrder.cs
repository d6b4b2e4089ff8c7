/*
 * Models a pickup order for binding, combining per-property change notification with
 * IDataErrorInfo validation. Each setter with a backing field stores the value and raises a
 * notification only when it differs. The Address setter also copies the chosen address into six
 * contact properties, each of which then raises its own notification. The indexer checks the
 * estimates, the address and the pickup date only while PickupData.PickupType equals its default
 * value. It reports PickupData's own Error under the "PickupData" column, so PickupData must stay
 * non-null. OwnerShop and AccountId raise nothing.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JSON.GTA.Choice.Entity
{
    public class ChoicePickupOrder : NotifyPropertyBase, IDataErrorInfo
    {
        int _localId;
        string _pickupOrderNumber;
        /// <summary>
        /// New instances start as PickupOrderType.Warehousing.
        /// </summary>
        PickupOrderType _orderType = PickupOrderType.Warehousing;
        DateTime? _estimatedPickupDate;
        PickupCarType? _carType;
        int _bizType;
        double _estimatedWeight;
        PickupShippingMethod? _shippingMethod;
        int _estimatedBoxNumber;
        double _estimatedVolume;
        /// <summary>
        /// Starts as an empty collection, so items can be added without a null check. Adding or
        /// removing items raises only the collection's own CollectionChanged; "OrderNoList" is
        /// raised only when a different instance is assigned.
        /// </summary>
        ObservableCollection<string> _orderNoList = new ObservableCollection<string>();
        PickupGoodsType? _goodsType;
        string _contactArea;
        string _contactAddress;
        long _contactAreaId;
        string _contactPhone;
        string _contactName;
        string _contactAddressContext;
        DateTime? _preArriveTime;
        string _pickupFailedReason;
        int _actualBoxNumber;
        DateTime? _actualPickupTime;
        DateTime? _actualReceivedTime;
        double? _actualWeight;
        string _carNo;
        double? _actualVolume;
        /// <summary>
        /// Unlike OrderNoList, this list starts null. Being a List&lt;string&gt;, it raises no
        /// event when its items change.
        /// </summary>
        List<string> _whcOrderNoList;
        string _cancelReason;
        double? _actualFee;
        double? _estimatedFee;
        DateTime? _estimatedPickupTime;
        string _statusDesc;
        string _driverName;
        string _driverPhone;
        string _storeCode;
        string _message;
        SubmitStatus _status;
        int _index;
        ChoicePickuoOrderAddress _address;
        ChoicePickuoOrderAddress[] _addresss;
        public OnlineShop OwnerShop { get; set; }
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

        public string PickupOrderNumber
        {
            get { return _pickupOrderNumber; }
            set
            {
                if (_pickupOrderNumber != value)
                {
                    _pickupOrderNumber = value;
                    OnPropertyChanged("PickupOrderNumber");
                }
            }
        }

        public PickupOrderType OrderType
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

        public DateTime? EstimatedPickupDate
        {
            get { return _estimatedPickupDate; }
            set
            {
                if (_estimatedPickupDate != value)
                {
                    _estimatedPickupDate = value;
                    OnPropertyChanged("EstimatedPickupDate");
                }
            }
        }

        /// <summary>
        /// Null means no car type is set; null to null raises nothing, and a change between null
        /// and a value raises "CarType". ShippingMethod and GoodsType behave the same way.
        /// </summary>
        public PickupCarType? CarType
        {
            get { return _carType; }
            set
            {

                if (this._carType != value)
                {
                    this._carType = value;
                    OnPropertyChanged("CarType");
                }
            }
        }

        public int BizType
        {
            get { return _bizType; }
            set
            {
                if (_bizType != value)
                {
                    _bizType = value;
                    OnPropertyChanged("BizType");
                }
            }
        }

        /// <summary>
        /// The indexer's "EstimatedWeight" case requires a value above 0 under the default pickup
        /// type. Exact double comparison here means any tiny difference counts as a change.
        /// </summary>
        public double EstimatedWeight
        {
            get { return _estimatedWeight; }
            set
            {
                if (_estimatedWeight != value)
                {
                    _estimatedWeight = value;
                    OnPropertyChanged("EstimatedWeight");
                }
            }
        }

        public PickupShippingMethod? ShippingMethod
        {
            get { return _shippingMethod; }
            set
            {

                if (this._shippingMethod != value)
                {
                    this._shippingMethod = value;
                    OnPropertyChanged("ShippingMethod");
                }
            }
        }

        /// <summary>
        /// Checked by the indexer: 0 or a negative number is an error only while
        /// PickupData.PickupType is the default value.
        /// </summary>
        public int EstimatedBoxNumber
        {
            get { return _estimatedBoxNumber; }
            set
            {
                if (_estimatedBoxNumber != value)
                {
                    _estimatedBoxNumber = value;
                    OnPropertyChanged("EstimatedBoxNumber");
                }
            }
        }

        public double EstimatedVolume
        {
            get { return _estimatedVolume; }
            set
            {
                if (_estimatedVolume != value)
                {
                    _estimatedVolume = value;
                    OnPropertyChanged("EstimatedVolume");
                }
            }
        }

        public ObservableCollection<string> OrderNoList
        {
            get { return _orderNoList; }
            set
            {
                if (_orderNoList != value)
                {
                    _orderNoList = value;
                    OnPropertyChanged("OrderNoList");
                }
            }
        }

        public PickupGoodsType? GoodsType
        {
            get { return _goodsType; }
            set
            {

                if (this._goodsType != value)
                {
                    this._goodsType = value;
                    OnPropertyChanged("GoodsType");
                }
            }
        }

        /// <summary>
        /// ContactArea, ContactAddress, ContactAreaId, ContactPhone, ContactName and
        /// ContactAddressContext are filled by the Address setter but can also be assigned
        /// directly. A later direct edit stays until a different Address is assigned.
        /// </summary>
        public string ContactArea
        {
            get { return _contactArea; }
            set
            {
                if (_contactArea != value)
                {
                    _contactArea = value;
                    OnPropertyChanged("ContactArea");
                }
            }
        }

        public string ContactAddress
        {
            get { return _contactAddress; }
            set
            {
                if (_contactAddress != value)
                {
                    _contactAddress = value;
                    OnPropertyChanged("ContactAddress");
                }
            }
        }

        public long ContactAreaId
        {
            get { return _contactAreaId; }
            set
            {
                if (_contactAreaId != value)
                {
                    _contactAreaId = value;
                    OnPropertyChanged("ContactAreaId");
                }
            }
        }


        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                if (_contactPhone != value)
                {
                    _contactPhone = value;
                    OnPropertyChanged("ContactPhone");
                }
            }
        }

        public string ContactName
        {
            get { return _contactName; }
            set
            {
                if (_contactName != value)
                {
                    _contactName = value;
                    OnPropertyChanged("ContactName");
                }
            }
        }

        public string ContactAddressContext
        {
            get { return _contactAddressContext; }
            set
            {
                if (_contactAddressContext != value)
                {
                    _contactAddressContext = value;
                    OnPropertyChanged("ContactAddressContext");
                }
            }
        }

        public DateTime? PreArriveTime
        {
            get { return _preArriveTime; }
            set
            {

                if (this._preArriveTime != value)
                {
                    this._preArriveTime = value;
                    OnPropertyChanged("PreArriveTime");
                }
            }
        }

        public string PickupFailedReason
        {
            get { return _pickupFailedReason; }
            set
            {
                if (_pickupFailedReason != value)
                {
                    _pickupFailedReason = value;
                    OnPropertyChanged("PickupFailedReason");
                }
            }
        }

        public int ActualBoxNumber
        {
            get { return _actualBoxNumber; }
            set
            {
                if (_actualBoxNumber != value)
                {
                    _actualBoxNumber = value;
                    OnPropertyChanged("ActualBoxNumber");
                }
            }
        }

        public DateTime? ActualPickupTime
        {
            get { return _actualPickupTime; }
            set
            {
                if (_actualPickupTime != value)
                {
                    _actualPickupTime = value;
                    OnPropertyChanged("ActualPickupTime");
                }
            }
        }

        public DateTime? ActualReceivedTime
        {
            get { return _actualReceivedTime; }
            set
            {
                if (_actualReceivedTime != value)
                {
                    _actualReceivedTime = value;
                    OnPropertyChanged("ActualReceivedTime");
                }
            }
        }

        /// <summary>
        /// ActualWeight, ActualVolume, ActualFee and EstimatedFee are nullable, so null is kept
        /// distinct from 0, and a change between null and 0 raises a notification.
        /// </summary>
        public double? ActualWeight
        {
            get { return _actualWeight; }
            set
            {
                if (_actualWeight != value)
                {
                    _actualWeight = value;
                    OnPropertyChanged("ActualWeight");
                }
            }
        }

        public string CarNo
        {
            get { return _carNo; }
            set
            {
                if (_carNo != value)
                {
                    _carNo = value;
                    OnPropertyChanged("CarNo");
                }
            }
        }

        public double? ActualVolume
        {
            get { return _actualVolume; }
            set
            {
                if (_actualVolume != value)
                {
                    _actualVolume = value;
                    OnPropertyChanged("ActualVolume");
                }
            }
        }



        public List<string> WhcOrderNoList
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

        public string CancelReason
        {
            get { return _cancelReason; }
            set
            {
                if (_cancelReason != value)
                {
                    _cancelReason = value;
                    OnPropertyChanged("CancelReason");
                }
            }
        }

        public double? ActualFee
        {
            get { return _actualFee; }
            set
            {
                if (_actualFee != value)
                {
                    _actualFee = value;
                    OnPropertyChanged("ActualFee");
                }
            }
        }

        public double? EstimatedFee
        {
            get { return _estimatedFee; }
            set
            {
                if (_estimatedFee != value)
                {
                    _estimatedFee = value;
                    OnPropertyChanged("EstimatedFee");
                }
            }
        }

        public DateTime? EstimatedPickupTime
        {
            get { return _estimatedPickupTime; }
            set
            {
                if (_estimatedPickupTime != value)
                {
                    _estimatedPickupTime = value;
                    OnPropertyChanged("EstimatedPickupTime");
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

        public string DriverName
        {
            get { return _driverName; }
            set
            {
                if (_driverName != value)
                {
                    _driverName = value;
                    OnPropertyChanged("DriverName");
                }
            }
        }

        public string DriverPhone
        {
            get { return _driverPhone; }
            set
            {
                if (_driverPhone != value)
                {
                    _driverPhone = value;
                    OnPropertyChanged("DriverPhone");
                }
            }
        }

        public string StoreCode
        {
            get { return _storeCode; }
            set
            {
                if (_storeCode != value)
                {
                    _storeCode = value;
                    OnPropertyChanged("StoreCode");
                }
            }
        }


        /// <summary>
        /// Computed on every read from AppContext.AccountId. There is no backing field and no
        /// notification, so a binding does not see the account change.
        /// </summary>
        public int AccountId
        {
            get
            {
                return AppContext.AccountId;
            }
        }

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

        public SubmitStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    OnPropertyChanged("Index");
                }
            }
        }

        public ChoicePickuoOrderAddress Address
        {
            get { return _address; }
            set
            {
                // Reference comparison: reassigning the same instance does nothing, even if its
                // fields were edited in the meantime.
                if (_address != value)
                {
                    _address = value;
                    OnPropertyChanged("Address");
                    // A non-null address overwrites the six contact properties in the order below;
                    // assigning null clears only Address and leaves the previous contact values.
                    // Address.Contact must be non-null. Otherwise the read of ContactName throws
                    // after ContactAddress, ContactAddressContext and ContactAreaId have already
                    // been updated.
                    if (Address != null)
                    {
                        ContactAddress = Address.DetailAddress;
                        ContactAddressContext = Address.StreetAddress;
                        // The area code text is converted to a long by ConvertExt.ToInt64, with 0L
                        // passed as its second argument.
                        ContactAreaId = ConvertExt.ToInt64(Address.AreaCode, 0L);
                        ContactName = Address.Contact.ContactName;
                        ContactPhone = Address.Contact.Phone;
                        ContactArea = Address.Area;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the candidate addresses; assigning this array does not pick or change Address.
        /// </summary>
        public ChoicePickuoOrderAddress[] Addresss
        {
            get { return _addresss; }
            set
            {
                if (_addresss != value)
                {
                    _addresss = value;
                    OnPropertyChanged("Addresss");
                }
            }
        }

        /// <summary>
        /// Object-level error text, taken from the GetError call on this instance; the per-column
        /// checks are in the indexer below.
        /// </summary>
        public string Error
        {
            get
            {
                return this.GetError();
            }
        }

        /// <summary>
        /// IDataErrorInfo per-column check: returns a message for an invalid property and an empty
        /// string otherwise, including for any column name not listed. Every rule except the
        /// PickupData one applies only while PickupData.PickupType equals
        /// default(ChoicePickupType). For example, an EstimatedBoxNumber of 0 yields the box-count
        /// message under the default type but empty text under any other type.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "EstimatedBoxNumber":
                        // Zero counts as invalid, not just negatives: 0 and -1 both fail, 1
                        // passes. The weight and volume checks below use the same threshold.
                        if (EstimatedBoxNumber <= 0 && PickupData.PickupType == default(ChoicePickupType))
                            return "预估箱数需大于0";
                        break;
                    case "EstimatedWeight":
                        if (EstimatedWeight <= 0 && PickupData.PickupType == default(ChoicePickupType))
                            return "预估重量需大于0";
                        break;
                    case "EstimatedVolume":
                        if (EstimatedVolume <= 0 && PickupData.PickupType == default(ChoicePickupType))
                            return "预估体积需大于0";
                        break;
                    case "Address":
                        // Only the reference is checked; an address whose fields are all empty
                        // still passes.
                        if (Address == null && PickupData.PickupType == default(ChoicePickupType))
                            return "揽收地址不能为空";
                        break;
                    case "EstimatedPickupDate":
                        // A missing date fails, and so does one equal to or earlier than the
                        // current local time: with the clock at 10:00, a date of 10:00 fails and
                        // 10:01 passes. The comparison reads DateTime.Now on each call, so a date
                        // that passed earlier fails once that time is reached.
                        if ((!EstimatedPickupDate.HasValue || EstimatedPickupDate.Value <= DateTime.Now) &&
                            PickupData.PickupType == default(ChoicePickupType))
                        {
                            return "揽收时间需要大于当前时间";
                        }
                        break;
                    case "PickupData":
                        // PickupData's own Error text is passed through unchanged regardless of
                        // pickup type; a null or whitespace-only Error means no error.
                        if (!string.IsNullOrWhiteSpace(PickupData.Error))
                        {
                            return PickupData.Error;
                        }
                        break;

                }

                // An empty string is the IDataErrorInfo signal for a valid column.
                return string.Empty;
            }
        }
        bool _isRemvoeSubmit;
        /// <summary>
        /// Starts non-null because the indexer reads PickupData.PickupType and PickupData.Error
        /// without a null check.
        /// </summary>
        PickupData _pickupData = new PickupData();
        public bool IsRemvoeSubmit
        {
            get { return _isRemvoeSubmit; }
            set
            {
                if (_isRemvoeSubmit != value)
                {
                    _isRemvoeSubmit = value;
                    OnPropertyChanged("IsRemvoeSubmit");
                }
            }
        }
        /// <summary>
        /// Holds DateTime.MinValue until assigned.
        /// </summary>
        DateTime _createTime;

        public DateTime CreateTime
        {
            get { return _createTime; }
            set
            {
                if (_createTime != value)
                {
                    _createTime = value;
                    OnPropertyChanged("CreateTime");
                }
            }
        }

        public PickupData PickupData
        {
            get
            {
                return _pickupData;
            }
            // Replacing the instance raises only "PickupData". The estimate, address and date
            // columns depend on its PickupType but get no notification from here, and the indexer
            // needs the new value to be non-null.
            set
            {
                if (_pickupData != value)
                {
                    _pickupData = value;
                    OnPropertyChanged("PickupData");
                }
            }
        }
    }
}
