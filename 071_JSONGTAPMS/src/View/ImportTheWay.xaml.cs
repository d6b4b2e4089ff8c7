/*
 * Dialog that lets the user choose between direct and complete import and writes each change of
 * choice into the given view model.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.PMS.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.PMS.View
{
    /// <summary>
    /// ImportTheWay.xaml 的交互逻辑
    /// </summary>
     partial class ImportTheWay : BaseWindow
    {
        private PmsSelectProductsViewModel _viewModel;
        public ImportTheWay(PmsSelectProductsViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            _comboBox.ItemsSource = new string[] {"直接导入，在产品搬家时，会导致部分属性丢失",
                "完整导入，产品搬家时需要手动对应系统与规格属性，保证原产品的完整性"};
           
            // _viewModel is assigned first because setting SelectedIndex raises SelectionChanged,
            // whose handler writes to the view model.
            if (viewModel.IsDirectImport)
                _comboBox.SelectedIndex = 0;
            else
                _comboBox.SelectedIndex = 1;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void _comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the direct-import option; any other index, including -1, means complete
            // import.
            _viewModel.SetIsDirectImport(_comboBox.SelectedIndex == 0);
        }
    }
}
