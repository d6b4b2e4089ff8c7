/*
 * Backs a dialog where the user builds a list of batch edits (action items) to apply to the given
 * products. The user picks a model and one of its processors, fills in the processor's argument,
 * and adds it as an item; items can then be reopened for editing, deleted or cleared. While an
 * item is being edited, the selectors are locked and Save/Cancel replace Add. Execute publishes
 * the list through the ActionItems property and closes the dialog with a true result, after which
 * the caller reads ActionItems and GetProducts. The nested ViewModel holds the model list and the
 * item collection, and loads category data for the products in the background.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BatchEdit.Model;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JSON.GTA.Jumia.BatchEdit
{
    /// <summary>
    /// BatchModify.xaml 的交互逻辑
    /// </summary>
    public partial class BatchModify : BaseWindow
    {
        /// <summary>
        /// Set only by Execute_Click, so it stays null unless the dialog ended through Execute with
        /// at least one item.
        /// </summary>
        public static readonly DependencyProperty ActionItemsProperty =
            DependencyProperty.Register("ActionItems", typeof(IEnumerable<ActionItem>), typeof(BatchModify), new PropertyMetadata(null));

        private readonly ViewModel _viewModel;
        private readonly ProductBLL _productBLL;

        /// <summary>
        /// Item currently being edited: set by EditItem_Executed just before BeginEdit and cleared
        /// by EndEidt; null whenever the window is in adding mode.
        /// </summary>
        private ActionItem _currentEditActionItem;

        /// <summary>
        /// The title shows the shop nickname and the product count; the ViewModel becomes the
        /// DataContext, and its constructor already starts the background loads.
        /// </summary>
        public BatchModify(OnlineShop currentShop, JumiaProductSimply[] products)
        {
            InitializeComponent();
            Title = string.Format("{0}批量修改产品——共{1}个产品", currentShop.Nickname, products.Length);
            DataContext = _viewModel = new ViewModel(currentShop, products);
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }

        public IEnumerable<ActionItem> ActionItems
        {
            get { return (IEnumerable<ActionItem>)GetValue(ActionItemsProperty); }
            set { SetValue(ActionItemsProperty, value); }
        }

        private void DeleteItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var actionItem = e.Parameter as ActionItem;
            _viewModel.DelateItem(actionItem);
            // Deleting the item under edit also leaves edit mode, so the editor does not stay
            // bound to an item that is no longer in the list.
            if (_currentEditActionItem == actionItem)
            {
                EndEidt();
            }
        }

        /// <summary>
        /// Reverses BeginEdit: it unlocks the model and processor selectors, shows Add and hides
        /// Save/Cancel. It expects an item to be under edit, because it dereferences
        /// _currentEditActionItem.
        /// </summary>
        private void EndEidt()
        {
            _currentEditActionItem.IsEditing = false;
            _currentEditActionItem = null;
            Models.IsEnabled = Processors.IsEnabled = true;
            Add.Visibility = Visibility.Visible;
            Save.Visibility = Cancel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Switches the editor to the clicked item, first offering to keep whatever the editor
        /// holds: pending changes to the current edit, or valid new input when nothing is being
        /// edited.
        /// </summary>
        private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ActionItem actionItem;
            if (_currentEditActionItem != null)
            {
                // Compares the stored argument with the editor's argument using !=; when they
                // differ, the user may save. If the save fails validation, the method returns and
                // the current edit stays active.
                if (_currentEditActionItem.Argument != _viewModel.SelectModel.GetSelectedProcessor().GetArgument())
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前修改的内容"))
                    {
                        if (!SaveEdit(false)) return;
                    }

                }
                _currentEditActionItem.IsEditing = false;
            }
            else if (TryCreateActionItem(out actionItem, false))
            {
                if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容"))
                {
                    _viewModel.AddActionItem(actionItem);
                }
            }
            _currentEditActionItem = e.Parameter as ActionItem;
            BeginEdit();
        }

        /// <summary>
        /// The order of the steps matters: the model is selected first, then the processor index is
        /// applied to that model, and then the argument is written into the processor at that
        /// index. The selectors are then locked so the edited item's model cannot change underneath
        /// it.
        /// </summary>
        private void BeginEdit()
        {
            _currentEditActionItem.IsEditing = true;
            _viewModel.SelectModel = _currentEditActionItem.Model;
            _viewModel.SelectModel.SelectedProcessorIndex = _currentEditActionItem.SelectedProcessorIndex;
            _viewModel.SelectModel.GetSelectedProcessor().SetArgument(_currentEditActionItem.Argument);
            Models.IsEnabled = Processors.IsEnabled = false;
            Add.Visibility = Visibility.Hidden;
            Save.Visibility = Cancel.Visibility = Visibility.Visible;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            ActionItem item;
            // Passing true resets the processor's argument after a successful add and shows the
            // validation error on failure.
            if (TryCreateActionItem(out item, true))
            {
                _viewModel.AddActionItem(item);
            }
        }

        /// <summary>
        /// Builds an ActionItem from the currently selected model when its selected processor
        /// reports no error. The item is created before ResetArgument runs, so it is built from the
        /// entered values. With isReset false, the method only tests validity and has no visible
        /// side effects.
        /// </summary>
        private bool TryCreateActionItem(out ActionItem item, bool isReset)
        {
            var processor = _viewModel.SelectModel.GetSelectedProcessor();
            if (!processor.HasError)
            {
                item = new ActionItem(_viewModel.SelectModel);
                if (isReset)
                {
                    processor.ResetArgument();
                }
                return true;
            }
            item = null;
            if (isReset)
            {
                MessageBoxHelper.ShowMessage(processor.Error);
            }
            return false;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            SaveEdit();
        }

        /// <summary>
        /// Replaces the item under edit with one built from the editor; it returns false only when
        /// the editor input is invalid, in which case the user has already seen the error.
        /// </summary>
        private bool SaveEdit(bool isEndEdit = true)
        {
            ActionItem item;
            if (TryCreateActionItem(out item, true))
            {
                // SaveActionItem fails when the edited item is no longer in the list, for example
                // after Clear_Click, which empties the list without ending the edit. In that case
                // the user can add the new item instead.
                if (!_viewModel.SaveActionItem(_currentEditActionItem, item))
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容"))
                    {
                        _viewModel.AddActionItem(item);
                    }
                }
                // EditItem_Executed passes false because it starts another edit right after saving
                // and calls BeginEdit itself.
                if (isEndEdit) EndEidt();
                return true;
            }
            return false;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            EndEidt();
            // Clears the editor after leaving edit mode, so the abandoned values do not carry over
            // into the next Add.
            _viewModel.SelectModel.GetSelectedProcessor().ResetArgument();
        }

        private void Execute_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and returns true from ShowDialog; an empty
            // list keeps the dialog open and shows a message instead.
            if (_viewModel.ActionItems.Count > 0)
            {
                ActionItems = _viewModel.ActionItems;
                DialogResult = true;
                return;
            }
            MessageBoxHelper.ShowMessage("没有任何修改项或任何选中的产品");
        }

        /// <summary>
        /// 获取需要操作的产品
        /// </summary>
        /// <returns></returns>
        public JumiaProductSimply[] GetProducts()
        {
            return _viewModel.Products;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Only the item list is emptied; an edit in progress stays active, which is why
            // SaveEdit handles a missing item.
            _viewModel.ActionItems.ClearForThread();
        }

        /// <summary>
        /// Holds the editable state behind the window. It raises PropertyChanged only when a value
        /// actually changes, and it keeps ActionItems in display and execution order.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            private readonly ProductBLL _productBLL;
            private readonly ProductCategoryBLL _productCategoryBLL;
            private bool _isInitDetail;
            private ReadOnlyCollection<DetailImageInfo> _imagesInDetail;
            private JumiaProductCategorie[] _productCategorieListr;
            private string _textSku;
            private bool _isInitCategories;
            private IModel _selectModel;

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private OnlineShop CurrentShop { get; set; }

            public ViewModel(OnlineShop currentShop, JumiaProductSimply[] products)
            {
                _productBLL = ProductBLL.CreateInstance(currentShop);
                _productCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
                Products = products;
                ActionItems = new ObservableCollection<ActionItem>();
                CurrentShop = currentShop;
                // Fixed set of thirteen batch-edit models offered for selection; their order is
                // the order they appear in the selector.
                Models = new IModel[]{new SubjectModel(),new Images(currentShop), new ProductCategory(currentShop),new CommodityAttributeModel(currentShop),new DetailModel(),new ShortDescription(),new QuantityModel()
                    ,new PriceModel(),new SalePriceModel(),new SkuModel(),new ISBNModel(),new SaleStartTimeModel(),new SaleEndDateTimeModel()};
                LoadBasicData();
            }

            private void LoadBasicData()
            {
                // Both loads run through ThreadProxy.Execute, so the constructor returns before
                // their data is available.
                AsyncInitDetail();
                AsynProductCategorieList();
            }

            private void AsynProductCategorieList()
            {
                // The busy flag is raised before dispatching and lowered by the worker when the
                // query finishes, so bindings can show loading state in between.
                IsInitCategories = true;
                ThreadProxy.Execute(InitProductCategories);
            }

            private void InitProductCategories()
            {
                // Passes one category id per product, in product order, with no deduplication.
                ProductCategorieList = _productCategoryBLL.SelectCategory(Products.Select(item => item.CategoryId).ToArray());
                IsInitCategories = false;
            }

            private void AsyncInitDetail()
            {
                IsInitDetail = true;
                ThreadProxy.Execute(InitDetail);
            }

            private void InitDetail()
            {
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

            public JumiaProductCategorie[] ProductCategorieList
            {
                get { return _productCategorieListr; }
                set
                {
                    if (_productCategorieListr != value)
                    {
                        _productCategorieListr = value;
                        OnPropertyChanged("ProductCategorieList");
                    }
                }
            }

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
            /// 批量修改类型
            /// </summary>
            public IModel[] Models { get; private set; }

            public JumiaProductSimply[] Products { get; private set; }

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

            /// <summary>
            /// 已经添加的修改项
            /// </summary>
            public ObservableCollection<ActionItem> ActionItems { get; private set; }

            public void DelateItem(ActionItem item)
            {
                ActionItems.RemoveForThread(item);
            }

            /// <summary>
            /// Keeps the list position of the replaced item by removing at its index and inserting
            /// the new item there; returns false when oldItem is not found.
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
            /// Items of a unique model replace any earlier item of the same model, and items of a
            /// top model go to the front. Example: adding top items A and then B gives B, A,
            /// followed by the non-top items in the order they were added.
            /// </summary>
            public void AddActionItem(ActionItem item)
            {
                if (item.Model.IsUnique)
                {
                    var lastItem = ActionItems.FirstOrDefault(i => i.Model == item.Model);
                    if (lastItem != null)
                    {
                        ActionItems.RemoveForThread(lastItem);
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
