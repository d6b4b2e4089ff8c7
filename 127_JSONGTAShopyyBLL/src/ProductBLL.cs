using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.API;
using JSON.GTA.Shopyy.API.Model;
using JSON.GTA.Shopyy.DAL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Shopyy.BLL
{
    /// <summary>
    /// A Shopyy shop's products: the local list (loaded in the background when the shop's page opens), searching it,
    /// syncing from the shop, saving, publishing, copying and deleting. One instance a shop.
    /// </summary>
    public class ProductBLL : INotifyPropertyChanged
    {
        private const int PageSize = 50;
        private static readonly ConcurrentDictionary<long, ProductBLL> Instances = new ConcurrentDictionary<long, ProductBLL>();

        private readonly IProductDAL _productDAL;
        private readonly ProductAPI _productAPI = ProductAPI.Current;
        private ObservableCollection<ShopyyProductSimply> _datas;
        private ObservableCollection<ProductCategory> _usedProductCategoryList;
        private bool _isWait;
        private string _waitMessage;
        private string _searchText;
        private bool _searchByTitle = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The list is to be filtered again (a search changed).
        /// </summary>
        public event EventHandler Refresh;

        private ProductBLL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            _productDAL = DALFactory.EnsureInstance.CreateProductDAL(currentShop);
            IsWait = true;
            WaitMessage = "正在初始化产品数据，请稍后...";
            ThreadProxy.Execute(() => { Datas = new ObservableCollection<ShopyyProductSimply>(_productDAL.GetAllProSimplys()); }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
            });
        }

        public static ProductBLL CreateInstance(OnlineShop currentShop)
        {
            return Instances.GetOrAdd(currentShop.ShopId, id => new ProductBLL(currentShop));
        }

        public OnlineShop CurrentShop { get; private set; }

        public bool IsWait
        {
            get { return _isWait; }
            set { _isWait = value; OnPropertyChanged("IsWait"); }
        }

        public string WaitMessage
        {
            get { return _waitMessage; }
            set { _waitMessage = value; OnPropertyChanged("WaitMessage"); }
        }

        public ObservableCollection<ShopyyProductSimply> Datas
        {
            get { return _datas; }
            private set { _datas = value; OnPropertyChanged("Datas"); }
        }

        /// <summary>
        /// The categories the products page has shown, for picking again.
        /// </summary>
        public ObservableCollection<ProductCategory> UsedProductCategoryList
        {
            get { return _usedProductCategoryList; }
            set { _usedProductCategoryList = value; OnPropertyChanged("UsedProductCategoryList"); }
        }

        public bool HasSearch
        {
            get { return !string.IsNullOrWhiteSpace(_searchText); }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Searches the list by title or by SKU code (case ignored); an empty text shows all.
        /// </summary>
        public void Search(string searchText, bool isTitle)
        {
            _searchText = searchText?.Trim();
            _searchByTitle = isTitle;
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        public bool Filter(object value)
        {
            var product = value as ShopyyProductSimply;
            if (product == null || !HasSearch)
                return product != null;
            var text = _searchByTitle ? product.Subject : product.StoreCode;
            return text != null && text.IndexOf(_searchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public ShopyyProduct QureyLocalProductById(int localId)
        {
            return _productDAL.GetOneProductByLocalId(localId);
        }

        public IEnumerable<string> GetUsedDetailByLocalIds(int[] localIds)
        {
            return _productDAL.GetUsedDetailByLocalIds(localIds);
        }

        /// <summary>
        /// Saves the product locally, the list row with it: one with a local id, or an online id the list knows, is
        /// updated; another is added. A product with errors (title, price...) is refused when they are checked.
        /// </summary>
        public bool EnsureLocalLatest(ShopyyProduct product, bool downloadImage = true, bool isDownload = false)
        {
            if (product == null)
                throw new Exception("产品信息不能为空!");
            if (isDownload && !string.IsNullOrWhiteSpace(product.Error))
                throw new Exception(product.Error);
            if (product.ProLocalId <= 0 && product.ProductId.HasValue)
                product.ProLocalId = Datas?.FirstOrDefaultForThread(p => p.ProductId == product.ProductId)?.ProLocalId ?? 0;
            if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                product.ProductIdentity = Guid.NewGuid().ToString("N");
            product.StoreId = (int)CurrentShop.ShopId;
            product.LocalUpdateTime = DateTime.Now;
            var saved = product.ProLocalId > 0 ? _productDAL.UpdateProduct(product) : _productDAL.SaveProduct(product);
            if (saved)
                Datas?.InsertOrReplaceForThread(ShopyyProductSimply.ProductConverSimply(product), (x, y) => x.ProLocalId == y.ProLocalId);
            return saved;
        }

        /// <summary>
        /// Publishes the product: added to the shop when it has no online id, else updated; the outcome (online id and
        /// state, or Shopyy's error) is saved with it.
        /// </summary>
        public bool SingleReleaseProduct(ShopyyProduct product)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(product.Error))
                    throw new Exception(product.Error);
                if (product.ProductId.HasValue)
                {
                    if (!_productAPI.UpdateGoods(CurrentShop, product))
                        throw new Exception("产品更新失败");
                }
                else
                {
                    product.ProductId = _productAPI.AddGoods(CurrentShop, product);
                }
                product.LocalStatus = ProductLocalStatus.None;
                product.ErrorMessage = string.Empty;
                EnsureLocalLatest(product);
                return true;
            }
            catch (Exception ex)
            {
                product.LocalStatus = ProductLocalStatus.PublishFail;
                product.ErrorMessage = ex.Message;
                EnsureLocalLatest(product);
                return false;
            }
        }

        public void ReleaseProductBatch(ShopyyProductSimply[] simplys, GTATask task)
        {
            int success = 0, error = 0;
            foreach (var simply in simplys)
            {
                task.CheckIsPause();
                if (SingleReleaseProduct(QureyLocalProductById(simply.ProLocalId)))
                    success++;
                else
                    error++;
                task.Message = string.Format("正在批量发布产品...成功：{0} 失败：{1} 总共：{2}", success, error, simplys.Length);
            }
            task.Message = string.Format("批量发布完成...成功：{0} 失败：{1} 总共：{2}", success, error, simplys.Length);
        }

        /// <summary>
        /// Syncs every product of the shop in a background job (one at a time); isCover overwrites local edits.
        /// </summary>
        public GTATask DownloadProduct(bool isCover)
        {
            var task = new GTATask(string.Format("{0}同步全部产品", CurrentShop.Nickname), new Action<bool, GTATask>(DownloadAll), true, true, isCover);
            TaskEngine.AddTask(task);
            return task;
        }

        public void DownloadAll(bool isCover, GTATask task)
        {
            int success = 0, error = 0, page = 1;
            List<ShopyyProduct> products;
            do
            {
                List<long> failed;
                try
                {
                    products = _productAPI.GetShopyyProductInfo(CurrentShop, new ShopyyProductList { page_no = page++, page_size = PageSize }, out failed);
                }
                catch (Exception e) when (JObject.Parse(e.Message).Value<string>("count") == "0")
                {
                    break; // an empty shop, or the page after a full last page, holds nothing, which the API answers as an error
                }
                error += failed.Count;
                foreach (var product in products)
                {
                    task.CheckIsPause();
                    if (SaveDownloaded(product, isCover))
                        success++;
                    else
                        error++;
                    task.Message = string.Format("正在同步所有产品...成功数量：{0} 失败数量：{1}", success, error);
                }
            } while (products.Count >= PageSize);
            task.Message = string.Format("产品同步完成...成功数量：{0} 失败数量：{1}", success, error);
        }

        public void DownloadByProductIds(long[] productIds, GTATask task)
        {
            int success = 0, error = 0;
            foreach (var id in productIds)
            {
                task.CheckIsPause();
                List<long> failed;
                var product = _productAPI.GetShopyyProductInfo(CurrentShop, new ShopyyProductList { id = id }, out failed).FirstOrDefault();
                if (product != null && SaveDownloaded(product, true))
                    success++;
                else
                    error++;
                task.Message = string.Format("正在同步产品...成功数量：{0} 失败数量：{1}", success, error);
            }
            task.Message = string.Format("产品同步完成...成功数量：{0} 失败数量：{1}", success, error);
        }

        /// <summary>
        /// Syncs the selected products that are online; local ones are skipped.
        /// </summary>
        public void DownloadSelectProductByProSimply(ShopyyProductSimply[] simplys, GTATask task)
        {
            DownloadByProductIds(simplys.Where(s => s.ProductId.HasValue).Select(s => s.ProductId.Value).ToArray(), task);
        }

        /// <summary>
        /// Brings the product's online state down over the local one.
        /// </summary>
        public ShopyyProduct DownloadProduct(ShopyyProduct product)
        {
            if (!product.ProductId.HasValue)
                throw new Exception("本地产品无法进行同步!");
            List<long> failed;
            var online = _productAPI.GetShopyyProductInfo(CurrentShop, new ShopyyProductList { id = product.ProductId }, out failed).FirstOrDefault();
            if (online == null)
                throw new Exception("未找到线上产品");
            online.ProLocalId = product.ProLocalId;
            online.ProductIdentity = product.ProductIdentity;
            SaveDownloaded(online, true);
            return online;
        }

        /// <summary>
        /// A downloaded product replaces the local one of its online id (isCover), or only its online state otherwise.
        /// </summary>
        private bool SaveDownloaded(ShopyyProduct product, bool isCover)
        {
            try
            {
                var local = Datas?.FirstOrDefaultForThread(p => p.ProductId == product.ProductId);
                if (local != null)
                {
                    product.ProLocalId = local.ProLocalId;
                    product.ProductIdentity = local.ProductIdentity;
                    if (!isCover)
                    {
                        var kept = QureyLocalProductById(local.ProLocalId);
                        kept.RackStatus = product.RackStatus;
                        kept.ModifyTime = product.ModifyTime;
                        product = kept;
                    }
                }
                product.LocalStatus = ProductLocalStatus.None;
                return EnsureLocalLatest(product);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The product as it was last saved.
        /// </summary>
        public ShopyyProduct ResetProduct(int localId)
        {
            return QureyLocalProductById(localId);
        }

        /// <summary>
        /// Copies the product as a new local draft, without its online id.
        /// </summary>
        public bool SaveAsProduct(int localId)
        {
            var product = QureyLocalProductById(localId);
            product.ProLocalId = 0;
            product.ProductId = null;
            product.ProductIdentity = null;
            product.RackStatus = null;
            product.LocalStatus = ProductLocalStatus.Draft;
            return EnsureLocalLatest(product);
        }

        /// <summary>
        /// Puts a moved product into another shop's draft box (its own data layer).
        /// </summary>
        public bool SaveDraftBoxByShop(ShopyyProduct product, IProductDAL productDAL)
        {
            try
            {
                product.ProLocalId = 0;
                product.ProductId = null;
                product.RackStatus = null;
                product.LocalStatus = ProductLocalStatus.Draft;
                product.ProductIdentity = Guid.NewGuid().ToString("N");
                return productDAL.SaveProduct(product);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the products from this computer (the shop keeps its own).
        /// </summary>
        public bool DeleteProduct(ShopyyProductSimply[] simplys)
        {
            var ids = simplys.Select(s => s.ProLocalId).ToArray();
            if (!_productDAL.DeleteProduct(ids))
                return false;
            foreach (var simply in simplys)
                Datas?.RemoveForThread(simply);
            return true;
        }

        /// <summary>
        /// Moved products as captured ones, for the capture window: id, title, pictures, detail, price and SKU.
        /// </summary>
        public CaptureProduct[] ProductConvers(PMSProduct[] products, OnlineShop sourceShop)
        {
            return products.Select(p => new CaptureProduct
            {
                ProductID = string.IsNullOrWhiteSpace(p.OnlineProductId) ? p.ProductIdentity : p.OnlineProductId,
                Subject = p.Subject,
                ProductImg = p.Images ?? (string.IsNullOrWhiteSpace(p.Image) ? new string[0] : new[] { p.Image }),
                ProductDeteil = p.Detail,
                ProductPrice = p.Price.GetValueOrDefault(),
                ParentSku = p.Sku
            }).ToArray();
        }
    }
}
