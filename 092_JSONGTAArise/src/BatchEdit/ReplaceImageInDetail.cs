/*
 * Holds the find/replace pair for swapping an image in a product detail: the image to look for and
 * the replacement URL. Changes are reported through INotifyPropertyChanged. Validation through
 * IDataErrorInfo marks both values as required, so a bound form shows 不能为空 until both are filled.
 */
using JSON.GTA.BatchEditBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Arise.BatchEdit
{
    class ReplaceImageInDetail : INotifyPropertyChanged, IDataErrorInfo
    {
        private DetailImageInfo _findValue;
        /// <summary>
        /// 需要查找的图片实体
        /// </summary>
        public DetailImageInfo FindValue
        {
            get { return _findValue; }
            set
            {
                // Notifies only when a different value is assigned.
                if (_findValue != value)
                {
                    _findValue = value;
                    OnPropertyChanged("FindValue");
                }
            }
        }

        private string _replaceValue;
        /// <summary>
        /// 替换图片URL
        /// </summary>
        public string ReplaceValue
        {
            get { return _replaceValue; }
            set
            {
                if (_replaceValue != value)
                {
                    _replaceValue = value;
                    OnPropertyChanged("ReplaceValue");
                }
            }
        }


        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region IDataErrorInfo 成员

        public string Error
        {
            get
            {
                // Error collects the per-property messages, drops the empty ones, and joins the
                // rest with newlines. If both values are missing, it returns 不能为空 twice on two
                // lines.
                List<string> list = new List<string>();
                list.Add(this["FindValue"]);
                list.Add(this["ReplaceValue"]);
                list.RemoveAll(item => item == string.Empty);
                if (list.Count > 0)
                {
                    return string.Join(Environment.NewLine, list);
                }
                return string.Empty;
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "FindValue":

                        // FindValue is checked only for null. The image's contents are not
                        // validated.
                        if (this.FindValue == null)
                        {
                            return "不能为空";
                        }

                        break;
                    case "ReplaceValue":

                        // A URL made only of whitespace counts as empty.
                        if (string.IsNullOrWhiteSpace(this.ReplaceValue))
                        {
                            return "不能为空";
                        }

                        break;
                    default:
                        break;
                }
                // An empty string means no error. This covers valid values and any property name
                // not listed.
                return string.Empty;
            }
        }


        #endregion
    }
}
