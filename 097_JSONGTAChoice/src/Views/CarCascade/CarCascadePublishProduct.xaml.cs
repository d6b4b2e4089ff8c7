/*
 * Associates the chosen car models with a batch of products, or removes that association when
 * isDelete is set, and shows a per-product result with success and failure counts. The nested
 * ViewModel turns each AliProductItem into a PublishProduct row and starts UpdateProduct through
 * ThreadProxy as soon as it is constructed. The completion callback clears the waiting state and
 * calls OnPublishResult to recount. Retry_Click runs UpdateProduct again, and that run skips
 * products already marked successful. Each row's Message holds either the success text or an error
 * message, and the counts and the visibility of _nextStep are derived from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.Views.CarCascade
{
    /// <summary>
    /// 关联产品车型结果拉
    /// </summary>
    public partial class CarCascadePublishProduct : BaseWindow
    {
        /// <summary>
        /// 关联产品车型结果视图模型
        /// </summary>
        private readonly ViewModel viewModel;
        /// <summary>
        /// The car models to apply come from the selected children of yearNavigations, and shop
        /// selects the business-logic objects the view model uses; processing starts inside the
        /// view model's constructor.
        /// </summary>
        public CarCascadePublishProduct(bool isDelete, AliProductItem[] aliProductItems, System.Collections.ObjectModel.ObservableCollection<NewNavigation> yearNavigations, OnlineShop shop)
        {
            this.InitializeComponent();
            base.DataContext = this.viewModel = new ViewModel(isDelete, aliProductItems, yearNavigations, shop, this);
        }
        /// <summary>
        /// 复制Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            // The text copied is the clicked ImageButton's Tag, converted with ToString.
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        /// <summary>
        /// MouseDown 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeftButtonDown_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same copy action for a clicked TextBlock, using its Tag.
            ClipboardUtility.SetText((sender as TextBlock).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        /// <summary>
        /// Close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Click事件对象
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件对象</param>
        private void Retry_Click(object sender, RoutedEventArgs e)
        {
            // IsWaiting is set before WaitMessage because switching waiting off clears the
            // message; the callback below sets it back to false.
            this.viewModel.IsWaiting = true;
            this.viewModel.WaitMessage = "仅重试发布失败的产品";

            // The flag passed here is true, whereas the constructor's first run passes false, and
            // UpdateProduct's isRetry parameter decides whether rows already marked successful are
            // skipped. When the call finishes, the counts are recomputed even on error, and only
            // then is the error text shown.
            ThreadProxy.Execute(viewModel.UpdateProduct, true, result =>
            {
                viewModel.IsWaiting = false;
                viewModel.OnPublishResult();
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            });
        }
        
        #region 关联产品车型视图模型
        /// <summary>
        /// 关联产品车型视图模型
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            #region 等待处理
            /// <summary>
            /// 是否正在等待处理中
            /// </summary>
            private bool _isWaiting;
            /// <summary>
            /// 取得或设置是否正在等待处理中
            /// </summary>
            public bool IsWaiting
            {
                get { return this._isWaiting; }
                set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                        // Ending the wait resets WaitMessage to null, so a message from one run
                        // does not reappear at the next wait.
                        if (!this._isWaiting)
                        {
                            this.WaitMessage = null;
                        }
                    }
                }
            }

            /// <summary>
            /// 等待消息
            /// </summary>
            private string _waitMessage;
            /// <summary>
            /// 取得或设置等待消息
            /// </summary>
            public string WaitMessage
            {
                get { return this._waitMessage; }
                set
                {
                    if (this._waitMessage != value)
                    {
                        this._waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }
            #endregion

            #region 变更通知
            /// <summary>
            /// 属性已变更事件句柄
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// 属性已变更事件
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            /// <summary>
            /// 触发属性变更通知
            /// </summary>
            /// <param name="propertyName">属性名</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            #region 发布产品列表
            /// <summary>
            /// 发布产品列表
            /// </summary>
            private List<PublishProduct> _PublishProduct;
            /// <summary>
            /// 取得或设置发布产品列表
            /// </summary>
            public List<PublishProduct> PublishProducts
            {
                get { return this._PublishProduct; }
                // The list is a plain List, so only replacing it notifies; row changes come from
                // each PublishProduct's own Message notification.
                set { if (this._PublishProduct != value) { this._PublishProduct = value; this.OnPropertyChanged("PublishProducts"); } }
            }
            #endregion

            #region 关联投递车型失败数量

            /// <summary>
            /// 关联投递车型失败数量
            /// </summary>
            private int _failingCount;
            /// <summary>
            /// 取得或设置关联投递车型失败数量
            /// </summary>
            public int FailingCount
            {
                get { return this._failingCount; }
                set
                {
                    if (this._failingCount != value)
                    {
                        this._failingCount = value;
                        this.OnPropertyChanged("FailingCount");
                    }
                }
            }
            #endregion

            #region 关联投递车型成功数量

            /// <summary>
            /// 关联投递车型成功数量
            /// </summary>
            private int _succeedCount;
            /// <summary>
            /// 取得或设置关联投递车型成功数量
            /// </summary>
            public int SucceedCount
            {
                get { return this._succeedCount; }
                set
                {
                    if (this._succeedCount != value)
                    {
                        this._succeedCount = value;
                        this.OnPropertyChanged("SucceedCount");
                    }
                }
            }
            #endregion

            /// <summary>
            /// UpdateProduct reads which children are selected at the moment it runs, so a retry
            /// uses the selection as it is then.
            /// </summary>
            public ObservableCollection<NewNavigation> YearNavigations;
            private bool IsDelete;
            private Choice.BLL.CarmodelBLL carmodelBLL;
            private Choice.BLL.ProductBLL productBLL;
            private CarCascadePublishProduct Car;
            public ViewModel(bool isDelete, AliProductItem[] aliProductItems, ObservableCollection<NewNavigation> yearNavigations, OnlineShop shop,CarCascadePublishProduct car)
            {
                this.Car = car;
                // Both objects are created for the given shop: carmodelBLL writes and reads car
                // links by ProductId, and productBLL stores the fetched list under the local
                // product ID.
                productBLL = Choice.BLL.ProductBLL.CreateInstance(shop);
                carmodelBLL = new Choice.BLL.CarmodelBLL(shop);
                IsDelete = isDelete;
                YearNavigations = yearNavigations;
                List<PublishProduct> source = new List<PublishProduct>();
                foreach (AliProductItem aliProductItem in aliProductItems)
                {
                    // ID becomes LocalId and Subject becomes Title; ProductId may be null.
                    source.Add(new PublishProduct(aliProductItem.Image, aliProductItem.ID, aliProductItem.ProductId, aliProductItem.Subject,aliProductItem.LocalState));
                }
                this.PublishProducts = source;

                this.IsWaiting = true;
                // The first run starts here with false, so every product is processed; this
                // callback matches the one in Retry_Click.
                ThreadProxy.Execute(UpdateProduct, false, result =>
                {
                    IsWaiting = false;
                    OnPublishResult();
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }

            /// <summary>
            /// 发布产品
            /// </summary>
            public void UpdateProduct(bool isRetry)
            {
                // Collects the Afid of every selected child across all year navigations; the same
                // id array is sent for every product, and an empty selection sends an empty array.
                List<string> ids = new List<string>();
                foreach (var model in YearNavigations)
                {
                    foreach (var carChild in model.DataSourceLists)
                    {
                        if (carChild.IsSelected)
                        {
                            ids.Add(carChild.Afid);
                        }
                    }
                }
                foreach (var product in PublishProducts)
                {
                    // This equals !isRetry || Message != "发布成功". A first run processes every row,
                    // while a retry processes only rows whose Message is anything else, including
                    // null. For example, with messages success, error and null, a retry processes
                    // the second and third rows.
                    if (!isRetry ||
                        (isRetry && product.Message != "发布成功"))
                    {
                        // Clearing Message first means a row being reprocessed shows no stale
                        // result.
                        product.Message = null;
                        try
                        {
                            // The selected ids go in the third argument when deleting and in the
                            // second when adding; the other slot is null.
                            if (IsDelete)
                            {
                                carmodelBLL.CarmodelUpdateProductCarInfo(product.ProductId, null, ids.ToArray());
                            }
                            else
                            {
                                carmodelBLL.CarmodelUpdateProductCarInfo(product.ProductId, ids.ToArray(), null);
                            }
                            // Success is marked before the car list is reloaded. If the reload or
                            // the local save throws, the catch overwrites it with the error, so
                            // the row counts as failed and a retry sends the update again.
                            product.Message = "发布成功";
                            // A null ProductId is passed to the lookup as 0, and the returned list
                            // is saved against the local product ID.
                            var CarCascadeDatas = this.carmodelBLL.CarmodelFindListByProductId(product.ProductId ?? 0);
                            productBLL.UpdateCarCascadeDatas(product.LocalId, CarCascadeDatas.ToArray());

                        }
                        catch (Exception err)
                        {
                            // Errors are kept per row, so one failing product does not stop the
                            // rest of the batch.
                            product.Message = err.Message;
                        }

                    }

                }
            }

            /// <summary>
            /// 发布产品操作结果
            /// </summary>
            public void OnPublishResult()
            {
                // Both counts compare exactly with the success text, so together they equal the
                // product total, and rows with a null Message count as failing; for example, 5
                // rows with 3 successes give 3 and 2.
                this.SucceedCount = PublishProducts.Where(o => o.Message == "发布成功").Count();
                this.FailingCount = PublishProducts.Where(o => o.Message != "发布成功").Count();
                // _nextStep on the owning window is shown while any row has failed and hidden once
                // all succeed.
                if (this.FailingCount > 0)
                {
                    this.Car._nextStep.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Car._nextStep.Visibility = Visibility.Hidden;
                }
            }

        }
        #endregion

        #region 发布产品
        /// <summary>
        /// 发布产品
        /// </summary>
        private class PublishProduct : INotifyPropertyChanged
        {
            #region 属性变更通知
            /// <summary>
            /// 属性已变更事件句柄
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// 属性已变更事件
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            /// <summary>
            /// 触发属性变更通知
            /// </summary>
            /// <param name="propertyName">属性名</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            /// <summary>
            /// 图片地址
            /// </summary>
            public string ImageUrl { get; private set; }

            /// <summary>
            /// 本地产品ID
            /// </summary>
            public int LocalId { get; private set; }

            /// <summary>
            /// 产品ID
            /// </summary>
            public long? ProductId { get; private set; }

            /// <summary>
            /// 产品标题
            /// </summary>
            public string Title { get; private set; }
            /// <summary>
            /// 1688状态
            /// </summary>
            public LocalState LocalState { get; private set; }

            /// <summary>
            /// 消息
            /// </summary>
            private string _message;
            /// <summary>
            /// 取得或设置消息
            /// </summary>
            public string Message
            {
                get { return this._message; }
                // Only Message changes after construction, and it notifies so the row's status
                // text updates as UpdateProduct runs.
                set { if (this._message != value) { this._message = value; this.OnPropertyChanged("Message"); } }
            }
         
            /// <summary>
            /// 初始化发布产品
            /// </summary>
            /// <param name="imageUrl">图片地址</param>
            /// <param name="localId">本地产品ID</param>
            /// <param name="productId">产品编号</param>
            /// <param name="title">产品标题</param>
            /// <param name="localState">本地状态</param>
            public PublishProduct(string imageUrl, int localId, long? productId, string title, LocalState localState)
            {
                // All other values are fixed here from the source item and exposed with private
                // setters.
                this.ImageUrl = imageUrl;
                this.LocalId = localId;
                this.ProductId = productId;
                this.Title = title;
                this.LocalState = localState;
            }
        }
        #endregion
    }
}
