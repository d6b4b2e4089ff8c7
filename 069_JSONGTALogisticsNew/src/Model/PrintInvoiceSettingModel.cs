/*
 * Holds the invoice printing choices, namely print method, printer name, how invoices are merged
 * and how products are summed, as a bindable object whose setters raise PropertyChanged only when
 * the value changes.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// 打印发票
    /// </summary>
    public class PrintInvoiceSettingModel : INotifyPropertyChanged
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

        /// <summary>
        /// Enum-backed settings here start at their type's zero value until a caller assigns one.
        /// </summary>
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


        private string _selectPrintName;
        /// <summary>
        /// 选择的打印机
        /// </summary>
        public string SelectPrintName
        {
            set
            {
                // Starts null; strings compare by value, so setting the same printer name again
                // does not notify.
                if (_selectPrintName != value)
                {
                    _selectPrintName = value;
                    OnPropertyChanged("SelectPrintName");
                }
            }
            get { return _selectPrintName; }
        }

        private InvoiceMergeTypeEnum _invoiceMergeType;
        /// <summary>
        /// 发票打印合并类型
        /// </summary>
        public InvoiceMergeTypeEnum InvoiceMergeType
        {
            set
            {
                if (_invoiceMergeType != value)
                {
                    _invoiceMergeType = value;
                    OnPropertyChanged("InvoiceMergeType");
                }
            }
            get { return _invoiceMergeType; }
        }

        /// <summary>
        /// Stored separately from InvoiceMergeType; nothing in this class keeps the two consistent.
        /// </summary>
        private SumMergeProductTypeEnum _mergeProductType;

        public SumMergeProductTypeEnum MergeProductType
        {
            set
            {
                if (_mergeProductType != value)
                {
                    _mergeProductType = value;
                    OnPropertyChanged("MergeProductType");
                }
            }
            get { return _mergeProductType; }
        }
    }
}
