/*
 * Asks for a percentage discount and validates it through IDataErrorInfo, so the bound field can
 * show the error and OK can refuse a bad value. Discount raises PropertyChanged when it changes.
 * The indexer supplies the range message, and Ok reads Error to decide whether to close.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.ComponentModel;
using System.Windows;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// BatchEditDiscount.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditDiscount : BaseWindow, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The event is backed by an explicit field so that [field: NonSerialized] can apply to the
        /// delegate.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private int _discount;

        public int Discount
        {
            get
            {
                return _discount;
            }
            set
            {

                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged("Discount");
                }
            }
        }



        public string Error
        {
            get
            {
                return this.GetError();
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Only Discount is checked, and the range is inclusive. For example, 0 and 100
                // pass, while -1 or 101 return the message.
                if (columnName == "Discount")
                {
                    if (Discount < 0 || Discount > 100)
                    {
                        return "折扣只能输入0~100之间";
                    }
                }
                return string.Empty;
            }
        }

        public BatchEditDiscount()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace Error counts as valid. For example, a Discount of 120 shows
            // its message and the dialog stays open.
            if (string.IsNullOrWhiteSpace(Error))
            {
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(Error);
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
