using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopyy.BatchEdit
{
    /// <summary>
    /// Holds a find/replace pair for detail images that a form can bind and validate. Setters raise
    /// PropertyChanged only when the value changes. The indexer checks that FindValue is set and
    /// ReplaceValue is not blank. Error runs both checks and joins the non-empty messages line by
    /// line.
    /// </summary>
    class ReplaceImageInDetail : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 字段

        private DetailImageInfo _findValue;
        private string _replaceValue;
        #endregion 字段

        #region 属性
        public DetailImageInfo FindValue
        {
            get { return this._findValue; }
            set
            {
                // This is a reference comparison, so assigning a different DetailImageInfo that
                // has the same Src still notifies.
                if (_findValue != value)
                {
                    _findValue = value;
                    this.OnPropertyChanged("FindValue");
                }
            }
        }

        public string ReplaceValue
        {
            get { return this._replaceValue; }
            set
            {
                if (this._replaceValue != value)
                {
                    this._replaceValue = value;
                    this.OnPropertyChanged("ReplaceValue");
                }
            }
        }
        #endregion 属性

        #region 事件
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion // 事件

        public string Error
        {

            get
            {
                // Each field check returns an empty string when the field is valid. The empty
                // entries are removed so that only real messages are joined; with both fields
                // invalid, the two messages appear on separate lines.
                List<string> errors = new List<string>();
                errors.Add(this["FindValue"]);
                errors.Add(this["ReplaceValue"]);
                errors.RemoveAll(item => item == string.Empty);
                if (errors.Count > 0)
                {
                    return string.Join(Environment.NewLine, errors);
                }
                return string.Empty;
            }
        }



        public string this[string columnName]
        {
            get
            {
                if (columnName == "FindValue")
                {
                    if (this.FindValue == null)
                    {
                        return "不能为空";
                    }
                }
                else if (columnName == "ReplaceValue")
                {
                    // Whitespace-only text counts as empty, so "  " fails validation.
                    if (string.IsNullOrWhiteSpace(this.ReplaceValue))
                    {
                        return "不能为空";
                    }
                }

                // Unknown column names and valid fields both yield an empty string, which binding
                // treats as no error.
                return string.Empty;
            }
        }
    }
}
