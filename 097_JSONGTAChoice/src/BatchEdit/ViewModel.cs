/*
 * Backs a batch-edit screen for a set of products in one shop. It builds a catalog of edit
 * operations (IModel instances), filters and groups that catalog from saved choices, and lets the
 * user queue chosen operations as an ordered ActionItems list. That list feeds back into
 * ProductCategories, since a leading category-change action overrides the loaded categories. The
 * constructor starts the data loads (custom property names, categories, detail images, brands) and
 * the template setup. Templates are JSON snapshots of ActionItems: SaveTemplate writes them
 * through the batch-edit template API client, QueryTemplate reloads them into
 * BatchEditTemplateData, and SelectedItemTemplate rebuilds ActionItems from one.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace JSON.GTA.Choice.BatchEdit
{
    /// <summary>
    /// View model for the batch-edit window; every bindable property raises change notification
    /// only when its value actually changes.
    /// </summary>
    internal class ViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// Text file listing the titles of the operations to show; InitModels reads it and
        /// SaveSelectModel rewrites it.
        /// </summary>
        private string _fileName = Path.Combine(AppUtility.SettingsPath, "ChoiceBatchEditModel.txt");
        /// <summary>
        /// Text file listing the names of the templates to show; InitInitTemplateModels reads it,
        /// and SaveSelectedTemplate rewrites it, including after a successful SaveTemplate.
        /// </summary>
        private string _fileTemplateName = Path.Combine(AppUtility.SettingsPath, "ChoiceBatchEditTemplateData.txt");
        /// <summary>
        /// Starting order of six values that Drag rearranges and IndexsLoad restores; nothing here
        /// uses the values except for their order.
        /// </summary>
        private int[] _indexs = new[] { 1, 2, 3, 4, 5, 6 };

        /// <summary>
        /// 产品编辑基础数据服务
        /// </summary>
        public ProductBLL _productBLL;
        /// <summary>
        /// 产品分类基础数据服务
        /// </summary>

        private ProductCategoryBLL productCategory;

        /// <summary>
        /// Shop given to the constructor; it is passed to shop-dependent models, to the models
        /// setCommon creates by reflection, to ActionItems rebuilt from templates, and into each
        /// saved template entry.
        /// </summary>
        private readonly GTA.Entity.OnlineShop CurrentShop;

        /// <summary>
        /// Builds the operation catalog and its views first, then hands data loading and template
        /// setup to ThreadProxy.Execute behind the IsWait flag.
        /// </summary>
        public ViewModel(GTA.Entity.OnlineShop currentShop, ChoiceProductSimply[] products, string selectOperation)
        {
            CurrentShop = currentShop;
            _productBLL = ProductBLL.CreateInstance(currentShop);
            productCategory = ProductCategoryBLL.CreateInstance(currentShop);
            Products = products;
            ActionItems = new ObservableCollection<ActionItem>();
            // The ProductCategories getter depends on the first ActionItem, so any change to the
            // list raises ProductCategories for bindings.
            ActionItems.CollectionChanged += ActionItems_CollectionChanged;
            // The array order here is the default order of the operation list; models that need
            // shop data get currentShop.
            ModelDatas = new IModel[] { 
                new Subject(),//中文标题
                new ProductUnit(),//产品单位
                new Images(currentShop),//图片
                new LotNum(),//最小起订量
                new GrossWeight(),//重量（KG)
                new ProductStockTypeModel(),//备货期
                new SpecialProductTypeModel(),//特殊商品类型
                new PackageType(),//打包方式
                new PackageLength(),//包装长
                new PackageWidth(),//包装宽
                new PackageHeight(),//包装高
                new QualificationStruct(),//三证
                new ProductCategory(currentShop),//产品分类
                new ProductCategoryNoClearProperty(currentShop),//产品分类(不会清除之前规格信息)
                new BrandModels(currentShop),//品牌
                new ProductProperties(currentShop),//常规属性
                new SkupropertyCustomModel(),//多规格
                new SkuProperty(currentShop),//销售规格 复制规格
                new CustomProperties(),//自定义属性
                new SizeChart(currentShop),//尺码模版
                new MsrEuModel(currentShop),//欧盟代表
                new ProductPrice(),//全球数量区间定价
                new ProductSkuStock(),//商品库存
                new SkuCode(),//SKU编码
                new Detail(currentShop),//详情不带图片
                new DetailForImage(currentShop),//详情替换图片
                new MarkImage()//商品图片加水印
             };
            // Must follow the ModelDatas assignment, because InitModels filters and copies
            // ModelDatas.
            InitModels();
            if (!string.IsNullOrWhiteSpace(selectOperation))
            {//定位到指定项
                // Matched by exact Title; when nothing matches, FirstOrDefault gives null and the
                // setter sees no change, so nothing is selected.
                SelectedModel = Models.FirstOrDefault(m => m.Title == selectOperation);
            }
            IsWait = true;
            WaitMessage = "正在初始化数据，请稍后...";
            // The three steps run in this order inside one job; the second callback clears the
            // wait state and shows the message of any error raised by them.
            ThreadProxy.Execute(() =>
            {
                // Starts three loads that report progress through IsInitCustomProperty,
                // IsInitCategories and IsInitDetail rather than through IsWait.
                this.LoadBasicData();

                // Brands must be filled before a template is applied, because SelectedItemTemplate
                // passes Brands to each rebuilt ActionItem.
                this.Brand();

                this.InitTemplate();
            }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);

            });
        }
        /// <summary>
        /// 获取品牌
        /// </summary>
        public List<AliProductAttributeValue2> Brands { get; private set; }
        /// <summary>
        /// Collects the brand values offered by every category the products belong to. For each
        /// distinct category it takes the attribute whose DisplayName is "品牌" and, when that
        /// attribute is an AliProductAttribute2WithChildren, adds all of its values.
        /// </summary>
        public void Brand()
        {
            List<AliProductAttributeValue2> list = new List<AliProductAttributeValue2>();
            // Distinct avoids repeated queries; for example, ten products in two categories cause
            // two GetProductAttributes calls.
            foreach (long item in Products.Select(o => o.CategoryId).Distinct().ToList())
            {
                AliProductAttribute2[] aliAttrs = productCategory.GetProductAttributes(item, false, true);
                // A brand attribute of another type fails the as-cast below and adds nothing.
                if (aliAttrs.FirstOrDefault(o => o.DisplayName == "品牌") != null)
                {
                    AliProductAttribute2WithChildren ali = aliAttrs.FirstOrDefault(o => o.DisplayName == "品牌") as AliProductAttribute2WithChildren;
                    if (ali != null)
                    {
                        list.AddRange(ali.Values);
                    }
                }

            }
            // Entries whose text is "请选择" are dropped, and DistinctBy keeps the first value seen
            // for each Id, so a brand offered by two categories appears once.
            Brands = list.Where(o => o.ToString() != "请选择").DistinctBy(o => o.Id).ToList();
        }

        /// <summary>
        /// Resolves a file name against the executable folder; setCommon uses it to locate the
        /// assembly it loads models from.
        /// </summary>
        private static string GetFullPath(string assemblyName)
        {
            return Path.Combine(AppUtility.ExecPath, assemblyName);
        }

        /// <summary>
        /// Grouped view over the operation list, including the copies that setCommon adds to the
        /// common group.
        /// </summary>
        private ListCollectionView _modelsGroupList;
        /// <summary>
        /// 常用组
        /// </summary>
        public ListCollectionView ModelsGroupList
        {
            get { return _modelsGroupList; }
            set
            {
                if (_modelsGroupList != value)
                {
                    _modelsGroupList = value;
                    OnPropertyChanged("ModelsGroupList");
                }
            }
        }

        /// <summary>
        /// 初始化可操作的功能列表
        /// </summary>
        public void InitModels()
        {
            // ReadFileForTxt returning null means no saved selection, so every operation is shown.
            string[] readDatas = AppUtility.ReadFileForTxt(_fileName);
            //常用获取
            string[] commonDatas = GetCommonModel();

            List<IModel> models;
            if (readDatas == null)
            {
                // Works on a copy, so the common entries that setCommon inserts never reach
                // ModelDatas.
                models = ModelDatas.ToList();
                setCommon(commonDatas, models);
                ModelsGroupList = new ListCollectionView(models);
                // The view is grouped on Category; the copies made by setCommon carry "常用功能", so
                // they form their own group.
                ModelsGroupList.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
                // In this branch Models is the ModelDatas array itself; in the filtered branch it
                // is a new array. In both cases the common copies appear only in ModelsGroupList.
                Models = ModelDatas;
                return;
            }
            // Keeps ModelDatas order, not the order of titles in the file, and silently drops
            // titles that no longer match any model.
            Models = ModelDatas.Where(m => readDatas.Contains(p => p == m.Title)).ToArray();
            models = Models.ToList();
            setCommon(commonDatas, models);
            ModelsGroupList = new ListCollectionView(models);
            ModelsGroupList.GroupDescriptions.Add(new PropertyGroupDescription("Category"));

        }
        //模板
        public void InitInitTemplateModels()
        {
            string[] readDatas = AppUtility.ReadFileForTxt(_fileTemplateName);
            if (readDatas == null)
            {
                BatchEditTemplateDataShow = new ObservableCollection<BatchEditTemplateInfo>(BatchEditTemplateData);
                return;
            }
            BatchEditTemplateDataShow = new ObservableCollection<BatchEditTemplateInfo>(BatchEditTemplateData.Where(m => readDatas.Contains(p => p == m.Name)).ToArray());
            var list = BatchEditTemplateDataShow.ToList();

        }
        /// <summary>
        /// 设置常用
        /// </summary>
        /// <param name="commonDatas"></param>
        /// <param name="models"></param>
        private void setCommon(string[] commonDatas, List<IModel> models)
        {
            if (commonDatas.IsEmptyAndGreaterThanZero())
            {
                // ToArray snapshots the matches first; enumerating the live query while inserting
                // into models would fail with a modified-collection error.
                foreach (IModel item in models.Where(m => commonDatas.Contains(p => p == m.Title)).ToArray())
                {
                    Type type = item.GetType();
                    // Only the first public constructor is considered. Its OnlineShop and
                    // ChoiceProductSimply[] parameters are filled from this view model, any other
                    // parameter is passed as null, and a type with no public constructors gets
                    // null arguments.
                    System.Reflection.ConstructorInfo[] constructors = type.GetConstructors();
                    object[] constructorArgs = null;
                    if (constructors.IsEmptyAndGreaterThanZero())
                    {
                        System.Reflection.ParameterInfo[] parameterInfos = constructors[0].GetParameters();
                        constructorArgs = new object[parameterInfos.Length];
                        for (int i = 0; i < parameterInfos.Length; i++)
                        {
                            if (parameterInfos[i].ParameterType == typeof(GTA.Entity.OnlineShop))
                            {
                                constructorArgs[i] = CurrentShop;
                            }
                            else if (parameterInfos[i].ParameterType == typeof(ChoiceProductSimply[]))
                            {
                                constructorArgs[i] = Products;
                            }
                        }
                    }
                    // The new instance is created by full type name from JSON.GTA.Choice.dll in
                    // the executable folder, so it is a separate object that shares no state with
                    // the catalog entry.
                    IModel model = AssemblyUtility.CreateInstance<IModel>(GetFullPath("JSON.GTA.Choice.dll"), type.FullName, constructorArgs);
                    model.Category = "常用功能";
                    model.IsCommon = true;
                    item.IsCommon = true;
                    models.Insert(0, model);
                }
            }

        }
        /// <summary>
        /// Only re-raises ProductCategories; see the constructor subscription.
        /// </summary>
        private void ActionItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ProductCategories");
        }
        /// <summary>
        /// 产品编号
        /// </summary>
        public ChoiceProductSimply[] Products { get; private set; }

        /// <summary>
        /// 已进行编辑操作
        /// </summary>
        public ObservableCollection<ActionItem> ActionItems { get; private set; }

        /// <summary>
        /// 原始数据模型
        /// </summary>
        public IModel[] ModelDatas { get; private set; }

        /// <summary>
        /// 用于绑定提供批量编辑的功能列表
        /// </summary>
        private IModel[] _models;
        /// <summary>
        /// 用于绑定提供批量编辑的功能列
        /// </summary>
        public IModel[] Models
        {
            get { return _models; }
            set
            {
                if (_models != value)
                {
                    _models = value;
                    OnPropertyChanged("Models");
                }
            }
        }

        /// <summary>
        /// Setting a new model also pushes the first current category ID into every processor
        /// argument that implements ISelectedCategoryIdArgument.
        /// </summary>
        private IModel _selectedModel;
        /// <summary>
        /// 选中要进行操作的项
        /// </summary>
        public IModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                if (_selectedModel != value)
                {
                    _selectedModel = value;
                    if (value != null && value.Processors != null)
                    {
                        foreach (var processor in value.Processors)
                        {
                            var argument = processor?.GetArgument() as ISelectedCategoryIdArgument;
                            // Skipped while categories are still loading or empty;
                            // ProductCategories may come from a queued category action rather than
                            // from the loaded list.
                            if (argument != null && ProductCategories != null && ProductCategories.Length > 0)
                            {
                                argument.SelectedCategoryId = ProductCategories[0]?.ID;
                            }
                        }
                    }
                    OnPropertyChanged("SelectedModel");
                }
            }
        }

        /// <summary>
        /// 保存常用项
        /// </summary>
        /// <param name="selectItems"></param>
        public void SaveCommonModel(string[] selectItems)
        {
            // Stores the titles as a JSON array under one settings key; GetCommonModel reads the
            // same key, and the change takes effect the next time InitModels runs.
            JSON.GTA.BLL.SettingBLL.CreateInstance().SaveSetting(GTA.Entity.SettingKeys.Choice_BatchEdit_CommonModelList, JsonConvert.SerializeObject(selectItems));
        }
        /// <summary>
        /// 获取常用项
        /// </summary>
        /// <returns></returns>
        public string[] GetCommonModel()
        {
            try
            {
                // Any failure, such as a missing setting or invalid JSON, is swallowed and
                // reported as null.
                return JsonConvert.DeserializeObject<string[]>(JSON.GTA.BLL.SettingBLL.CreateInstance().GetSetting(GTA.Entity.SettingKeys.Choice_BatchEdit_CommonModelList));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 保存选择项
        /// </summary>
        /// <param name="selectItems"></param>
        public void SaveSelectModel(List<string> selectItems)
        {
            // InitModels later keeps only the operations whose titles are written here.
            AppUtility.SaveFileForTxt(_fileName, selectItems.ToArray());
        }
        /// <summary>
        /// 保存模板选择项
        /// </summary>
        /// <param name="selectItems"></param>
        public void SaveSelectedTemplate(List<string> selectItems)
        {
            AppUtility.SaveFileForTxt(_fileTemplateName, selectItems.ToArray());
        }
        #region 选中的功能

        /// <summary>
        /// 选中一个功能
        /// </summary>
        /// <param name="item"></param>
        public void AddActionItem(ActionItem item)
        {
            // A unique model keeps only one queued item: the first earlier item with the same
            // model instance is removed before the new one is added.
            if (item.Model.IsUnique)
            {
                var oldItem = ActionItems.FirstOrDefault(i => i.Model == item.Model);
                if (oldItem != null)
                    ActionItems.Remove(oldItem);
            }
            // Top items go to the front, so of two top items added in turn the later one ends up
            // first; the rest are appended.
            if (item.Model.IsTop)
            {
                ActionItems.Insert(0, item);
            }
            else
            {
                ActionItems.Add(item);
            }
        }

        /// <summary>
        /// 更新操作项
        /// </summary>
        /// <param name="oldItem"></param>
        /// <param name="newItem"></param>
        /// <returns></returns>
        public bool SaveActionItem(ActionItem oldItem, ActionItem newItem)
        {
            // Replaces in place so the item keeps its position; returns false, changing nothing,
            // when oldItem is not in the list. RemoveAt and Insert each raise CollectionChanged.
            int index = ActionItems.IndexOf(oldItem);
            if (index != -1)
            {
                ActionItems.RemoveAt(index);
                ActionItems.Insert(index, newItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除已选功能
        /// </summary>
        /// <param name="item"></param>
        public void DelateItem(ActionItem item)
        {
            // Removing an item that is not in the list changes nothing.
            ActionItems.Remove(item);
        }

        #endregion
        /// <summary>
        /// Sorted custom property names used by the products, filled by
        /// InitCustomPropertyArrtNames.
        /// </summary>
        private ReadOnlyCollection<string> _customPropertyArrtNames;
        /// <summary>
        /// 自定义属性对性名称
        /// </summary>
        public ReadOnlyCollection<string> CustomPropertyArrtNames
        {
            get { return _customPropertyArrtNames; }
            private set
            {
                if (_customPropertyArrtNames != value)
                {
                    _customPropertyArrtNames = value;
                    OnPropertyChanged("CustomPropertyArrtNames");
                }
            }
        }

        /// <summary>
        /// Categories loaded for the products; the getter can return something other than this
        /// field.
        /// </summary>
        private AliProductCategory[] _productCategories;
        /// <summary>
        /// 产品分类
        /// </summary>
        public AliProductCategory[] ProductCategories
        {
            get
            {
                // A queued category-change action at the front wins, so processors see the target
                // category instead of the products' current ones.
                AliProductCategory category = GetAlterProductCategory();
                if (category != null)
                {
                    return new AliProductCategory[] { category };
                }
                return _productCategories;
            }
            set
            {
                if (_productCategories != value)
                {
                    _productCategories = value;
                    // Also notifies SelectedModel so its bindings refresh; this does not rerun the
                    // SelectedModel setter logic.
                    OnPropertyChanged("SelectedModel");
                    OnPropertyChanged("ProductCategories");
                }
            }
        }

        /// <summary>
        /// Looks only at the first ActionItem: when it is a top item whose model is a
        /// ProductCategory, returns its Argument as AliProductCategory, which is null if the
        /// argument is of another type. For every other first item, or an empty list, returns null.
        /// </summary>
        private AliProductCategory GetAlterProductCategory()
        {
            if (ActionItems != null)
            {
                foreach (ActionItem item in ActionItems)
                {
                    if (!item.Model.IsTop
                        || !(item.Model is ProductCategory))
                    {
                        break;
                    }
                    return item.Argument as AliProductCategory;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new dictionary on each read: "全部" maps to "-1", then each DetailType display
        /// name maps to the enum name. Two values with the same display name would make Add throw.
        /// </summary>
        public Dictionary<string, string> DetailTypeStrings
        {
            get
            {
                Dictionary<string, string> detailTypes = new Dictionary<string, string>();
                detailTypes.Add("全部", "-1");
                foreach (var item in Enum.GetValues(typeof(DetailType)).OfType<DetailType>().ToList())
                {
                    detailTypes.Add(item.GetDisplayName(), item.ToString());
                }
                return detailTypes;
            }
        }

        public SpecialProductType[] SpecialProductTypes
        {
            // A fixed subset of the enum, returned as a new array on each read.
            get { return new SpecialProductType[] { SpecialProductType.FREIGHT_TRIAL, SpecialProductType.RETURN_MONEY }; }
        }

        public ProductStockType[] ProductStockTypes
        {
            // A fixed subset of the enum, returned as a new array on each read.
            get { return new ProductStockType[] { ProductStockType.NONE, ProductStockType.ONE, ProductStockType.FIVE }; }
        }
        /// <summary>
        /// Detail image URLs with usage counts, most used first; null when the products have no
        /// detail data.
        /// </summary>
        private ReadOnlyCollection<DetailImageInfo> _imagesInDetail;
        /// <summary>
        /// 详情图片
        /// </summary>
        public ReadOnlyCollection<DetailImageInfo> ImagesInDetail
        {
            get { return _imagesInDetail; }
            private set
            {
                if (_imagesInDetail != value)
                {
                    _imagesInDetail = value;
                    OnPropertyChanged("ImagesInDetail");
                }
            }
        }

        private bool _isInitDetail;
        /// <summary>
        /// 详情图片正在检索
        /// </summary>
        public bool IsInitDetail
        {
            get { return _isInitDetail; }
            set
            {
                if (_isInitDetail != value)
                {
                    _isInitDetail = value;
                    OnPropertyChanged("IsInitDetail");
                }
            }
        }

        private bool _isInitCustomProperty;
        /// <summary>
        /// 自定义属性正在被查询
        /// </summary>
        public bool IsInitCustomProperty
        {
            get { return _isInitCustomProperty; }
            set
            {
                if (_isInitCustomProperty != value)
                {
                    _isInitCustomProperty = value;
                    OnPropertyChanged("IsInitCustomProperty");
                }
            }
        }

        private bool _isInitCategories;
        /// <summary>
        /// 产品分类列表正被检索
        /// </summary>
        public bool IsInitCategories
        {
            get { return _isInitCategories; }
            set
            {
                if (_isInitCategories != value)
                {
                    _isInitCategories = value;
                    OnPropertyChanged("IsInitCategories");
                }
            }
        }

        #region LoadBasicData

        /// <summary>
        /// Starts the three independent loads; each sets its own busy flag before handing its work
        /// to ThreadProxy.Execute.
        /// </summary>
        private void LoadBasicData()
        {
            AsyncInitCustomPropertyArrtNames();
            AsyncInitProductCategories();
            AsyncInitDetail();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AsyncInitCustomPropertyArrtNames()
        {
            IsInitCustomProperty = true;

            ThreadProxy.Execute(InitCustomPropertyArrtNames);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void InitCustomPropertyArrtNames()
        {
            // Uses the products' local IDs and sorts the names with the default string comparison;
            // the busy flag is cleared after the assignment.
            CustomPropertyArrtNames = new ReadOnlyCollection<string>(
                _productBLL.GetUsedCustomPropertyNameListByLocalIds(
                Products.Select(item => item.ProLocalId).ToArray()).OrderBy(s => s).ToArray());

            IsInitCustomProperty = false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AsyncInitProductCategories()
        {
            IsInitCategories = true;

            ThreadProxy.Execute(InitProductCategories);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void InitProductCategories()
        {
            try
            {
                // Passes every product's CategoryId, repeats included; the assignment raises
                // ProductCategories and SelectedModel.
                ProductCategories = productCategory.SelectCategory(Products.Select(item => item.CategoryId).ToArray()).ToArray();
                IsInitCategories = false;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AsyncInitDetail()
        {
            IsInitDetail = true;

            // The callback clears IsInitDetail whether or not InitDetail succeeded, then shows any
            // error.
            ThreadProxy.Execute(InitDetail, result =>
            {
                IsInitDetail = false;
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
            });
        }

        /// <summary>
        /// Order of the six values; every assignment of a new array raises Indexs.
        /// </summary>
        public int[] Indexs
        {
            get
            {
                return this._indexs;
            }
            set
            {
                if (this._indexs != value)
                {
                    this._indexs = value;
                    this.OnPropertyChanged("Indexs");
                }
            }
        }

        /// <summary>
        /// Moves dragData to the position held by targetData. From [1,2,3,4,5,6], Drag(5,2) finds
        /// the target at position 1, removes 5 and inserts it there, giving [1,5,2,3,4,6];
        /// Drag(2,5) finds position 4 and gives [1,3,4,5,2,6], so a forward move lands after the
        /// target. An unknown target or drag value leaves the order unchanged, but a new array is
        /// still assigned.
        /// </summary>
        public void Drag(int dragData, int targetData)
        {
            if (dragData != targetData)
            {
                List<int> indexes = new List<int>(this.Indexs);
                var targetIndex = indexes.IndexOf(targetData);
                if (targetIndex >= 0)
                {
                    if (indexes.Remove(dragData))
                    {
                        indexes.Insert(targetIndex, dragData);
                    }
                }
                this.Indexs = indexes.ToArray();
            }
        }
        public void IndexsLoad()
        {
            // Restores the starting order with a new array, which raises Indexs.
            this.Indexs = new[] { 1, 2, 3, 4, 5, 6 };
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void InitDetail()
        {
            IEnumerable<ReadOnlyCollection<DeTailLocale>> deTailLocales = _productBLL.SelecDeTailLocaleNew(
                    Products.Select(item => item.ProLocalId).ToArray());

            if (deTailLocales.IsEmptyAndGreaterThanZero())
            {
                List<DetailImageInfo> images = new List<DetailImageInfo>();
                // Captures the text between the quotes of a src attribute that follows whitespace,
                // with at most one space on each side of "="; for example, <img src="a.jpg">
                // yields a.jpg.
                Regex regex = new Regex(@"(?<=\ssrc\s?=\s?([""'])).*?(?=\1)");
                Regex regexAttr = new Regex("(id|title)=([\"'])(.*?)\\2", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                // Incremented before each group, empty groups included, so a group's number always
                // matches its position in the sequence.
                int detailType = 0;
                HtmlAgilityPack.HtmlWeb htmlWeb = new HtmlAgilityPack.HtmlWeb();
                List<long> itemIds = new List<long>();
                foreach (ReadOnlyCollection<DeTailLocale> lists in deTailLocales)
                {
                    detailType++;
                    if (lists.IsEmptyAndGreaterThanZero<DeTailLocale>())
                    {
                        foreach (DeTailLocale item in lists)
                        {
                            var productDetailNews = item.WebDetail;
                            var mobileDetail = item.MobileDetail;
                            if (productDetailNews.IsEmptyAndGreaterThanZero())
                            {
                                foreach (ProductDetailNew detailItem in productDetailNews)
                                {
                                    if (detailItem is ProductDetailNewForHtml)
                                    {
                                        var content = (detailItem as ProductDetailNewForHtml).Contents;
                                        if (!string.IsNullOrWhiteSpace(content))
                                        {
                                            #region 读取方法二
                                            // Grouping counts repeats within one HTML block: a URL
                                            // found three times gives one Images call with number
                                            // 3.
                                            foreach (var urlHtml in regex.Matches(content)
                                                .OfType<Match>().Select(match => match.Value.Trim()).GroupBy(str => str))
                                            {
                                                // An error while adding one URL is discarded so the
                                                // remaining URLs are still processed.
                                                try
                                                {
                                                    Images(images, urlHtml.Key, urlHtml.Count(), detailType);
                                                }
                                                catch (Exception) { }
                                            }
                                            #endregion
                                        }
                                    }
                                    else if (detailItem is ProductDetailNewForImge)
                                    {
                                        var Images2 = (detailItem as ProductDetailNewForImge).Images;
                                        if (Images2.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var imgItem in Images2)
                                            {
                                                // Image blocks count each listed image once.
                                                Images(images, imgItem.ImgUrl, 1, detailType);
                                            }
                                        }
                                    }
                                    else if (detailItem is ProductDetailNewFroTextImage)
                                    {
                                        var images3 = (detailItem as ProductDetailNewFroTextImage).Images;
                                        if (images3.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var imgItem in images3)
                                            {
                                                Images(images, imgItem.ImgUrl, 1, detailType);
                                            }
                                        }
                                    }
                                }
                            }
                            // Only image and text-image blocks are read from the mobile detail;
                            // other block types are ignored.
                            if (mobileDetail.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var mobileItem in mobileDetail)
                                {
                                    //轮播图
                                    if (mobileItem is ProductDetailNewForImge)
                                    {
                                        var images2 = ((ProductDetailNewForImge)mobileItem).Images;
                                        if (images2.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var aliImageInfo in images2)
                                            {
                                                Images(images, aliImageInfo.ImgUrl, 1, detailType);
                                            }
                                        }
                                    }
                                    //图片列表图
                                    else if (mobileItem is ProductDetailNewFroTextImage)
                                    {
                                        var images2 = ((ProductDetailNewFroTextImage)mobileItem).Images;
                                        if (images2.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var aliImageTextInfo in images2)
                                            {
                                                Images(images, aliImageTextInfo.ImgUrl, 1, detailType);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Most used first; OrderByDescending is stable, so URLs with the same count keep
                // the order in which they were first seen.
                ImagesInDetail = new ReadOnlyCollection<DetailImageInfo>(images.OrderByDescending(item => item.Count).ToArray());
            }
            else
            {
                // Null rather than an empty collection when no detail data was returned.
                ImagesInDetail = null;
            }
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="images"></param>
        /// <param name="url"></param>
        /// <param name="number"></param>
        public void Images(List<DetailImageInfo> images, string url, int number, int index)
        {
            var image = images.SingleOrDefault(img => img.Compare(url));
            if (image != null)
            {
                image.Count += number;
                if (!image.Indexs.Contains(index))
                {
                    image.Indexs.Add(index);
                }
            }
            else
            {
                images.Add(new DetailImageInfo(url, number, index));
            }
        }
        #endregion

        /// <summary>
        /// Drives the busy overlay together with WaitMessage; each long operation sets it first and
        /// clears it in its completion callback.
        /// </summary>
        private bool _isWait;
        /// <summary>
        /// 等待中
        /// </summary>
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

        private string _waitMessage;
        /// <summary>
        /// 提示信息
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
        /// All Choice templates returned by the server; BatchEditTemplateDataShow is the subset the
        /// user chose to show.
        /// </summary>
        private ObservableCollection<BatchEditTemplateInfo> _batchEditTemplateData;
        /// <summary>
        /// 模板数据
        /// </summary>
        public ObservableCollection<BatchEditTemplateInfo> BatchEditTemplateData
        {
            get { return _batchEditTemplateData; }
            set
            {
                if (_batchEditTemplateData != value)
                {
                    _batchEditTemplateData = value;
                    OnPropertyChanged("BatchEditTemplateData");
                }
            }
        }
        private ObservableCollection<BatchEditTemplateInfo> _batchEditTemplateDataShow;
        /// <summary>
        /// 模板显示数据
        /// </summary>
        public ObservableCollection<BatchEditTemplateInfo> BatchEditTemplateDataShow
        {
            get { return _batchEditTemplateDataShow; }
            set
            {
                if (_batchEditTemplateDataShow != value)
                {
                    _batchEditTemplateDataShow = value;
                    OnPropertyChanged("BatchEditTemplateDataShow");
                }
            }
        }
        private Locale _LocaleTypeString;

        /// <summary>
        /// 语言类型字符串
        /// </summary>
        public Locale LocaleTypeString
        {
            get { return _LocaleTypeString; }
            set
            {
                if (_LocaleTypeString != value)
                {
                    _LocaleTypeString = value;
                    OnPropertyChanged("LocaleTypeString");
                }
            }
        }

        /// <summary>
        /// 选择模板
        /// </summary>
        /// <param name="temp"></param>
        public void SelectedItemTemplate(BatchEditTemplateInfo temp)
        {
            var templateItems = JArray.Parse(temp.Context);
            List<ActionItem> datas = new List<ActionItem>();
            foreach (JObject item in templateItems)
            {
                try
                {
                    var name = item.Value<string>("Name");
                    var SelectedProcessorIndex = item.Value<int>("SelectedProcessorIndex");
                    var Argument = item.Value<string>("Argument");
                    var ArgumentName = item.Value<string>("ArgumentName");
                    var DisplayArgumnet = item.Value<string>("DisplayArgumnet");
                    var ProcessorTitle = item.Value<string>("ProcessorTitle");
                    var NameData = item.Value<string>("NameData");

                    IModel model = null;
                    // Type.GetType with a full name that has no assembly name resolves only types
                    // in the calling assembly or the core library; an unresolved name gives null,
                    // and so a null model.
                    Type type = Type.GetType(name);
                    model = ModelDatas.FirstOrDefault(o => o.GetType() == type);
                    // The model is the shared ModelDatas instance, so restoring its LocaleTypes
                    // also changes that catalog entry.
                    ConvertNameData(model, NameData);
                    // The argument stays in its stored string form; Brands and Products are passed
                    // along with it.
                    datas.Add(new ActionItem(model, Argument, ArgumentName, SelectedProcessorIndex, ProcessorTitle, DisplayArgumnet, CurrentShop, Brands, Products));
                }
                catch { }
            }
            // Adding items one at a time raises CollectionChanged, and so ProductCategories, once
            // per item.
            ActionItems.Clear();
            foreach (ActionItem item in datas)
            {
                ActionItems.Add(item);
            }
            MessageBoxHelper.ShowMessage("模版应用成功");
        }
        /// <summary>
        /// Uploads each template file from the BatchEditTemplateData folder under the shop's
        /// platform path through the template API, naming it after the file. The file is deleted
        /// once the upload succeeds, and the server list is then reloaded. These uploads set no
        /// ShopType, unlike SaveTemplate.
        /// </summary>
        private void InitTemplate()
        {
            //获取本地路径下的模板数据
            var pathDir = Path.Combine(AppContext.CurrentShop.PlatformPath, "BatchEditTemplateData");
            if (!Directory.Exists(pathDir))
            {
                Directory.CreateDirectory(pathDir);
            }
            List<string> fileinfos = new List<string>();
            DirectoryInfo TheFolder = new DirectoryInfo(pathDir);
            foreach (FileInfo NextFile in TheFolder.GetFiles())
            {
                // Replace removes the extension text wherever it occurs in the name. The path
                // below is rebuilt with ".txt", so a file such as x.json looks for x.txt and is
                // skipped when that file does not exist.
                fileinfos.Add(NextFile.Name.Replace(NextFile.Extension, ""));
            }
            if (fileinfos.Any())
            {
                foreach (var item in fileinfos)
                {
                    string pathfileName = Path.Combine(pathDir, string.Format(item + ".txt"));
                    if (File.Exists(pathfileName))
                    {
                        var str = File.ReadAllText(pathfileName);
                        var savebo = ApiClient.GetBatchEditTempClient().Save(new BatchEditTemplateInfo()
                        {
                            Name = item,
                            Context = str
                        });
                        if (savebo)
                        {
                            try
                            {
                                // A failed delete is ignored; the file remains in the folder and
                                // is uploaded again on the next run.
                                File.Delete(pathfileName);
                            }
                            catch { }
                        }
                    }
                }
            }
            QueryTemplate();
        }
        /// <summary>
        /// 转换名称数据
        /// </summary>
        /// <param name="modex"></param>
        /// <param name="name"></param>
        public void ConvertNameData(IModel modex, string name)
        {
            if (name.IsEmpty())
            {
                return;
            }
            if (modex is Model.Subject)
            {
                ((Model.Subject)modex).LocaleTypes = JsonConvert.DeserializeObject<List<Locale>>(name);
            }
            else if (modex is Model.Detail)
            {
                ((Model.Detail)modex).LocaleTypes = JsonConvert.DeserializeObject<List<Locale>>(name);
            }
        }

        /// <summary>
        /// 保存模板
        /// </summary>
        public void SaveTemplate()
        {
            string tempName;
            try
            {
                #region 判断
                if (ActionItems.IsEmptyAndGreaterThanZero())
                {
                    tempName = "";
                    AddBatchEditTemp addDialog = new AddBatchEditTemp(ShopType.Choice);
                    if (addDialog.ShowDialog() == true)
                    {
                        tempName = addDialog.TempName;//模板名称

                        #region 数据判断转化
                        // The snapshot is built before the ThreadProxy job starts, so later edits
                        // to ActionItems do not alter what is saved.
                        System.Collections.ArrayList templateItems = new System.Collections.ArrayList();
                        foreach (ActionItem item in ActionItems)
                        {
                            templateItems.Add(new
                            {
                                Name = item.Model.GetType().FullName,
                                SelectedProcessorIndex = item.SelectedProcessorIndex,
                                Argument = Argument(item.Argument),
                                DisplayArgumnet = item.DisplayArgumnet,
                                ProcessorTitle = item.ProcessorTitle,
                                ArgumentName = item.ArgumentName,
                                NameData = GetNameData(item.Model),
                                ShopSite = CurrentShop.ShopSite,
                                shopId = CurrentShop.ShopId
                            });
                        }
                        #endregion

                        IsWait = true;
                        WaitMessage = "正在保存模板，请稍后...";
                        ThreadProxy.Execute(() =>
                        {
                            var save = ApiClient.GetBatchEditTempClient().Save(new BatchEditTemplateInfo()
                            {
                                Name = tempName,
                                Context = JsonConvert.SerializeObject(templateItems),
                                ShopType = ShopType.Choice
                            });
                            if (save)
                            {
                                // Reloads the template list inside the job, so the callback below
                                // already sees the new template in BatchEditTemplateData.
                                QueryTemplate();
                            }
                            return save;
                        }, result =>
                            {
                                IsWait = false;
                                WaitMessage = string.Empty;
                                if (result.HasError)
                                {
                                    MessageBoxHelper.ShowMessage(result.Error.Message);
                                    return;
                                }
                                // Result carries the boxed bool returned by the job; anything else
                                // counts as failure.
                                if (result.Result as bool? == true)
                                {
                                    // Adds the new name to the saved show-list, so the template
                                    // appears even when that list was filtered before.
                                    List<string> names = BatchEditTemplateDataShow.Select(m => m.Name).ToList();
                                    names.Add(tempName);
                                    SaveSelectedTemplate(names);
                                    InitInitTemplateModels();
                                    MessageBoxHelper.ShowMessage("保存成功", "模板保存成功", false);
                                }
                                else
                                {
                                    MessageBoxHelper.ShowMessage("模板保存失败");
                                }
                            });
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("修改项为空");
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("保存异常", ex.Message, false);
            }
        }

        /// <summary>
        /// 查询模板
        /// </summary>
        public void QueryTemplate()
        {
            // Only templates for ShopType.Choice are loaded, ordered by name. An empty result becomes
            // an empty collection, never null.
            var tempDatas = ApiClient.GetBatchEditTempClient().GetInfosByShopType(ShopType.Choice).OrderBy(o => o.Name);
            if (tempDatas.IsEmptyAndGreaterThanZero())
            {
                BatchEditTemplateData = new ObservableCollection<BatchEditTemplateInfo>(tempDatas);
            }
            else
            {
                BatchEditTemplateData = new ObservableCollection<BatchEditTemplateInfo>();
            }
            // Re-applies the show filter to the newly loaded templates.
            InitInitTemplateModels();
        }
        /// <summary>
        /// Turns an action argument into its stored form: a brand value becomes its Id, a
        /// ProcessorConvert uses its own serialization, and anything else becomes JSON, with null
        /// written as the text "null".
        /// </summary>
        private object Argument(object Argument)
        {
            if (Argument is AliProductAttributeValue2)
            {
                return ((AliProductAttributeValue2)Argument).Id;
            }
            else if (Argument is ProcessorConvert)
            {
                return ((ProcessorConvert)Argument).SerializeObject();
            }
            return JsonConvert.SerializeObject(Argument);
        }

        /// <summary>
        /// Locale choices of a title or detail model as JSON, read back by ConvertNameData.
        /// </summary>
        private string GetNameData(IModel model)
        {
            List<Locale> locales = null;
            if (model is Model.Subject)
            {
                locales = ((Model.Subject)model).LocaleTypes;
            }
            else if (model is Model.Detail)
            {
                locales = ((Model.Detail)model).LocaleTypes;
            }
            // Models without locale choices store null, and ConvertNameData then leaves the model
            // unchanged on load.
            return locales == null ? null : JsonConvert.SerializeObject(locales);
        }

        /// <summary>
        /// 删除模板
        /// </summary>
        /// <param name="info"></param>
        public void Delete(BatchEditTemplateInfo info)
        {
            IsWait = true;
            WaitMessage = "正在删除，请稍后...";
            ThreadProxy.Execute(() =>
            {
                if (ApiClient.GetBatchEditTempClient().Delete(info.Id))
                {
                    this.QueryTemplate();
                }
            }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                MessageBoxHelper.ShowMessage("删除模板" + info.Name + "成功");
            });
        }
    }
}
