/*
 * Editable supply-source entry whose setters notify bound views through the inherited
 * OnPropertyChanged. Title and Uri are validated through IDataErrorInfo, and entries sort by
 * StateName. StateEnabled is recomputed on every read from whether Uri matches a static link
 * pattern. For that reason Uri's setter also announces StateEnabled.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 商品源地
    /// </summary>
    public class ShopProductSource : NotifyPropertyBase, IComparable, IDataErrorInfo
    {
        /// <summary>
        /// 初始化创建 ShopProductSource 类的实例
        /// </summary>
        public ShopProductSource()
        {
            // Each new instance gets a freshly generated Guid, so Id is set before any binding
            // attaches.
            this.Id = Guid.NewGuid();
        }

        private Guid _id;
        /// <summary>
        /// 源地Id
        /// </summary>
        public Guid Id
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    _id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        private string _title;
        /// <summary>
        /// 源地标题
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        private string _uri;
        /// <summary>
        /// 源地网址
        /// </summary>
        public string Uri
        {
            get => _uri;
            set
            {
                if (_uri != value)
                {
                    _uri = value;
                    this.OnPropertyChanged("Uri");
                    // StateEnabled's getter reads Uri, so bound views only refresh it if a Uri
                    // change also raises StateEnabled.
                    this.OnPropertyChanged("StateEnabled");
                }
            }
        }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get => _remark;
            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    this.OnPropertyChanged("Remark");
                }
            }
        }

        private string _stateName;
        /// <summary>
        /// 当前用户状态
        /// </summary>
        public string StateName
        {
            get => _stateName;
            set
            {
                if (_stateName != value)
                {
                    _stateName = value;
                    this.OnPropertyChanged("StateName");
                }
            }
        }

        /// <summary>
        /// Anchored pattern: the link must begin with http: or https:, and Regex.IsMatch tests the
        /// whole Uri against it.
        /// </summary>
        private static string regex = "^(http:|https:).+.1688.com/.*$";

        private bool _stateEnabled;
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool StateEnabled
        {
            // Derived on each read: true only for a non-blank Uri that matches the pattern.
            get
            {
                //如果链接不为null且匹配了正则
                if (!string.IsNullOrWhiteSpace(Uri) && Regex.IsMatch(Uri, regex))
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (_stateEnabled != value)
                {
                    _stateEnabled = value;
                    this.OnPropertyChanged("StateEnabled");
                }
            }
        }

        private int _index;
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get => _index;
            set
            {
                if (_index != value)
                {
                    _index = value;
                    this.OnPropertyChanged("Index");
                }
            }
        }
        #region IComparable 成员

        /// <summary>
        /// Implementation of IComparable interface. Entities are compared by state name.
        /// </summary>
        public int CompareTo(object obj)
        {
            ShopProductSource pBasicInfo = obj as ShopProductSource;

            //obj can not be null and obj must be a ShopProductSource object
            if (pBasicInfo == null)
            {
                // A null or non-ShopProductSource argument makes this instance order before it.
                return -1;
            }
            else if (this.StateName == pBasicInfo.StateName)
            {
                // Equal names, including both null, give 0. Unequal names use ordinal comparison,
                // where a null name orders before any non-null one and "B" orders before "a".
                return 0;
            }

            // Unequal state names are ordered by ordinal string comparison.
            return string.Compare(this.StateName, pBasicInfo.StateName, StringComparison.Ordinal);
        }

        #endregion

        /// <summary>
        /// 返回相关信息
        /// </summary>
        /// <returns>返回相关信息</returns>
        public override string ToString()
        {
            // A null or blank StateName displays as 未知 instead of an empty entry.
            return string.IsNullOrWhiteSpace(this.StateName) ? "未知" : this.StateName;
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Object-level error text comes from GetError, while per-property checks live in the
        /// indexer.
        /// </summary>
        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// Per-property validation: returns a message for an invalid Title or Uri. For any other
        /// property or a valid value it returns an empty string, which IDataErrorInfo reads as no
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Title":
                        if (string.IsNullOrWhiteSpace(Title))
                        {
                            return "货源名称必须填写";
                        }
                        break;
                    case "Uri":
                        if (string.IsNullOrWhiteSpace(Uri))
                        {
                            return "货源网址必须填写";
                        }
                        // A non-blank Uri must also pass RegexHelper's URL rule. This check is
                        // separate from the pattern behind StateEnabled.
                        if (!Utilities.RegexHelper.IsMatch(Utilities.RegexKinds.IsURL, Uri))
                        {
                            return "来源请输入有效的链接。例：http://www.sample-supplier.example/";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        #endregion
    }
}
