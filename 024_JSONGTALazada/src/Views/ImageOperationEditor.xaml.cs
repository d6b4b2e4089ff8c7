/*
 * Shows a dialog that lets the user pick images from its list box, with buttons to select all or
 * to invert the current selection. On OK, a non-empty selection is copied into SelectImage and the
 * dialog closes with a true DialogResult. With nothing selected, a message is shown and the dialog
 * stays open.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// 图片操作编辑器
    /// </summary>
    public partial class ImageOperationEditor : BaseWindow
    {

        public ImageOperationEditor(CollectASingleViewModel _viewModel)
        {
            InitializeComponent();

            //加载数据

            this.DataContext = _viewModel;

        }



        /// <summary>
        /// Stays null until OK succeeds, so callers should read it only after ShowDialog returns
        /// true.
        /// </summary>
        public List<LazadaProImage> SelectImage { get; private set; }

        /// <summary>
        /// 检验是否选择了某链接
        /// </summary>
        /// <returns></returns>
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

                // Each selected item is cast to LazadaProImage, so the list box must hold only
                // that type or the cast throws.
                this.SelectImage = (from object item in listBox.SelectedItems select (LazadaProImage)item).ToList();
                DialogResult = true;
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
            // Walks the full item list and flips each item's membership in the selection; only
            // SelectedItems changes, never Items, so the loop itself is unaffected.
            foreach (var item in listBox.Items)
            {
                if (listBox.SelectedItems.Contains(item))
                {
                    listBox.SelectedItems.Remove(item);
                }
                else
                {
                    listBox.SelectedItems.Add(item);
                }
            }
        }


    }
}
