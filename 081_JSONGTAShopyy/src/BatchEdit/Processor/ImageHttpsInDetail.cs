using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BatchEditBase;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    class ImageHttpsInDetail : INotifyPropertyChanged, IDataErrorInfo
    {
        private DetailImageInfo _findValue;
        private string _replaceValue = "http://";

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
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

        #region IDataErrorInfo 成员

        public string Error
        {
            get
            {
                var list = new List<string>();
                list.Add(this["FindValue"]);
                list.Add(this["ReplaceValue"]);

                list.RemoveAll(item => item == string.Empty);

                if (list.Count > 0)
                    return string.Join(Environment.NewLine, list);
                else
                    return string.Empty;
            }
        }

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
                    else
                        return string.Empty;
                }
                return string.Empty;
            }
        }
        #endregion

        #region ToString：覆盖了基类的方法

        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(ReplaceValue))
                return ReplaceValue;
            else
                return string.Empty;
        }
        #endregion
    }
}
