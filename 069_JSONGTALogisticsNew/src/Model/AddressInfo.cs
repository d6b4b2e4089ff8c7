/*
 * Per-shop address selection model for a logistics view. It holds the shop, its loaded address
 * lists and the ids picked for sending, pick-up and refund, and raises PropertyChanged on each
 * tracked change so a bound view refreshes. Assigning SenderAddress also copies its contact fields
 * into the Smt sender properties. The IDataErrorInfo indexer turns these selections into
 * per-property validation messages, and it requires an id only when the matching list in
 * AddressInfoData has entries. Properties marked JsonIgnore stay out of JSON, so a serialized
 * instance keeps the ids, sender contact fields, Name, Type and AddressId, but not the shop or the
 * loaded address data.
 */
using JSON.GTA.Entity;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.LogisticsNew.Model
{
    public class AddressInfo : INotifyPropertyChanged, IDataErrorInfo
    {

        /// <summary>
        /// Keeps subscribers out of binary serialization of the model; the explicit add/remove
        /// accessors below route the public event to this field.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        // 属性变更事件
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name only when at least one handler is attached.
        /// The setters call it after storing the new value, so handlers already read the updated
        /// state. It is virtual so a subclass can extend the notification.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// 是否选择
        /// </summary>
        bool _isSelected;

        /// <summary>
        /// 是否加载
        /// </summary>
        bool _isLoaded;

        /// <summary>
        /// 店铺信息
        /// </summary>
        JSON.GTA.Entity.OnlineShop _shop;

        /// <summary>
        ///  店铺地址信息
        /// </summary>
        JSON.GTA.Entity.Warehouse.WarehouseAddressInfo _addressInfoData;

        /// <summary>
        /// 发件地址
        /// </summary>
        long? _senderAddressId;

        /// <summary>
        /// 揽件地址
        /// </summary>
        long? _pickUpAddressId;

        /// <summary>
        /// 退件地址
        /// </summary>
        long? _refundAddressId;

        /// <summary>
        /// 是否选择
        /// </summary>
        [JsonIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The equality guard stops a repeated assignment from raising a redundant
                // notification; the other notifying setters here follow the same pattern.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// 是否加载
        /// </summary>
        [JsonIgnore]
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                if (_isLoaded != value)
                {
                    _isLoaded = value;
                    this.OnPropertyChanged("IsLoaded");
                }
            }
        }

        /// <summary>
        /// 店铺id
        /// </summary>
        public int ShopId { get; set; }

        /// <summary>
        /// 店铺信息
        /// </summary>
        [JsonIgnore]
        public JSON.GTA.Entity.OnlineShop Shop
        {
            get { return _shop; }
            set
            {
                if (_shop != value)
                {
                    _shop = value;
                    this.OnPropertyChanged("Shop");
                }
            }
        }

        /// <summary>
        /// 店铺地址信息
        /// </summary>
        [JsonIgnore]
        public JSON.GTA.Entity.Warehouse.WarehouseAddressInfo AddressInfoData
        {
            get { return _addressInfoData; }
            set
            {
                if (_addressInfoData != value)
                {
                    _addressInfoData = value;
                    this.OnPropertyChanged("AddressInfoData");
                }
            }
        }

        /// <summary>
        /// 发件地址
        /// </summary>
        public long? SenderAddressId
        {
            get { return _senderAddressId; }
            set
            {
                // Nullable comparison: null over null counts as equal and raises nothing, while
                // null to 5 or 5 to null counts as a change. The indexer's SenderAddressId rule
                // reads this value, so clearing it can bring the validation message back.
                if (_senderAddressId != value)
                {
                    _senderAddressId = value;
                    this.OnPropertyChanged("SenderAddressId");
                }
            }
        }

        /// <summary>
        /// 揽件地址
        /// </summary>
        public long? PickUpAddressId
        {
            get { return _pickUpAddressId; }
            set
            {
                if (_pickUpAddressId != value)
                {
                    _pickUpAddressId = value;
                    this.OnPropertyChanged("PickUpAddressId");
                }
            }
        }

        /// <summary>
        /// 退件地址
        /// </summary>
        public long? RefundAddressId
        {
            get { return _refundAddressId; }
            set
            {
                if (_refundAddressId != value)
                {
                    _refundAddressId = value;
                    this.OnPropertyChanged("RefundAddressId");
                }
            }
        }

        /// <summary>
        /// 选择发货地址，根据此地址生成商家电子面单
        /// </summary>
        JSON.GTA.Entity.Warehouse.Address _senderAddress;

        /// <summary>
        /// 选择发货地址，根据此地址生成商家电子面单
        /// </summary>
        [JsonIgnore]
        public JSON.GTA.Entity.Warehouse.Address SenderAddress
        {
            get { return _senderAddress; }
            set
            {
                if (_senderAddress != value)
                {
                    _senderAddress = value;
                    this.OnPropertyChanged("SenderAddress");

                    // Only a non-null address copies its contact details; setting null keeps the
                    // previous Smt sender values. The Smt properties are plain auto-properties, so
                    // the copy raises no PropertyChanged for them.
                    if (value != null)
                    {
                        SmtSenderName = value.Name;
                        SmtSenderEmail = value.Email;
                        SmtSenderPhone = value.Phone;
                        SmtSenderMobile = value.Mobile;
                    }
                }
            }
        }

        /// <summary>
        /// 寄件人名
        /// </summary>
        public string SmtSenderName { get; set; }

        /// <summary>
        /// 寄件人邮箱
        /// </summary>
        public string SmtSenderEmail { get; set; }

        /// <summary>
        /// 寄件人电话
        /// </summary>
        public string SmtSenderPhone { get; set; }

        /// <summary>
        /// 寄件人手机
        /// </summary>
        public string SmtSenderMobile { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 类型对应的id
        /// </summary>
        int _addressId;

        /// <summary>
        /// Serialized along with Name and Type, and it raises PropertyChanged on change like the
        /// other tracked fields.
        /// </summary>
        public int AddressId
        {
            get { return _addressId; }
            set
            {
                if (_addressId != value)
                {
                    _addressId = value;
                    this.OnPropertyChanged("AddressId");
                }
            }
        }

        /// <summary>
        /// 选择的地址
        /// </summary>
        Addresser _selectAddress;

        /// <summary>
        /// 选择的地址
        /// </summary>
        [JsonIgnore]
        public Addresser SelectAddress
        {
            get { return _selectAddress; }
            set
            {
                if (_selectAddress != value)
                {
                    _selectAddress = value;
                    this.OnPropertyChanged("SelectAddress");
                }
            }
        }

        /// <summary>
        /// This is the object-level IDataErrorInfo message; the per-property checks are in the
        /// indexer below.
        /// </summary>
        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// Per-property validation for IDataErrorInfo: it returns a message for an invalid property
        /// and an empty string for a valid or unlisted name, which binding treats as no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SenderAddressId":
                        // An id is required only when AddressInfoData holds a non-empty sender
                        // list. With no data, a null list or an empty list, the check passes even
                        // if SenderAddressId is null. For example, two sender addresses loaded
                        // with no id chosen yields a message naming Shop.Nickname.
                        if (AddressInfoData != null && AddressInfoData.SenderAddreaa != null && AddressInfoData.SenderAddreaa.Any() && !SenderAddressId.HasValue)
                        {
                            return "店铺(" + Shop.Nickname + ")" + "没有选择发件地址，请选择！";
                        }
                        break;
                    // Same rule as above, applied to the pick-up list and PickUpAddressId.
                    case "PickUpAddressId":
                        if (AddressInfoData != null && AddressInfoData.PickUpAddress != null && AddressInfoData.PickUpAddress.Any() && !PickUpAddressId.HasValue)
                        {
                            return "店铺(" + Shop.Nickname + ")" + "没有选择揽件地址，请选择！";
                        }
                        break;
                    // Same rule again, for the refund list and RefundAddressId.
                    case "RefundAddressId":
                        if (AddressInfoData != null && AddressInfoData.RefundAddress != null && AddressInfoData.RefundAddress.Any() && !RefundAddressId.HasValue)
                        {
                            return "店铺(" + Shop.Nickname + ")" + "没有选择退件地址，请选择！";
                        }
                        break;
                    case "SelectAddress":
                        // Fails only when both AddressInfoData and SelectAddress are null, so
                        // loaded address data alone satisfies this rule; the message names this
                        // entry's Name.
                        if (AddressInfoData == null && SelectAddress == null)
                        {
                            return "请选择(" + Name + ")信息！";
                        }
                        break;
                    default:
                        break;
                }

                // Reached for valid values and for any property name not listed above, such as
                // IsSelected or Shop.
                return string.Empty;
            }
        }

    }
}
