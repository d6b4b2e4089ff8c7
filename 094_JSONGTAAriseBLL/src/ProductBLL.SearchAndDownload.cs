/*
 * Keeps the product list's left-hand search tree, search filter and local product store in step
 * with the marketplace. Changes to the product collection adjust per-node counts in SearchRoot,
 * and then the same event is passed on to CollectionChanged listeners. Search and
 * SelectedSearchItem store the filter state and raise Refresh. The download methods run inside
 * GTATask jobs: they page through the marketplace API, save each product through
 * SaveOrUpdateLocalProduct, read Datas through the UI SynchronizationContext, and finish by
 * calling SelectRepeatProducts. The save methods validate a product, or reset its identity, before
 * writing it locally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.BLL
{
    /// <summary>
    /// 产品业务类
    /// </summary>
    public partial class ProductBLL : NotifyPropertyBase
    {
        #region 事件
        /// <summary>
        /// Keeps the search-tree counts in line with the change. Added items are counted up and
        /// removed items counted down. Move and Replace first take the old items off and then add
        /// the new ones, so the totals stay balanced.
        /// </summary>
        private void SummaryProducts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CountBatchCalc(e.NewItems, true);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CountBatchCalc(e.OldItems, false);
                    break;
                case NotifyCollectionChangedAction.Move:
                    CountBatchCalc(e.OldItems, false);
                    CountBatchCalc(e.NewItems, true);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CountBatchCalc(e.OldItems, false);
                    CountBatchCalc(e.NewItems, true);
                    break;
                // A Reset event carries no item lists, so every count is cleared and rebuilt from
                // the full Datas collection.
                case NotifyCollectionChangedAction.Reset:
                    IninCount();
                    break;
                default:
                    break;
            }
            // The event is forwarded only after the counts are updated, so handlers that read
            // SearchRoot already see the new totals.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
        /// <summary>
        /// 处理Datas的CollectionChanged
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        #endregion
        #region 产品根据规则计数
        /// <summary>
        /// Zeroes every counter in the tree first; recounting without the clear would add Datas on
        /// top of the old totals.
        /// </summary>
        private void IninCount()
        {
            SearchRoot.CountClear();
            CountBatchCalc(Datas);
        }

        private void CountBatchCalc(System.Collections.IEnumerable items, bool isAdd = true)
        {
            CountBatchCalc(SearchRoot, items, isAdd);
        }

        /// <summary>
        /// 计数
        /// </summary>
        /// <param name="searchItem"></param>
        /// <param name="items"></param>
        /// <param name="isAdd"></param>
        private void CountBatchCalc(SearchItem searchItem, System.Collections.IEnumerable items, bool isAdd = true)
        {
            // Change events that carry no item list, such as a Reset, leave the counts unchanged.
            if (items == null) return;
            foreach (var item in items)
            {
                // Each item goes to CountCalc through an "as" cast, so an item that is not an
                // AriseProductSimply arrives there as null.
                searchItem.CountCalc(item as AriseProductSimply, isAdd);
            }
        }
        #endregion

        #region 左侧搜索树
        /// <summary>
        /// Builds a fresh tree for the shop and selects the first child of the root's third child
        /// node. The root therefore needs at least three children, and that third child needs at
        /// least one child of its own.
        /// </summary>
        private void InitSearchRoot(OnlineShop currentShop)
        {
            _searchRoot = ProductSearchItem.CreateRootSearchItem(currentShop);
            // The assignment goes through the property setter, so it also clears any active search
            // and raises Refresh.
            SelectedSearchItem = _searchRoot.ChildNodes[2].ChildNodes[0];
        }

        public ProductSearchItem SearchRoot
        {
            get { return _searchRoot; }
        }
        public SearchItem SelectedSearchItem
        {
            get { return _selectedSearchItem; }
            // A null value keeps the previous selection, but the search is still reset and
            // PropertyChanged is still raised.
            set
            {
                if (value != null)
                {
                    _selectedSearchItem = value;
                    if (!_selectedSearchItem.IsSelected)
                    {
                        _selectedSearchItem.IsSelected = true;
                    }
                }

                // Changing the node clears the text filter: an empty search text sets HasSearch to
                // false and raises Refresh.
                Search(string.Empty, 0);
                OnPropertyChanged("SelectedSearchItem");
            }
        }
        /// <summary>
        /// 是否在搜索中
        /// </summary>
        public bool HasSearch
        {
            get { return _hasSearch; }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="searchText">搜索值以分号分开</param>
        /// <param name="isSingle">0:表示产品过滤，1：表示单品过滤</param>
        /// <param name="isPrecise">是否精准查询</param>
        public void Search(string searchText, int isSingle, bool isPrecise = false)
        {
            // Whitespace-only text turns the filter off. The earlier keys, ids and mode flags stay
            // in their fields, but HasSearch becomes false.
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                _isSingle = isSingle;
                _isPrecise = isPrecise;
                // Splits on both the ASCII comma and the full-width comma. For example, "123,
                // abc，456" gives the keys "123", " abc" and "456". The keys are stored untrimmed.
                var keys = searchText.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                _searchKeys = keys;
                var ids = new List<long>();
                foreach (var key in keys)
                {
                    long keyId;
                    // Only keys that parse as numbers after trimming become ids. In the example
                    // above, the ids are 123 and 456, and "abc" still takes part as a text key.
                    if (long.TryParse(key.Trim(), out keyId))
                        ids.Add(keyId);
                }

                _searchIds = ids.ToArray();
                _hasSearch = true;
            }
            else
                _hasSearch = false;

            // Listeners are told in every case, whether the filter was set or cleared.
            OnRefresh();
        }


        public IEnumerable<string> GetUsedDetailByLocalIds(int[] localIds)
        {
            return _productDAL.GetOneProduct(localIds);
        }

        public event EventHandler Refresh;
        /// <summary>
        /// 改变搜索条件触发刷新事件
        /// </summary>
        protected void OnRefresh()
        {
            if (Refresh != null)
            {
                Refresh(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// The local copy of a marketplace product, or null when there is none.
        /// </summary>
        public AriseProduct GetLocalProductByOnlineId(long productId)
        {
            // The current MarkBLL items are passed along with the online id so the DAL can attach
            // them to the loaded product.
            return _productDAL.GetProductByOnlineIDForDAL(productId, MarkBLL.Instance.Items.ToArray());
        }

        /// <summary>
        /// 通过本地Id查询本地产品
        /// </summary>
        /// <param name="localId">本地Id</param>
        /// <returns></returns>
        public AriseProduct QureyLocalProductById(int localId)
        {
            var product = _productDAL.GetOneProduct(localId, MarkBLL.Instance.Items.ToArray());

            // Capture-mapping data is attached only when a local record was found. A missing id
            // returns null without touching the mapping store.
            if (product != null) product.CaptureMappingInfo = CaptureMappingFileBLL.GetMappingModel(CurrentShop, localId);

            return product;
        }
        #region 同步产品 下载产品
        /// <summary>
        /// 同步全部产品
        /// </summary>
        /// <returns>同步任务</returns>
        public GTATask DownloadProduct(bool isConver, ProductOnlineStatus? onlineStatus)
        {
            // IsDownloadProductIng allows one full sync at a time. It is set here and cleared only
            // by Task_TaskCompleted, so a second request in the meantime shows a message and
            // returns null.
            if (!IsDownloadProductIng)
            {

                IsDownloadProductIng = true;
                var task = new GTATask(string.Format(Lang.SyncAllProducts, CurrentShop), new Action<bool, ProductOnlineStatus?, GTATask>(DownloadAll), true, true, isConver, onlineStatus);

                TaskEngine.AddTask(task);

                // This subscription is the only thing that resets the in-progress flag once the
                // queued task ends.
                task.TaskCompleted += Task_TaskCompleted;
                return task;
            }
            else {
                UserInterfaceFactory.Message.ShowMessage("正在同步产品，不可重复操作！");
            }
            return null;
        }


        /// <summary>
        /// Runs when the full-sync task finishes and reopens DownloadProduct for another run.
        /// </summary>
        private void Task_TaskCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            IsDownloadProductIng = false;
        }

        /// <summary>
        /// 同步全部产品
        /// </summary>
        /// <param name="isCover">更新本地已存在的产品</param>
        /// <param name="onlineStatus">产品在线状态</param>
        /// <param name="task"></param>
        public void DownloadAll(bool isCover, ProductOnlineStatus? onlineStatus, GTATask task)
        {
            // A given status becomes a one-element array; it is converted through ToEmun with
            // onSelling as its fallback. No status becomes an empty array, which NewDownloadAll
            // treats as "all four default statuses".
            if (onlineStatus != null)
            {
                var onlineStatusEmun = onlineStatus.ToEmun(ProductOnlineStatus.onSelling);

                NewDownloadAll(isCover, new ProductOnlineStatus[] { onlineStatusEmun }, task);
            }
            else
            {
                NewDownloadAll(isCover, new ProductOnlineStatus[] { }, task);
            }
        }


        /// <summary>
        /// 本地是否已存在指定的产品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        private bool IsExistUpdatedProduct(long productId)
        {
            // True only when a local row has the same online id and a LocalStatu other than None,
            // meaning it has local changes. Without isCover, such rows are never overwritten by
            // the download.
            return Datas.Contains(p => p.LocalStatu != ProductLocalStatus.None && p.ProductId == productId);
        }

        /// <summary>
        /// Lists the online ids of local products that the sync should expect to see. Rows without
        /// an online id are skipped, and only the first requested status is used as a filter.
        /// </summary>
        private List<long> FindProductIds(ProductOnlineStatus[] onlineStatus)
        {
            ProductOnlineStatus? productOnlineStatus = null;
            if (onlineStatus != null && onlineStatus.Any())
                productOnlineStatus = onlineStatus.FirstOrDefault();

            var productIds = new List<long>();
            foreach (var data in Datas)
            {
                if (data.ProductId.HasValue == false) continue;

                // With no status requested, every row that has an online id is included.
                if (productOnlineStatus.HasValue)
                    if (productOnlineStatus != data.ProductStatus) continue;

                productIds.Add(data.ProductId.Value);
            }
            return productIds;
        }
        /// <summary>
        /// Runs a full sync in two steps. Step 1 pages through the marketplace listing for each
        /// status and saves the products. Each listed id is struck off the list of locally known
        /// ids. Step 2 fetches the ids left over, which are local products that did not appear in
        /// any listing, one by one. Totals, failures and products gone from the marketplace are
        /// reported through task.Message.
        /// </summary>
        public void NewDownloadAll(bool isCover, ProductOnlineStatus[] onlineStatus, GTATask task)
        {
            var downdComplateTes = new List<AriseProduct>();
            int sucessCount = 0;
            int failureCount = 0;
            int deleteCount = 0;
            // Datas is read through the UI SynchronizationContext, because this method runs on the
            // task's worker thread.
            var productIds = SynchronizationContextExt.Send<ProductOnlineStatus[], List<long>>(AppContext.asyncOperation.SynchronizationContext, FindProductIds, onlineStatus);

            var onlineStats = new[]{
                    ProductOnlineStatus.onSelling,
                    ProductOnlineStatus.forSale,
                    ProductOnlineStatus.auditNotPassed,
                    ProductOnlineStatus.soldOut
                };
            // A caller-supplied status list replaces the four default statuses.
            if (onlineStatus != null && onlineStatus.Any())
                onlineStats = onlineStatus;

            var failureList = new System.Collections.ObjectModel.ObservableCollection<FailureDetailsEntity>();
            var total = 0;

            foreach (var status in onlineStats)
            {
                var totalPage = 0;
                // Starts at 1 so the first page is always requested. After each page the loop
                // bound is recomputed from the total the API reports, and the for condition
                // re-reads it on every pass.
                var pageSize = 1;
                var pageIndex = 1;
                for (var i = 1; i <= pageSize; i++)
                {
                    task.CheckIsPause();
                    if (i == 1)
                        task.Message = $"第1/2步，正在获取“{status.GetDisplayName()}”状态下的产品……";

                    var products = _productAPI.ProductList(i, out totalPage, PageSize, status, null, failureList);
                    if (products.Any())
                    {

                        foreach (var product in products)
                        {
                            task.Message = string.Format($"第1/2步，正在获取“{status.GetDisplayName()}”状态下的产品……(第{pageIndex++}，共{totalPage}个产品)");

                            total += 1;
                            // With isCover false, products that have local changes are skipped.
                            // They are still struck off productIds below, so step 2 does not fetch
                            // them again.
                            if (isCover || SynchronizationContextExt.Send<long, bool>(AppContext.asyncOperation.SynchronizationContext, IsExistUpdatedProduct, product.ProductId.Value) == false)
                            {
                                SaveOrUpdateLocalProduct(product, isCover, false);
                                downdComplateTes.Add(product);
                            }

                            // Whatever is left in productIds after step 1 was not found in any
                            // listing.
                            productIds.Remove(product.ProductId.Value);
                        }
                    }
                    // This is a ceiling division. For example, a reported total of 45 with a
                    // PageSize of 20 gives (45 + 19) / 20 = 3 pages. A total of 0 gives 0, which
                    // ends the loop after the first request.
                    pageSize = (totalPage + PageSize - 1) / PageSize;
                }
            }

            // Failures from the listing calls in step 1 become the starting failure count for step
            // 2.
            failureCount = failureList.Count();

            var normalMsg = string.Empty;

            if (productIds.Any())
            {

                for (int i = 0; i < productIds.Count; i++)
                {
                    total += 1;
                    task.CheckIsPause();
                    task.Message = string.Format("第2/2步，正在更新产品……(第{0}/{1}个)\r\n成功：{2}个，失败：{3}个{4}",
                       i + 1, productIds.Count, sucessCount, failureCount, normalMsg);

                    try
                    {
                        var productId = productIds[i];
                        // A false return means the product has local changes and isCover is false.
                        // It is recorded as a failure with the reason "接口同步失败".
                        if (DownloadSingle(productId, isCover))
                        {
                            sucessCount += 1;
                        }
                        else
                        {
                            failureCount += 1;
                            failureList.Add(new FailureDetailsEntity(productIds[i], "接口同步失败", CurrentShop));
                        }
                    }
                    catch (AliApiException aliEx)
                    {
                        // A "Product does not exist" error is counted as deleted on the
                        // marketplace rather than as a failure.
                        if (aliEx.ErrorMessage.IndexOf("Product does not exist") > -1)
                        {
                            deleteCount += 1;
                        }
                        else
                        {
                            failureCount += 1;
                            failureList.Add(new FailureDetailsEntity(productIds[i], aliEx.ErrorMessage, CurrentShop));
                        }
                    }

                    // The deleted-product note is rebuilt after each id, so the progress line and
                    // the final message show the running count.
                    if (deleteCount > 0)
                    {
                        normalMsg = string.Format("，后台已不存在产品{0}个，将移至回收站", deleteCount);
                    }

                }
            }

            // The failure list goes to task.Data only when there is at least one entry. The total
            // covers products counted in both steps.
            if (failureList.Any())
            {
                task.Data = failureList;
                task.Message = string.Format("产品同步已完成，共同步产品{0}个，同步失败{1}个{2}。", total, failureCount, normalMsg);
            }
            else
            {
                task.Message = string.Format("产品同步已完成，共同步产品{0}个{1}。", total, normalMsg);
            }

            //同步后选择重复数据
            ThreadProxy.Execute(SelectRepeatProducts, null);
        }

        /// <summary>
        /// 单个下载产品
        /// </summary>
        /// <param name="productId">产品Ｉｄ</param>
        /// <param name="isCover">本地存在是否更新</param>
        private bool DownloadSingle(long productId, bool isCover)
        {
            // Applies the same skip rule as step 1 of NewDownloadAll before fetching. The overload
            // it calls throws on API errors, so true only means the fetch was attempted and did
            // not throw.
            if (isCover || SynchronizationContextExt.Send<long, bool>(AppContext.asyncOperation.SynchronizationContext, IsExistUpdatedProduct, productId) == false)
            {
                DownloadSingle(productId);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 同步选择的产品
        /// </summary>
        /// <param name="selectedProducts">选择的产品</param>
        /// <param name="task"></param>
        public void DownloadSelect(AriseProductSimply[] selectedProducts, GTATask task)
        {
            // A null task is allowed here, and then no progress is reported. Each product is
            // synced on its own, and a failure does not stop the rest.
            if (selectedProducts == null) return;
            var failedProducts = new List<long>();
            foreach (var product in selectedProducts)
            {
                if (task != null)
                {
                    task.CheckIsPause();
                    task.Message = string.Format("同步产品{0}", product.Subject);
                }
                try
                {
                    // Any exception counts as a failure. A product without an online id fails at
                    // .Value, and because of the HasValue check below it is not added to the
                    // failed list.
                    DownloadSingle(product.ProductId.Value);
                }
                catch
                {
                    if (product.ProductId.HasValue)
                        failedProducts.Add(product.ProductId.Value);
                }
            }

            SelectRepeatProducts();

            var msg = failedProducts.Any()
                ? (Environment.NewLine + "失败产品ID：" + string.Join(",", failedProducts))
                : string.Empty;
            if (task != null)
                task.Message = string.Format("同步完成 失败{0}个 {1}", failedProducts.Count, msg);

        }

        /// <summary>
        /// 单个下载产品
        /// </summary>
        /// <param name="productId">产品Ｉｄ</param>
        public AriseProduct DownloadSingle(long productId)
        {
            // Ids of zero or below are rejected before any API call.
            if (productId <= 0)
            {
                throw new ArgumentOutOfRangeException("productId");
            }
            try
            {
                var product = _productAPI.GetProductInfo(productId);
                SaveOrUpdateLocalProduct(product, true, false);

                return product;
            }
            catch (Exception aliEx)
            {
                // When the marketplace reports "Product not found", the local copy is unlinked
                // instead of the error being passed on. Its online id and status are cleared, its
                // state is set to removed, and it is saved. That copy is then returned. Any other
                // error is rethrown.
                if (aliEx.Message.Contains("Product not found"))
                {
                    // The row is looked up in Datas by online id to get its local id, and the full
                    // product is then reloaded from local storage.
                    var selectedProduct = Datas.FirstOrDefaultForThread(s => s.ProductId == productId);
                    var product = QureyLocalProductById(selectedProduct.ProLocalId);
                    product.ProductId = null;
                    product.LocalState = ProductLocalStatus.removed;
                    product.ProductStatus = null;
                    SaveOrUpdateLocalProduct(product, true, false);

                    return product;
                }
                throw aliEx;
            }
        }
        /// <summary>
        /// 根据指定的产品获取详情
        /// </summary>
        /// <param name="productIds"></param>
        public void DownloadByProductIds(long[] productIds)
        {
            // Queues the sync as a background task. The task runs the overload below with the same
            // ids.
            var task = new GTATask("同步指定的产品", new Action<long[], GTATask>(DownloadByProductIds), true, true, productIds);
            TaskEngine.AddTask(task);
        }
        /// <summary>
        /// 根据指定的产品获取详情
        /// </summary>
        /// <param name="productIds"></param>
        /// <param name="task"></param>
        public void DownloadByProductIds(long[] productIds, GTATask task)
        {
            if (productIds != null)
            {
                var failures = new ObservableCollection<FailureDetailsEntity>();
                foreach (var id in productIds)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        // Progress uses the position of the first matching id, so a repeated id
                        // shows the same number each time.
                        task.Message = string.Format("当前进度{0}/{1},{2}", productIds.IndexOf(id) + 1, productIds.Length, string.Format("同步产品{0}", id));
                    }
                    // Image-saving errors are ignored and count as success. API errors show a
                    // message and are recorded as failures. Any other exception escapes and ends
                    // the loop.
                    try
                    {
                        DownloadSingle(id);
                    }
                    catch (SaveProductImagesErrorException)
                    {
                    }
                    catch (AliApiException aliEx)
                    {
                        UserInterfaceFactory.Message.ShowMessage("同步产品失败", $"{id}:{aliEx.Message}");
                        failures.Add(new FailureDetailsEntity(id, aliEx.Message, CurrentShop));
                    }
                }

                // Runs once after the whole batch, even when every id failed.
                SelectRepeatProducts();

                if (task != null)
                {
                    if (failures.Count < 1)
                    {
                        task.Message = "同步完成";
                    }
                    else
                    {
                        task.Data = failures;
                        // Success is the number of ids minus the recorded failures. Image errors
                        // are ignored, so they count as successes.
                        task.Message = string.Format("同步执行完成，同步产品数量[{0}] 成功[{1}]/失败[{2}]", productIds.Length, productIds.Length - failures.Count, failures.Count);
                    }
                }
            }
        }

        #endregion

        #region 营销图
        /// <summary>
        /// 更新营销图
        /// </summary>
        /// <param name="proLocalId"></param>
        /// <param name="productIdentity"></param>
        /// <param name="minPrice"></param>
        /// <param name="ariseMarketImageInfos"></param>
        public void UpdateBatchMarktering(int proLocalId, string productIdentity, double minPrice,AriseMarketImageInfo[] ariseMarketImageInfos)
        {

            // The product's image folder is created first, so SaveImageFrom can write into its
            // MImg subfolder.
            var imgPath = GetProductImagePath(productIdentity);
            if (!Directory.Exists(imgPath))
            {
                Directory.CreateDirectory(imgPath);
            }

            var _imageWaterMark = ImageWaterMark.EnsureInstance(CurrentShop);

            // The same IsEmptyAndGreaterThanZero check is used in Validation to require at least
            // one main image. When it fails, the array goes to the DAL unchanged.
            if (ariseMarketImageInfos.IsEmptyAndGreaterThanZero())
            {
                var mImgPath = Path.Combine(imgPath, "MImg");
                if (!Directory.Exists(mImgPath))
                {
                    Directory.CreateDirectory(mImgPath);
                }
                var marketImageInfos = new List<AriseMarketImageInfo>();

                for (int i = 0; i < ariseMarketImageInfos.Length; i++)
                {
                    // Entries with a URL are saved locally as MImg{n}_ files, numbered from 1 by
                    // position, and are passed the watermark and minPrice. Entries without a URL
                    // keep only their ImageType, and null entries become empty objects. Every slot
                    // is kept, so the result has the same length and order as the input.
                    if (!string.IsNullOrWhiteSpace(ariseMarketImageInfos[i]?.Url))
                        marketImageInfos.Add(new AriseMarketImageInfo
                        {
                            ImageType = ariseMarketImageInfos[i].ImageType,
                            Url = SaveImageFrom(ariseMarketImageInfos[i].Url, $"MImg{i + 1}_", mImgPath, false, _imageWaterMark, "营销图", minPrice)
                        });
                    else
                        marketImageInfos.Add(ariseMarketImageInfos[i] == null ? new AriseMarketImageInfo() : new AriseMarketImageInfo
                        {
                            ImageType = ariseMarketImageInfos[i].ImageType
                        });
                }
                // The saved local paths replace the incoming URLs before the DAL update.
                ariseMarketImageInfos = marketImageInfos.ToArray();

            }
            _productDAL.UpdateBatchMarktering(proLocalId, ariseMarketImageInfos);
        }
        #endregion

        #region 保存
        /// <summary>
        /// 确保是最新(服务器)的
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isConver"></param>
        /// <param name="isVerifierError"></param>
        /// <returns></returns>
        public bool EnsureLocalLatest(AriseProduct product, bool isConver = true, bool isVerifierError = true)
        {
            try
            {
                // Validation throws on any error, so this block only runs for a valid product. A
                // Draft becomes None, and an unchanged product that already has an online id
                // becomes Changed. With isVerifierError false, the state is left exactly as the
                // caller set it.
                if (isVerifierError && Validation(product))
                {
                    if (product.LocalState == ProductLocalStatus.Draft)
                    {
                        product.LocalState = ProductLocalStatus.None;
                    }
                    else if (product.LocalState == ProductLocalStatus.None)
                    {
                        if (product.ProductId.HasValue)
                            product.LocalState = ProductLocalStatus.Changed;
                    }
                }
                // Without conversion, the online id is cleared, so the save no longer refers to
                // the marketplace product.
                if (!isConver)
                {
                    product.ProductId = null;
                }

                // The subject for the product's locale is merged into SubjectList before saving.
                product.SubjectList = AriseProduct.SetSubject(product.SubjectList, product.Subject, product.LocaleType);
                return SaveOrUpdateLocalProduct(product, isConver, false);
            }
            catch (Exception ex)
            {
                // Any failure, including the joined validation messages, is rethrown as a plain
                // Exception that carries only the message text.
                throw new Exception(ex.Message);
            }
        }
        private bool Validation(AriseProduct info)
        {
            if (info == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            var errors = new List<string>();

            // The category must exist locally and be a leaf. A missing category has its own
            // message asking for a category refresh.
            var catgorys = ProductCategoryBLL.SelectCategory(new long[] { info.CategoryId });
            if (catgorys.IsEmptyAndGreaterThanZero())
            {
                if (!catgorys.First().Leaf)
                {
                    errors.Add("该类目无效，重新选择新的类目！");
                }
            }
            else
            {
                errors.Add("该类目无效，请刷新类目后，重新选择新的类目！");
            }

            if (!string.IsNullOrWhiteSpace(info.Error))
            {
                errors.Add(info.Error);
            }

            // Each SKU's own errors are split into lines. Duplicate non-blank SKU codes are
            // flagged, and SKU image counts are compared across SKUs.
            if (info.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                var skuCodes = new List<string>();
                List<int> counts = new List<int>();
                foreach (var sku in info.ProductSkuInfos)
                {
                    if (!string.IsNullOrWhiteSpace(sku.Error))
                    {
                        errors.AddRange(sku.Error.SplitExt("\r\n"));
                    }
                    if (!string.IsNullOrWhiteSpace(sku.SkuCode))
                    {
                        if (skuCodes.Contains(sku.SkuCode))
                        {
                            errors.Add("商品编码:" + sku.SkuCode + " 不能重复");
                        }
                        else
                        {
                            skuCodes.Add(sku.SkuCode);
                        }
                    }

                    // The first SKU sets the expected image count. A later SKU whose count matches
                    // no recorded count is flagged and skipped, so its count is not added. For
                    // example, counts of 3, 3 and 2 flag only the third SKU.
                    if (counts.IsEmptyAndGreaterThanZero() && !counts.Contains(sku.SkuImages?.Count() ?? 0))
                    {
                        errors.Add("Sku图片数量不一致"); continue;
                    }
                    counts.Add(sku.SkuImages?.Count() ?? 0);
                }
            }
            // Only the detail for the product's own LocaleType is checked. A missing detail fails
            // just like a blank one.
            var detail = info.Details.FirstOrDefault(o => o.Locale == info.LocaleType);
            if (string.IsNullOrWhiteSpace(detail?.WebDetail?.Trim()))
            {
                errors.Add("详情描述不能为空");
            }

            if (string.IsNullOrWhiteSpace(info.HsCode?.HsCode))
                errors.Add("海关描述不能为空");

            // Null or blank image URIs are ignored in the duplicate check. Only non-blank URIs
            // that appear twice are reported.
            if (!info.Images.IsEmptyAndGreaterThanZero())
            {
                errors.Add("主图不能为空");
            }
            else
            {
                var imageUrls = new List<string>();
                foreach (var image in info.Images)
                {

                    if (image == null)
                        continue;
                    if (string.IsNullOrWhiteSpace(image.ImageUri))
                        continue;
                    if (imageUrls.Contains(image.ImageUri))
                    {
                        errors.Add("主图链接：" + image.ImageUri + " 重复");
                    }
                    else
                    {
                        imageUrls.Add(image.ImageUri);
                    }
                }
            }

            // All errors are collected before throwing, and repeats are removed. The method never
            // returns false: it either throws or returns true.
            if (errors.IsEmptyAndGreaterThanZero())
            {
                throw new Exception(string.Join("\r\n", errors.Distinct()));
            }
            return true;
        }
        /// <summary>
        /// 另存为产品
        /// </summary>
        /// <param name="Product"></param>
        /// <returns></returns>
        public bool SaveAsProduct(AriseProduct Product)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Product.Error))
                {
                    throw new Exception(Product.Error);
                }
                // A copy is saved rather than the instance passed in. Its local id, online id,
                // status and identity are cleared, and its state is reset to None, so the copy is
                // stored as a new, unlinked local product.
                var product = Product.Clone();
                product.ProLocalId = 0;
                product.ProductId = null;
                product.ProductStatus = null;
                product.ProductIdentity = null;
                product.LocalState = ProductLocalStatus.None;
                return SaveOrUpdateLocalProduct(product, true, false);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {
                // Duplicate selection runs in the finally block, so it happens even when the save
                // throws.
                SelectRepeatProducts();
            }
        }
        /// <summary>
        /// 保存草稿
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool SaveDraft(AriseProduct product)
        {
            try
            {
                // The product is saved with validation turned off, so an incomplete draft is saved
                // without error and keeps the Draft state.
                product.LocalState = ProductLocalStatus.Draft;
                return EnsureLocalLatest(product, true, false);
            }
            finally
            {
                SelectRepeatProducts();
            }
        }

        /// <summary>
        /// 保存捕获数据映射文件
        /// </summary>
        /// <param name="product"></param>
        public void SaveMappingFile(AriseProduct product)
        {
            // Mapping data is kept only for a product that is already stored locally, has no
            // online id yet and carries mapping info. In any other case, the in-memory info is
            // cleared and the stored file for that local id is deleted.
            if (product.ProLocalId <= 0 || product.ProductId.HasValue || product.CaptureMappingInfo == null)
            {
                product.CaptureMappingInfo = null;

                CaptureMappingFileBLL.DeleteMappingFile(CurrentShop, product.ProLocalId);

                return;
            }

            CaptureMappingFileBLL.SaveMappingFile(CurrentShop, product.ProLocalId, product.CaptureMappingInfo);
        }
        #endregion
    }
}
