/*
 * Bindable receipt for one outbound batch of small parcels: ID, serial number, package count,
 * creation time, weight, bag consolidation number, carrier and the FourPXPackageRecord entries it
 * covers. Each setter stores the value and raises PropertyChanged only when the value differs.
 * Assigning PackageRecords can also update PackageCount from the array length. In that case a
 * second notification for PackageCount follows the one for PackageRecords.
 */
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Entity.FourPXBig
{
    /// <summary>
    /// 四方小包出库回执记录
    /// </summary>
    public class FourPXReceiptRecord : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        private int _id;
        /// <summary>
        /// 记录ID
        /// </summary>
        public int Id
        {
            get { return this._id; }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        private int _number;
        /// <summary>
        /// 记录流水号
        /// </summary>
        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }

        private int _packageCount;
        /// <summary>
        /// 包件数
        /// </summary>
        public int PackageCount
        {
            get
            {
                return _packageCount;
            }
            set
            {
                if (_packageCount != value)
                {
                    _packageCount = value;
                    OnPropertyChanged("PackageCount");
                }
            }
        }

        private DateTime _createTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return _createTime;
            }
            set
            {
                // DateTime inequality compares ticks only, so the same instant with a different
                // Kind counts as equal and raises nothing.
                if (_createTime != value)
                {
                    _createTime = value;
                    OnPropertyChanged("CreateTime");
                }
            }
        }


        /// <summary>
        /// The setter compares references, so assigning the same array again, even after editing
        /// its elements, raises nothing and leaves PackageCount unchanged.
        /// </summary>
        private FourPXPackageRecord[] _packageRecord;
        public FourPXPackageRecord[] PackageRecords
        {
            get
            {
                return _packageRecord;
            }
            set
            {
                if (_packageRecord != value)
                {
                    _packageRecord = value;
                    // Notifies before PackageCount is updated, so a PackageRecords handler that
                    // reads PackageCount still sees the old count.
                    OnPropertyChanged("PackageRecords");
                    // PackageCount is rewritten only when IsEmptyAndGreaterThanZero returns true;
                    // otherwise it keeps its previous value.
                    if (_packageRecord.IsEmptyAndGreaterThanZero())
                    {
                        // Count() on an array gives its length, so three records set PackageCount
                        // to 3 and raise PackageCount if it held a different number.
                        PackageCount = PackageRecords.Count();
                    }
                }
            }
        }

        private double _weight;
        /// <summary>
        /// 重量
        /// </summary>
        public double Weight
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        private string _bagCollectNo;
        /// <summary>
        /// 袋子集运单号
        /// </summary>
        public string BagCollectNo
        {
            get
            {
                return _bagCollectNo;
            }
            set
            {
                if (_bagCollectNo != value)
                {
                    _bagCollectNo = value;
                    OnPropertyChanged("BagCollectNo");
                }
            }
        }

        private string _logisticsProviders;
        /// <summary>
        /// 物流商
        /// </summary>
        public string LogisticsProviders
        {
            get
            {
                return _logisticsProviders;
            }
            set
            {
                if (_logisticsProviders != value)
                {
                    _logisticsProviders = value;
                    OnPropertyChanged("LogisticsProviders");
                }
            }
        }
    }
}
