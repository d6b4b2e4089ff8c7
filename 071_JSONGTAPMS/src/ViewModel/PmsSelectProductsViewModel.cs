using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.PMS.ProductConvert;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JSON.GTA.PMS.ViewModel
{
    /// <summary>
    /// The product list of PmsSelectProducts: the source shop's products in the library's form
    /// (PMSProduct), their search, and the move into the current shop.
    /// </summary>
    public class PmsSelectProductsViewModel
    {
        private readonly PMSDelegate.GetProductInfos _progress;
        private string[] _searchTerms = new string[0];

        public PmsSelectProductsViewModel(OnlineShop selectShop, OnlineShop currentShop, PMSDelegate.ImportProduct saveProductDelegate, PMSDelegate.GetProductInfos progress)
        {
            SelectShop = selectShop;
            CurrentShop = currentShop;
            SaveProductDelegate = saveProductDelegate;
            _progress = progress;
        }

        /// <summary>The shop the products come from.</summary>
        public OnlineShop SelectShop { get; private set; }

        /// <summary>The shop the products are moved into.</summary>
        public OnlineShop CurrentShop { get; private set; }

        public PMSDelegate.ImportProduct SaveProductDelegate { get; private set; }

        public ObservableCollection<PMSProduct> Datas { get; set; }

        /// <summary>Raised when the list must be filtered again.</summary>
        public event EventHandler Refresh;

        /// <summary>What the search matches: 0 product ID, 1 title, 2 SKU.</summary>
        public int SelectedIndex { get; set; }

        public bool HasSearch { get { return _searchTerms.Length > 0; } }

        public bool IsDirectImport { get; private set; } = true;

        public void SetIsDirectImport(bool isDirectImport)
        {
            IsDirectImport = isDirectImport;
        }

        /// <summary>
        /// Reads the source shop's products through its platform's shop controller and converts
        /// them to library products; false when the shop has none.
        /// </summary>
        public bool GetProductInfos()
        {
            var products = LoadShopContrller(SelectShop.ShopType).GetProducts(SelectShop);
            if (products == null)
                return false;
            var converted = new List<PMSProduct>();
            foreach (var product in products)
            {
                converted.Add(product.ConvertToPMS());
                _progress?.Invoke(string.Format("正在加载 {0} 店铺的产品...已读取 {1}/{2}", SelectShop.Nickname, converted.Count, products.Length));
            }
            // A new list: the page binds it only once this job is done.
            Datas = new ObservableCollection<PMSProduct>(converted);
            return true;
        }

        /// <summary>
        /// The platform plug-in's shop controller (JSON.GTA.X.XShopContrller.Current in
        /// JSON.GTA.X.dll beside the program); a missing plug-in throws with its file name.
        /// </summary>
        internal static IShopContrller LoadShopContrller(ShopType shopType)
        {
            var name = shopType.ToString();
            var file = Path.Combine(AppUtility.ExecPath, "JSON.GTA." + name + ".dll");
            if (!File.Exists(file))
                throw new FileNotFoundException("没有找到" + name + "平台的插件", file);
            var type = Assembly.LoadFrom(file).GetType("JSON.GTA." + name + "." + name + "ShopContrller", true);
            return (IShopContrller)type.GetProperty("Current", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        /// <summary>Searches for the given values, separated by ',', or clears the search.</summary>
        public void Search(string text)
        {
            _searchTerms = (text ?? string.Empty).Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Trim()).Where(t => t.Length > 0).ToArray();
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Whether a product matches the search (every product without one).</summary>
        public bool Filter(object item)
        {
            var product = item as PMSProduct;
            if (product == null || !HasSearch)
                return product != null;
            switch (SelectedIndex)
            {
                case 0:
                    return _searchTerms.Any(t => t == product.OnlineProductId || t == product.LocalId.ToString() || t == product.ProductIdentity);
                case 1:
                    return _searchTerms.Any(t => product.Subject != null && product.Subject.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
                default:
                    return _searchTerms.Any(t => string.Equals(t, product.Sku, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// After an import: counts the move on each moved product and records the pair (source
        /// product, new product) on the PMS relation service. The import's result maps the source
        /// product's id to the new product's identity.
        /// </summary>
        public void RecordRelationCount(Dictionary<string, string> imported, PMSProduct[] products)
        {
            foreach (var product in products)
            {
                string targetIdentity;
                if (!imported.TryGetValue(product.OnlineProductId ?? string.Empty, out targetIdentity)
                    && !imported.TryGetValue(product.ProductIdentity ?? string.Empty, out targetIdentity)
                    && !imported.TryGetValue(product.LocalId.ToString(), out targetIdentity))
                    continue;
                product.MutualCount = product.MutualCount.GetValueOrDefault() + 1;
                product.IsImport = true;
                ApiClient.GetPmsProductClient().InsertPmsProductData(new PmsProRelationInfo
                {
                    Title = product.Subject,
                    RelationCount = 1,
                    FromProduct = new RelationProduct(SelectShop.ShopId, SelectShop.ShopType, product.ProductIdentity) { CreateTime = DateTime.Now, UpdateTime = DateTime.Now },
                    TargetProduct = new RelationProduct(CurrentShop.ShopId, CurrentShop.ShopType, targetIdentity) { CreateTime = DateTime.Now, UpdateTime = DateTime.Now }
                });
            }
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
