/*
 * Dialog that lets the user pick images from a list box bound to the given view model and returns
 * the picks through SelectImage, which the caller reads after the dialog returns true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// ImageOperationEditor.xaml 的交互逻辑
    /// </summary>
    public partial class ImageOperationEditor: BaseWindow
    {
        public ImageOperationEditor(CollectASingleViewModel _viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel;
        }

        /// <summary>
        /// Stays null until OK succeeds, then holds the selected items cast to ShopeeProImage; any
        /// item of another type makes Cast throw.
        /// </summary>
        public List<ShopeeProImage> SelectImage { get; private set; }

        private bool CheckSelectImage()
        {
            if (listBox.SelectedItems.Count > 0)
            {
                return true;
            }
            return false;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSelectImage())
            {
                
                SelectImage = listBox.SelectedItems.Cast<ShopeeProImage>().ToList();
                // Setting DialogResult closes a window opened with ShowDialog and makes that call
                // return true; with nothing selected the dialog stays open and shows a prompt.
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请先选择图片");
            }
        }
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            listBox.SelectAll();
        }
        private void Inverse_Click(object sender, RoutedEventArgs e)
        {
            // Flips each item in place: with items A, B, C and only A selected, B and C end up
            // selected.
            foreach (var image in listBox.Items)
            {
                if (listBox.SelectedItems.Contains(image))
                {
                    listBox.SelectedItems.Remove(image);
                }
                else
                {
                    listBox.SelectedItems.Add(image);
                }
            }
        }
    }
}
