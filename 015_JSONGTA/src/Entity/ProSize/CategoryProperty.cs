/*
 * Models one category attribute that a user fills in either as a single Value or as a
 * MinValue/MaxValue range, chosen by IsRange. The three input strings raise PropertyChanged only
 * when their text actually changes, so bindings can re-query the IDataErrorInfo indexer for that
 * column. The indexer checks only the fields that belong to the current mode, so flipping IsRange
 * changes which inputs are validated.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.ProSize 
{
    /// <summary>
	/// CategoryProperty
	/// </summary>
    public class CategoryProperty : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The handler list lives in an explicit field so [NonSerialized] can be applied to it,
        /// which keeps subscribers out of binary serialization; the custom add/remove accessors
        /// below just forward to it.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        #region 接口实现
        /// <summary>
        /// 属性变更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// 属性变更通知
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public CategoryProperty() { }

        /// <summary>
        /// 商品属性Id
        /// </summary>		
        public int PropertyId { get; set; }
        /// <summary>
        /// 属性英文名
        /// </summary>		
        public string EnName { get; set; }

        /// <summary>
        /// 属性中文名
        /// </summary>		
        public string Name { get; set; }

        /// <summary>
        /// 单位
        /// </summary>		
        public string Unit { get; set; }

        /// <summary>
        /// 是否有范围
        /// </summary>		
        public bool IsRange { get; set; }

        /// <summary>
        /// 是否是重量属性
        /// </summary>		
        public bool IsWeight { get; set; }
        string _value;
        /// <summary>
        /// 输入数值
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                // Ordinal string comparison: assigning the same text raises no notification, while
                // null to empty counts as a change.
                if(_value!=value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        string _maxValue;
        /// <summary>
        /// 输入数值
        /// </summary>
        public string MaxValue
        {
            get { return _maxValue; }
            set
            {
                if(_maxValue!=value)
                {
                    _maxValue = value;
                    OnPropertyChanged("MaxValue");
                }
            }
        }
        string _minValue;
        /// <summary>
        /// 输入数值
        /// </summary>
        public string MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue != value)
                {
                    _minValue = value;
                    OnPropertyChanged("MinValue");
                }
            }
        }

        #region 验证Error
        /// <summary>
        /// The whole-object message is delegated to ErrorDataInfoExt.GetError. IsRange and the
        /// other auto-properties raise no PropertyChanged, so changing them alone sends nothing
        /// that would trigger revalidation.
        /// </summary>
        public string Error
        {
            get
            {
                return ErrorDataInfoExt.GetError(this);
            }
        }
        public string this[string columnName]
        {
            get
            {
                // Blank input is always accepted, and an empty string means no error. Example:
                // with IsRange false, Value "12.5" passes and "abc" fails; with IsRange true,
                // Value is not checked at all and only MinValue and MaxValue are parsed.
                // double.TryParse uses the current culture, so the decimal separator follows the
                // user's locale. Column names not listed here also return an empty string.
                switch (columnName)
                {
                    case "Value":
                        if (!IsRange && !string.IsNullOrWhiteSpace(Value))//不是范围
                        {
                            double number;
                            if (!double.TryParse(Value, out number))
                                return "请输入正确的数值！";
                        }
                        break;
                    case "MinValue":
                        if (IsRange)
                        {
                            if (!string.IsNullOrWhiteSpace(MinValue))
                            {
                                double number;
                                if (!double.TryParse(MinValue, out number))
                                    return "请输入正确的数值！";
                            }
                        }
                        break;
                    case "MaxValue":
                        if (IsRange)
                        {
                            if (!string.IsNullOrWhiteSpace(MaxValue))
                            {
                                double number;
                                if (!double.TryParse(MaxValue, out number))
                                    return "请输入正确的数值！";
                            }
                        }
                        break;

                }
                return string.Empty;
            }
        }

        #endregion

    }
}
