/*
 * Holds the general print settings, namely print method, where the print and the print time go on
 * the page, printer name, merge printing and marking as printed afterwards, as a bindable object.
 * Setters raise PropertyChanged only on a real change, and IDataErrorInfo is implemented but
 * reports no per-column errors.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model
{
    public class PrintSettingModel : INotifyPropertyChanged, IDataErrorInfo
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private PrintTypeEnum _selectPrintType;
        /// <summary>
        /// 选择的打印方式
        /// </summary>
        public PrintTypeEnum SelectPrintType
        {
            set
            {
                if (_selectPrintType != value)
                {
                    _selectPrintType = value;
                    OnPropertyChanged("SelectPrintType");
                }
            }
            get { return _selectPrintType; }
        }

        /// <summary>
        /// The print site and the print time site share PrintPageSiteEnum but are stored
        /// separately; nothing here stops both from naming the same position.
        /// </summary>
        private PrintPageSiteEnum _selectPrintSite;
        /// <summary>
        /// 选择的打印位置
        /// </summary>
        public PrintPageSiteEnum SelectPrintSite
        {
            set
            {
                if (_selectPrintSite != value)
                {
                    _selectPrintSite = value;
                    OnPropertyChanged("SelectPrintSite");
                }
            }
            get { return _selectPrintSite; }
        }

        private PrintPageSiteEnum _selectPrintTimeSite;

        /// <summary>
        /// 选择的打印时间位置
        /// </summary>
        public PrintPageSiteEnum SelectPrintTimeSite
        {
            set
            {
                if (_selectPrintTimeSite != value)
                {
                    _selectPrintTimeSite = value;
                    OnPropertyChanged("SelectPrintTimeSite");
                }
            }
            get { return _selectPrintTimeSite; }
        }

        private string _selectPrintName;
        /// <summary>
        /// 选择的打印机
        /// </summary>
        public string SelectPrintName
        {
            set
            {
                // Starts null; strings compare by value, so choosing the same printer again does
                // not notify.
                if (_selectPrintName != value)
                {
                    _selectPrintName = value;
                    OnPropertyChanged("SelectPrintName");
                }
            }
            get { return _selectPrintName; }
        }

        /// <summary>
        /// IsMerge and IsAutoMark both start false.
        /// </summary>
        private bool _isMerge;
        /// <summary>
        /// 是否合并打印
        /// </summary>
        public bool IsMerge
        {
            get { return _isMerge; }
            set
            {
                if (_isMerge != value)
                {
                    _isMerge = value;
                    OnPropertyChanged("IsMerge");
                }
            }
        }

        private bool _isAutoMark;
        /// <summary>
        /// 打印后是否标记已打印
        /// </summary>
        public bool IsAutoMark
        {
            get { return _isAutoMark; }
            set
            {
                if (_isAutoMark != value)
                {
                    _isAutoMark = value;
                    OnPropertyChanged("IsAutoMark");
                }
            }
        }

        public string Error
        {
            // IDataErrorInfo declares no GetError, so this calls an extension method on the
            // interface view of this object.
            get { return ((IDataErrorInfo)this).GetError(); }
        }

        public string this[string columnName]
        {
            // Every column yields string.Empty, which IDataErrorInfo consumers read as no error,
            // so bindings on this model never show validation failures from here.
            get { return string.Empty; }
        }
    }
}
