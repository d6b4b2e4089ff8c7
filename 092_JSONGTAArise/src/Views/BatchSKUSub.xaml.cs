/*
 * Lets the user edit the seller SKU codes of a batch of products, shown category by category. The
 * ViewModel loads the products' SKUs in the background, wraps each one in a ProductSku and groups
 * them by product category into CategoryInfo entries, then selects the first entry. Codes can be
 * typed as a list for the selected rows, or built from a format string whose bracketed
 * placeholders BatchEditSku expands for each SKU. A main-SKU flow (InitEditMainSkuData,
 * GenerateSku, ImportMainSku) fills the value that the MainSku placeholder uses. Every SkuCode
 * change is written into the underlying SKU info and marks the row NotSaved. SubmitChanged then
 * sends those rows to ProductBLL grouped by product, with IsWaiting and WaitMessage showing
 * progress while ThreadProxy runs the slow steps.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// Interaction logic for BatchSKUSub.xaml
    /// </summary>
    public partial class BatchSKUSub : BaseWindow, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// The single view model behind the window. It is also passed to the BatchEditSku dialog,
        /// so format edits made there land in this same instance.
        /// </summary>
        ViewModel _viewModel;


        public BatchSKUSub(OnlineShop currentShop, AriseProduct[] productList)
        {
            this.InitializeComponent();
            // The view model starts loading in its constructor. SelectedCategory stays null until
            // that background load's callback runs.
            this.DataContext = _viewModel = new ViewModel(currentShop, productList);
        }

        #region 全选
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate state (null) also unselects
            // everything.
            if (((CheckBox)sender).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }
        #endregion

        /// <summary>
        /// Returns true when at least one row is selected. Otherwise it shows a prompt and returns
        /// false, and callers then skip their action.
        /// </summary>
        private bool CheckIsSelect()
        {
            if (listView.SelectedItems != null && listView.SelectedItems.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择产品！");
                return false;
            }
        }

        /// <summary>
        /// 获得列表选中的项
        /// </summary>
        private ProductSku[] SelectItem
        {
            get
            {
                return listView.GetSelectedItems<ProductSku>();
            }
        }

        #region 批量修改商家编码
        private void BatchModifyingSelectSku_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The dialog is told how many rows are selected. The codes it returns are applied
                // to SelectItem in order.
                var winBatchMidifymsg = new BatchModifying(listView.SelectedItems.Count);
                if (winBatchMidifymsg.ShowDialog() == true)
                {
                    var modifyingSkus = winBatchMidifymsg.contentText;
                    _viewModel.BatchModifyingSku(SelectItem, modifyingSkus);
                }
            }
        }
        #endregion

        #region 批量编辑选择商家编码
        private void BatchEditSelectSku_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Builds the property and value lists from the selected rows only, on a worker.
                // EditSkuCallBack then opens the format dialog for those same rows.
                ThreadProxy.Execute(_viewModel.SetSelectProductProperList, SelectItem, EditSkuCallBack);
            }
        }
        #endregion

        #region 批量编辑商家编码

        private void BatchEditSku_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as BatchEditSelectSku_Click, but it covers every SKU of the selected
            // category whether or not it is selected. This assumes SelectedCategory is already
            // set.
            ThreadProxy.Execute(_viewModel.SetSelectProductProperList, _viewModel.SelectedCategory.ProductSkus, EditSkuCallBack);
        }

        /// <summary>
        /// Runs after SetSelectProductProperList finishes. Its Result is the SKU array that was
        /// passed in, and the format the user enters is applied to exactly those rows.
        /// </summary>
        private void EditSkuCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            if (result.Result != null && result.Result is ProductSku[])
            {
                var productSkus = result.Result as ProductSku[];
                var wins = new BatchEditSku(_viewModel);
                wins.Owner = Window.GetWindow(this);
                // Records the category being edited. A category the lookup did not return has a
                // null Category, and 0 is stored for it.
                _viewModel.RecordCategoryId = _viewModel.SelectedCategory.Category?.CategoryId ?? 0;
                // The format is applied only if the dialog returns true and SkuFormat holds
                // non-blank text. SetSelectProductProperList cleared SkuFormat beforehand, so a
                // stale format cannot carry over.
                if (wins.ShowDialog() == true && !string.IsNullOrWhiteSpace(_viewModel.SkuFormat))
                {
                    _viewModel.IsWaiting = true;
                    _viewModel.WaitMessage = "正在生成商家编码...";
                    // Code generation runs on a worker. Each SkuCode assignment marks its row
                    // NotSaved, which is how SubmitChanged later finds it.
                    ThreadProxy.Execute(_viewModel.BatchEditSku, productSkus, DefaultCallBack);
                }
            }
        }
        #endregion
        /// <summary>
        /// Shared completion handler that only clears the busy state and reports an error. Its
        /// results are already written into the rows.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
        }

        #region 保存
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Collects and submits every unsaved row across all categories, not just the visible
            // one.
            _viewModel.SubmitChanged();
        }

        #endregion
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        #region ViewModel
        /// <summary>
        /// Holds the category and SKU data for the window and for the BatchEditSku dialog. It also
        /// holds the format strings and the property lists the dialogs bind to, and it runs load,
        /// generate and submit work through ThreadProxy.
        /// </summary>
        public class ViewModel : INotifyPropertyChanged
        {
            bool _isWaiting;
            string _waitMessage;

            /// <summary>
            /// Handlers are kept in a private field marked NonSerialized, so they are excluded when
            /// a formatter that honours the attribute serializes the object.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            #region public event PropertyChangedEventHandler PropertyChanged
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                        // Turning waiting off also clears the message to null. A callback that
                        // sets WaitMessage before IsWaiting=false ends with null, not its own
                        // value.
                        if (!_isWaiting)
                        {
                            this.WaitMessage = null;
                        }
                    }
                }
            }

            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            #region 类目信息

            List<CategoryInfo> _categoryList;
            /// <summary>
            /// One entry per product category that has at least one SKU, in the order the grouping
            /// produced. It is set only by the constructor's load callback.
            /// </summary>
            public List<CategoryInfo> CategoryList
            {
                get { return _categoryList; }
                private set
                {
                    if (_categoryList != value)
                    {
                        _categoryList = value;
                        this.OnPropertyChanged("CategoryList");
                    }
                }
            }

            CategoryInfo _selectedCategory;
            public CategoryInfo SelectedCategory
            {
                get { return _selectedCategory; }
                set
                {
                    if (_selectedCategory != value)
                    {
                        _selectedCategory = value;
                        OnPropertyChanged("SelectedCategory");
                    }
                }
            }

            /// <summary>
            /// Declared but never raised in this class; selection changes are reported through
            /// PropertyChanged("SelectedCategory").
            /// </summary>
            public event EventHandler SelectedCategoryChange;
            #endregion
            #region 生成商家编码
            string _skuFormat;
            /// <summary>
            /// Template for BatchEditSku. Each [name] is replaced per SKU, and [start,width]
            /// becomes a zero-padded running number.
            /// </summary>
            public string SkuFormat
            {
                get { return _skuFormat; }
                set
                {
                    if (_skuFormat != value)
                    {
                        _skuFormat = value;
                        this.OnPropertyChanged("SkuFormat");
                    }
                }
            }
            #endregion

            List<string> _propertyNames;
            /// <summary>
            /// Placeholder names offered for the main-SKU format, filled by InitEditMainSkuData.
            /// </summary>
            public List<string> PropertyNames
            {
                get { return _propertyNames; }
                set
                {
                    if (_propertyNames != value)
                    {
                        _propertyNames = value;
                        OnPropertyChanged("PropertyNames");
                    }
                }
            }

            string _mainSkuFormat;
            /// <summary>
            /// Template for GenerateSku. It uses the same placeholder syntax as SkuFormat but is
            /// expanded once per product.
            /// </summary>
            public string MainSkuFormat
            {
                get { return _mainSkuFormat; }
                set
                {
                    if (_mainSkuFormat != value)
                    {
                        _mainSkuFormat = value;
                        OnPropertyChanged("MainSkuFormat");
                    }
                }
            }

            public long RecordCategoryId { get; set; }

            /// <summary>
            /// Category lookup service created for the shop. Load uses it to resolve category ids
            /// into category objects.
            /// </summary>
            public ProductCategoryBLL ProductCategoryBLL { get; private set; }
            public ViewModel(OnlineShop currentShop, AriseProduct[] productList)
            {
                // The shop is kept because SubmitCurrent needs it to create a ProductBLL for
                // saving.
                this.ProductCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
                this.currentShop = currentShop;
                this.productList = productList;
                this.IsWaiting = true;
                this.WaitMessage = "正在加载....";
                // Load runs off the UI thread. The callback clears the busy flag before checking
                // the result, so the indicator also stops on error.
                ThreadProxy.Execute(Load, productList, (obj) =>
                {
                    IsWaiting = false;
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                        return;
                    }
                    // If Load found no SKUs, it returns an empty array, so CategoryList is empty
                    // and SelectedCategory becomes null.
                    this.CategoryList = (obj.Result as CategoryInfo[]).ToList();
                    SelectedCategory = CategoryList.FirstOrDefault();
                });
            }

            /// <summary>
            /// Flattens every SKU of the given products into ProductSku rows, then groups the rows
            /// by their product's CategoryId. For example, products A (category 5, two SKUs) and B
            /// (category 7, one SKU) give two CategoryInfo entries holding 2 and 1 rows.
            /// </summary>
            public CategoryInfo[] Load(AriseProduct[] productList)
            {
                var products = new List<ProductSku>();
                var result = new List<CategoryInfo>();
                foreach (var item in productList)
                {
                    // Only products whose ProductSkuInfos pass IsEmptyAndGreaterThanZero add rows.
                    if (item.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var si in item.ProductSkuInfos)
                        {
                            products.Add(new ProductSku(item, si));
                        }
                    }
                }
                if (products.IsEmptyAndGreaterThanZero())
                {
                    // Category ids come from all products, including those without SKUs, so the
                    // lookup may return categories that get no group.
                    var categoryIds = productList.Select(p => p.CategoryId).Distinct().ToArray();
                    var Categorys = ProductCategoryBLL.SelectCategory(categoryIds);
                    foreach (var G in products.GroupBy(o => o.Product.CategoryId))
                    {
                        // Category is null when the lookup returned no match for the group's id.
                        // Later code falls back to the products' own CategoryId for that case.
                        result.Add(new CategoryInfo()
                        {
                            Category = Categorys.FirstOrDefault(c => c.CategoryId == G.Key),
                            ProductSkus = G.ToArray()
                        });
                    }
                }
                return result.ToArray();
            }
            private OnlineShop currentShop;
            private AriseProduct[] productList;

            #region 批量修改商家编码
            /// <summary>
            /// Assigns skus[i] to productSkus[i] by position. skus must have at least as many
            /// entries as productSkus. A shorter array throws IndexOutOfRangeException partway,
            /// after the earlier rows were already changed.
            /// </summary>
            public void BatchModifyingSku(ProductSku[] productSkus, string[] skus)
            {
                for (var i = 0; i < productSkus.Length; i++)
                {
                    // Going through the SkuCode setter writes the value into the SKU info and
                    // marks the row NotSaved when it differs from the original code.
                    productSkus[i].SkuCode = skus[i];
                }
            }
            #endregion

            #region 保存
            internal void SubmitChanged()
            {
                List<ProductSku> productSkus = new List<ProductSku>();
                ProductSku[] skus = null;
                foreach (var s in CategoryList)
                {
                    // Only rows whose status is NotSaved are collected. Rows already submitted
                    // (TheModified) or never changed are left out.
                    productSkus.AddRange(s.ProductSkus.Where(d => d.Status == SkuCodeEditStatus.NotSaved).ToArray());
                }
                skus = productSkus.ToArray();
                if (skus != null)
                {
                    var productSkuList = new List<KeyValuePair<AriseProduct, ProductSku[]>>();
                    // Groups the rows by their product object, so each product is saved once no
                    // matter how many of its SKUs changed.
                    foreach (var g in skus.GroupBy(d => d.Product))
                    {
                        productSkuList.Add(new KeyValuePair<AriseProduct, ProductSku[]>(g.Key, g.ToArray()));
                    }
                    // The confirmation shows the number of changed SKU rows, not the number of
                    // products.
                    if (MessageBoxHelper.Confirm(string.Format("确定提交修改的<B>{0}</B>个属性？", skus.Length)))
                    {
                        this.IsWaiting = true;
                        this.WaitMessage = "正在修改....";
                        // Saving runs on a worker with the grouped list. SubmitCallback reports
                        // the outcome.
                        ThreadProxy.Execute(SubmitCurrent, productSkuList, SubmitCallback);
                    }
                }
            }

            /// <summary>
            /// Clears the busy state, then reports either the error message or a success message
            /// for the whole batch.
            /// </summary>
            private void SubmitCallback(ThreadProxyCallbackResult result)
            {
                this.WaitMessage = string.Empty;
                IsWaiting = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("商家编码已经全部修改成功");
                }
            }

            /// <summary>
            /// Runs on the ThreadProxy worker. If VerifyHelper.VerifyAli returns false, nothing is
            /// saved and the rows stay NotSaved.
            /// </summary>
            private void SubmitCurrent(List<KeyValuePair<AriseProduct, ProductSku[]>> groups)
            {
                if (VerifyHelper.VerifyAli(Modules.AmazonSeller, true, true))
                {
                    this.IsWaiting = true;
                    for (var j = 0; j < groups.Count; j++)
                    {
                        // Progress counts products, not SKUs. The second of five products shows
                        // 2/5.
                        this.WaitMessage = string.Format("正在修改{0}/{1}个产品……", j + 1, groups.Count);
                        var product = (groups[j].Key);
                        // The SKU codes have already been written into the product's SKU infos
                        // through the SkuCode setter. Here the whole product is handed to
                        // ProductBLL.
                        ProductBLL.CreateInstance(currentShop).EnsureLocalLatest(product, true, false);
                        foreach (var item in groups[j].Value)
                        {
                            // Each row of the product is marked as modified only after
                            // EnsureLocalLatest returns for that product. If an exception is
                            // thrown, the rows of that product and of later products keep
                            // NotSaved.
                            item.SetSucceed();
                        }
                    }
                }
            }
            #endregion
            #region 生成主SKU
            /// <summary>
            /// Category for which Products and PropertyNames were last built. Comparing against it
            /// lets a reopened dialog keep its data for the same category.
            /// </summary>
            public long EditMainSkuRecordCategoryId { get; set; }
            public void InitEditMainSkuData()
            {
                // A category the lookup did not return has no Category; its products' id is used.
                var categoryId = SelectedCategory.Category?.CategoryId ?? SelectedCategory.ProductSkus[0].Product.CategoryId;
                // The rebuild happens only when the category changed. Opening the main-SKU dialog
                // twice for one category keeps the earlier MainSkuFormat and generated values.
                if (EditMainSkuRecordCategoryId != categoryId)
                {
                    EditMainSkuRecordCategoryId = categoryId;
                    MainSkuFormat = string.Empty;
                    List<ProductSku> products = SelectedCategory.ProductSkus.ToList();
                    List<ProductSku> productSkus = new List<ProductSku>();
                    // Keeps the first row of each product, by ProLocalId. A product with three
                    // SKUs yields one row, so main SKUs are built per product.
                    products = products.Where((x, i) => products.FindIndex(f => f.Product.ProLocalId == x.Product.ProLocalId) == i).ToList();
                    foreach (var i in products)
                    {
                        // The row is created with a null SkuInfo. The constructor's SkuCode
                        // assignment is then null over null, so the setter never touches SkuInfo.
                        var s = new ProductSku(i.Product, null);
                        // Carries over any main SKU already set on the source row, so the dialog
                        // starts from the current values.
                        s.MainSku = i.MainSku;
                        productSkus.Add(s);
                    }
                    this.Products = productSkus.ToArray();
                    // Relies on ProductPropertyList already being built by SetProductPropertyList.
                    // Property options come first, followed by the GrowthId and SeqId
                    // placeholders.
                    this.PropertyNames = ProductPropertyList.Where(p => p.IsSku == false).Select(p => p.PropertyName).ToList();
                    this.PropertyNames.Add(GrowthId);
                    this.PropertyNames.Add(SeqId);
                    productSkus.Clear();
                    products.Clear();
                }
            }
            /// <summary>
            /// Placeholder names that format strings reference as [name]. BatchEditSku and
            /// GenerateSku replace them by exact text.
            /// </summary>
            public static string OldSkuCode = "旧商品编码";
            public static string MainSku = "主SKU";
            public static string GrowthId = "自增编号";
            public static string SeqId = "序号";
            string[] _propertyNameList;
            /// <summary>
            /// Names offered for SkuFormat: the collected property names followed by the
            /// OldSkuCode, MainSku and GrowthId placeholders.
            /// </summary>
            public string[] PropertyNameList
            {
                get { return _propertyNameList; }
                set
                {
                    if (_propertyNameList != value)
                    {
                        _propertyNameList = value;
                        OnPropertyChanged("PropertyNameList");
                    }
                }
            }

            ObservableCollection<SkuPropertyOption> _productPropertyList;
            /// <summary>
            /// Distinct property names with their distinct values, collected from the products
            /// being edited. SetSkuCode reads it to map each original value to the value the user
            /// chose.
            /// </summary>
            public ObservableCollection<SkuPropertyOption> ProductPropertyList
            {
                get { return _productPropertyList; }
                set
                {
                    if (_productPropertyList != value)
                    {
                        _productPropertyList = value;
                        this.OnPropertyChanged("ProductPropertyList");
                    }
                }
            }

            /// <summary>
            /// Prepares the property lists for the whole selected category and clears any previous
            /// SkuFormat. It returns the category's rows.
            /// </summary>
            public ProductSku[] InitSetProductProperList()
            {
                SetProductPropertyList(SelectedCategory.ProductSkus);
                SkuFormat = string.Empty;
                return SelectedCategory.ProductSkus;
            }
            /// <summary>
            /// Same as InitSetProductProperList but for a given set of rows. EditSkuCallBack
            /// receives the returned array as the set to apply the format to.
            /// </summary>
            public ProductSku[] SetSelectProductProperList(ProductSku[] productSkus)
            {
                SetProductPropertyList(productSkus);
                SkuFormat = string.Empty;
                return productSkus;
            }

            /// <summary>
            /// Rebuilds ProductPropertyList from scratch. For each row it reads every SKU info of
            /// that row's product, not just the row's own SKU, and setPropertyList merges the
            /// repeats. Null or empty input leaves the previous lists untouched.
            /// </summary>
            private void SetProductPropertyList(ProductSku[] productSkus)
            {
                try
                {
                    if (productSkus != null && productSkus.Any())
                    {
                        this.ProductPropertyList = new ObservableCollection<SkuPropertyOption>();
                        foreach (var product in productSkus)
                        {
                            if (product.Product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var skuInfo in product.Product.ProductSkuInfos)
                                {
                                    if (skuInfo.ProductPropertys.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var skuProperty in skuInfo.ProductPropertys)
                                        {
                                            setPropertyList(skuProperty.AttrName, skuProperty.AttrValue, true);
                                        }
                                    }
                                }
                            }
                        }
                        List<string> propertyList = new List<string>();
                        if (this.ProductPropertyList.Count > 0 && this.ProductPropertyList.Any())
                        {
                            foreach (var item in this.ProductPropertyList)
                            {
                                if (item.SkuPropertyValues != null && item.SkuPropertyValues.Any())
                                {
                                    // Values are sorted by their original text so the dialog shows
                                    // them in a stable order.
                                    item.SkuPropertyValues = item.SkuPropertyValues.OrderBy(s => s.OldPropertyName).ToList();
                                }
                            }
                            // OrderByDescending on a bool puts options with IsSku true before the
                            // others.
                            this.ProductPropertyList = new ObservableCollection<SkuPropertyOption>(this.ProductPropertyList.OrderByDescending(s => s.IsSku));
                            propertyList = this.ProductPropertyList.Select(s => s.PropertyName).ToList();
                        }
                        // The placeholders are added even when no properties were found, so the
                        // list is never empty once input was given.
                        propertyList.Add(OldSkuCode);
                        propertyList.Add(MainSku);
                        propertyList.Add(GrowthId);
                        this.PropertyNameList = propertyList?.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is rethrown as a plain Exception carrying only the message.
                    // EditSkuCallBack shows just that message.
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// Merges one name and value pair into ProductPropertyList. Names and values match by
            /// exact string. Blank values are skipped, but their name still gets an option.
            /// </summary>
            private void setPropertyList(string propertyName, string propertyValue, bool isSku)
            {
                var productProperty = ProductPropertyList.FirstOrDefault(p => p.PropertyName == propertyName);
                if (productProperty != null)
                {
                    if (!string.IsNullOrWhiteSpace(propertyValue))
                    {
                        if (productProperty.SkuPropertyValues == null)
                        {
                            productProperty.SkuPropertyValues = new List<SkuPropertyValueOption>();
                        }
                        // A value is stored only once per property, even when many SKUs share it.
                        var SkuPropertyValues = productProperty.SkuPropertyValues.FirstOrDefault(s => s.PropertyValue == propertyValue);
                        if (SkuPropertyValues == null)
                        {
                            // OldPropertyName keeps the original value while PropertyValue can be
                            // edited. SetSkuCode looks values up by the first and writes the
                            // second.
                            productProperty.SkuPropertyValues.Add(new SkuPropertyValueOption()
                            {
                                PropertyValue = propertyValue,
                                OldPropertyName = propertyValue
                            });
                        }
                    }
                }
                else
                {
                    SkuPropertyOption option = new SkuPropertyOption();
                    option.PropertyName = propertyName;
                    // Only a newly created option takes isSku. An existing option keeps the flag
                    // it was created with.
                    option.IsSku = isSku;

                    if (!string.IsNullOrWhiteSpace(propertyValue))
                    {
                        if (option.SkuPropertyValues == null)
                        {
                            option.SkuPropertyValues = new List<SkuPropertyValueOption>();
                        }
                        SkuPropertyValueOption valueOption = new SkuPropertyValueOption();
                        valueOption.PropertyValue = propertyValue;
                        valueOption.OldPropertyName = propertyValue;
                        option.SkuPropertyValues.Add(valueOption);
                    }
                    // New options go through AddForThread, because this method runs from the
                    // ThreadProxy worker while the collection may be bound.
                    this.ProductPropertyList.AddForThread(option);
                }
            }

            /// <summary>
            /// Expands SkuFormat for each row in order and writes the result through SkuCode, so
            /// every changed row becomes NotSaved. For example, with format "[Color]-[1,3]", rows
            /// whose Color is Red and Blue get Red-001 and Blue-002.
            /// </summary>
            public void BatchEditSku(ProductSku[] productSkus)
            {
                // GrowId reads the first [start,width] token. start is the number for the first
                // row, and format is the zero-padding pattern.
                GrowId(SkuFormat, out int start, out string format);
                foreach (var item in productSkus)
                {
                    var sku = SkuFormat;
                    if (!string.IsNullOrWhiteSpace(item.MainSku))
                    {
                        sku = sku.Replace("[" + MainSku + "]", item.MainSku);
                    }
                    else
                    {
                        // Without a main SKU, the placeholder is removed rather than left in the
                        // code.
                        sku = sku.Replace("[" + MainSku + "]", string.Empty);
                    }
                    // The OldSkuCode placeholder takes the code the row had when it was loaded,
                    // not its current edited code.
                    sku = sku.Replace("[" + OldSkuCode + "]", item.SouceSkuCode);
                    if (item.SkuInfo.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var skuInfo in item.SkuInfo.ProductPropertys)
                        {
                            // Uses the row's own SKU properties. A property the SKU lacks stays
                            // bracketed here and is stripped by the final regex.
                            sku = sku.Replace("[" + skuInfo.AttrName + "]", skuInfo.AttrValue);
                        }
                    }
                    start++;
                    // Every [n,m] token in the string receives the same number. start was already
                    // incremented, so start - 1 is this row's value.
                    sku = Regex.Replace(sku, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                    // Removes any leftover bracket token that contains no hyphen, then removes all
                    // spaces. Bracketed text with a hyphen survives.
                    item.SkuCode = Regex.Replace(sku, @"\[[^\]-]+\]", "").Replace(" ", string.Empty);
                }
            }

            private ProductSku[] _products;
            /// <summary>
            /// Per-product rows for the main-SKU dialog, built by InitEditMainSkuData. GenerateSku
            /// fills their MainSku, and ImportMainSku copies it back.
            /// </summary>
            public ProductSku[] Products
            {
                get { return _products; }
                set
                {
                    if (_products != value)
                    {
                        _products = value;
                        this.OnPropertyChanged("Products");
                    }
                }
            }

            /// <summary>
            /// Parses the first [start,width] token. For "[100,4]", start is 100 and format is
            /// "0000", so 100 prints as 0100. Without a token, both numbers stay 0 and format is
            /// "0".
            /// </summary>
            private void GrowId(string sku, out int start, out string format)
            {
                start = 0;
                int growthNo = 0;
                var strNums = Regex.Match(sku, @"\[\d+,\d+\]");
                // Regex.Match returns a Match object rather than null. When there is no match,
                // ToString gives an empty string and the digit count check fails.
                if (strNums != null)
                {
                    var digit = Regex.Matches(strNums.ToString(), @"\d+");
                    if (digit != null && digit.Count == 2)
                    {
                        int.TryParse(digit[0].ToString(), out start);
                        int.TryParse(digit[1].ToString(), out growthNo);
                    }
                }
                format = "0";
                // Builds one zero per digit of width. A width of 0 or 1 both give "0", which means
                // no padding.
                for (int i = 1; i < growthNo; i++)
                {
                    format = string.Format(format + "{0}", "0");
                }
            }

            /// <summary>
            /// Expands MainSkuFormat once per product row and numbers the rows in order. Property
            /// placeholders are mapped through ProductPropertyList, so that list must already be
            /// built.
            /// </summary>
            public void GenerateSku()
            {
                GrowId(MainSkuFormat, out int start, out string format);
                foreach (var item in Products)
                {
                    var mainsku = MainSkuFormat;
                    if (item.Product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                    {
                        // All SKU infos of the product are visited. The first one that has a value
                        // for an attribute fills its placeholder, and later SKUs find the token
                        // already replaced.
                        foreach (var sku in item.Product.ProductSkuInfos)
                        {
                            foreach (var p in sku.ProductPropertys)
                            {
                                SetSkuCode(ref mainsku, p.AttrName, p.AttrValue);
                            }
                        }
                    }
                    start++;
                    mainsku = Regex.Replace(mainsku, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                    // Same cleanup as BatchEditSku. This also removes the SeqId token itself, so
                    // the check below looks at MainSkuFormat.
                    item.MainSku = Regex.Replace(mainsku, @"\[[^\]-]+\]", "").Replace(" ", string.Empty);
                    if (MainSkuFormat.Contains("[" + SeqId + "]"))
                    {
                        // For the SeqId placeholder, the product's ProLocalId is appended to the
                        // end of the main SKU, whatever the token's position in the format.
                        item.MainSku = item.MainSku + item.Product.ProLocalId.ToString();
                    }
                }

            }

            /// <summary>
            /// Replaces [attributeName] with the value the user mapped for this original value.
            /// When the property or value is unknown, the placeholder is replaced with an empty
            /// string.
            /// </summary>
            private void SetSkuCode(ref string sku, string attributeName, string attributeValue)
            {
                var skuProperty = ProductPropertyList.FirstOrDefault(p => p.PropertyName == attributeName);
                SkuPropertyValueOption skuValue = null;
                if (skuProperty != null)
                {
                    skuValue = skuProperty.SkuPropertyValues?.FirstOrDefault(v => v.OldPropertyName == attributeValue);
                }
                if (skuValue != null)
                {
                    sku = sku.Replace("[" + attributeName + "]", skuValue.PropertyValue);
                }
                else
                {
                    sku = sku.Replace("[" + attributeName + "]", string.Empty);
                }
            }

            /// <summary>
            /// 导入主Sku
            /// </summary>
            public void ImportMainSku()
            {
                // Requires Products to have been built for the current category. A product missing
                // from Products makes FirstOrDefault return null and throws.
                foreach (var item in SelectedCategory.ProductSkus)
                {
                    // Every SKU row of a product gets the same main SKU.
                    item.MainSku = Products.FirstOrDefault(p => p.Product.ProLocalId == item.Product.ProLocalId).MainSku;
                }
            }
            #endregion
        }
        #endregion
        #region 子项
        /// <summary>
        /// One category group: the category object from the lookup (null when not found) and the
        /// SKU rows of products in that category.
        /// </summary>
        public class CategoryInfo : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            AriseProductCategory _category;
            #region public event PropertyChangedEventHandler PropertyChanged
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
            public AriseProductCategory Category
            {
                get { return _category; }
                set
                {
                    if (_category != value)
                    {
                        _category = value;

                        OnPropertyChanged("Category");
                    }
                }
            }

            ProductSku[] _productSkus;
            public ProductSku[] ProductSkus
            {
                get { return _productSkus; }
                set
                {
                    if (_productSkus != value)
                    {
                        _productSkus = value;

                        OnPropertyChanged("ProductSkus");
                    }
                }
            }
        }

        /// <summary>
        /// One editable SKU row. It wraps a product and one of its SKU infos, and tracks whether
        /// the code has changed since loading.
        /// </summary>
        public class ProductSku : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public AriseProduct Product { get; set; }

            /// <summary>
            /// Starts as UnModified, the enum's zero value, until the code changes.
            /// </summary>
            SkuCodeEditStatus _status;

            #region public event PropertyChangedEventHandler PropertyChanged
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
            AriseProductSkuInfo _skuInfo;
            string _skuCode;

            string _souceSkuCode;

            string _mainSku;

            /// <summary>
            /// SouceSkuCode is assigned before SkuCode. The comparison in SetSkuEditStatus
            /// therefore sees the original code.
            /// </summary>
            public ProductSku(AriseProduct ariseProduct, AriseProductSkuInfo skuInfo)
            {
                this.Product = ariseProduct;
                this.SkuInfo = skuInfo;
                // With a null SKU info, both codes stay null and the row starts unchanged.
                var souceSkuCode = SkuInfo?.SkuCode;
                this.SouceSkuCode = souceSkuCode;
                this.SkuCode = souceSkuCode;
            }

            public SkuCodeEditStatus Status
            {
                get { return _status; }
                set
                {
                    if (_status != value)
                    {
                        _status = value;
                        this.OnPropertyChanged("Status");
                    }
                }
            }

            public AriseProductSkuInfo SkuInfo
            {
                get { return _skuInfo; }
                set
                {
                    if (_skuInfo != value)
                    {
                        _skuInfo = value;
                        OnPropertyChanged("SkuInfo");
                    }
                }
            }
            public string SkuCode
            {
                get { return _skuCode; }
                set
                {
                    if (_skuCode != value)
                    {
                        _skuCode = value;
                        OnPropertyChanged("SkuCode");
                        // Writes through to the shared SKU info object, so the product itself
                        // carries the new code before saving. The write happens only when the
                        // value changed.
                        SkuInfo.SkuCode = SkuCode;
                        // Status can only move to NotSaved here. Typing the original code back
                        // does not return it to UnModified.
                        this.SetSkuEditStatus();
                    }
                }
            }

            /// <summary>
            /// 最初的商家编码
            /// </summary>
            public string SouceSkuCode
            {
                // The code captured at construction, used as the baseline for change detection and
                // for the OldSkuCode placeholder.
                get { return _souceSkuCode; }
                set
                {
                    if (_souceSkuCode != value)
                    {
                        _souceSkuCode = value;
                        OnPropertyChanged("SouceSkuCode");
                    }
                }
            }

            /// <summary>
            /// Product-level main SKU, set by ImportMainSku or GenerateSku. It is used by the
            /// MainSku placeholder in BatchEditSku.
            /// </summary>
            public string MainSku
            {
                get { return _mainSku; }
                set
                {
                    if (_mainSku != value)
                    {
                        _mainSku = value;
                        this.OnPropertyChanged("MainSku");
                    }
                }
            }

            private void SetSkuEditStatus()
            {
                if (this.SouceSkuCode != this.SkuCode)
                {
                    this.Status = SkuCodeEditStatus.NotSaved;
                }
            }
            /// <summary>
            /// Called by SubmitCurrent after the product is saved. A later edit that still differs
            /// from SouceSkuCode sets the row back to NotSaved.
            /// </summary>
            public void SetSucceed()
            {
                SkuInfo.SkuCode = this.SkuCode;
                this.Status = SkuCodeEditStatus.TheModified;
            }
        }

        /// <summary>
        /// Row edit state: UnModified after load, NotSaved after a code change, TheModified after a
        /// successful submit.
        /// </summary>
        public enum SkuCodeEditStatus
        {
            [System.ComponentModel.DataAnnotations.Display(Name = "未修改")]
            UnModified = 0,

            [System.ComponentModel.DataAnnotations.Display(Name = "修改过")]
            TheModified,

            [System.ComponentModel.DataAnnotations.Display(Name = "未保存")]
            NotSaved
        }


        /// <summary>
        /// One property name with its distinct values. IsSku orders SKU properties first and
        /// decides which names the main-SKU format offers.
        /// </summary>
        public class SkuPropertyOption
        {

            public string PropertyName { get; set; }

            public bool IsSku { get; set; }

            public List<SkuPropertyValueOption> SkuPropertyValues { get; set; }
        }
        public class SkuPropertyValueOption : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            #region public event PropertyChangedEventHandler PropertyChanged
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
            /// <summary>
            /// The value as it appeared on the products. It is the lookup key SetSkuCode uses.
            /// </summary>
            public string OldPropertyName { get; set; }

            public long ProductLocalId { get; set; }

            string _propertyValue;
            /// <summary>
            /// Replacement text written into generated main SKUs. It starts equal to
            /// OldPropertyName and notifies so an edit box can change it.
            /// </summary>
            public string PropertyValue
            {
                get { return _propertyValue; }
                set
                {
                    if (_propertyValue != value)
                    {
                        _propertyValue = value;
                        OnPropertyChanged("PropertyValue");
                    }
                }
            }
        }
        #endregion
    }
}
