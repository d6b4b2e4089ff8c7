/*
 * Lets the user build an ordered list of batch changes for a set of Shopyy products and returns
 * that list when the dialog is confirmed. The window's handlers drive a private ViewModel: the
 * user picks a model and one of its processors and fills in the processor's argument, and Add
 * turns that into an ActionItem. An existing item can be loaded back into the editor, changed and
 * saved in place. While an item is being edited, the model and processor selectors are disabled
 * and Add is swapped for Save and Cancel. Execute publishes the list through the ActionItems
 * dependency property and closes with a true DialogResult; the caller can then read it along with
 * GetProducts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.BatchEditBase;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BatchEdit.Model;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopyy.BatchEdit
{
    /// <summary>
    /// BatchModify.xaml 的交互逻辑
    /// </summary>
    public partial class BatchModify
    {
        public BatchModify(OnlineShop currentShop, ShopyyProductSimply[] products)
        {
            InitializeComponent();
            // The title shows the shop nickname and the product count, so currentShop and products
            // must be non-null here.
            Title = string.Format("{0}批量修改产品——共{1}个产品", currentShop.Nickname, products.Length);
            this.DataContext = _viewModel = new ViewModel(currentShop, products);
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }

        /// <summary>
        /// Holds the confirmed list for the caller. It stays null until Execute_Click assigns the
        /// view model's collection, so it only has meaning after the dialog returns true.
        /// </summary>
        public static readonly DependencyProperty ActionItemsProperty = DependencyProperty.Register("ActionItems", typeof(IEnumerable<ActionItem>), typeof(BatchModify), new PropertyMetadata(null));

        private readonly ViewModel _viewModel;

        private readonly ProductBLL _productBLL;

        public IEnumerable<ActionItem> ActionItems
        {
            get { return (IEnumerable<ActionItem>)GetValue(ActionItemsProperty); }
            set { SetValue(ActionItemsProperty, value); }
        }

        /// <summary>
        /// Removes the item given as the command parameter. If that item is the one in the editor,
        /// edit mode ends too, so the editor does not keep pointing at an item that is no longer in
        /// the list.
        /// </summary>
        private void DeleteItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as ActionItem;
            _viewModel.DelateItem(item);
            if (_currentEditActionItem == item)
            {
                EndEidt();
            }
        }

        /// <summary>
        /// Leaves edit mode: it clears the flag on the edited item, forgets the item and restores
        /// the selectors and the Add button. It dereferences _currentEditActionItem, so it must
        /// only be called while an item is being edited. The processor's argument is not reset
        /// here.
        /// </summary>
        private void EndEidt()
        {
            _currentEditActionItem.IsEditing = false;
            _currentEditActionItem = null;
            Models.IsEnabled = Processors.IsEnabled = true;
            Add.Visibility = Visibility.Visible;
            Save.Visibility = Cancel.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// The item currently loaded into the editor, or null when the editor is composing a new
        /// item; Save, Cancel, Delete and Edit all branch on it.
        /// </summary>
        private ActionItem _currentEditActionItem;

        /// <summary>
        /// Switches the editor to the item in the command parameter without silently losing work.
        /// If another item is open and the processor's argument differs from the stored one, the
        /// user can save it first, and a failed save (processor error) stops the switch. If nothing
        /// is open, a valid unsaved draft can be added before it is replaced. Finally the requested
        /// item is loaded by BeginEdit.
        /// </summary>
        private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (_currentEditActionItem != null)
            {
                if (_currentEditActionItem.Argument != _viewModel.SelectModel.GetSelectedProcessor().GetArgument())
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前修改的内容"))
                    {
                        // SaveEdit(false) stores the changes but leaves ending edit mode to the
                        // code below, because the next item is loaded right after.
                        if (!SaveEdit(false))
                        {
                            return;
                        }
                    }
                }
                _currentEditActionItem.IsEditing = false;
            }
            else
            {
                ActionItem createdItem;
                // With isReset false there is no error message and no reset, so an invalid or
                // declined draft is simply overwritten by BeginEdit.
                if (TryCreateActionItem(out createdItem, false))
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容"))
                    {
                        _viewModel.AddActionItem(createdItem);
                    }
                }
            }
            _currentEditActionItem = e.Parameter as ActionItem;
            BeginEdit();
        }

        /// <summary>
        /// Loads the stored item into the editor. The model is selected first, then the processor
        /// index is restored, and only then is the argument pushed in, because SetArgument acts on
        /// whatever GetSelectedProcessor returns at that moment.
        /// </summary>
        private void BeginEdit()
        {
            _currentEditActionItem.IsEditing = true;
            _viewModel.SelectModel = _currentEditActionItem.Model;
            _viewModel.SelectModel.SelectedProcessorIndex = _currentEditActionItem.SelectedProcessorIndex;
            _viewModel.SelectModel.GetSelectedProcessor().SetArgument(_currentEditActionItem.Argument);
            // The selectors are locked so the edited item cannot change model or processor, and
            // Add is hidden in favour of Save and Cancel.
            Models.IsEnabled = Processors.IsEnabled = false;
            Add.Visibility = Visibility.Hidden;

            Save.Visibility = Cancel.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Appends the draft as a new item. On success the processor is reset for the next entry;
        /// on error its message is shown.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            ActionItem createdItem;
            if (TryCreateActionItem(out createdItem, true))
            {
                _viewModel.AddActionItem(createdItem);
            }
        }

        /// <summary>
        /// Builds an ActionItem from the current SelectModel if the selected processor reports no
        /// error. The item is constructed before ResetArgument runs, so anything it reads from the
        /// processor is still the user's input. isReset true marks an interactive action: the
        /// processor is cleared after success and its Error is shown on failure. With false, the
        /// item is created or rejected silently and the processor is left untouched. item is null
        /// whenever false is returned.
        /// </summary>
        private bool TryCreateActionItem(out ActionItem item, bool isReset)
        {
            IProcessor processor = _viewModel.SelectModel.GetSelectedProcessor();
            if (!processor.HasError)
            {
                item = new ActionItem(_viewModel.SelectModel);
                if (isReset)
                {
                    processor.ResetArgument();
                }
                return true;
            }
            else
            {
                item = null;
                if (isReset)
                {
                    MessageBoxHelper.ShowMessage(processor.Error);
                }
                return false;
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            SaveEdit();
        }

        /// <summary>
        /// Replaces the edited item with a fresh one built from the editor, keeping its position in
        /// the list. Returns false when the processor has an error, and edit mode is then left as
        /// it is.
        /// </summary>
        private bool SaveEdit(bool isEndEdit = true)
        {
            ActionItem createdItem;
            if (TryCreateActionItem(out createdItem, true))
            {
                // SaveActionItem fails when the edited item is no longer in the list, for example
                // after Clear. The user can then keep the result as a new item instead.
                if (!_viewModel.SaveActionItem(_currentEditActionItem, createdItem))
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容"))
                    {
                        _viewModel.AddActionItem(createdItem);
                    }
                }
                if (isEndEdit)
                {
                    EndEidt();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Discards the edit: EndEidt runs first, then the processor's argument is reset so the
        /// abandoned values do not show up as a new draft.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            EndEidt();
            _viewModel.SelectModel.GetSelectedProcessor().ResetArgument();
        }

        /// <summary>
        /// Only the item count is checked. On success the live collection is handed to the
        /// ActionItems property, and setting DialogResult closes the dialog.
        /// </summary>
        private void Execute_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.ActionItems.Count > 0)
            {
                ActionItems = _viewModel.ActionItems;
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("没有任何修改项或任何选中的产品");
            }
        }

        public ShopyyProductSimply[] GetProducts()
        {
            return _viewModel.Products;
        }

        /// <summary>
        /// Empties the list; the editor and any item being edited are left as they are.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ActionItems.ClearForThread();
        }

        /// <summary>
        /// Binding source for the window. It owns the fixed set of editable models, the product
        /// array, the observable list of action items and the results of the two loads started in
        /// the constructor, and raises PropertyChanged when each of these changes. Changes to the
        /// list go through the ForThread extension methods.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public ViewModel(OnlineShop currentShop, ShopyyProductSimply[] products)
            {
                _productBLL = ProductBLL.CreateInstance(currentShop);
                BrandBLL = ProductBrandBLL.EnsureInstance(currentShop);
                Products = products;
                ActionItems = new ObservableCollection<ActionItem>();
                CurrentShop = currentShop;
                // Each model instance is created once here. ActionItems refer to these same
                // instances, and AddActionItem's == comparison relies on that.
                Models = new IModel[]
                             {
                                 new Model.ProductCategory(currentShop),
                                 new SubjectModel(),
                                 new BuyCountsModel(),
                                 new GoodsTagsModel(),
                                 new GroupCodeModel(),
                                 new PriceModel(),
                                 new StockNumsModel(),
                                 new StoreCodeModel(),
                                 new VisitCountsModel(),
                                 new WeightModel(),
                                 new WishListCountsModel(),
                                 new ProductOnlineStatusModel(),
                                 new ProductBrandModel(currentShop),
                                 new IsBookable(),
                                 new IsDiyRemark(),
                                 new MiniDetail(),
                                 new Model.Detail(currentShop),
                                 new DetailForImage(currentShop),
                                 new DescriptSeoModel(),
                                 new TitleSeotModel(),
                                 new KeywordsSeoModel()
                             };
                // Starts both loads. Products and CurrentShop must already be set, because the
                // loaders read them.
                LoadBasicData();
            }

            private readonly ProductBrandBLL BrandBLL;

            private OnlineShop CurrentShop { get; set; }

            private readonly ProductBLL _productBLL;

            private void LoadBasicData()
            {
                AsyncInitProductCategories();
                AsyncInitDetail();
            }


            private bool _isInitDetail;

            /// <summary>
            /// IsInitDetail is raised before InitDetail is handed to ThreadProxy and lowered when
            /// it ends, so bindings can show that the detail images are still loading.
            /// </summary>
            private void AsyncInitDetail()
            {
                IsInitDetail = true;
                ThreadProxy.Execute(InitDetail);
            }

            /// <summary>
            /// Collects every image URL found in src attributes of the products' detail HTML.
            /// Within one detail, identical URLs are grouped first, so a URL adds its occurrence
            /// count to Count but raises ProductCount only once per detail. Example: detail A
            /// contains a.jpg twice and detail B once; after A the entry has Count 2, and after B
            /// it has Count 3 and ProductCount one higher. The result is sorted by Count, most used
            /// first, and a null result from the BLL gives a null collection.
            /// </summary>
            private void InitDetail()
            {
                var details = _productBLL.GetUsedDetailByLocalIds((from item in Products select item.ProLocalId).ToArray());
                if (details != null)
                {
                    var resultList = new List<DetailImageInfo>();
                    // Matches the text between the quotes of src="..." or src='...'. The
                    // lookbehind captures the opening quote, and the lazy match stops at the same
                    // quote, allowing at most one whitespace character on each side of the equals
                    // sign. For <img src='x.png'> the match is x.png.
                    var regex = new Regex(@"(?<=src\s?=\s?([""'])).*?(?=\1)");
                    foreach (var detail in details)
                    {
                        if (!string.IsNullOrWhiteSpace(detail))
                        {
                            foreach (var group in regex.Matches(detail).OfType<Match>().Select(match => match.Value.Trim()).GroupBy(str => str))
                            {
                                // The lookup uses DetailImageInfo.Compare rather than string
                                // equality, and SingleOrDefault throws if more than one existing
                                // entry matches.
                                DetailImageInfo info = resultList.SingleOrDefault(img => img.Compare(group.Key));
                                if (info != null)
                                {
                                    info.Count  += group.Count();
                                    info.ProductCount++;
                                }
                                else
                                {
                                    resultList.Add(new DetailImageInfo(group.Key, group.Count()));
                                }
                            }
                        }
                    }
                    ImagesInDetail = new ReadOnlyCollection<DetailImageInfo>((from item in resultList
                                                                              orderby item.Count descending
                                                                              select item).ToArray());
                }
                else
                {
                    ImagesInDetail = null;
                }
                IsInitDetail = false;
            }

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

            /// <summary>
            /// Follows the same pattern as AsyncInitDetail, with IsInitCategories as the flag.
            /// </summary>
            private void AsyncInitProductCategories()
            {
                IsInitCategories = true;
                ThreadProxy.Execute(InitProductCategories);
            }

            /// <summary>
            /// Fetches the categories for the products' CategoryId values. Assigning through the
            /// setter raises change notifications for both ProductCategories and SelectedModel.
            /// </summary>
            private void InitProductCategories()
            {
                ProductCategories = ProductCategoryBLL.CreateInstance(CurrentShop).SelectCategory(Products.Select(item=>item.CategoryId).ToArray()).ToArray();
                IsInitCategories = false;
            }

            private IModel _selectedModel = null;

            /// <summary>
            /// This is separate from SelectModel, which the code-behind uses. When a model is
            /// chosen here, every processor whose argument implements ISelectedCategoryIdArgument
            /// is preset to the first entry of ProductCategories. That entry is the pending
            /// category change if one exists, otherwise the first loaded category. Nothing is
            /// preset while the list is null or empty.
            /// </summary>
            public IModel SelectedModel
            {
                get { return _selectedModel; }
                set
                {
                    if (_selectedModel != value)
                    {
                        _selectedModel = value;
                        if (value?.Processors != null)
                        {
                            foreach (var processor in value?.Processors)
                            {
                                var argProcessor = processor?.GetArgument() as Processor.ISelectedCategoryIdArgument;
                                if (argProcessor != null && ProductCategories != null && ProductCategories.Length > 0)
                                {
                                    argProcessor.SelectedCategoryId = ProductCategories[0]?.CategoryId;
                                }
                            }
                        }
                        OnPropertyChanged("SelectedModel");
                    }
                }
            }

            /// <summary>
            /// When the first action item changes the category, this returns a one-element array
            /// holding that pending category, so later choices follow the new category. Otherwise
            /// it returns the loaded categories, which stay null until InitProductCategories
            /// finishes.
            /// </summary>
            public JSON.GTA.Shopyy.Entity.ProductCategory[] ProductCategories
            {
                get
                {
                    var result = GetAlterProductCategory();
                    if (result != null)
                    {
                        return new JSON.GTA.Shopyy.Entity.ProductCategory[] { result };
                    }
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

            /// <summary>
            /// Only the first action item is examined, because the loop breaks after one pass;
            /// AddActionItem inserts top models at index 0. Returns null when that item uses
            /// another model or its argument is not a ProductCategory.
            /// </summary>
            private JSON.GTA.Shopyy.Entity.ProductCategory GetAlterProductCategory()
            {
                if (ActionItems != null)
                {
                    foreach (var item in ActionItems)
                    {
                        if (item.Model.IsTop && item.Model is Model.ProductCategory)
                        {
                            return item.Argument as JSON.GTA.Shopyy.Entity.ProductCategory;
                        }
                        break;
                    }
                }
                return null;
            }

            public IModel[] Models { get; private set; }

            private JSON.GTA.Shopyy.Entity.ProductCategory[] _productCategories;

            public ShopyyProductSimply[] Products { get; private set; }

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

            private IModel _selectModel;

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

            public ObservableCollection<ActionItem> ActionItems { get; private set; }

            public void DelateItem(ActionItem item)
            {
                ActionItems.RemoveForThread(item);
            }

            /// <summary>
            /// Replaces oldItem at the same index so the order of the list is kept; the IsUnique
            /// and IsTop rules of AddActionItem are not applied here. Returns false when oldItem is
            /// not found.
            /// </summary>
            public bool SaveActionItem(ActionItem oldItem, ActionItem newItem)
            {
                int index = ActionItems.IndexOf(oldItem);
                if (index != -1)
                {
                    ActionItems.RemoveAtForThread(index);
                    ActionItems.InsertForThread(index, newItem);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Adds an item by its model's rules. For a unique model, the first existing item with
            /// the same model instance is removed first, so the new item takes its place. A top
            /// model goes to index 0, and any other model goes to the end. Example: for list [A, B]
            /// where B uses a unique model M, adding a new M item that is also top gives [M', A].
            /// </summary>
            public void AddActionItem(ActionItem item)
            {
                if (item.Model.IsUnique)
                {
                    var same = (from i in ActionItems where i.Model == item.Model select i).FirstOrDefault();
                    if (same != null)
                    {
                        ActionItems.RemoveForThread(same);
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

        }


    }
}
