/*
 * Holds the argument for linking detail images: the image to find, the link address and whether
 * the link opens in a new window. Each setter notifies only on an actual change, and the
 * IDataErrorInfo members report a missing image or a blank address.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.BatchEditBase;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;

    class ImageHttpsInDetail : INotifyPropertyChanged, IDataErrorInfo
    {
        #region property changed

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private DetailImageInfo _findValue;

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

        private string _replaceValue = "http://";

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

        private bool _isNewOpen;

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

        public string Error
        {
            get
            {
                List<string> errors = new List<string>();
                errors.Add(this["FindValue"]);
                errors.Add(this["ReplaceValue"]);

                // The indexer returns an empty string for valid fields, so removing empty entries
                // leaves only real messages; with both fields invalid, Error holds two lines.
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
                // Column names other than FindValue and ReplaceValue always validate as empty.
                if (columnName == "FindValue")
                {
                    if (FindValue == null)
                    {
                        return "不能为空";
                    }
                }
                else if (columnName == "ReplaceValue")
                {
                    if (string.IsNullOrWhiteSpace(ReplaceValue))
                    {
                        return "不能为空";
                    }

                    return string.Empty;
                }

                return string.Empty;
            }
        }
        #endregion

        public override string ToString()
        {
            // The display text is the link address, or empty when the address is blank.
            if (!string.IsNullOrWhiteSpace(ReplaceValue))
            {
                return ReplaceValue;
            }

            return string.Empty;
        }
    }
}
