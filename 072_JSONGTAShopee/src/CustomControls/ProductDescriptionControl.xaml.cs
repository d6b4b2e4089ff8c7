/*
 * A WPF editor for a product description stored as an ordered sequence of text and image blocks in
 * ViewModel.Product.DescriptionInfo. No handler changes that read-only collection in place.
 * Adding, moving, dragging and deleting each copy the blocks into a working list, change the copy
 * and assign a new ReadOnlyCollection back. Adding blocks also sets DescriptionType to normal.
 * Editing changes a text block's Text on the existing object and then calls SetTextCount instead
 * of reassigning the collection. The _datas field is the shared working copy: the move and delete
 * handlers reload it from DescriptionInfo before use, and the mouse-down handler snapshots it
 * before a drag so that Drop indexes against the current order.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.PMS;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductDescriptionControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductDescriptionControl : UserControl
    {
        /// <summary>
        /// 产品描述使用的模版
        /// </summary>
        public ProductDescriptionControl()
        {
            InitializeComponent();
            // Starts as an empty collection so _datas is non-null before the first snapshot is
            // taken.
            _datas = new ObservableCollection<ExtendedDescriptionMode>();
        }
        public ProductViewModel ViewModel
        {
            get { return (ProductViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ProductViewModel), typeof(ProductDescriptionControl), new PropertyMetadata(onViewModelChange));

        private static void onViewModelChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The new view model becomes the DataContext for the XAML bindings; setting null
            // leaves the previous DataContext in place.
            if (e.NewValue != null) (d as ProductDescriptionControl).DataContext = e.NewValue;
        }

        /// <summary>
        /// 添加文字模块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddText_Click(object sender, RoutedEventArgs e)
        {
            string text = string.Empty;
            // The text starts empty and receives the user's entry through ref; a block is added
            // only when the dialog returns true.
            if (InputDialog.ShowInputDialog("添加文本模块", true, ref text))
            {
                List<ExtendedDescriptionMode> blocks = new List<ExtendedDescriptionMode>();
                // Existing blocks are copied first so the new one is appended at the end, for
                // example two blocks become three with the new text last.
                if (this.ViewModel.Product.DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    blocks.AddRange(this.ViewModel.Product.DescriptionInfo);
                }
                blocks.Add(new ExtendedDescriptionMode { FieldType = DescrFieldType.Text, Text = text });
                this.ViewModel.Product.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(blocks);
                this.ViewModel.Product.DescriptionType = ProductDescriptionType.normal;
            }
        }

        /// <summary>
        /// 添加描述图片  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddDescrImage_Click(object sender, RoutedEventArgs e)
        {
            SelectLocalOrNetworkImage urlWin = new SelectLocalOrNetworkImage();
            if (urlWin.ShowDialog() == true)
            {
                if (urlWin.Value.IsEmptyAndGreaterThanZero())
                {
                    List<ExtendedDescriptionMode> blocks = new List<ExtendedDescriptionMode>();
                    if (this.ViewModel.Product.DescriptionInfo.IsEmptyAndGreaterThanZero())
                    {
                        blocks.AddRange(this.ViewModel.Product.DescriptionInfo);
                    }
                    // Each returned URL becomes its own image block, appended in the order the
                    // dialog returned them.
                    foreach (var item in urlWin.Value)
                    {
                        blocks.Add(new ExtendedDescriptionMode { FieldType = DescrFieldType.Image, ImageUrl = item });
                    }
                    this.ViewModel.Product.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(blocks);
                    this.ViewModel.Product.DescriptionType = ProductDescriptionType.normal;
                }
            }
        }

        /// <summary>
        /// 双击编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemsControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks whose original source is a Border are handled; the block is that
            // Border's DataContext.
            if (e?.OriginalSource is Border)
            {
                var itemData = (e.OriginalSource as Border).DataContext as ExtendedDescriptionMode;
                if (itemData.FieldType == DescrFieldType.Text)
                {
                    string text = itemData.Text;
                    if (InputDialog.ShowInputDialog("添加文本模块", true, ref text))
                    {
                        // The existing block object is changed in place, so DescriptionInfo is not
                        // reassigned and only the text count is recomputed.
                        itemData.Text = text;
                        this.ViewModel.Product.SetTextCount();
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("图片不支持编辑！");
                }
            }
        }

        private void grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // Snapshots the current blocks before the drag, because the Drop method later
                // reads and changes _datas rather than DescriptionInfo.
                _datas = new ObservableCollection<ExtendedDescriptionMode>(this.ViewModel.Product.DescriptionInfo);
                Grid fe = sender as Grid;
                if (fe.Tag != null)
                {
                    // The Grid's Tag is the drag payload; WPF's DoDragDrop does not return until
                    // the drag ends, so grid_Drop runs during this call.
                    DragDrop.DoDragDrop(fe, fe.Tag, DragDropEffects.Move);
                }
            }
        }

        private void grid_Drop(object sender, DragEventArgs e)
        {
            ExtendedDescriptionMode dragData = null;
            // The payload is read by its type, so drags that carry other data leave dragData null
            // and are ignored.
            if (e.Data.GetData(typeof(ExtendedDescriptionMode)) != null)
            {
                dragData = e.Data.GetData(typeof(ExtendedDescriptionMode)) as ExtendedDescriptionMode;
            }
            ExtendedDescriptionMode targetData = (sender as Grid).DataContext as ExtendedDescriptionMode;
            if (dragData != null && targetData != null)
            {
                Drop(dragData, targetData);
            }
        }

        /// <summary>
        /// The target index is taken before the dragged block is removed; with [A,B,C,D], dropping
        /// A on C gives index 2, removal gives [B,C,D], insertion gives [B,C,A,D], so a block moved
        /// down lands after its target, while dropping D on B gives [A,D,B,C], before it.
        /// </summary>
        public void Drop(ExtendedDescriptionMode dragData, ExtendedDescriptionMode targetData)
        {
            // Dropping a block onto itself changes nothing.
            if (!dragData.Equals(targetData))
            {
                int targetInex = GetDataItemIndex(targetData);
                if (targetInex >= 0)
                {
                    // The insert and reassignment happen only when the removal succeeded.
                    if (_datas.RemoveForThread(dragData))
                    {
                        _datas.InsertForThread(targetInex, dragData);
                        this.ViewModel.Product.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(_datas);
                    }
                }
            }
        }

        private int GetDataItemIndex(ExtendedDescriptionMode item)
        {
            return _datas.IndexOfForThread(item);
        }

        /// <summary>
        /// Working copy of the description blocks shared by drag, move and delete. Because a
        /// ReadOnlyCollection wraps the list it is given, each handler creates a new _datas from
        /// DescriptionInfo before changing it, leaving the collection already assigned to the
        /// product untouched.
        /// </summary>
        ObservableCollection<ExtendedDescriptionMode> _datas;
        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveToUpItem_Click(object sender, RoutedEventArgs e)
        {
            _datas = new ObservableCollection<ExtendedDescriptionMode>(this.ViewModel.Product.DescriptionInfo);
            ExtendedDescriptionMode item = (sender as Button).CommandParameter as ExtendedDescriptionMode;
            int index = _datas.IndexOf(item);
            // Index 0 cannot move up; for [A,B,C], moving B calls Move(1,0) and gives [B,A,C].
            if (index > 0)
            {
                _datas.Move(index, index - 1);
                this.ViewModel.Product.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(_datas);
            }
            else
            {
                MessageBoxHelper.ShowMessage("该项已经到最上面，无法再上移");
            }
        }

        /// <summary>
        /// 下移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveToDownItem_Click(object sender, RoutedEventArgs e)
        {
            _datas = new ObservableCollection<ExtendedDescriptionMode>(this.ViewModel.Product.DescriptionInfo);
            ExtendedDescriptionMode item = (sender as Button).CommandParameter as ExtendedDescriptionMode;
            int index = _datas.IndexOf(item);
            // The last block, at Count - 1, cannot move down; for [A,B,C], moving A gives [B,A,C].
            if (index < _datas.Count - 1)
            {
                _datas.Move(index, index + 1);
                this.ViewModel.Product.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(_datas);
            }
            else
            {
                MessageBoxHelper.ShowMessage("该项已经到最下面，无法再下移");
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as Button).CommandParameter as ExtendedDescriptionMode;
            // Works the same as the double-click edit, but takes the block from the button's
            // CommandParameter.
            if (item.FieldType == DescrFieldType.Text)
            {
                string text = item.Text;
                if (InputDialog.ShowInputDialog("添加文本模块", true, ref text))
                {
                    item.Text = text;
                    this.ViewModel.Product.SetTextCount();
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("图片不支持编辑！");
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // The snapshot is taken before the confirmation; if the user declines, nothing is
            // assigned back and the description is unchanged.
            _datas = new ObservableCollection<ExtendedDescriptionMode>(this.ViewModel.Product.DescriptionInfo);
            var item = (sender as Button).CommandParameter as ExtendedDescriptionMode;
            if (MessageBoxHelper.Confirm("确定移除？"))
            {
                _datas.RemoveForThread(item);
                this.ViewModel.Product.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(_datas);
            }
        }
    }
}
