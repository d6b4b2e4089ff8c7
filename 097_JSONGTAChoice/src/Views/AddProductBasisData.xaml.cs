/*
 * Dialog for creating or editing a ProductBasisData template. The constructor treats the window as
 * new when no data is passed and binds a nested ViewModel. That ViewModel holds a working copy of
 * the data, the ProductBasisDataBLL and the option arrays the form binds to. OK_Click rejects a
 * TemplateName already held by another item in bll.BasisItems. It then hands ViewModel.SaveInfo to
 * ThreadProxy.Execute, with DefaultCallBack as the completion handler. DefaultCallBack shows the
 * error text or a success message, and closes the window only on success.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// Interaction logic for AddProductBasisData.xaml
    /// </summary>
    public partial class EditProductBasisData : BaseWindow
    {
        private ViewModel _viewModels;
        /// <summary>
        /// True when the window was opened without existing data. It is set once in the
        /// constructor, and OK_Click uses it to pick the duplicate-name rule.
        /// </summary>
        private bool IsNew;
        public EditProductBasisData(JSON.GTA.Entity.OnlineShop CurrentShop, ProductBasisData data = null)
        {
            InitializeComponent();
            IsNew = data == null;
            // The same ViewModel instance is both the binding source and the object OK_Click
            // reads, so form edits land in _viewModels.Data.
            this.DataContext = _viewModels = new ViewModel(CurrentShop, data);
        }
        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // When editing, the record's own ID is excluded. For example, editing ID 5 named A is
            // blocked only if another item, say ID 7, is also named A.
            if (!IsNew)
            {
                if (_viewModels.bll.BasisItems.Where(m => m.TemplateName == _viewModels.Data.TemplateName && m.ID != _viewModels.Data.ID).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            else
            {
                // A new record has no ID of its own to exclude, so any existing item with the same
                // TemplateName blocks the save.
                if (_viewModels.bll.BasisItems.Where(m => m.TemplateName == _viewModels.Data.TemplateName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            // SaveInfo runs through ThreadProxy and its outcome is delivered to DefaultCallBack;
            // nothing here waits for the save.
            ThreadProxy.Execute(_viewModels.SaveInfo, DefaultCallBack);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // A null result is ignored. On error the window stays open so the input can be
            // corrected; it closes only after a successful save.
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("操作成功");
                    Close();
                }
            }
        }
        private void Canecl_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
        class ViewModel : INotifyPropertyChanged
        {

            #region 属性 - Data
            [NonSerialized()]
            PropertyChangedEventHandler _propertyChanged;

            private ProductBasisData _data;

            /// <summary>
            /// Supplies both BasisItems for the duplicate-name check and SaveData for persisting
            /// Data.
            /// </summary>
            public ProductBasisDataBLL bll;
            /// <summary>
            /// 属性 - Data
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public ProductBasisData Data
            {
                get { return _data; }
                set
                {
                    if (_data != value)
                    {
                        _data = value;
                        OnPropertyChanged("Data");
                    }
                }
            }

            /// <summary>
            /// Fixed list of SpecialProductType choices offered to the form.
            /// </summary>
            private SpecialProductType[] _specialProductTypes = new SpecialProductType[] { SpecialProductType.需通过资质审核, SpecialProductType.含电池 };
            public SpecialProductType[] SpecialProductTypes
            {
                get { return _specialProductTypes; }
                set
                {
                    if (_specialProductTypes != value)
                    {
                        _specialProductTypes = value;
                        OnPropertyChanged("SpecialProductTypes");
                    }
                }
            }

            /// <summary>
            /// Offers the enum's zero value alongside 预售, so the form can select the default stock
            /// type.
            /// </summary>
            private ProductStockType[] _productStockTypes = new ProductStockType[] { default(ProductStockType), ProductStockType.预售 };
            public ProductStockType[] ProductStockTypes
            {
                get { return _productStockTypes; }
                set
                {
                    if (_productStockTypes != value)
                    {
                        _productStockTypes = value;
                        OnPropertyChanged("ProductStockTypes");
                    }
                }
            }
            #endregion

            public ViewModel(JSON.GTA.Entity.OnlineShop currentShop, ProductBasisData data)
            {
                CurrentShop = currentShop;
                bll = ProductBasisDataBLL.CreateInstances();
                // A new record starts empty. An existing one is edited through the object returned
                // by data.Clone(), not the instance the caller passed in.
                if (data == null)
                    Data = new ProductBasisData();
                else
                    this.Data = data.Clone();
            }

            public bool SaveInfo()
            {
                try
                {
                    // A non-blank Data.Error stops the save and becomes the exception message.
                    if (!string.IsNullOrWhiteSpace(Data.Error))
                        throw new Exception(Data.Error);

                    return bll.SaveData(Data);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            public JSON.GTA.Entity.OnlineShop CurrentShop { get; }
            /// <summary>
            /// Occurs when a property value changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            /// <summary>
            /// Called when [property changed].
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // Copying the delegate to a local first means a handler removed between the null
                // check and the call cannot cause a null invocation.
                PropertyChangedEventHandler handler = _propertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
