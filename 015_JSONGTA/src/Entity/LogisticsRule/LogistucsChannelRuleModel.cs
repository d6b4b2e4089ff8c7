/*
 * One logistics matching rule for binding and editing: a name, a priority, an enable switch, the
 * order filter that selects orders, freight data, a custom packaging weight, target channel ids,
 * goods flags and creation and update times. Most setters raise PropertyChanged only on a real
 * change; SeqId, LogisticsServiceCustomName and UseShopsName are plain auto-properties. The
 * IDataErrorInfo indexer validates Name, OrderFilter and LogisticsIds, and NameError lets other
 * code inject an extra name message that editing the name clears. Priority changes also fire
 * ActionEvent.
 */
using JSON.GTA.Entity.Filter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Entity.LogisticsRule
{
    /// <summary>
    /// 物流匹配规则模型
    /// </summary>
    public class LogistucsChannelRuleModel : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 属性改变事件
        /// <summary>
        /// 属性改变事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// 自增序
        /// </summary>
        public int SeqId
        {
            get;
            set;
        }

        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.OnPropertyChanged("Name");
                    // Editing the name discards any message injected through NameError.
                    this.NameError = string.Empty;
                }
            }
        }

        /// <summary>
        /// New rules start at priority 9999 and, through _isEnable, enabled.
        /// </summary>
        private int _priority = 9999;
        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                if (_priority != value)
                {
                    _priority = value;
                    this.OnPropertyChanged("Priority");
                    // ActionEvent fires after PropertyChanged and only when the priority actually
                    // changes.
                    this.OnActionEvent();
                }
            }
        }

        private void OnActionEvent()
        {
            // The event is raised with a null sender and empty arguments, so a handler cannot tell
            // from them which rule changed.
            if (this.ActionEvent != null)
                this.ActionEvent(null, EventArgs.Empty);
        }

        public event EventHandler ActionEvent;

        private bool _isEnable = true;
        /// <summary>
        /// 启用该规则
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return _isEnable;
            }
            set
            {
                if (_isEnable != value)
                {
                    _isEnable = value;
                    this.OnPropertyChanged("IsEnable");
                }
            }
        }

        private OrderFilterModel _orderFilter;
        /// <summary>
        /// 筛选条件
        /// </summary>
        public OrderFilterModel OrderFilter
        {
            get
            {
                return _orderFilter;
            }
            set
            {
                // Reference comparison: editing items inside the current OrderFilterModel raises
                // nothing here, so the OrderFilter message is re-read only when a new filter
                // object is assigned or the binding otherwise refreshes.
                if (_orderFilter != value)
                {
                    _orderFilter = value;
                    this.OnPropertyChanged("OrderFilter");
                }
            }
        }

        /// <summary>
        /// The field name differs from the property; notifications use the property name
        /// FreightDatas.
        /// </summary>
        private List<LogisticsFreightModeNew> _freightIds;
        /// <summary>
        /// 首续重
        /// </summary>
        public List<LogisticsFreightModeNew> FreightDatas
        {
            get
            {
                return _freightIds;
            }
            set
            {
                if (_freightIds != value)
                {
                    _freightIds = value;
                    this.OnPropertyChanged("FreightDatas");
                }
            }
        }

        /// <summary>
        /// Defaults to zero and is not validated.
        /// </summary>
        private int _customPackageWeight;
        /// <summary>
        /// 自定义包装材料重量
        /// </summary>
        public int CustomPackageWeight
        {
            get
            {
                return _customPackageWeight;
            }
            set
            {
                if (_customPackageWeight != value)
                {
                    _customPackageWeight = value;
                    this.OnPropertyChanged("CustomPackageWeight");
                }
            }
        }

        /// <summary>
        /// 物流服务名称
        /// </summary>
        public string LogisticsServiceCustomName
        {
            get;
            set;
        }

        private int _logisticsId;
        /// <summary>
        /// 物流渠道Id
        /// </summary>
        public int LogisticsId
        {
            get
            {
                return _logisticsId;
            }
            set
            {
                if (_logisticsId != value)
                {
                    _logisticsId = value;
                    this.OnPropertyChanged("LogisticsId");
                }
            }
        }

        /// <summary>
        /// LogisticsIds is the list checked by validation; the single LogisticsId above is separate
        /// and not validated.
        /// </summary>
        private List<int> _logisticsIds;
        /// <summary>
        /// 物流渠道Ids
        /// </summary>
        public List<int> LogisticsIds
        {
            get
            {
                return _logisticsIds;
            }
            set
            {
                // Adding ids to the existing list raises no notification, so the LogisticsIds
                // message updates only when a new list is assigned.
                if (_logisticsIds != value)
                {
                    _logisticsIds = value;
                    this.OnPropertyChanged("LogisticsIds");
                }
            }
        }

        private bool _isContainsBattery;
        /// <summary>
        /// 含有电池
        /// </summary>
        public bool IsContainsBattery
        {
            get
            {
               return _isContainsBattery;
            }
            set
            {
                if (_isContainsBattery != value)
                {
                    _isContainsBattery = value;
                    this.OnPropertyChanged("IsContainsBattery");
                }
            }
        }

        private bool _isAneroidMarkup;
        /// <summary>
        /// 为带磁
        /// </summary>
        public bool IsAneroidMarkup
        {
            get
            {
                return _isAneroidMarkup;
            }
            set
            {
                if (_isAneroidMarkup != value)
                {
                    _isAneroidMarkup = value;
                    this.OnPropertyChanged("IsAneroidMarkup");
                }
            }
        }

        private bool _isOnlyBattery;
        /// <summary>
        /// 只含有电池
        /// </summary>
        public bool IsOnlyBattery
        {
            get
            {
                return _isOnlyBattery;
            }
            set
            {
                // IsOnlyBattery is a separate flag from IsContainsBattery, and nothing in this
                // class keeps the two consistent.
                if (_isOnlyBattery != value)
                {
                    _isOnlyBattery = value;
                    this.OnPropertyChanged("IsOnlyBattery");
                }
            }
        }

        private bool _isBreakable;
        /// <summary>
        /// 易碎物品
        /// </summary>
        public bool IsBreakable
        {
            get
            {
                return _isBreakable;
            }
            set
            {
                if (_isBreakable != value)
                {
                    _isBreakable = value;
                    this.OnPropertyChanged("IsBreakable");
                }
            }
        }

        private bool _containsSpecialGoods;
        /// <summary>
        /// 是否包含特殊商品
        /// </summary>
        public bool ContainsSpecialGoods
        {
            get
            {
                return _containsSpecialGoods;
            }
            set
            {
                if (_containsSpecialGoods != value)
                {
                    _containsSpecialGoods = value;
                    this.OnPropertyChanged("ContainsSpecialGoods");
                }
            }
        }

        /// <summary>
        /// Both timestamps are nullable and notify on change, but nothing in this class assigns
        /// them.
        /// </summary>
        private DateTime? _createDateTime;
        public DateTime? CreateDateTime
        {
            get
            {
                return _createDateTime;
            }
            set
            {
                if (_createDateTime != value)
                {
                    _createDateTime = value;
                    this.OnPropertyChanged("CreateDateTime");
                }
            }
        }

        private DateTime? _updateDateTime;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateDateTime
        {
            get
            {
                return _updateDateTime;
            }
            set
            {
                if (_updateDateTime != value)
                {
                    _updateDateTime = value;
                    this.OnPropertyChanged("UpdateDateTime");
                }
            }
        }

        public string UseShopsName { get; set; }


        private string _nameError;
        /// <summary>
        /// 名称验证错误消息
        /// </summary>
        public string NameError
        {
            get
            {
                return _nameError;
            }
            set
            {
                if (_nameError != value)
                {
                    _nameError = value;
                    this.OnPropertyChanged("NameError");
                }
            }
        }

        /// <summary>
        /// Raises the Name notification without changing Name, which makes a binding re-run the
        /// Name validation. Assign NameError first and then call this, because NameError's own
        /// notification does not make a binding re-read the Name error.
        /// </summary>
        public void OnSetPropertyChanged() 
        {
            this.OnPropertyChanged("Name");
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        private bool _IsUnfold;
        /// <summary>
        /// Notifies like the other flags and takes no part in validation.
        /// </summary>
        public bool IsUnfold
        {
            get { return _IsUnfold; }
            set
            {
                if (_IsUnfold != value)
                {
                    _IsUnfold = value;
                    this.OnPropertyChanged("IsUnfold");
                }
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Unlisted column names return an empty message and count as valid.
                switch (columnName)
                {
                    case "Name":
                        // Checks run in order and the first hit wins: a blank name, then a length
                        // over 120 characters (121 fails, 120 passes), then any injected
                        // NameError.
                        if (string.IsNullOrWhiteSpace(this.Name))
                        {
                            return "请输入名称！";
                        }
                        if (this.Name.Length > 120)
                        {
                            return "名称长度不可超过120";
                        }
                        if (!string.IsNullOrWhiteSpace(NameError))
                        {
                            return NameError;
                        }
                        break;
                    case "OrderFilter":
                        // A null filter, a null item array or an empty array all produce the
                        // message, so at least one item is required.
                        if (this.OrderFilter?.OrderFilterItems == null || this.OrderFilter?.OrderFilterItems?.Length <= 0)
                        {
                            return "请至少选择一个筛选条件";
                        }
                        break;
                    case "LogisticsIds":
                        // The message appears whenever the IsEmptyAndGreaterThanZero extension
                        // returns false for the current list.
                        if (!this.LogisticsIds.IsEmptyAndGreaterThanZero())
                        {
                            return "请选择要执行分配的渠道";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        public override string ToString()
        {
            // Returns the default object text, which is the full type name.
            return base.ToString();
        }
    }
}
