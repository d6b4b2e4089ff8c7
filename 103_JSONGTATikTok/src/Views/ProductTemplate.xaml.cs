/*
 * Edits a product template for one online shop in a dialog. The window binds to a nested ViewModel
 * that holds a JSON-made copy of the template passed in, or a new template when none is given, so
 * edits stay on the copy until saved. On save it checks the validation text, name uniqueness
 * against the stored templates and emptiness. It then uploads a pending size chart image and saves
 * the data on a worker thread, closing with a true DialogResult when the save returns true. Two
 * refresh buttons reload the warehouse list and shipping providers through the view model's
 * ProductBLL.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Controls;

namespace JSON.GTA.TikTok.Views
{
    /// <summary>
    /// ProductTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class ProductTemplate : BaseWindow
    {
        private ViewModel viewModel;

        public ProductTemplate(OnlineShop currentShop,ProductTemplateData productTemplateData=null)
        {
            InitializeComponent();
            // The view model is kept in a field as well as set as DataContext, so the click
            // handlers can read Data and ProductBLL directly.
            this.DataContext = viewModel = new ViewModel(currentShop, productTemplateData);
        }

        /// <summary>
        /// 保存按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Data.Error holds the validation text; any non-blank text blocks the save and is
            // shown to the user by the else branch.
            if (String.IsNullOrWhiteSpace(viewModel.Data.Error))
            {
                // A name clash counts only against other templates: the record with the same Id is
                // the one being edited, so saving it unchanged or under its own name does not trip
                // the check.
                var isrepeat = ProductBasisInfoBLL.CreateInstances().BasisItems
                    .FirstOrDefault(o => o.TemplateName == viewModel.Data.TemplateName && o.Id != viewModel.Data.Id);
                if (isrepeat != null)
                {
                    MessageBoxHelper.ShowMessage("模板名重复");
                    return;
                }
                if (viewModel.Data.IsNullError())
                {
                    MessageBoxHelper.ShowMessage("当前模板数据为空");
                    return;
                }
                // IsWaiting is raised before the background work and cleared first thing in the
                // callback, so it drops again whether the save succeeded or failed.
                viewModel.IsWaiting = true;
                ThreadProxy.Execute(() =>
                {
                    // The size chart upload runs before SaveData so the saved record already holds
                    // the uploaded URL and Id; if the upload throws, SaveData is never reached.
                    viewModel.SizechartUploading();
                    return ProductBasisInfoBLL.CreateInstances().SaveData(viewModel.Data);
                }, result =>
                {
                    viewModel.IsWaiting = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    // Only a boxed true closes the dialog; a false or non-bool result leaves the
                    // window open, with no message beyond any error shown above.
                    if (result.Result is bool && (Boolean)result.Result)
                    {
                        // Setting DialogResult closes a window opened with ShowDialog, and the
                        // caller receives true.
                        this.DialogResult = true;
                        MessageBoxHelper.ShowMessage("保存成功");
                    }
                });
            }
            else 
            {
                MessageBoxHelper.ShowMessage(viewModel.Data.Error);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

         /// <summary>
        /// 仓库列表刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refresh_WarehouseInfos_Click(object sender, RoutedEventArgs e)
        {
            // The combo box stays disabled until the callback runs, so no warehouse can be picked
            // while the list is being reloaded.
            this.cmbWarehouse.IsEnabled = false;
            ThreadProxy.Execute(() =>
            {
                //重新获取
                this.viewModel.ProductBLL.GetWarehouseList();
            }, (result) =>
            {
                this.cmbWarehouse.IsEnabled = true;
            });
        }

        private void refresh_Deliveryservices_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the warehouse refresh, applied to the shipping provider list shown
            // in conDelivery.
            this.conDelivery.IsEnabled = false;
            ThreadProxy.Execute(() =>
            {
                //重新获取
                this.viewModel.ProductBLL.GetShippingProvider();
            }, (result) =>
            {
                this.conDelivery.IsEnabled = true;
            });
        }

        /// <summary>
        /// Holds the template under edit and the option lists bound by the XAML, raising
        /// PropertyChanged so the bindings pick up new values.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            #region ==属性变更事件==
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            private bool _isWaiting;
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    // Notifies only on a real change, so assigning the same value twice does not
                    // fire the bindings again.
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private ProductTemplateData _data;
            /// <summary>
            /// 当前编辑模板数据
            /// </summary>
            public ProductTemplateData Data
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
            /// TikTok保修期默认和可选值
            /// </summary>
            public TikTokWarrantyPeriodEnum[] WarrantyPeriods
            {
                get
                {
                    // Lists every member of the enum, and the array is rebuilt on each read.
                    return Enum.GetValues(typeof(TikTokWarrantyPeriodEnum)).OfType<TikTokWarrantyPeriodEnum>().ToArray();
                }
            }

            /// <summary>
            /// 物流方案
            /// </summary>
            public List<TikTokAttributesValue> Deliveryservices
            {
                get
                {
                    // A fixed two-item list rebuilt on each read: Id "0" for the default option
                    // and Id "1" for a custom one.
                    return new List<TikTokAttributesValue>() 
                    { 
                        new TikTokAttributesValue(){ Id="0",Name="默认"},
                        new TikTokAttributesValue(){ Id="1",Name="自定义"}
                    };
                }
            }

            /// <summary>
            /// 当前店铺
            /// </summary>
            public OnlineShop CurrentShop { get; private set; }

            /// <summary>
            /// 产品BLL
            /// </summary>
            public ProductBLL ProductBLL { get; private set; }

            public ViewModel(OnlineShop currentShop, ProductTemplateData productTemplateData)
            {
                this.CurrentShop = currentShop;
                // ProductBLL is created for the given shop; the refresh handlers and the size
                // chart upload all go through this one instance.
                this.ProductBLL = ProductBLL.CreateInstance(currentShop);
                if (productTemplateData != null)
                {
                    // The template is round-tripped through JSON so the dialog edits a separate
                    // copy and the caller's object is left untouched on cancel. Id is then set
                    // from the source so the copy keeps the identity that the duplicate-name check
                    // compares against.
                    this.Data =  LinqExtension.ToJsonData<ProductTemplateData>(productTemplateData.ToJsonData());
                    this.Data.Id = productTemplateData.Id;
                }
                else 
                {
                    this.Data = new ProductTemplateData();
                }
            }

            /// <summary>
            /// 上传尺码图
            /// </summary>
            public void SizechartUploading()
            {
                // Uploads only when there is an image URL and no Id yet; a chart that already has
                // an Id counts as uploaded. Example: ImgUrl set and Id blank leads to an upload,
                // while ImgUrl set and Id present skips it.
                if (this.Data.Sizechart != null && !string.IsNullOrWhiteSpace(this.Data.Sizechart.ImgUrl) && string.IsNullOrWhiteSpace(this.Data.Sizechart.Id))
                {
                    // A fresh cache and error list are made on each call; UpLoadImg reports its
                    // problems by filling the error list.
                    Dictionary<string, string> uploadedNumCache = new Dictionary<string, string>();
                    List<string> errors = new List<string>();
                    var result = this.ProductBLL.UpLoadImg(uploadedNumCache, TikTokImageType.SiztChart, this.Data.Sizechart.ImgUrl, false, errors);
                    if (errors.IsEmptyAndGreaterThanZero())
                    {
                        // Only the first error is raised, and the exception leaves this method
                        // before the save in OK_Click can run.
                        throw new Exception(errors.FirstOrDefault());
                    }
                    // The local URL is replaced by the uploaded one, and the stored Id marks the
                    // chart as uploaded so later calls skip it.
                    this.Data.Sizechart.ImgUrl = result.ResultUrl;
                    this.Data.Sizechart.Id = result.Id;
                }
            }


        }
    }
}
