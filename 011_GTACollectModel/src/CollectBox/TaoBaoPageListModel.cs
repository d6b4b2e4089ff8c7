/*
 * Holds the conditions for a paged Taobao search: sort order and sort field, a modified time
 * range, a distribution status, page number and size, and the authorized member. Each property
 * raises PropertyChanged only when its value actually changes, so bound views refresh once per
 * real edit. Defaults are DESC order on modified, page 1 with 20 rows; the two times start at
 * DateTime.MinValue.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GTA.Collect.Model.CollectBox
{
    /// <summary>
    /// Numbering starts at 1, so a Status left at its default of 0 names none of these members.
    /// </summary>
    public enum TaoBaoSearchStatus
    {
        /// <summary>
        /// 正常铺货
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "正常铺货")]
        NORMAL = 1,
        /// <summary>
        /// 已取消铺货
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "已取消铺货")]
        CANCEL = 2,
        /// <summary>
        /// 商品不可用
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "商品不可用")]
        INACTIVE = 3
    }

    /// <summary>
    /// 淘宝页面查询条件
    /// </summary>
    public class TaoBaoSearchCondition : INotifyPropertyChanged
    {
        /// <summary>
        /// The attribute targets the event's backing field, keeping subscribers out of binary
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Defaults to descending order.
        /// </summary>
        private string _sortType = "DESC";

        /// <summary>
        /// 排序方式 DESC/ASC
        /// </summary>
        public string SortType
        {
            get
            {
                return _sortType;
            }
            set
            {
                // String comparison here is ordinal and case-sensitive, so setting "desc" over
                // "DESC" counts as a change and raises the event.
                if (_sortType != value)
                {
                    _sortType = value;
                    this.OnPropertyChanged("SortType");
                }
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until a caller sets it.
        /// </summary>
        private DateTime _startModifiedTime;

        /// <summary>
        /// 起始修改时间
        /// </summary>
        public DateTime StartModifiedTime
        {
            get
            {
                return _startModifiedTime;
            }
            set
            {
                if (_startModifiedTime != value)
                {
                    _startModifiedTime = value;
                    this.OnPropertyChanged("StartModifiedTime");
                }
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until a caller sets it, like the start time.
        /// </summary>
        private DateTime _endModifiedTime;

        /// <summary>
        /// 结束修改时间
        /// </summary>
        public DateTime EndModifiedTime
        {
            get
            {
                return _endModifiedTime;
            }
            set
            {
                if (_endModifiedTime != value)
                {
                    _endModifiedTime = value;
                    this.OnPropertyChanged("EndModifiedTime");
                }
            }
        }


        /// <summary>
        /// Starts at 0, outside the declared members, until a caller sets it.
        /// </summary>
        private TaoBaoSearchStatus _status;

        /// <summary>
        /// 铺货状态。1正常铺货 2 已取消铺货 3 商品不可用
        /// </summary>
        public TaoBaoSearchStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }
        /// <summary>
        /// Defaults to the text "modified".
        /// </summary>
        private string _sortField = "modified";

        /// <summary>
        /// 排序字段
        /// </summary>
        public string SortField
        {
            get
            {
                return _sortField;
            }
            set
            {
                if (_sortField != value)
                {
                    _sortField = value;
                    this.OnPropertyChanged("SortField");
                }
            }
        }
        /// <summary>
        /// Page numbering starts at 1.
        /// </summary>
        private int _pageNo = 1;

        /// <summary>
        /// 页码
        /// </summary>
        public int PageNo
        {
            get
            {
                return _pageNo;
            }
            set
            {
                if (_pageNo != value)
                {
                    _pageNo = value;
                    this.OnPropertyChanged("PageNo");
                }
            }
        }
        /// <summary>
        /// Twenty rows per page unless set.
        /// </summary>
        private int _pageSize = 20;

        public int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                if (_pageSize != value)
                {
                    _pageSize = value;
                    this.OnPropertyChanged("PageSize");
                }
            }
        }

        private TaoBaoGlobalMember _member;

        /// <summary>
        /// 授权的商家
        /// </summary>
        public TaoBaoGlobalMember Member
        {
            get
            {
                return _member;
            }
            set
            {
                // Members are compared by reference, so assigning a different object with equal
                // values still raises the event.
                if (_member != value)
                {
                    _member = value;
                    this.OnPropertyChanged("Member");
                }
            }
        }
    }
}
