/*
 * Builds an ordered list of edit steps (ActionItems) from the field models the nested ViewModel
 * offers. A step is either added as new, or loaded back into the editor and saved in place; while
 * a step is being edited, the model and processor pickers are locked. Only Execute copies the
 * steps into the ActionItems dependency property and closes with DialogResult true. The caller
 * then reads ActionItems, GetProducts and IsPublish. _currentEditActionItem is the single piece of
 * edit state: EditItem sets it, and EndEdit clears it and restores the buttons.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JSON.GTA.BatchEditBase;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Model;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit
{
    /// <summary>
    /// The batch-edit window: steps are chosen field by field (model, then processor and its
    /// argument) and handed to BatchEditHelper, which runs them on the products.
    /// </summary>
    public partial class BatchModify
    {
        private readonly ViewModel _viewModel;

        /// <summary>
        /// The step being edited, or null when the editor is adding new steps.
        /// </summary>
        private ActionItem _currentEditActionItem;

        public BatchModify(OnlineShop currentShop, ShopeeProductSimply[] products)
        {
            InitializeComponent();
            Title = string.Format("{0}批量修改产品——共{1}个产品", currentShop.Nickname, products.Length);
            // The same instance serves as the binding source and as the state the handlers use.
            DataContext = _viewModel = new ViewModel(currentShop, products);
        }

        /// <summary>
        /// Stays null until Execute succeeds, so a caller reading it after a cancelled dialog gets
        /// null.
        /// </summary>
        public static readonly DependencyProperty ActionItemsProperty = DependencyProperty.Register("ActionItems", typeof(IEnumerable<ActionItem>), typeof(BatchModify), new PropertyMetadata(null));

        public IEnumerable<ActionItem> ActionItems
        {
            get { return (IEnumerable<ActionItem>)GetValue(ActionItemsProperty); }
            set { SetValue(ActionItemsProperty, value); }
        }

        public static readonly DependencyProperty IsPublishProperty = DependencyProperty.Register("IsPublish", typeof(bool), typeof(BatchModify), new PropertyMetadata(false));

        /// <summary>Whether the products are published once they are changed.</summary>
        public bool IsPublish
        {
            get { return (bool)GetValue(IsPublishProperty); }
            set { SetValue(IsPublishProperty, value); }
        }

        public ShopeeProductSimply[] GetProducts()
        {
            return _viewModel.Products;
        }

        /// <summary>
        /// Deleting the step under edit ends edit mode, so the pickers are unlocked and Save no
        /// longer targets a step that is gone.
        /// </summary>
        private void DeleteItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as ActionItem;
            _viewModel.ActionItems.RemoveForThread(item);
            if (_currentEditActionItem == item)
                EndEdit();
        }

        private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Clears the previous step's flag first, so only one step shows as being edited.
            if (_currentEditActionItem != null)
                _currentEditActionItem.IsEditing = false;
            _currentEditActionItem = e.Parameter as ActionItem;
            _currentEditActionItem.IsEditing = true;
            // Loads the step's model, processor choice and argument into the editor, so the
            // controls show that step's values.
            _viewModel.SelectModel = _currentEditActionItem.Model;
            _viewModel.SelectModel.SelectedProcessorIndex = _currentEditActionItem.SelectedProcessorIndex;
            _viewModel.SelectModel.GetSelectedProcessor().SetArgument(_currentEditActionItem.Argument);
            // Locking the pickers keeps the field and processor of the step under edit fixed; Add
            // is swapped for Save and Cancel.
            Models.IsEnabled = Processors.IsEnabled = false;
            Add.Visibility = Visibility.Hidden;
            Save.Visibility = Cancel.Visibility = Visibility.Visible;
        }

        private void EndEdit()
        {
            if (_currentEditActionItem != null)
                _currentEditActionItem.IsEditing = false;
            _currentEditActionItem = null;
            Models.IsEnabled = Processors.IsEnabled = true;
            Add.Visibility = Visibility.Visible;
            Save.Visibility = Cancel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Returns false when no model is selected, or when the chosen processor reports an error,
        /// which is shown to the user. The processor's argument is reset only after the item has
        /// been built from the model, clearing the editor for the next step.
        /// </summary>
        private bool TryCreateActionItem(out ActionItem item)
        {
            item = null;
            if (_viewModel.SelectModel == null)
                return false;
            IProcessor processor = _viewModel.SelectModel.GetSelectedProcessor();
            if (processor.HasError)
            {
                MessageBoxHelper.ShowMessage(processor.Error);
                return false;
            }
            item = new ActionItem(_viewModel.SelectModel);
            processor.ResetArgument();
            return true;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            ActionItem item;
            if (TryCreateActionItem(out item))
                _viewModel.AddActionItem(item);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            ActionItem item;
            if (TryCreateActionItem(out item))
            {
                // Replacing at the same index keeps the step's place in the run order, and
                // bypasses AddActionItem's unique and top rules. If the edited step has been
                // removed meanwhile (index -1), the new one is appended through AddActionItem.
                int index = _viewModel.ActionItems.IndexOf(_currentEditActionItem);
                if (index != -1)
                {
                    _viewModel.ActionItems.RemoveAtForThread(index);
                    _viewModel.ActionItems.InsertForThread(index, item);
                }
                else
                    _viewModel.AddActionItem(item);
                EndEdit();
            }
        }

        /// <summary>
        /// Leaves the stored step unchanged and clears whatever argument was typed into the editor.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            EndEdit();
            _viewModel.SelectModel.GetSelectedProcessor().ResetArgument();
        }

        private void Execute_Click(object sender, RoutedEventArgs e)
        {
            // Closing requires at least one step and at least one product.
            if (_viewModel.ActionItems.Count > 0 && _viewModel.Products.Length > 0)
            {
                ActionItems = _viewModel.ActionItems;
                DialogResult = true;
            }
            else
                MessageBoxHelper.ShowMessage("没有任何修改项或任何选中的产品");
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ActionItems.ClearForThread();
        }

        private class ViewModel : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public ViewModel(OnlineShop currentShop, ShopeeProductSimply[] products)
            {
                Products = products;
                // Only models whose IsShow is true are offered. With none, SelectModel is null and
                // TryCreateActionItem returns false.
                Models = new IModel[]
                {
                    new ProductImagesModel(currentShop),
                    new DescribeImageModel(),
                    new SizeImageModel(),
                    new VideoModel(currentShop, products),
                }.Where(m => m.IsShow).ToArray();
                SelectModel = Models.FirstOrDefault();
                ActionItems = new ObservableCollection<ActionItem>();
            }

            public IModel[] Models { get; private set; }

            public ShopeeProductSimply[] Products { get; private set; }

            private IModel _selectModel;

            public IModel SelectModel
            {
                get { return _selectModel; }
                set
                {
                    // Notifies only on a real change, so re-selecting the same model does not
                    // refresh the bindings.
                    if (_selectModel != value)
                    {
                        _selectModel = value;
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelectModel"));
                    }
                }
            }

            public ObservableCollection<ActionItem> ActionItems { get; private set; }

            /// <summary>A unique field keeps only its latest step; a top field's step runs first.</summary>
            public void AddActionItem(ActionItem item)
            {
                // For a unique model, the earlier step for the same model is dropped before the
                // new one is added. Top steps go to index 0, so a later top step runs before an
                // earlier one.
                if (item.Model.IsUnique)
                {
                    var same = ActionItems.FirstOrDefault(i => i.Model == item.Model);
                    if (same != null)
                        ActionItems.RemoveForThread(same);
                }
                if (item.Model.IsTop)
                    ActionItems.InsertForThread(0, item);
                else
                    ActionItems.AddForThread(item);
            }
        }
    }
}
