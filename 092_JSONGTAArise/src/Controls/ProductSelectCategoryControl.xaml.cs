/*
 * Lets the user pick a product category from a list backed by a SelectProductCategoryViewModel.
 * Pressing Return or clicking search sends the keyword to the view model and either replaces its
 * Categories or makes keywrodTip visible. Setting the ViewModel dependency property also makes it
 * the control's DataContext. A left double-click on a leaf category raises
 * SelectCategoryAndColseWindow.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.Arise.Views;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.Controls
{
    public partial class ProductSelectCategoryControl : UserControl
    {
        /// <summary>
        /// Raised only for leaf categories, with the chosen AriseProductCategory as sender and null
        /// event args.
        /// </summary>
        public event EventHandler SelectCategoryAndColseWindow;
        public ProductSelectCategoryControl()
        {
            InitializeComponent();
        }

        private void search_KeyDown(object sender, KeyEventArgs e)
        {
            // Return goes through search_Click, so typing and clicking apply the same keyword
            // checks.
            if (e.Key== Key.Return )
            {
                search_Click(sender,e);
            }
        }

        private void CategoryKeytext_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Emptying the box reloads the full list via LoadDatas, and any edit hides keywrodTip.
            if (String.IsNullOrWhiteSpace(this.CategoryKeytext.Text))
            {
                this.ViewModel.LoadDatas();
            }
            keywrodTip.Visibility = System.Windows.Visibility.Hidden;
        }

        private void search_Click(object sender, RoutedEventArgs e)
        {
            string  keyword = this.CategoryKeytext.Text;
            // A blank or whitespace-only keyword does nothing, leaving the current list as it is.
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                AriseProductCategory[] categaryList = this.ViewModel.searchCategoryKeyword(keyword);
                // A null or empty result keeps the current Categories and only shows keywrodTip.
                if (categaryList == null || categaryList.Count() <= 0)
                {
                    keywrodTip.Visibility = System.Windows.Visibility.Visible;
                    return;
                }
                else
                {
                    this.ViewModel.Categories = categaryList;
                }
                
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.RefreshCategory();
        }

        public SelectProductCategoryViewModel ViewModel
        {
            get { return (SelectProductCategoryViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SelectProductCategoryViewModel), typeof(ProductSelectCategoryControl), new PropertyMetadata(onViewModelChang));

        /// <summary>
        /// Keeping DataContext in step with ViewModel makes the XAML bindings follow each new view
        /// model.
        /// </summary>
        private static void onViewModelChang(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSelectCategoryControl).DataContext = e.NewValue;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            var oSelectedItem = listBox.SelectedItem;
            if (oSelectedItem!=null)
            {
                // Keeps the selected item in view, even when the selection changes without a
                // click.
                listBox.ScrollIntoView(oSelectedItem);
            }
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                ListBox list = (ListBox)sender;
                AriseProductCategory selected = list.SelectedItem as AriseProductCategory;
                if (selected != null)
                {
                    // Non-leaf categories are ignored, so double-clicking them selects nothing.
                    if (selected.Leaf == true)
                    {
                        if (SelectCategoryAndColseWindow != null)
                        {
                            SelectCategoryAndColseWindow(selected, null);
                        }
                    }
                }
            }
        }
    }
}
