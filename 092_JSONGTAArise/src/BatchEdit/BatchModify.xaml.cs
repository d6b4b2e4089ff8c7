/*
 * Builds a batch-edit dialog in which the user turns a set of Arise products into an ordered list
 * of edit actions, each pairing an editing model with one of its processors and an argument. The
 * window's handlers move items between an add mode and an edit mode (tracked by
 * _currentEditActionItem) and pass every list change through the nested ViewModel, which is also
 * the DataContext. On construction the ViewModel builds the model catalogue, applies the saved
 * show/hide and common-model settings, and starts background loads of product categories and of
 * the images and marketing modules found in the products' detail HTML. The caller reads the chosen
 * items from ActionItems and IsPublish after the dialog closes with DialogResult true.
 */
namespace JSON.GTA.Arise.BatchEdit
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Documents;
	using System.Windows.Input;
	using global::GTA.Collect.Model;
	using JSON.GTA.API.Contract;
	using JSON.GTA.BasicLibrary;
	using JSON.GTA.BatchEditBase;
	using JSON.GTA.BLL;
	using JSON.GTA.Entity;
	using JSON.GTA.ControlLibrary;
	using JSON.GTA.Arise.BatchEdit.Model;
	using JSON.GTA.Arise.BatchEdit.Processor;
	using JSON.GTA.Arise.Entity;
	using JSON.GTA.Utilities;
    using JSON.GTA.PMS;
    using Newtonsoft.Json;

    /// <summary>
    /// BatchModify.xaml 的交互逻辑
    /// </summary>
    public partial class BatchModify : BaseWindow
    {
        /// <summary>
        /// Shared with the bindings as DataContext; every change to the action list goes through
        /// it.
        /// </summary>
        private readonly ViewModel _viewModel;
        /// <summary>
        /// Used only to run the HS code forecast query when a category is picked.
        /// </summary>
        private readonly JSON.GTA.Arise.BLL.ProductBLL _productBLL;
        /// <summary>
        /// Item currently loaded into the editor; null means the editor is in add mode, and
        /// BeginEdit/EndEidt are the only places that switch between the two modes.
        /// </summary>
        private ActionItem _currentEditActionItem;
        /// <summary>
        /// Set only by ExecutePublish_Click, just before the dialog closes, so the caller can tell
        /// which execute button was used.
        /// </summary>
        public bool IsPublish;
		/// <summary>
		/// Last text typed into the model search box; Filter reads it each time the view
		/// re-evaluates.
		/// </summary>
		private string search;

		/// <summary>
		/// The title shows the shop nickname and the product count; creating the ViewModel already
		/// starts its background loads, so they run while the window is still being shown.
		/// </summary>
		public BatchModify(OnlineShop currentShop, AriseProductSimply[] products)
        {
            InitializeComponent();
            Title = string.Format("{0}批量修改产品——共{1}个产品", currentShop.Nickname, products.Length);
            DataContext = _viewModel = new ViewModel(currentShop, products);
            _productBLL = JSON.GTA.Arise.BLL.ProductBLL.CreateInstance(currentShop);
		}

		/// <summary>
		/// Returns the same array the dialog was constructed with, not a copy.
		/// </summary>
		public JSON.GTA.Arise.Entity.AriseProductSimply[] GetProducts()
		{
            return _viewModel.Products;
		}

        #region 属性
		/// <summary>
		/// Holds the result of the dialog; it stays null (the registered default) until
		/// Execute_Click or ExecutePublish_Click succeeds.
		/// </summary>
		public IEnumerable<ActionItem> ActionItems
		{
			get { return (IEnumerable<ActionItem>)GetValue(ActionItemsProperty); }
			set { SetValue(ActionItemsProperty, value); }
        }

		public static readonly DependencyProperty ActionItemsProperty =
            DependencyProperty.Register("ActionItems", typeof(IEnumerable<ActionItem>), typeof(BatchModify), new PropertyMetadata(null));

        #endregion
		#region 操作项

		/// <summary>
		/// State behind the dialog's bindings: the model catalogue, the pending action items,
		/// column order, and data loaded in the background for categories, detail images and HS
		/// codes.
		/// </summary>
		private class ViewModel : NotifyPropertyBase
        {
            private readonly JSON.GTA.Arise.BLL.ProductBLL _productBLL;
            private List<MarketingModuleNew> _relatedProductModules;
            private List<MarketingModuleNew> _marketingModuleDatas;

            #region 构造
            /// <summary>
            /// Products and CurrentShop are assigned before InitModels and LoadBasicData because
            /// setCommon passes them to model constructors and the background loads query with
            /// them.
            /// </summary>
            public ViewModel(OnlineShop currentShop,
                             AriseProductSimply[] products)
            {
				_productBLL = JSON.GTA.Arise.BLL.ProductBLL.CreateInstance(currentShop);
				Products = products;
				ActionItems = new ObservableCollection<ActionItem>();
				CurrentShop = currentShop;
				// The order of this array is the order of the model catalogue; InitModels and
				// Set_Click look models up by Title, so titles are expected to be distinct.
				Models = new IModel[]    /////////////批量修改的下拉列表添加项
				{
                    new SubjectModel(),
                    new Images(currentShop),
                    new PriceModel(),
                    new ProductLogisticsModel(),
                    new DiscountPriceModel(),
                    new StockModel(),
                    new ProductCategory(currentShop),
                    new WeightModel(),
                    new LengthModel(),
                    new WidthModel(),
                    new HeightModel(),
                    new ProductProperties(currentShop),
                    new SkuCode(),
                    new HsCodeModel(),
					new DetailMarketingModule(currentShop),
					new DescriptionModel(),
                    new DetailForImage(currentShop)
                };
				InitModels();
				LoadBasicData();
			}

			/// <summary>
			/// Starts both loads without waiting, so ProductCategories, ImagesInDetail and
			/// RelatedProductModules fill in later through property-change notifications.
			/// </summary>
			private void LoadBasicData()
			{
				AsyncInitProductCategories();
				AsyncInitDetail();
			}

            /// <summary>
            /// Path of a template data file under the application settings folder.
            /// </summary>
            private string _fileTemplateName = Path.Combine(AppUtility.SettingsPath, "AriseBatchEditTemplateData.txt");

            /// <summary>
            /// 存储表头显示顺序的数组
            /// </summary>
            private int[] _indexs = new int[8] { 1, 2, 3, 4, 5, 6, 7, 8 };

            public int[] Indexs
            {
                get { return _indexs; }
                set
                {
                    if (_indexs != value)
                    {
                        _indexs = value;
                        OnPropertyChanged("Indexs");
                    }
                }
            }

            /// <summary>
            /// 拖拽表头，用于调整表头的显示顺序
            /// </summary>
            /// <param name="dragData">被拖拽的那一项的表头的编号</param>
            /// <param name="targetData">拖拽到哪一个位置的编号</param>
            public void Drag(int dragData, int targetData)
            {
                if (dragData != targetData)
                {
                    List<int> datas = new List<int>(Indexs);

                    var index = datas.IndexOf(targetData);

                    if (index >= 0)
                        if (datas.Remove(dragData))
                            datas.Insert(index, dragData);

                    // A new array is always assigned, so the setter's reference check passes and
                    // bound headers refresh.
                    Indexs = datas.ToArray();
                }
            }

            /// <summary>
            /// 复原表头显示顺序
            /// </summary>
            public void IndexsLoad()
            {
                // Assigning a new array, rather than refilling the old one, is what raises the
                // change notification.
                Indexs = new int[8] { 1, 2, 3, 4, 5, 6, 7, 8 };
            }

            /// <summary>
            /// 关联模块列表
            /// </summary>
            public List<MarketingModuleNew> RelatedProductModules
            {
                get { return _relatedProductModules; }
                set
                {
                    if (_relatedProductModules != value)
                    {
                        _relatedProductModules = value;
                        OnPropertyChanged("RelatedProductModules");
                    }
                }
            }

			#endregion
            #region 详情
			/// <summary>
			/// The busy flag is raised before the background job starts, and InitDetail lowers it
			/// when it finishes.
			/// </summary>
			private void AsyncInitDetail()
			{
				IsInitDetail = true;
                ThreadProxy.Execute((Action)InitDetail);
			}

            public List<MarketingModuleNew> MarketingModuleDatas
            {
                get { return _marketingModuleDatas; }
                set
                {
                    if (_marketingModuleDatas != value)
                    {
                        _marketingModuleDatas = value;
                        OnPropertyChanged("MarketingModuleDatas");
                    }
                }
            }

            /// <summary>
            /// Runs on a background thread: loads every marketing module, fetches the detail JSON
            /// of all products, tallies image URLs from the detail HTML and collects the IDs of
            /// marketing modules used there.
            /// </summary>
            private void InitDetail()
			{
				JSON.GTA.Arise.BLL.MarketingModuleBLL marketingModuleBll = JSON.GTA.Arise.BLL.MarketingModuleBLL.CreateInstances(CurrentShop);
				MarketingModuleDatas = marketingModuleBll.GetMarketingModuleNewList();
				IEnumerable<string> details = _productBLL.GetUsedDetailByLocalIds(Products.Select(item => item.ProLocalId).ToArray());
				// Captures a src attribute value between matching quotes: the lookbehind needs
				// whitespace, "src", at most one whitespace on each side of "=", and the opening
				// quote as group 1; the lazy body stops at the same quote, so <img src="a.jpg">
				// yields a.jpg.
				Regex regex = new Regex("(?<=\\ssrc\\s?=\\s?([\"'])).*?(?=\\1)");
				// Counts detail strings from one, in the order they are returned; each image
				// records these numbers in its Indexs.
				int number = 0;
                if (details.IsEmptyAndGreaterThanZero())
				{
					List<DetailImageInfo> images = new List<DetailImageInfo>();
					List<long> marketingIds = new List<Int64>();

                    foreach (var detail in details)
					{
						number++;
						// Each detail string is JSON for an array of AriseProductDetailInfo, and
						// every entry's WebDetail HTML is scanned.
						var od = detail.ToJsonData<AriseProductDetailInfo[]>();
						foreach (var listingDetail in od)
						{
							if (!string.IsNullOrWhiteSpace(listingDetail.WebDetail))
							{
								// Grouping by the trimmed URL makes repeated uses within one
								// WebDetail a single call carrying the repeat count, e.g. the same
								// URL twice gives number 2.
								foreach (var match in regex.Matches(listingDetail.WebDetail).OfType<Match>().Select(match => match.Value.Trim()).GroupBy(str => str))
								{
									// An exception thrown while merging one URL is swallowed, so
									// that URL is skipped and the scan continues.
									try { Images(images, match.Key, match.Count(), number); }
									catch (Exception) { }
								}

								List<long> ids = marketingModuleBll.ReaderAllModuleIDNew(listingDetail.WebDetail);
								if (ids != null && ids.Count > 0)
									marketingIds.AddRange(ids);
							}
						}
					}
					// Keeps only modules whose MarketingID appears in at least one product detail.
					RelatedProductModules = MarketingModuleDatas.Where(m => marketingIds.Distinct().Contains(m.MarketingID)).ToList();
					// Most-used images come first, ordered by their summed Count.
					ImagesInDetail = new ReadOnlyCollection<DetailImageInfo>(images.OrderByDescending(item => item.Count).ToArray());
				}
				else ImagesInDetail = null;  //添加的详情图片
				IsInitDetail = false;
			}

			/// <summary>
			/// Merges one URL occurrence into the running list, matching existing entries through
			/// DetailImageInfo.Compare. A URL seen twice in detail 1 and once in detail 3 ends with
			/// Count 3 and Indexs [1, 3]; an index already present is not added again.
			/// </summary>
			public void Images(List<DetailImageInfo> images, string url, int number, int index)
            {
                var _image = images.SingleOrDefault(img => img.Compare(url));

                if (_image != null)
                {
                    _image.Count += number;
                    if (!_image.Indexs.Contains(index))
                        _image.Indexs.Add(index);
                }
                else images.Add(new DetailImageInfo(url, number, index));
            }

            private bool _isInitDetail;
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

			private ReadOnlyCollection<DetailImageInfo> _imagesInDetail;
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

            #endregion

            private string _textSku;
            public string TextSku
            {
                get { return _textSku; }
                set
                {
                    if (_textSku != value)
                    {
                        _textSku = value;
                        OnPropertyChanged("TextSku");
                    }
                }
            }

            #region 目录

            /// <summary>
            /// Same pattern as the detail load: flag first, then the work on a background thread.
            /// </summary>
            private void AsyncInitProductCategories()
            {
                IsInitCategories = true;
                ThreadProxy.Execute((Action)InitProductCategories);
            }

            private void GetAttrs()
            {

            }

            /// <summary>
            /// Looks up the category entries for every product's CategoryId in a single call and
            /// clears the busy flag afterwards.
            /// </summary>
            private void InitProductCategories()
            {
                ProductCategories = JSON.GTA.Arise.BLL.ProductCategoryBLL.CreateInstance(CurrentShop)
                    .SelectCategory(Products.Select(item => item.CategoryId).ToArray()).ToArray();
                IsInitCategories = false;
            }
            

            /// <summary>
            /// The getter returns a one-element array when GetAlterLazadaProductCategory yields a
            /// category, and otherwise the loaded array.
            /// </summary>
            public AriseProductCategory[] ProductCategories
            {
                get
                {
                    var category = GetAlterLazadaProductCategory();
                    if (category != null) return new[] { category };
                    return _productCategories;
                }
                set
                {
                    if (_productCategories != value)
                    {
                        _productCategories = value;
                        OnPropertyChanged("SelectedModel");
                        OnPropertyChanged("ProductCategories");
                    }
                }
            }

            private AriseProductCategory GetAlterLazadaProductCategory()
            {
                if (ActionItems != null)
                {
                    foreach (var item in ActionItems)
                    {
                        break;
                    }
                }
                return null; 
            }

            #endregion
            #region 可选项

            /// <summary>
            /// The full catalogue, built once in the constructor; Set_Click toggles IsCommon on
            /// these instances.
            /// </summary>
            public IModel[] Models { get; private set; }

            private IModel[] _models1;
            /// <summary>
            /// The models left visible by the show/hide setting, or all of Models when no setting
            /// is stored.
            /// </summary>
            public IModel[] Models1
            {
                get { return _models1; }
                set
                {
                    if (_models1 != value)
                    {
                        _models1 = value;
                        OnPropertyChanged("Models1");
                    }
                }
            }

            private ListCollectionView _modelsGroupList;
            /// <summary>
            /// Grouped view of the visible models by Category, with copies of the common models
            /// placed first under "常用功能".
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
            /// Stores the titles as a JSON string array under the common-model setting key.
            /// </summary>
            public void SaveCommonModel(string[] selectItems)
            {
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.BatchEdit_Common_Model, JsonConvert.SerializeObject(selectItems));
            }

            /// <summary>
            /// Any failure while reading or parsing the setting yields null, which InitModels
            /// treats as "no common models".
            /// </summary>
            public string[] GetCommonModel()
            {
                try
                {
                    var result = SettingBLL.CreateInstance().GetSetting(SettingKeys.BatchEdit_Common_Model);
                    return JsonConvert.DeserializeObject<string[]>(result);
                }
                catch
                {
                    return null;
                }
            }

            public void SaveShowHideModel(string[] selectItems)
            {
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.BatchEdit_ShowHide_Model, JsonConvert.SerializeObject(selectItems));
            }

            /// <summary>
            /// Any failure while reading or parsing yields null, which InitModels treats as "show
            /// every model".
            /// </summary>
            public string[] GetShowHideModel()
            {
                try
                {
                    var result = SettingBLL.CreateInstance().GetSetting(SettingKeys.BatchEdit_ShowHide_Model);
                    return JsonConvert.DeserializeObject<string[]>(result);
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Rebuilds Models1 and the grouped view from the two saved settings, and is called
            /// again after either setting changes. Each call creates a new ListCollectionView, so a
            /// Filter set on the previous view does not carry over.
            /// </summary>
            public void InitModels()
            {
                var data1 = GetShowHideModel();
                var data2 = GetCommonModel();
                List<IModel> models1;

                if (data1 == null)
                {
                    models1 = Models.ToList();
                    setCommon(data2, models1);
                    
                    ModelsGroupList = new ListCollectionView(models1);
                    ModelsGroupList.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
                    Models1 = Models;
                }
                else
                {
                    // Models missing from the saved title list are hidden; Models keeps its order,
                    // not the saved order.
                    Models1 = Models.Where(m => data1.Contains(p => p == m.Title))
                           .ToArray();
                    var models2 = Models1.ToList();
                    setCommon(data2, models2);
                    ModelsGroupList = new ListCollectionView(models2);
                    ModelsGroupList.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
                }
            }

            /// <summary>
            /// Creates, for each model whose Title is in the common list, a fresh instance of the
            /// same type from JSON.GTA.Arise.dll and inserts it at the front with Category "常用功能".
            /// Iterating a snapshot lets the inserts happen safely; because each goes to index 0,
            /// common titles A then B end up as B, A at the top. The original is flagged IsCommon
            /// too, so its toggle shows as set.
            /// </summary>
            private void setCommon(string[] commonDatas, List<IModel> models)
            {
                if (commonDatas.IsEmptyAndGreaterThanZero())
                {
                    foreach (var model in models.Where(m => commonDatas.Contains(p => p == m.Title)).ToArray())
                    {
                        var type = model.GetType();
                        var constructors = type.GetConstructors();
                        object[] va = null;
                        //如果是有参构造函数
                        if (constructors.IsEmptyAndGreaterThanZero())
                        {
                            // Only the first public constructor is used; OnlineShop parameters
                            // receive CurrentShop, AriseProduct[] parameters receive Products, and
                            // any other parameter is left null.
                            var paramsInfo = constructors[0].GetParameters();
                            va = new object[paramsInfo.Length];
                            for (int i = 0; i < paramsInfo.Length; i++)
                            {
                                if (paramsInfo[i].ParameterType == typeof(OnlineShop))
                                {
                                    va[i] = CurrentShop;
                                }
                                else if (paramsInfo[i].ParameterType == typeof(AriseProduct[]))
                                {
                                    va[i] = Products;
                                }
                            }
                        }

                        var _model =
                            AssemblyUtility.CreateInstance<IModel>(
                                GetFullPath("JSON.GTA.Arise.dll"), type.FullName, va);
                        _model.Category = "常用功能";
                        _model.IsCommon = true;
                        model.IsCommon = true;
                        models.Insert(0, _model);
                    }
                }
            }

            /// <summary>
            /// Resolves an assembly name against the executable folder.
            /// </summary>
            private static string GetFullPath(string assemblyName)
            {
                return Path.Combine(AppUtility.ExecPath, assemblyName);
            }


            #endregion

            #region 商品属性
            public AriseProductSimply[] Products { get; private set; }

            private bool _isInitCategories;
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

            private AriseProductCategory[] _productCategories;

            private IModel _selectModel;
            /// <summary>
            /// The model currently shown in the editor; BeginEdit replaces it with the edited
            /// item's model.
            /// </summary>
            public IModel SelectModel
            {
                get { return _selectModel; }
                set
                {
                    if (_selectModel != value)
                    {
                        _selectModel = value;
                        OnPropertyChanged("SelectModel");
                    }
                }
            } 
            #endregion
            #region 修改项
            /// <summary>
            /// Ordered list of pending edits that Execute hands to the caller; its order is the
            /// order shown in the list.
            /// </summary>
            public ObservableCollection<ActionItem> ActionItems { get; private set; }

            public void DelateItem(ActionItem item)
            {
                ActionItems.RemoveForThread(item);
            }

            /// <summary>
            /// Replaces the old item at its own position so the list order is kept; returns false
            /// when the old item is not in the list, including when it is null.
            /// </summary>
            public bool SaveActionItem(ActionItem oldItem, ActionItem newItem)
            {
                var index = ActionItems.IndexOf(oldItem);
                if (index != -1)
                {
                    ActionItems.RemoveAtForThread(index);
                    ActionItems.InsertForThread(index, newItem);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// A unique model keeps one entry: the first existing item with the same model instance
            /// is removed before adding. Top models go to the front, so two top items added in turn
            /// end with the later one first; the rest are appended.
            /// </summary>
            public void AddActionItem(ActionItem item)
            {
                if (item.Model.IsUnique)
                {
                    var _item = ActionItems.FirstOrDefault(i => i.Model == item.Model);
                    if (_item != null)
                    {
                        ActionItems.RemoveForThread(_item);
                    }
                }
                if (item.Model.IsTop)
                {
                    ActionItems.InsertForThread(0, item);
                }
                else
                {
                    ActionItems.AddForThread(item);
                }

            }

            #endregion
            #region 加载框
            private bool _isWait;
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
            #endregion
            #region 海关报关
            /// <summary>
            /// Filled by the HS code query run when a category is chosen; an empty array when the
            /// selection is cleared.
            /// </summary>
            private ProductHsCodeInfo[] _productHsCodeInfos;
            public ProductHsCodeInfo[] ProductHsCodeInfos
            {
                get { return _productHsCodeInfos; }
                set
                {
                    if (_productHsCodeInfos != value)
                    {
                        _productHsCodeInfos = value;
                        OnPropertyChanged("ProductHsCodeInfos");
                    }
                }
            }
            #endregion

            /// <summary>
            /// True while the HS code query is running.
            /// </summary>
            private bool _isLoadAttributeList;
            public bool IsLoadAttributeList
            {
                get { return _isLoadAttributeList; }
                set
                {
                    if (_isLoadAttributeList != value)
                    {
                        _isLoadAttributeList = value;
                        OnPropertyChanged("IsLoadAttributeList");
                    }
                }
            }
            private OnlineShop CurrentShop { get; set; }
        }

        /// <summary>
        /// Leaving edit mode when the deleted item is the one being edited keeps Save from aiming
        /// at an item no longer in the list.
        /// </summary>
        private void DeleteItem_Executed(object sender,
                                         ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as ActionItem;
            _viewModel.DelateItem(item);
            if (_currentEditActionItem == item)
            {
                EndEidt();
            }
        }

        /// <summary>
        /// Restores add mode: re-enables model and processor selection, shows Add and hides Save
        /// and Cancel; it is harmless when nothing is being edited.
        /// </summary>
        private void EndEidt()
        {
            if (_currentEditActionItem != null)
            {
                _currentEditActionItem.IsEditing = false;
                _currentEditActionItem = null;
            }
            Models.IsEnabled = Processors.IsEnabled = true;
            Add.Visibility = Visibility.Visible;
            Save.Visibility = Cancel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Before loading another item into the editor, offers to keep what is already there: in
        /// edit mode it compares the stored argument with the processor's current one, and in add
        /// mode it checks whether a valid new item could be built. A failed save cancels the switch
        /// and leaves the current edit open.
        /// </summary>
        private void EditItem_Executed(object sender,
                                       ExecutedRoutedEventArgs e)
        {
            ////先检查当前编辑项是否需要保存
            ////若是编辑状态，则验证当前修改是否需要保存
            if (_currentEditActionItem != null)
            {
                // The comparison uses != on the two argument values; when they differ the user is
                // asked whether to save.
                if (_currentEditActionItem.Argument != _viewModel.SelectModel.GetSelectedProcessor().GetArgument())
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前修改的内容"))
                        if (!SaveEdit(false))
                            return;
                }
                _currentEditActionItem.IsEditing = false;
            }
            ///如果不是编辑状态，那么查看是否有需要增加的修改记录
            else
            {
                ActionItem item;
                // Passing false builds the item quietly: no error box, and the editor's argument
                // is not reset.
                if (TryCreateActionItem(out item, false))
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容"))
                        _viewModel.AddActionItem(item);
                }
            }

            // The clicked item becomes the edited one even if the user declined to save the
            // previous changes.
            _currentEditActionItem = e.Parameter as ActionItem;
            BeginEdit();
        }

        /// <summary>
        /// The order matters: the model must be selected before its processor index, and the index
        /// set before GetSelectedProcessor receives the stored argument. Model and processor
        /// selectors are disabled so the item's model cannot change mid-edit.
        /// </summary>
        private void BeginEdit()
        {
            _currentEditActionItem.IsEditing = true;
            _viewModel.SelectModel = _currentEditActionItem.Model;
            _viewModel.SelectModel.SelectedProcessorIndex = _currentEditActionItem.SelectedProcessorIndex;
            _viewModel.SelectModel.GetSelectedProcessor().SetArgument(_currentEditActionItem.Argument);
            Models.IsEnabled = Processors.IsEnabled = false;
            Add.Visibility = Visibility.Collapsed;
            Save.Visibility = Cancel.Visibility = Visibility.Visible;
        }

		private void Add_Click(object sender,
							   RoutedEventArgs e)
		{
			ActionItem item;
			if (TryCreateActionItem(out item, true))
				_viewModel.AddActionItem(item);
		}

		/// <summary>
		/// Builds an ActionItem from the selected model and its current processor when the
		/// processor reports no error. With isReset true a success clears the processor's argument
		/// and a failure shows the processor's error; with false both happen silently. No selected
		/// model always shows a prompt and returns false.
		/// </summary>
		private bool TryCreateActionItem(out ActionItem item,
										 bool isReset)
		{
			if (_viewModel.SelectModel != null)
			{
				var processor = _viewModel.SelectModel.GetSelectedProcessor();
				var selectedProcessorIndex = _viewModel.SelectModel.SelectedProcessorIndex;

				// For the image-position processor, the current header order is copied into its
				// argument and the order returns to default; this happens before validation, so it
				// also occurs when the item is rejected.
				if (_viewModel.SelectModel is Images && ((Images)_viewModel.SelectModel).Processors[selectedProcessorIndex] is SettingPositionImagesProcessor)
				{
					((SettingPositionImagesProcessor)((Images)_viewModel.SelectModel).Processors[selectedProcessorIndex]).Argument.Indexs = _viewModel.Indexs;
					_viewModel.IndexsLoad();
				}
				if (!processor.HasError)
				{
					item = new ActionItem(_viewModel.SelectModel);
					if (isReset) processor.ResetArgument();
					return true;
				}
				item = null;
				if (isReset)
					MessageBoxHelper.ShowMessage(processor.Error);
				return false;
			}
			item = null;
			MessageBoxHelper.ShowMessage("请选择需要添加的选择项");
			return false;
		}

		private void Save_Click(object sender,
								RoutedEventArgs e)
		{
			SaveEdit();
		}

		/// <summary>
		/// Replaces the edited item with a newly built one. When the edited item is not in the list
		/// (for example after Clear), the user is offered to add it as new. EditItem_Executed
		/// passes false because it starts another edit right afterwards.
		/// </summary>
		private bool SaveEdit(bool isEndEdit = true)
		{
			ActionItem item;
			if (TryCreateActionItem(out item, true))
			{
				//这里当没有找到映射的修改项的时候（当编辑状态点击新增，由于应该隐藏的“修改”功能没有隐藏所导致的操作模糊）直接新增
				if (!_viewModel.SaveActionItem(_currentEditActionItem, item))
				{
					if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容"))
						_viewModel.AddActionItem(item);
				}

				if (isEndEdit) EndEidt();

				return true;
			}

			return false;
		}

        /// <summary>
        /// Leaves edit mode and clears the editor's argument so the abandoned values are not reused
        /// by Add.
        /// </summary>
        private void Cancel_Click(object sender,
                                  RoutedEventArgs e)
        {
            EndEidt();
            _viewModel.SelectModel.GetSelectedProcessor().ResetArgument();
        }

        /// <summary>
        /// Publishes the list through the ActionItems dependency property and closes the dialog;
        /// with no items the dialog stays open and shows a message.
        /// </summary>
        private void Execute_Click(object sender,
                                   RoutedEventArgs e)
        {
            if (_viewModel.ActionItems.Count > 0)
            {
                ActionItems = _viewModel.ActionItems;
                DialogResult = true;
            }
            else MessageBoxHelper.ShowMessage("没有任何修改项或任何选中的产品");
        }

        /// <summary>
        /// Same as Execute_Click, but also sets IsPublish before closing.
        /// </summary>
        private void ExecutePublish_Click(object sender,
                                          RoutedEventArgs e)
        {
            if (_viewModel.ActionItems.Count > 0)
            {
                IsPublish = true;
                ActionItems = _viewModel.ActionItems;
                DialogResult = true;
            }
            else MessageBoxHelper.ShowMessage("没有任何修改项或任何选中的产品");
        }

        /// <summary>
        /// Removes all items without leaving edit mode; a later Save then finds no matching item
        /// and offers to add it as new.
        /// </summary>
        private void Clear_Click(object sender,
                                 RoutedEventArgs e)
		{
			_viewModel.ActionItems.ClearForThread();
		}
		#region 模块选择

		/// <summary>
		/// Uses the first product in the chosen category as the sample for the HS code forecast,
		/// passing its image, subject, no properties and the category ID. The callback lowers the
		/// loading flag first, then shows the error or stores the result. Clearing the selection
		/// empties the list.
		/// </summary>
		private void ComboBox_SelectionChanged(object sender,
											   SelectionChangedEventArgs e)
		{
			var cb = (ComboBox)sender;
			if (cb.SelectedItem != null)
			{
				long productCategory = ((AriseProductCategory)cb.SelectedItem).CategoryId;
				AriseProductSimply product = _viewModel.Products.FirstOrDefault(o => o.CategoryId == productCategory);

				_viewModel.IsLoadAttributeList = true;
				ThreadProxy.Execute(_productBLL.HscodeForecastQuery, product.Image, product.Subject, (AriseProductProperty[])null, product.CategoryId, obj =>
				{
					_viewModel.IsLoadAttributeList = false;

					if (obj.HasError)
					{
						MessageBoxHelper.ShowMessage(obj.Error.Message);
						return;
					}

					_viewModel.ProductHsCodeInfos = obj.Result as ProductHsCodeInfo[];
				});
			}
			else
			{
				_viewModel.ProductHsCodeInfos = new ProductHsCodeInfo[0];
			}
		}

		#endregion

		/// <summary>
		/// The clicked button may belong to a copy in the common group, so the model is looked up
		/// by Title in the base catalogue before its IsCommon flag is toggled. The new set of
		/// common titles is saved, the view rebuilt, and the search filter put back on the new
		/// view.
		/// </summary>
		private void Set_Click(object sender, RoutedEventArgs e)
		{
			var img = (ImageButton)sender;
			var model = img.Tag as IModel;
			model = _viewModel.Models.FirstOrDefault(s => s.Title == model.Title);
			if (model != null) model.IsCommon = !model.IsCommon;

			// Distinct keeps each title once in the saved setting.
			var data = _viewModel.Models?.Where(m => m.IsCommon)?.Select(s => s.Title)?.Distinct()?.ToArray();
			if (data != null)
			{
				_viewModel.SaveCommonModel(data);
				{
					_viewModel.InitModels();
				}
			}
			_viewModel.ModelsGroupList.Filter = new Predicate<object>(Filter);


		}

		/// <summary>
		/// Reassigning Filter makes the collection view evaluate it again with the new text.
		/// </summary>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			search = ((TextBox)sender).Text;
			_viewModel.ModelsGroupList.Filter = new Predicate<object>(Filter);
		}

		/// <summary>
		/// Blank search shows every model; otherwise the match is a case-sensitive substring test
		/// on Title.
		/// </summary>
		private bool Filter(object obj)
		{
			var p = (IModel)obj;
			if (string.IsNullOrWhiteSpace(search)) return true;
			return p.Title.Contains(search);
		}

		/// <summary>
		/// Shows every title with the currently visible ones checked; a non-null answer is saved as
		/// the new visible set and the models are rebuilt, while cancelling changes nothing.
		/// </summary>
		private void IsShowHide_Click(object sender, RoutedEventArgs e)
		{
			var old = _viewModel.Models?.Select(m => m.Title)?.ToArray();
			if (old == null)
				old = new string[] { };
			var check = _viewModel.Models1?.Select(m => m.Title)?.ToArray();
			if (check == null)
				check = new string[] { };

			var data = ShowHideConfig.ShowDialog("显示或隐藏批量修改项", new ObservableCollection<string>(old), new ObservableCollection<string>(check), Window.GetWindow(this), false);
			if (data != null)
			{
				_viewModel.SaveShowHideModel(data.ToArray());
				{
					_viewModel.InitModels();
				}
			}
		}

		#endregion
		#region 拖拽表头
		/// <summary>
		/// The dragged Border's DataContext is its column number, which is the payload that
		/// ListBoxItem_Drop reads back as an int.
		/// </summary>
		private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ButtonState == MouseButtonState.Pressed)
			{
				if (sender is Border)
				{
					var listBoxItem = sender as Border;
					DragDrop.DoDragDrop(listBoxItem, listBoxItem.DataContext, DragDropEffects.Move);
				}
			}
		}

		/// <summary>
		/// Both the dragged payload and the drop target's DataContext are column numbers, which
		/// Drag uses to reorder Indexs.
		/// </summary>
		private void ListBoxItem_Drop(object sender, DragEventArgs e)
		{
			int dragData = (int)e.Data.GetData(typeof(int));
			int targetData = (int)(((Border)sender).DataContext);
			_viewModel.Drag(dragData, targetData);
		} 
        #endregion

        /// <summary>
        /// Removes one selection from the current detail-image processor's argument. For replace,
        /// the paired replacement slot at the same position is removed first, because its index
        /// comes from imageUrls before the image is taken out; a click on a replacement slot only
        /// clears its chosen image.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as ImageButton;
            if (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] is RemoveImageInDetailProcessor)
            {
                var image = button.Tag as DetailImageInfo;
                var remove = (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] as RemoveImageInDetailProcessor).Argument;
                remove.imageUrls.RemoveForThread<DetailImageInfo>(image);
            }
            else if ((_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] is ReplaceImageInDetailProcessor))
            {
                var replace = (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] as ReplaceImageInDetailProcessor).Argument;
                if (button.Tag is DetailImageInfo)
                {
                    var image = button.Tag as DetailImageInfo;
                    if (replace.imageUrls.Contains(image))
                    {
                        replace.ReplaceImageUrls.RemoveAt(replace.imageUrls.IndexOf(image));
                        replace.imageUrls.RemoveForThread<DetailImageInfo>(image);
                    }
                }
                if (button.Tag is images)
                {
                    (button.Tag as images).Images = null;
                }
            }
        }

        /// <summary>
        /// Opens the image picker over the images found in the product details, starting from the
        /// current selection. On confirmation a null entry is appended to the chosen list before it
        /// becomes the argument's imageUrls.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] is RemoveImageInDetailProcessor)
            {
                var remove = (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] as RemoveImageInDetailProcessor).Argument;

                var select = new BatchEditSelectImages(_viewModel.ImagesInDetail, remove.imageUrls, false);
                if (select.ShowDialog() == true)
                {
                    select.Datas.Add(null);
                    remove.imageUrls = new ObservableCollection<DetailImageInfo>(select.Datas);
                }
            }
            else if (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] is ReplaceImageInDetailProcessor)
            {
                var replace = (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] as ReplaceImageInDetailProcessor).Argument;

                var select = new BatchEditSelectImages(_viewModel.ImagesInDetail, replace.imageUrls, true);
                if (select.ShowDialog() == true)
                {
                    select.Datas.Add(null);
                    replace.imageUrls = new ObservableCollection<DetailImageInfo>(select.Datas);

                    // Replacement slots are sized to one per chosen image, since the list includes
                    // the appended null. For example, 3 chosen images give 4 entries; starting
                    // from 0 slots, 4 - 0 - 1 = 3 slots are added.
                    if (select.Datas.Count() >= replace.ReplaceImageUrls.Count())
                    {
                        var number = (select.Datas.Count() - replace.ReplaceImageUrls.Count()) - 1;
                        for (int i = 0; i < number; i++)
                        {
                            replace.ReplaceImageUrls.Add(new images());
                        }
                    }
                    else
                    {
                        // Removes slots from the end until the slot count matches the entry count.
                        for (int i = replace.ReplaceImageUrls.Count(); i > select.Datas.Count(); i--)
                        {
                            replace.ReplaceImageUrls.RemoveAt(i - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tag "1" picks local files; any other tag picks online images.
        /// </summary>
        private void ReplaceAddImage1_Click(object sender, RoutedEventArgs e)
        {
            var link = sender as Hyperlink;
            ReplaceAddImage("1", link.Tag as images);
        }

        private void ReplaceAddImage2_Click(object sender, RoutedEventArgs e)
        {
            var link = sender as Hyperlink;
            ReplaceAddImage("2", link.Tag as images);
        }

        /// <summary>
        /// Lets the user pick images, then writes their absolute URIs into the replacement slots,
        /// starting at the clicked slot and moving forward one URL per slot. With 4 slots, clicking
        /// slot 1 and picking 2 URLs fills slots 1 and 2; URLs beyond the last slot are ignored.
        /// Nothing changes when no image is picked.
        /// </summary>
        private void ReplaceAddImage(string tag, images image)
        {
            string[] urls = null;
            IEnumerable<Uri> uris;

            if (tag == "1")
            {
                SelectImageHelper.SelectLocalImages(out uris, true, true, true);
            }
            else
            {
                SelectImageHelper.SelectOnlineImages(out uris, true);
            }

            if (uris.IsEmptyAndGreaterThanZero())
            {
                urls = uris.Select(o => o.AbsoluteUri).ToArray();
            }

            if (urls.IsEmptyAndGreaterThanZero())
                if (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] is ReplaceImageInDetailProcessor)
                {
                    var replace = (_viewModel.SelectModel.Processors[_viewModel.SelectModel.SelectedProcessorIndex] as ReplaceImageInDetailProcessor).Argument;
                    var i = 0;

                    for (int j = replace.ReplaceImageUrls.IndexOf(image); j < replace.ReplaceImageUrls.Count(); j++)
                    {
                        if (i + 1 <= urls.Length)
                        {
                            replace.ReplaceImageUrls[j].Images = urls[i];
                            i++;
                        }
                    }

                }
        }
	}
}
