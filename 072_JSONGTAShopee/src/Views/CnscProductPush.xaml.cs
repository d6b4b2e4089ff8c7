/*
 * Lets the user submit a batch of products to a list of shops, with one publish task per product
 * and shop, and then review the outcome. The view model turns the incoming products into items,
 * each holding one SubmitResult per shop. Its Submit method creates the tasks through ProductBLL,
 * checks each task's result, merges failures into the product's published list and saves that
 * list. The window runs Submit through ThreadProxy while IsWaiting is true, which also blocks
 * closing. It also offers clipboard copies of the selected items and a command that drops results
 * already marked Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopee.Views
{
    public partial class CnscProductPush : BaseWindow
    {
        /// <summary>
        /// Created in the constructor and also set as DataContext, so bindings and the handlers
        /// below share the same Items and waiting state.
        /// </summary>
        private CnscProductPushViewModel viewModel;

        public CnscProductPush(ProductBLL productBLL, List<CnscShopInfo> shopInfos, params ShopeeProductSimply[] products)
        {
            InitializeComponent();
            this.DataContext = viewModel = new CnscProductPushViewModel(productBLL, shopInfos, products);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Submit_Click sets IsWaiting before submitting and clears it only in its completion
            // delegate, so closing is refused for the whole run.
            if (viewModel.IsWaiting)
            {
                MessageBoxHelper.ShowMessage("正在提交中，请提交完再关闭！");
                e.Cancel = true;
                return;
            }
            // When DialogResult has no value, the user is asked to confirm, and declining keeps
            // the window open; a window with a DialogResult closes without asking.
            if (!this.DialogResult.HasValue)
            {
                if (!MessageBoxHelper.Confirm(Confirms.CloseWindow))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 寄样仓列表是否选中了项
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return listView.SelectedItems.Count > 0;
            }
        }

        /// <summary>
        /// 寄样仓列表选中的项集合
        /// </summary>
        public ProductSubmitItem[] SelectedItems
        {
            get { return listView.GetSelectedItems<ProductSubmitItem>(); }
            set
            {
                // Clearing first makes the setter replace the selection rather than add to it, and
                // a null value leaves nothing selected.
                listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        listView.SelectedItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 复制商品ID
        /// </summary>
        private void CopyProductId_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var lines = new List<long>();
                // ProductId.Value is present for items built by InitItems, which keeps only
                // products with a positive ProductId; the ids are joined one per line.
                lines.AddRange(SelectedItems.Select(p => p.Product.ProductId.Value));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, lines));
            }
        }

        /// <summary>
        /// 复制商品标题
        /// </summary>
        private void CopyTitle_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var lines = new List<string>();
                lines.AddRange(SelectedItems.Select(p => p.Product.Subject));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, lines));
            }
        }

        /// <summary>
        /// 复制失败原因
        /// </summary>
        private void CopyCauseofFailure_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var lines = new List<string>();
                // Each selected product becomes a line with its id, followed by one line per shop
                // result. For example, id 123 with a result for region SG and shop 9 gives "123：",
                // then "SG-9：(status display name)消息：message".
                lines.AddRange(SelectedItems.Select(p => p.Product.ProductId.Value + "：" + Environment.NewLine + string.Join(Environment.NewLine, p.Results.Select(s => string.Format("{0}-{1}：({2})消息：{3}", s.ShopRegion, s.ShopId, s.Status.GetDisplayName(), s.Message)))));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, lines));
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        private void Submit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsWaiting is set before the work starts, so the binding and the OnClosing guard see
            // it at once.
            viewModel.IsWaiting = true;
            viewModel.WaitMessage = "正在提交，请稍后...";

            // The first delegate calls Submit, and the second resets the waiting state and shows
            // the same completion message whatever the individual results are.
            ThreadProxy.Execute(() =>
            {
                viewModel.Submit();
            }, resutl =>
            {
                viewModel.IsWaiting = false;
                viewModel.WaitMessage = string.Empty;
                MessageBoxHelper.ShowMessage("提交完成");
            }, null);
        }

        private void RemoveSubmitted_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // RemoveSubmitted asks for its own confirmation as well, so this path shows two
            // prompts before anything is removed.
            if (MessageBoxHelper.Confirm("确定移除已提交成功的店铺！"))
            {
                RemoveSubmitted();
            }
        }

        private void RemoveSubmitted()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                var removes = new List<ProductSubmitItem>();
                // If an item has no unsuccessful results, the whole item is removed; this includes
                // an item with no results at all. A partial success keeps only the unsuccessful
                // results, so 3 results with 1 Success leave 2. With no success, Results is left
                // untouched.
                foreach (var item in viewModel.Items)
                {
                    var unsuccess = item.Results.Where(r => r.Status != SubmitStatus.Success).ToArray();
                    if (unsuccess.Length == 0)
                    {
                        removes.Add(item);
                    }
                    else if (unsuccess.Length != item.Results.Length)
                    {
                        item.Results = unsuccess;
                    }
                }

                // Removal happens in a second loop because removing from Items while the first
                // loop enumerates it would make the enumerator throw.
                foreach (var item in removes)
                {
                    viewModel.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }

    public class CnscProductPushViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// This is the backing delegate of the custom PropertyChanged event, marked NonSerialized
        /// so that subscribers are left out if the object is serialized.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private ProductBLL _productBLL;
        private List<CnscShopInfo> _shopInfos;

        public CnscProductPushViewModel(ProductBLL productBLL, List<CnscShopInfo> shopInfos, ShopeeProductSimply[] pros)
        {
            // The shop list must be assigned before InitItems runs, because InitItems reads
            // _shopInfos.
            this._productBLL = productBLL;
            this._shopInfos = shopInfos;
            InitItems(pros);
        }

        private void InitItems(ShopeeProductSimply[] products)
        {
            var items = new List<ProductSubmitItem>(products.Length);
            foreach (var p in products)
            {
                // Products without a positive ProductId are dropped here, which lets the rest of
                // the code read ProductId.Value without checks.
                if (p.ProductId.HasValue && p.ProductId.Value > 0)
                {
                    var i = new ProductSubmitItem(p);
                    var results = new List<SubmitResult>();
                    // Every item gets one result per shop, in _shopInfos order, so 2 valid
                    // products and 3 shops give 2 items of 3 results each.
                    foreach (var s in _shopInfos)
                    {
                        results.Add(new SubmitResult(s.ShopId, s.ShopRegion));
                    }
                    i.Results = results.ToArray();
                    items.Add(i);
                }
            }
            this.Items = new System.Collections.ObjectModel.ObservableCollection<ProductSubmitItem>(items);
        }

        /// <summary>
        /// 商品提交项
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProductSubmitItem> Items { get; private set; }

        private bool _isWaiting;

        /// <summary>
        /// 是否等待
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                // Notifications are raised only on an actual change, and the same holds for
                // WaitMessage.
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;
        /// <summary>
        /// 等待消息
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// Processes items one at a time along with every result of each, including ones already
        /// marked Success, so calling it again creates new tasks for all shops.
        /// </summary>
        public void Submit()
        {
            foreach (var item in this.Items)
            {
                foreach (var res in item.Results)
                {
                    try
                    {
                        // If creating the task throws, the result is marked Fail with the
                        // exception message, and this call assigns it no TaskId.
                        res.TaskId = _productBLL.CreatePublishTask(res.ShopId, item.Product.ProductId.Value, res.ShopRegion);
                    }
                    catch (Exception ex)
                    {
                        res.Status = SubmitStatus.Fail;
                        res.Message = ex.Message;
                    }
                }

                foreach (var res in item.Results)
                {
                    // Only results with a positive TaskId are checked. A false answer from
                    // GetPublishTaskResult sets nothing, so the status stays as it was.
                    if (res.TaskId > 0)
                    {
                        try
                        {
                            if (_productBLL.GetPublishTaskResult(res.TaskId))
                            {
                                res.Status = SubmitStatus.Success;
                            }
                        }
                        catch (Exception ex)
                        {
                            res.Status = SubmitStatus.Fail;
                            res.Message = ex.Message;
                        }
                    }
                }

                // The published list is fetched again after all tasks of this item were checked.
                // Exceptions from this call and from SavePushSiteInfo are not caught here and end
                // the loop for later items.
                var pushList = _productBLL.RefreshPublishedList(item.Product.ProductId.Value);
                // fails is a deferred query, evaluated each time it is enumerated below.
                var fails = item.Results.Where(s => s.Status == SubmitStatus.Fail);
                if (fails.IsEmptyAndGreaterThanZero())
                {
                    foreach (var fail in fails)
                    {
                        // The branch is chosen again for each fail, and pushList may have been
                        // replaced by an earlier pass of this loop.
                        if (pushList.IsEmptyAndGreaterThanZero())
                        {
                            // A failed shop is added only if pushList has no entry with the same
                            // ShopId, so an existing entry for that shop is kept as it is.
                            if (!pushList.Contains(s => s.ShopId == fail.ShopId))
                            {
                                pushList.Add(new CnscProductPublishedResult
                                    {
                                        ShopId = fail.ShopId,
                                        ShopRegion = fail.ShopRegion,
                                        Message = fail.Message
                                    });
                            }
                        }
                        else
                        {
                            pushList = new List<CnscProductPublishedResult>();
                            pushList.Add(new CnscProductPublishedResult
                                {
                                    ShopId = fail.ShopId,
                                    ShopRegion = fail.ShopRegion,
                                    Message = fail.Message
                                });
                        }
                    }
                }
                // The merged list is both stored on the product and saved through SavePushSiteInfo
                // under the product id.
                item.Product.PushSites = pushList.ToArray();
                _productBLL.SavePushSiteInfo(item.Product.ProductId.Value, pushList.ToArray());
            }
        }
    }
}
