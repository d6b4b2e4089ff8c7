/*
 * Lets the user choose up to MaxCount cascade properties from a three-level list, and then either
 * hand the choice back to the calling window or save it as a named template. The ViewModel loads
 * the top level at startup, and loads each deeper level when an item is selected. It stores the
 * children on the selected item, so later selections reuse them. Check boxes add items to Datas or
 * remove them, and that collection backs both the template save and the Ok result. Three
 * CollectionViewSource filters narrow each level by the text in the matching search box.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// CarcasCadeManage.xaml 的交互逻辑
    /// </summary>
    public partial class CarcasCadeManage : BaseWindow
    {
        /// <summary>
        /// Shared by every event handler below, and also set as the window's DataContext, so
        /// bindings and code-behind work on one instance.
        /// </summary>
        private ViewModel viewModel;
        /// <summary>
        /// Holds the selection (Datas), the loaded top level (DisplayDatas) and the busy state, and
        /// runs the background load and save calls through ThreadProxy.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            #region 强类型事件
            /// <summary>
            /// Handlers added to PropertyChanged are stored in this field, which is excluded from
            /// serialization.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            /// <summary>
            /// 引发强类型事件
            /// </summary>
            /// <param name="propertyName"></param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // No handler is attached before the window binds, so raising the event without
                // this check would throw.
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            /// <summary>
            /// The chosen properties. Check boxes, Delete, empty and Load all change this
            /// collection, and Save and Ok_Click read it.
            /// </summary>
            private ObservableCollection<LazadaCascadeProp> _datas = new ObservableCollection<LazadaCascadeProp>();
            public ObservableCollection<LazadaCascadeProp> Datas
            {
                get
                {
                    return this._datas;
                }
                set
                {
                    if (this._datas != value)
                    {
                        this._datas = value;
                        this.OnPropertyChanged("Datas");
                    }
                }
            }

            /// <summary>
            /// Filled only by the parameterless Load, with the children of index 0. Deeper levels
            /// are kept on each item's ChildCascadeProp instead.
            /// </summary>
            private LazadaCascadeProp[] _displayDatas;
            public LazadaCascadeProp[] DisplayDatas
            {
                get
                {
                    return this._displayDatas;
                }
                set
                {
                    if (this._displayDatas != value)
                    {
                        this._displayDatas = value;
                        this.OnPropertyChanged("DisplayDatas");
                    }
                }
            }
            private bool _isWaiting = false;
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (this._isWaiting != value)
                    {
                        _isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                        // Clearing the message whenever waiting ends means callers only set
                        // WaitMessage after switching IsWaiting on.
                        if (!_isWaiting)
                        {
                            this.WaitMessage = null;
                        }
                    }
                }
            }
            /// <summary>
            /// 消息
            /// </summary>
            private string _waitMessage;
            /// <summary>
            /// 消息
            /// </summary>
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (this._waitMessage != value)
                    {
                        _waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }
            /// <summary>
            /// Selection limit enforced in checkBox_Checked: once Datas holds 30 items, checking
            /// another one is undone.
            /// </summary>
            private int _maxCount = 30;
            public int MaxCount
            {
                get { return _maxCount; }
                set
                {
                    if (this._maxCount != value)
                    {
                        _maxCount = value;
                        this.OnPropertyChanged("MaxCount");
                    }
                }
            }
            /// <summary>
            /// Kept equal to Datas.Count by the CollectionChanged handler, so the view can bind a
            /// count that raises change notifications.
            /// </summary>
            private int _datasCount = 0;
            public int DatasCount
            {
                get { return _datasCount; }
                set
                {
                    if (this._datasCount != value)
                    {
                        _datasCount = value;
                        this.OnPropertyChanged("DatasCount");
                    }
                }
            }
            private ProductCategoryBLL productCategoryBLL;
            private long CascadeId;
            private long CategoryId;
            public CarcasCadeBLL carcasCadeBLL;
            public bool IsUpdate;
            /// <summary>
            /// Set only in edit mode. Save reads its Id when IsUpdate is true.
            /// </summary>
            private CarcasCadeTemplate CarcasCadeTemplateData;

            /// <summary>
            /// Seeds Datas from both the passed-in list and, when editing, the template's stored
            /// data, then starts the top-level load.
            /// </summary>
            public ViewModel(OnlineShop currentShop, List<LazadaCascadeProp> lazadaCascadeProps, long cascadeId, long categoryId, CarcasCadeTemplate carcasCadeTemplate)
            {
                this.carcasCadeBLL = CarcasCadeBLL.CreateInstance();
                this.CascadeId = cascadeId;
                this.CategoryId = categoryId;
                // Subscribing before the items are added means DatasCount already matches the
                // items added here.
                this.Datas.CollectionChanged += CollectionChanged;
                if (lazadaCascadeProps.IsEmptyAndGreaterThanZero())
                {
                    foreach (LazadaCascadeProp item in lazadaCascadeProps)
                    {
                        this.Datas.AddForThread(item);
                    }
                }
                // A non-null template switches the model into update mode, which Save and
                // SaveTemplate_Click both check.
                if (carcasCadeTemplate != null)
                {
                    this.CarcasCadeTemplateData = carcasCadeTemplate;
                    this.IsUpdate = true;
                    this.TemplateName = carcasCadeTemplate.TemplateName;
                    if (carcasCadeTemplate.TemContext.CarcasCadeDatas.IsEmptyAndGreaterThanZero())
                    {
                        foreach (LazadaCascadeProp item in carcasCadeTemplate.TemContext.CarcasCadeDatas)
                        {
                            this.Datas.AddForThread(item);
                        }
                    }
                }
                productCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
                // Runs with no argument, so the first level comes back with a null Tag and fills
                // DisplayDatas.
                this.Load();
            }

            private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                this.DatasCount = this.Datas.Count();
            }

            /// <summary>
            /// Loads the children of lazadaCascadeProp on a background thread, or the top level
            /// when it is null, which requests index 0. The item itself is passed as the tag, so
            /// the callback knows where the results belong.
            /// </summary>
            public void Load(LazadaCascadeProp lazadaCascadeProp = null)
            {
                this.IsWaiting = true;
                this.WaitMessage = "正在加载数据....";
                // The last argument comes back as result.Tag. For example, Load(x) with x.Index =
                // 5 calls FindChildCategoryList(5) and delivers the array along with Tag = x.
                ThreadProxy.Execute(new Func<int, LazadaCascadeProp[]>(this.carcasCadeBLL.FindChildCategoryList), lazadaCascadeProp?.Index??0, result =>
                {
                    this.IsWaiting = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // A null Tag only happens for the parameterless call, so this branch
                        // replaces the first-level list.
                        if (result.Tag == null)
                        {
                            this.DisplayDatas = result.Result as LazadaCascadeProp[];

                        }
                        else
                        {
                            // Caching the children on the parent lets the selection handlers skip
                            // reloading once ChildCascadeProp is non-empty.
                            LazadaCascadeProp item = result.Tag as LazadaCascadeProp;
                            item.ChildCascadeProp = (result.Result as LazadaCascadeProp[]);
                            foreach (LazadaCascadeProp tchildcascadeprop in item.ChildCascadeProp)
                            {
                                // For each child that Datas already holds an equal entry for, the
                                // stored entry is swapped for the freshly loaded instance and
                                // marked checked. The new list then shows the earlier selection.
                                if(this.Datas.IndexOf(tchildcascadeprop) >= 0)
                                {
                                    this.Datas.InsertOrReplaceForThread(tchildcascadeprop);
                                    tchildcascadeprop.IsChecked = true;
                                }
                            }
                        }
                    }
                }, lazadaCascadeProp);
            }
            /// <summary>
            /// 模板名
            /// </summary>
            private string _templateName;
            /// <summary>
            /// 模板名
            /// </summary>
            public string TemplateName
            {
                get { return _templateName; }
                set
                {
                    if (this._templateName != value)
                    {
                        _templateName = value;
                        this.OnPropertyChanged("TemplateName");
                    }
                }
            }

            /// <summary>
            /// Throws instead of returning false, so ThreadProxy reports the message through
            /// result.HasError. Id 0 is sent for a new template, and the existing template's Id when
            /// updating.
            /// </summary>
            internal bool Save()
            {
                if (string.IsNullOrWhiteSpace(this.TemplateName))
                {
                    throw new Exception("模板名不能为空！");
                }
                if (!this.Datas.IsEmptyAndGreaterThanZero())
                {
                    throw new Exception("模板数据不能为空！");
                }
                // The whole current selection is sent as the template body, together with
                // CascadeId.
                return this.carcasCadeBLL.Save(new CarcasCadeTemplate() { TemplateName = this.TemplateName, Id = this.IsUpdate ? this.CarcasCadeTemplateData.Id : 0, TemContext = new CarcasCadeTemplateData() { CarcasCadeId = this.CascadeId, CarcasCadeDatas = this.Datas.ToArray() } });
            }
        }
        /// <summary>
        /// carcasCadeTemplate is optional. Passing one opens the window in template edit mode.
        /// </summary>
        public CarcasCadeManage(OnlineShop currentShop, List<LazadaCascadeProp> lazadaCascadeProps, long cascadeId, long categoryId, CarcasCadeTemplate carcasCadeTemplate = null)
        {
            InitializeComponent();
            // In edit mode the right-hand panel is hidden and the left panel moves to the right.
            if (carcasCadeTemplate != null)
            {
                LeftStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                RightStackPanel.Visibility = Visibility.Collapsed;
            }
            this.DataContext = this.viewModel = new ViewModel(currentShop, lazadaCascadeProps, cascadeId, categoryId, carcasCadeTemplate);
        }

        /// <summary>
        /// Shows the wait state, then runs ViewModel.Save in the background. Validation errors
        /// thrown by Save come back as result.Error and are shown in a message box.
        /// </summary>
        private void SaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.IsWaiting = true;
            this.viewModel.WaitMessage = "正在保存数据....";
            ThreadProxy.Execute(new Func<bool>(viewModel.Save), result =>
            {
                this.viewModel.IsWaiting = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // After a successful update the dialog closes with DialogResult true. A new
                    // template only shows a message, and the window stays open.
                    if (this.viewModel.IsUpdate)
                    {
                        if (result.Result.ToBoolean() == true)
                        {
                            MessageBoxHelper.ShowMessage("保存模板成功");
                            this.DialogResult = true;
                        }
                    }
                    else
                    {
                        if (result.Result.ToBoolean() == true)
                        {
                            MessageBoxHelper.ShowMessage("保存成功");
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The selection handed to the caller. It is filled only by Ok_Click, and stays null after
        /// Cancel or a template save.
        /// </summary>
        public LazadaCascadeProp[] Datas { get; set; }

        /// <summary>
        /// Copying the collection to an array before setting DialogResult means the caller reads a
        /// snapshot, and setting DialogResult closes the modal window.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.Datas = this.viewModel.Datas.ToArray();
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each search box's Tag ("1", "2" or "3") picks which level's CollectionViewSource to
        /// refresh. Refresh re-runs the matching CollectionViewSource_Filter handler, and any other
        /// tag does nothing.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            switch ((sender as TextBox).Tag.ToString())
            {
                case "1":
                    (this._grid.FindResource("CollectionViewSourceDisplayDatas1") as CollectionViewSource)?.View?.Refresh();
                    break;
                case "2":
                    (this._grid.FindResource("CollectionViewSourceDisplayDatas2") as CollectionViewSource)?.View?.Refresh();
                    break;
                case "3":
                    (this._grid.FindResource("CollectionViewSourceDisplayDatas3") as CollectionViewSource)?.View?.Refresh();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// First-level selection loads the item's children, unless they are already cached on the
        /// item.
        /// </summary>
        private void _DisplayDatas1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lazadaCascadeProp = (sender as ListBox).SelectedItem as LazadaCascadeProp;
            if (lazadaCascadeProp != null && !lazadaCascadeProp.ChildCascadeProp.IsEmptyAndGreaterThanZero())
            {
                this.viewModel.Load(lazadaCascadeProp);
            }
        }

        /// <summary>
        /// Same as the first level, but leaf items are skipped as well, since they have no children
        /// to fetch.
        /// </summary>
        private void _DisplayDatas2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lazadaCascadeProp = (sender as ListBox).SelectedItem as LazadaCascadeProp;
            if (lazadaCascadeProp != null && !lazadaCascadeProp.Leaf && !lazadaCascadeProp.ChildCascadeProp.IsEmptyAndGreaterThanZero())
            {
                this.viewModel.Load(lazadaCascadeProp);
            }
        }

        /// <summary>
        /// Handles both checking and unchecking. A checked item is added to Datas, subject to the
        /// "all" rule and the MaxCount limit. An unchecked item is removed.
        /// </summary>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            LazadaCascadeProp lazadaCascadeProp = (sender as CheckBox).DataContext as LazadaCascadeProp;
            if (lazadaCascadeProp.IsChecked)
            {
                // Choosing an "all" entry drops earlier, narrower picks under the same parent
                // before it is added.
                if (lazadaCascadeProp.IsAll())
                {
                    if (viewModel.Datas.IsEmptyAndGreaterThanZero())
                    {
                        List<LazadaCascadeProp> deletes = new List<LazadaCascadeProp>();
                        foreach (var item in viewModel.Datas)
                        {
                            // Matches siblings, which share the parent, and their children, whose
                            // grandparent is that parent. For example, checking "all" under A
                            // removes A's other children and their children from Datas.
                            if (lazadaCascadeProp.ParentCascadeProp.Equals(item.ParentCascadeProp) ||
                                lazadaCascadeProp.ParentCascadeProp.Equals(item.ParentCascadeProp?.ParentCascadeProp))
                            {
                                deletes.Add(item);
                            }
                        }
                        if (deletes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in deletes)
                            {
                                // Unchecking first keeps each item's check box in line with its
                                // removal from Datas.
                                item.IsChecked = false;
                                viewModel.Datas.RemoveForThread(item);
                            }
                        }
                    }
                }
                // The limit is checked after the "all" removals, so those removals can free room
                // for the new item. When the limit is reached, the box is unchecked again and
                // nothing is added.
                if (this.viewModel.Datas.Count == this.viewModel.MaxCount)
                {
                    MessageBoxHelper.ShowMessage($"车型库最多为{this.viewModel.MaxCount}个");
                    (sender as CheckBox).IsChecked = false;
                    return;
                }
                this.viewModel.Datas.InsertOrReplaceForThread(lazadaCascadeProp);
            }
            else
            {
                // Unchecking removes the item from Datas, whichever list it was checked in.
                this.viewModel.Datas.RemoveForThread(lazadaCascadeProp);
            }
        }

        /// <summary>
        /// Unchecks every loaded item in the tree and then empties the selection.
        /// </summary>
        private void empty_click(object sender, RoutedEventArgs e)
        {
            this.Clear(this.viewModel.DisplayDatas);
            this.viewModel.Datas.Clear();
        }

        /// <summary>
        /// Walks the loaded tree depth-first, unchecking each node. Only children already cached in
        /// ChildCascadeProp are visited, and a null array returns at once.
        /// </summary>
        public void Clear(LazadaCascadeProp[] lazadas)
        {
            if (lazadas == null)
            {
                return;
            }
            foreach (LazadaCascadeProp lazadaCascadeProp in lazadas)
            {
                lazadaCascadeProp.IsChecked = false;

                if (lazadaCascadeProp.ChildCascadeProp.IsEmptyAndGreaterThanZero())
                {
                    Clear(lazadaCascadeProp.ChildCascadeProp);
                }
            }
        }

        /// <summary>
        /// The button's DataContext is the selected item. Unchecking it keeps the tree's check box
        /// in line with its removal.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            LazadaCascadeProp lazadaCascadeProp = (sender as Button).DataContext as LazadaCascadeProp;
            lazadaCascadeProp.IsChecked = false;
            this.viewModel.Datas.RemoveForThread(lazadaCascadeProp);
        }

        /// <summary>
        /// A blank search box accepts every item. Otherwise an item passes when its PropValueName
        /// contains the search text, ignoring case (for example "cor" matches "Corolla").
        /// </summary>
        private void CollectionViewSource_Filter1(object sender, FilterEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this._Search1.Text))
            {
                if ((e.Item as LazadaCascadeProp).PropValueName.ToLower().Contains(_Search1.Text.ToLower()))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
            else
            {
                e.Accepted = true;
            }
        }
        /// <summary>
        /// Same matching rule as the first filter, applied to the second level with the second
        /// search box.
        /// </summary>
        private void CollectionViewSource_Filter2(object sender, FilterEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this._Search2.Text))
            {
                if ((e.Item as LazadaCascadeProp).PropValueName.ToLower().Contains(_Search2.Text.ToLower()))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
            else
            {
                e.Accepted = true;
            }
        }
        /// <summary>
        /// Same matching rule again, applied to the third level with the third search box.
        /// </summary>
        private void CollectionViewSource_Filter3(object sender, FilterEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this._Search3.Text))
            {
                if ((e.Item as LazadaCascadeProp).PropValueName.ToLower().Contains(_Search3.Text.ToLower()))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
            else
            {
                e.Accepted = true;
            }
        }
    }
}
