/*
 * Holds bindable, self-validating settings for an image URL edit: the DetailImageInfo to find, the
 * replacement text, and a flag stored as IsNewOpen. Each setter raises PropertyChanged only when
 * the value actually changes. Validation goes through IDataErrorInfo, so a bound UI can flag a
 * missing FindValue or a blank ReplaceValue.
 */
#region

using System;
using System.ComponentModel;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class ImageHttpsInDetail:INotifyPropertyChanged,IDataErrorInfo
    {
        private DetailImageInfo _findValue;

        private bool _isNewOpen;

        private string _replaceValue = "http://";

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     属性的值已更改。
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDataErrorInfo成员

        public DetailImageInfo FindValue
        {
            get { return _findValue; }
            set
            {
                if (_findValue != value)
                {
                    _findValue = value;
                    OnPropertyChanged("FindValue");
                }
            }
        }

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

        public bool IsNewOpen
        {
            get { return _isNewOpen; }
            set
            {
                if (_isNewOpen != value)
                {
                    _isNewOpen = value;
                    OnPropertyChanged("IsNewOpen");
                }
            }
        }

        /// <summary>
        /// Gathers the messages for both validated properties and drops the empty ones. When only
        /// ReplaceValue is blank, the result is its single message. When both properties fail, the
        /// two messages are joined with a newline.
        /// </summary>
        public string Error
        {
            get
            {
                var listError=new System.Collections.Generic.List<string>();
                listError.Add(this["FindValue"]);
                listError.Add(this["ReplaceValue"]);
                listError.RemoveAll(item => item == string.Empty);
                if(listError.Count>0)
                    return string.Join(Environment.NewLine,listError);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns "" for valid properties and for any other column name. FindValue only needs to
        /// be non-null, while ReplaceValue must contain some non-whitespace text.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "FindValue")
                {
                    if (FindValue == null)
                        return "不能为空";
                }
                else if (columnName == "ReplaceValue")
                {
                    if (string.IsNullOrWhiteSpace(ReplaceValue))
                        return "不能为空";
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Shows the replacement text as the display string, or "" when it is blank.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(ReplaceValue))
                return ReplaceValue;
            return string.Empty;
        }

        #endregion
    }
}
