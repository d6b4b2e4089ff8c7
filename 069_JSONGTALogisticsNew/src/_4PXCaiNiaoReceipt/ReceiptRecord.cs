/*
 * Holds one pickup record built from a non-empty array of package records and a logistics mode,
 * and exposes it for data binding through change notifications and per-property validation. The
 * Packages setter wires up the package collection: it subscribes to the collection's changes and
 * to each package's own PropertyChanged. Every such event recomputes TotalWeight as the sum of
 * package weights. Each property with a backing field raises PropertyChanged only when the new
 * value differs, so assigning an equal value is silent. The indexer reports missing packages or a
 * missing pickup address, and CurrentShop is read from the first package.
 */
using JSON.GTA.Entity;
using JSON.GTA.Entity.FourPXBig;
using JSON.GTA.Entity.Warehouse;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    /// <summary>
    /// 表示一条揽收记录，封装包裹集合
    /// </summary>
    [Serializable]
    public class ReceiptRecord : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 字段

        /// <summary>
        /// Marked NonSerialized so that handlers subscribed to PropertyChanged, such as bound
        /// views, are not carried along when the record is serialized; the event below routes its
        /// add and remove accessors to this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private int _index;
        private ObservableCollection<FourPXPackageRecord> _packages;
        private double _totalWeight;
        private Address _pickupAddress;
        private string _message;
        private SubmitStatus _status;
        private bool _isRemvoeSubmit;
        private string _bagCollectNo;

        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化揽收记录
        /// </summary>
        /// <param name="logisticsMode">揽收模式</param>
        /// <param name="packages">包裹数组</param>
        public ReceiptRecord(LogisticsMode logisticsMode, FourPXPackageRecord[] packages)
        {
            // An empty array is rejected the same way as null, with ArgumentNullException, so a
            // constructed record always starts with at least one package.
            if (packages == null || packages.Length == 0)
                throw new ArgumentNullException(nameof(packages));

            // LogisticsMode is checked after packages, so when both arguments are invalid the
            // exception names packages.
            LogisticsMode = logisticsMode ?? throw new ArgumentNullException(nameof(logisticsMode));   
            // Assigning through the private setter rather than the field hooks up the change
            // handlers and computes the initial TotalWeight.
            Packages = new ObservableCollection<FourPXPackageRecord>(packages);
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke means raising a change with no subscribers does nothing,
            // which includes the state after deserialization, where the non-serialized handler
            // field is null.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region 通用属性

        /// <summary>
        /// 索引（用于UI显示）
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    OnPropertyChanged(nameof(Index));
                }
            }
        }

        /// <summary>
        /// 揽收模式
        /// </summary>
        public LogisticsMode LogisticsMode { get; private set; }

        /// <summary>
        /// 包裹集合
        /// </summary>
        public ObservableCollection<FourPXPackageRecord> Packages
        {
            get { return _packages; }
            private set
            {
                // The setter is private and is only called from the constructor, while _packages
                // is still null, so this check passes on that call.
                if (_packages != value)
                {
                    _packages = value;
                    _packages.CollectionChanged += Packages_CollectionChanged;
                    foreach (var item in _packages)
                        item.PropertyChanged += Package_PropertyChanged;
                    OnPropertyChanged(nameof(Packages));

                    // The weight is summed when the collection is replaced, and again when items
                    // are added, removed or report a change. For example,
                    // packages of 1.2 and 0.8 give 2.0.
                    TotalWeight = Packages.Sum(p => p.Weight);
                }
            }
        }

        /// <summary>
        /// Keeps subscriptions in step with the collection. Removed items are unhooked so they no
        /// longer trigger recomputation, added items are hooked, and then the weight is summed
        /// again. OfType skips any entry that does not implement INotifyPropertyChanged.
        /// </summary>
        private void Packages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var item in e.OldItems.OfType<INotifyPropertyChanged>())
                    item.PropertyChanged -= Package_PropertyChanged;
            if (e.NewItems != null)
                foreach (var item in e.NewItems.OfType<INotifyPropertyChanged>())
                    item.PropertyChanged += Package_PropertyChanged;
            TotalWeight = _packages.Sum(p => p.Weight);
        }

        /// <summary>
        /// Any property change on any package triggers a full re-sum, not only a Weight change; if
        /// the sum comes out the same, the TotalWeight setter raises nothing.
        /// </summary>
        private void Package_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TotalWeight = _packages.Sum(p => p.Weight);
        }

        /// <summary>
        /// 揽收总重量（自动统计）
        /// </summary>
        public double TotalWeight
        {
            get { return _totalWeight; }
            set
            {
                // The doubles are compared exactly, so a notification follows only when the
                // recomputed sum differs from the stored one.
                if (_totalWeight != value)
                {
                    _totalWeight = value;
                    OnPropertyChanged(nameof(TotalWeight));
                }
            }
        }

        /// <summary>
        /// 揽收地址
        /// </summary>
        public Address PickupAddress
        {
            get { return _pickupAddress; }
            set
            {
                if (_pickupAddress != value)
                {
                    _pickupAddress = value;
                    OnPropertyChanged(nameof(PickupAddress));
                }
            }
        }

        /// <summary>
        /// 提交返回信息
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged(nameof(Message));
                }
            }
        }

        /// <summary>
        /// 提交状态
        /// </summary>
        public SubmitStatus Status
        {
            get { return _status; }
            set
            {
                // As with the other properties, Status raises a notification only on an actual
                // change, so bindings see each transition once.
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        /// <summary>
        /// 标记为已经删除提交
        /// </summary>
        public bool IsRemvoeSubmit
        {
            get { return _isRemvoeSubmit; }
            set
            {
                if (_isRemvoeSubmit != value)
                {
                    _isRemvoeSubmit = value;
                    OnPropertyChanged(nameof(IsRemvoeSubmit));

                }
            }
        }

        /// <summary>
        /// 集包号
        /// </summary>
        public string BagCollectNo
        {
            get { return _bagCollectNo; }
            set
            {
                if (_bagCollectNo != value)
                {
                    _bagCollectNo = value;
                    OnPropertyChanged(nameof(BagCollectNo));

                }
            }
        }

        /// <summary>
        /// 选取商家Id
        /// </summary>
        public int? SelectAccountId { get; set; }

        #endregion

        #region IDataErrorInfo 实现

        public string Error
        {
            get
            {
                var errors = new List<string>();

                errors.RemoveAll(e => string.IsNullOrWhiteSpace(e));

                return errors.Count > 0 ? string.Join(Environment.NewLine, errors) : null;
            }
        }

        /// <summary>
        /// 数据验证
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Returns a message only for Packages when it is null or empty, and for
                // PickupAddress when it is null. Any other column name, for example Message, falls
                // through to null, meaning valid.
                switch (columnName)
                {
                    case nameof(Packages):
                        if (Packages == null || Packages.Count == 0)
                            return "当前记录不包含任何包裹，请先添加包裹。";

                        break;

                    case nameof(PickupAddress):
                        if (PickupAddress == null)
                            return "请先选择揽收地址。";
                        break;
                }

                return null;
            }
        }

        #endregion

        /// <summary>
        /// 获取当前记录的店铺
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop
        {
            get
            {
                // Taken from the first package only; returns null when Packages is null or empty.
                // JsonIgnore keeps this derived value out of JSON output.
                return Packages?.FirstOrDefault()?.CurrentShop;
            }
        }
    }
}
