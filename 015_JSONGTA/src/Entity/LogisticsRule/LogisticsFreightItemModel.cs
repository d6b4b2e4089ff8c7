/*
 * One country row of a freight template: a country code, a weight band from StartWeight to
 * EndWeight, a first weight with its charge, a continuation weight with its charge, and a
 * registration fee. The numeric fields are nullable, so an empty input stays null instead of
 * becoming zero. Each setter raises PropertyChanged only on a real change, and the IDataErrorInfo
 * indexer supplies messages for the country, both weights, the continuation weight and the
 * continuation charge; first weight, its charge and the registration fee are never validated, and
 * SeqId never notifies.
 */
using JSON.GTA.Entity.Filter;
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.LogisticsRule
{
    /// <summary>
    /// 国家拓展规则
    /// </summary>
    public class LogisticsFreightItemModel : INotifyPropertyChanged, IDataErrorInfo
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
        /// 运费模板ID
        /// </summary>
        public int SeqId
        {
            get;
            set;
        }

        private string _countryCode;
        /// <summary>
        /// 国家编码
        /// </summary>
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                if (_countryCode != value)
                {
                    _countryCode = value;
                    this.OnPropertyChanged("CountryCode");
                }
            }
        }

        private int? _startWeight;
        /// <summary>
        /// 开始重量
        /// </summary>
        public int? StartWeight
        {
            get
            {
                return _startWeight;
            }
            set
            {
                // Nullable inequality treats null and a number as different, so clearing the field
                // notifies.
                if (_startWeight != value)
                {
                    _startWeight = value;
                    this.OnPropertyChanged("StartWeight");
                }
            }
        }

        private int? _endWeight;
        /// <summary>
        /// 结束重量
        /// </summary>
        public int? EndWeight
        {
            get
            {
                return _endWeight;
            }
            set
            {
                if (_endWeight != value)
                {
                    _endWeight = value;
                    this.OnPropertyChanged("EndWeight");
                }
            }
        }

        private int? _oneWeight;
        /// <summary>
        /// 首重
        /// </summary>
        public int? OneWeight
        {
            get
            {
                return _oneWeight;
            }
            set
            {
                if (_oneWeight != value)
                {
                    _oneWeight = value;
                    this.OnPropertyChanged("OneWeight");
                }
            }
        }

        private double? _oneWeightFreight;
        /// <summary>
        /// 首重运费
        /// </summary>
        public double? OneWeightFreight
        {
            get
            {
                return _oneWeightFreight;
            }
            set
            {
                if (_oneWeightFreight != value)
                {
                    _oneWeightFreight = value;
                    this.OnPropertyChanged("OneWeightFreight");
                }
            }
        }

        private int? _continueWeight;
        /// <summary>
        /// 续重
        /// </summary>
        public int? ContinueWeight
        {
            get
            {
                return _continueWeight;
            }
            set
            {
                if (_continueWeight != value)
                {
                    _continueWeight = value;
                    this.OnPropertyChanged("ContinueWeight");
                }
            }
        }

        private double? _continueWeightFreight;
        /// <summary>
        /// 续费
        /// </summary>
        public double? ContinueWeightFreight
        {
            get
            {
                return _continueWeightFreight;
            }
            set
            {
                if (_continueWeightFreight != value)
                {
                    _continueWeightFreight = value;
                    this.OnPropertyChanged("ContinueWeightFreight");
                }
            }
        }

        private double? _registeredFreight;
        /// <summary>
        /// 挂号费
        /// </summary>
        public double? RegisteredFreight
        {
            get
            {
                return _registeredFreight;
            }
            set
            {
                if (_registeredFreight != value)
                {
                    _registeredFreight = value;
                    this.OnPropertyChanged("RegisteredFreight");
                }
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public string this[string columnName]
        {
            get
            {
                // Column names are matched exactly; any other name falls through to an empty
                // message, which bindings read as valid.
                switch (columnName)
                {
                    case "CountryCode":
                        // IsNullOrWhiteSpace rejects a code of only spaces as well as null or
                        // empty.
                        if (string.IsNullOrWhiteSpace(this.CountryCode))
                        {
                            return "国家不能为空!";
                        }
                        break;
                    case "StartWeight":
                        // Lifted comparisons are false when an operand is null, so a blank
                        // StartWeight passes the positive check, and the ordering check is skipped
                        // whenever either weight is null.
                        if (this.StartWeight <= 0)
                        {
                            return "开始重量必须大于0";
                        }
                        else if (this.StartWeight > this.EndWeight)
                        {
                            return "开始重量必须小于结束重量";
                        }
                        break;
                    case "EndWeight":
                        // A zero or negative end weight is reported first; the ordering check runs
                        // only after that passes.
                        if (this.EndWeight <= 0)
                        {
                            return "结束重量必须大于0";
                        }
                        else if (this.StartWeight > this.EndWeight)
                        {
                            // The same ordering message appears under both weights, yet each
                            // setter notifies only its own name, so the other weight's message
                            // changes only when a binding re-reads it.
                            return "开始重量必须小于结束重量";
                        }
                        break;
                    case "ContinueWeight":
                        // A null ContinueWeight passes because null <= 0 is false.
                        if (this.ContinueWeight <= 0)
                        {
                            return "续重必须大于0";
                        }
                        break;
                    case "ContinueWeightFreight":
                        // Unlike the weights, the continuation charge checks for null explicitly,
                        // so leaving it blank is an error; 0.5 passes and 0 fails.
                        if (this.ContinueWeightFreight == null || this.ContinueWeightFreight <= 0)
                        {
                            return "续费必须大于0";
                        }
                        break;
                }
                return string.Empty;
            }
        }
    }
}
