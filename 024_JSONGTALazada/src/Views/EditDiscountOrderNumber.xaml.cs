/*
 * Edits the order-count limit of one existing discount in a dialog. The window builds a nested
 * view model around the passed FlexiComboInfo and MarketingBLL and binds it as DataContext. On OK
 * it checks the view model's Error before running Upload through ThreadProxy.Execute. The view
 * model uses IDataErrorInfo to check that the new number is not below the discount's current
 * OrderNumbers, and IsWait is set while the upload runs and cleared in the completion callback. A
 * successful upload sets DialogResult to true, and Close sets it to false.
 */
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity.Marketing;
using JSON.GTA.Lazada.Views;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// EditDiscountOrderNumber.xaml 的交互逻辑
    /// </summary>
    public partial class EditDiscountOrderNumber : BaseWindow
    {
        private readonly EditDiscountOrderNumberViewModel _viewModel = null;

        public EditDiscountOrderNumber(FlexiComboInfo info, MarketingBLL marketingBLL)
        {
            InitializeComponent();
            // The same instance is both the binding source and the field the click handlers read,
            // so the values typed into the window are the ones Upload sends.
            DataContext = _viewModel = new EditDiscountOrderNumberViewModel(info, marketingBLL);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Error comes from GetError on the view model, and any non-blank text blocks the
            // upload and is shown instead; for example, with OrderNumbers 100 and input 80 the
            // indexer's message is shown and nothing is sent.
            if (string.IsNullOrWhiteSpace(_viewModel.Error))
            {
                _viewModel.IsWait = true;
                ThreadProxy.Execute(_viewModel.Upload, result =>
                {
                    // Cleared before the result is inspected, so the wait state ends on both
                    // success and failure.
                    _viewModel.IsWait = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // Setting DialogResult closes a window opened with ShowDialog and hands
                        // true back to the caller.
                        this.DialogResult = true;
                    }
                }, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.Error);
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


        public class EditDiscountOrderNumberViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #region Property

            public FlexiComboInfo Discount { get; private set; }

            private MarketingBLL MarketingBLL { get; set; }

            public EditDiscountOrderNumberViewModel(FlexiComboInfo info, MarketingBLL marketingBLL)
            {
                Discount = info;
                // The editable limit starts at the stored value, which is also the floor the
                // indexer enforces.
                OrderNumber = info.OrderNumbers;
                MarketingBLL = marketingBLL;
            }

            public int OrderNumber
            {
                get { return _orderNumber; }
                set
                {
                    if (_orderNumber != value)
                    {
                        _orderNumber = value;
                        OnPropertyChanged("OrderNumber");
                    }
                }
            }
            private int _orderNumber = 0;

            public bool IsWait
            {
                get { return _isWait; }
                set
                {
                    if (_isWait != value)
                    {
                        _isWait = value;
                        OnPropertyChanged("IsWait");
                    }
                }
            }
            private bool _isWait = false;

            #endregion


            public void Upload()
            {
                // Discount.OrderNumbers is written before the update call and put back to the
                // previous value if the update call throws.
                var previousOrderNumbers = Discount.OrderNumbers;
                // Discount is the same object the caller passed to the constructor, so this write
                // is visible outside the dialog.
                Discount.OrderNumbers = this.OrderNumber;
                try
                {
                    MarketingBLL.UpdateDiscount(Discount);
                }
                catch
                {
                    Discount.OrderNumbers = previousOrderNumbers;
                    throw;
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
                    switch (columnName)
                    {
                        case "OrderNumber":
                            // Compared against the live Discount.OrderNumbers: with 100 stored,
                            // 100 or 150 pass and 99 fails; after a successful Upload the floor
                            // moves up to the uploaded number.
                            if (this.OrderNumber < Discount.OrderNumbers)
                            {
                                return "活动上限值不能比上一次小！";
                            }
                            break;
                    }
                    return string.Empty;
                }
            }
        }
    }
}
