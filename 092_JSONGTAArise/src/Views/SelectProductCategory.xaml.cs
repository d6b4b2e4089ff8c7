/*
 * Lets the user choose a product category for a shop in a modal dialog and exposes the choice as
 * the SelectedItem dependency property. The property and the view model are kept in step. A new
 * SelectedItem value is pushed into the view model, and closing with a choice writes the view
 * model's category back to the property. The Select button accepts only leaf categories, and the
 * window refuses to close while its progress bar is shown.
 */
namespace JSON.GTA.Arise.Views
{
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;

    /// <summary>
    /// SelectProductCategory.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProductCategory : BaseWindow
    {
        private readonly SelectProductCategoryViewModel _viewModel;

        public SelectProductCategory()
        {
            this.InitializeComponent();
        }

        public SelectProductCategory(OnlineShop onlineShop)
        {
            this.InitializeComponent();
            this.DataContext = this._viewModel = new SelectProductCategoryViewModel(onlineShop);
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
                "SelectedItem",
                typeof(AriseProductCategory),
                typeof(SelectProductCategory),
                new PropertyMetadata(null, OnSelectedItemChange)
                );

        /// <summary>
        /// 已选中分类属性
        /// </summary>
        public AriseProductCategory SelectedItem
        {
            get
            {
                return (AriseProductCategory)base.GetValue(SelectedItemProperty);
            }

            set
            {
                base.SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// 选中分类变更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnSelectedItemChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as SelectProductCategory;
            // Forwards every new property value, including null, to the view model, so a value set
            // by the caller preselects that category.
            @this._viewModel.SetSelectedCategory(e.NewValue as AriseProductCategory);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (base.IsShowProgressBar)
            {
                e.Cancel = true;
                // Cancelling here keeps the window open until the running work ends.
                MessageBoxHelper.ShowMessage(JSON.GTA.Arise.Properties.Lang.RunningNotCloseWindow);
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// 选择按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Select_Click(object sender, RoutedEventArgs e)
        {
            var category = this._viewModel.GetSelectedCategory();
            // Only a category flagged as Leaf can be chosen; a null selection gets the same
            // message.
            if (category != null && category.Leaf)
            {
                this.SelectCategoryAndColseWindow(category);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择最后一级分类");
            }
        }

        private void SelectCategoryAndColseWindow(AriseProductCategory selectedCategory)
        {
            // SetCurrentValue changes the value without replacing a binding on SelectedItem, so a
            // bound caller still receives the choice. The change also passes back through
            // OnSelectedItemChange into the view model.
            this.SetCurrentValue(SelectedItemProperty, selectedCategory);
            this.DialogResult = true;
        }

        private void ProductSelectCategoryControl_SelectCategoryAndColseWindow(object sender, EventArgs e)
        {
            // The control passes the chosen category as sender, and this path skips the leaf check
            // made in Select_Click.
            this.SelectCategoryAndColseWindow(sender as AriseProductCategory);
        }

        /// <summary>
        /// 取消按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
