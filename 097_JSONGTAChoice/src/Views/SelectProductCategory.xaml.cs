/*
 * Runs a dialog for picking a leaf product category for a shop, with search and refresh backed by
 * a view model. The SelectedItem dependency property and the view model's selection are kept in
 * step: every change to the property is pushed into the view model through the change callback.
 * The Select button, a double-click on a list row and an event from the embedded category control
 * all close the dialog with a true result once a category is chosen. Closing is refused while the
 * progress bar shows that a load is running.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Choice.Views
{
    public partial class SelectProductCategory : BaseWindow
    {
        private readonly SelectProductCategoryViewModel _viewModel;
        /// <summary>
        /// The default value is null. Every change, including ones from SetCurrentValue, goes
        /// through OnSelectedItemChange to the view model.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
              DependencyProperty.Register(nameof(SelectedItem), typeof(AliProductCategory), typeof(SelectProductCategory),
                  new PropertyMetadata(null, OnSelectedItemChange));

        public SelectProductCategory(OnlineShop onlineShop)
        {
            InitializeComponent();
            DataContext = _viewModel = new SelectProductCategoryViewModel(onlineShop);
        }

        public AliProductCategory SelectedItem
        {
            get { return (AliProductCategory)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// The property is registered with this window as its owner, so d is the window whose view
        /// model gets the new category.
        /// </summary>
        private static void OnSelectedItemChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SelectProductCategory)._viewModel.SetSelectedCategory((AliProductCategory)e.NewValue);
        }

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            var category = _viewModel.GetSelectedCategory();
            // Only a leaf category is accepted; null or a parent category shows a prompt and the
            // dialog stays open.
            if (category != null && category.Isleaf)
            {
                SelectCategoryAndColseWindow(category);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择最后一级分类");
            }
        }

        private void SelectCategoryAndColseWindow(AliProductCategory selectedCategory)
        {
            // SetCurrentValue changes the value without replacing any binding the caller placed on
            // SelectedItem. The change callback then updates the view model before the dialog
            // closes with a true result.
            SetCurrentValue(SelectedItemProperty, selectedCategory);
            DialogResult = true;
        }


        private void ProductSelectCategoryControl_SelectCategoryAndColseWindow(object sender, EventArgs e)
        {
            // The control passes the chosen category as the sender; any other sender selects null.
            SelectCategoryAndColseWindow(sender as AliProductCategory);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (IsShowProgressBar)
            {
                //表示 任务正在运行 不允许关闭
                e.Cancel = true;
                MessageBoxHelper.ShowMessage(Lang.RunningNotCloseWindow);
            }
            // The base handler still runs after Cancel is set, so it sees the refusal.
            base.OnClosing(e);
        }


        private void search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return reuses the search handler, so the Enter key and the button behave the
                // same.
                search_Click(sender, e);
            }
        }

        private void CategoryKeytext_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the box reloads the list with false, replacing any search result. Any edit
            // hides the no-match tip.
            if (string.IsNullOrWhiteSpace(CategoryKeytext.Text))
            {
                _viewModel.LoadDatas(false);
            }
            keywrodTip.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// 获取 类目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void search_Click(object sender, RoutedEventArgs e)
        {
            var productsKey = CategoryKeytext.Text;
            if (!string.IsNullOrWhiteSpace(productsKey))
            {
                var result = _viewModel.searchCategoryKeyword(productsKey);
                // An empty result keeps the current list on screen and only shows the tip.
                if (result == null || result.Count() <= 0)
                {
                    keywrodTip.Visibility = Visibility.Visible;
                    return;
                }
                _viewModel.Categories = result;
            }

        }

        /// <summary>
        /// 刷新 分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the reload on clearing the search box, this one passes true.
            _viewModel.LoadDatas(true);

        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;
            var value = listBox.SelectedItem;
            if (value != null)
            {
                // This keeps the selected row visible when the selection changes from code, such
                // as after a search.
                listBox.ScrollIntoView(value);
            }
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Double-click selects and closes only for a left-button click on a leaf category;
                // other rows do nothing.
                var category = ((ListBox)sender).SelectedItem as AliProductCategory;
                if (category != null && category.Isleaf)
                {
                    SetCurrentValue(SelectedItemProperty, category);
                    DialogResult = true;
                }
            }
        }
    }
}
