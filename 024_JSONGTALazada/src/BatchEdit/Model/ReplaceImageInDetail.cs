/*
 * Holds one find-and-replace pair for detail images: the image to find and the replacement
 * address. It reports validation through IDataErrorInfo for binding. The setters raise
 * PropertyChanged only when the value actually changes, and the indexer and Error check the same
 * two rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Lazada.Entity;


namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class ReplaceImageInDetail : INotifyPropertyChanged, IDataErrorInfo
    {
        #region INotifyPropertyChanged 成员
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private DetailImageInfo _findValue;

        public DetailImageInfo FindValue
        {
            get
            {
                return this._findValue;
            }
            set
            {
                // DetailImageInfo does not overload !=, so this compares references. Setting a
                // different object with the same Src still raises a change.
                if (this._findValue != value)
                {
                    this._findValue = value;
                    this.OnPropertyChanged("FindValue");
                }
            }
        }

        private string _replaceValue;

        public string ReplaceValue
        {
            get
            {
                return this._replaceValue;
            }
            set
            {
                // A string comparison by value, so setting the same text again raises nothing.
                if (_replaceValue != value)
                {
                    this._replaceValue = value;
                    this.OnPropertyChanged("ReplaceValue");
                }
            }
        }

        public string Error
        {
            get 
            { 
                // Both column checks run, empty results are removed, and any remaining messages
                // are joined with newlines. When both fields are valid the result is an empty
                // string.
                var list = new List<string>();
                list.Add(this["FindValue"]);
                list.Add(this["ReplaceValue"]);
                list.RemoveAll(item=>item == string.Empty);
                if (list.Count >0)
                {
                    return string.Join(Environment.NewLine,list);
                }
                return string.Empty;

            }
        }

        public string this[string columnName]
        {
            get
            {
                // FindValue only has to be non-null, while ReplaceValue must also contain
                // non-whitespace text. Any other column name is always valid.
                if (columnName == "FindValue")
                {
                    if (this.FindValue == null)
                    {
                        return "不能为空";
                    }
                }
                else if (columnName == "ReplaceValue")
                {
                    if (string.IsNullOrWhiteSpace(this.ReplaceValue))
                    {
                        return "不能为空";
                    }
                }
                return string.Empty;
            }
        }
    }
}
