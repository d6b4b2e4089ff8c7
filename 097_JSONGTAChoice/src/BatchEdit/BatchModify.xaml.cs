/*
 * A WPF dialog that collects a list of batch edits for a set of products from one shop, plus the
 * template tools that feed it. The user picks a model and one of its processors, fills in the
 * processor's argument, and adds it as an ActionItem; a stored item can be loaded back into its
 * processor, changed, and saved. _viewModel holds the shared state: selected model, processors,
 * pending action items, and template lists. While an item is being edited, _currentEditActionItem
 * is set and the model and processor pickers are locked. Execute or Publish copies the pending
 * items into ActionItems and closes the dialog with a true result for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.BatchEditBase;
using System.Collections.ObjectModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System.Collections;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.BatchEdit
{
    public partial class BatchModify
    {
        /// <summary>
        /// The form's data context. It owns the selected model and its processors, the pending
        /// action items and the template collections, and every handler below reads or changes it.
        /// </summary>
        private readonly ViewModel _viewModel;
        private readonly ProductBLL _productBLL;
        /// <summary>
        /// Set to true only by ExecutePublish_Click, just before the dialog closes, so the caller
        /// can tell Publish from plain Execute.
        /// </summary>
        public bool IsPublish;
        public static readonly DependencyProperty CurrentShopProperty = DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(BatchModify), new UIPropertyMetadata(null));
        /// <summary>
        /// Backs ActionItems. It stays null until Execute or Publish copies the view model's
        /// pending items into it.
        /// </summary>
        public static readonly DependencyProperty ActionItemsProperty = DependencyProperty.Register("ActionItems", typeof(IEnumerable<ActionItem>), typeof(BatchModify), new UIPropertyMetadata(null));

        public static RoutedCommand OpenExplain = new RoutedCommand();//说明弹窗
        public static RoutedCommand ImageSaveAs = new RoutedCommand();//图片另存为
        public static RoutedCommand CopyText = new RoutedCommand();//复制图片地址
        public static RoutedCommand Add_marketing = new RoutedCommand();//营销图片
        public static RoutedCommand Add_marketing1 = new RoutedCommand();//营销图片
        public static RoutedCommand AddTwo_marketing = new RoutedCommand();//营销图片
        public static RoutedCommand AddTwo_marketing1 = new RoutedCommand();//营销图片
        public static RoutedCommand Delete = new RoutedCommand();
        public static RoutedCommand Delete2 = new RoutedCommand();

        /// <summary>
        /// products can be empty but not null, because its Length goes into the title. A product
        /// count of 3 gives a title ending in the count 3.
        /// </summary>
        public BatchModify(OnlineShop currentShop, ChoiceProductSimply[] products, string selectOperation)
        {
            InitializeComponent();
            Title = string.Format("{0}批量修改产品——共{1}个产品", currentShop.Nickname, products.Length);
            // Bindings in the markup resolve against this same view model instance that the
            // handlers use through _viewModel.
            DataContext = _viewModel = new ViewModel(currentShop, products, selectOperation);
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }
        /// <summary>
        /// Returns the products array held by the view model, which the constructor received.
        /// </summary>
        public ChoiceProductSimply[] GetProducts()
        {
            return _viewModel.Products;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }
        /// <summary>
        /// The caller reads this after ShowDialog returns true; it refers to the same collection as
        /// _viewModel.ActionItems.
        /// </summary>
        public IEnumerable<ActionItem> ActionItems
        {
            get
            {
                return (IEnumerable<ActionItem>)GetValue(ActionItemsProperty);
            }
            private set
            {
                SetValue(ActionItemsProperty, value);
            }
        }
        /// <summary>
        /// Adds the processor's current argument as a new pending item. On success the argument is
        /// reset so the form is blank for the next entry; on error a message is shown.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            ActionItem item;
            if (TryCreateActionItem(out item, true))
            {
                _viewModel.AddActionItem(item);
            }
        }

        /// <summary>
        /// Builds an item from the selected model's current processor. Some model types are updated
        /// before the error check, so these steps run even when validation then fails. With isReset
        /// false the method is silent, and EditItem_Executed uses this to detect unsaved input
        /// without touching it.
        /// </summary>
        bool TryCreateActionItem(out ActionItem item, bool isReset)
        {
            var processor = _viewModel.SelectedModel.GetSelectedProcessor();
            var index = _viewModel.SelectedModel.SelectedProcessorIndex;
            // Subject and Detail models get the view model's current locale type appended to their
            // LocaleTypes on every call, including calls that then fail validation.
            if (_viewModel.SelectedModel is Subject)
            {
                ((Subject)_viewModel.SelectedModel).LocaleTypes.Add(_viewModel.LocaleTypeString);
            }
            if (_viewModel.SelectedModel is Model.Detail)
            {
                ((Model.Detail)_viewModel.SelectedModel).LocaleTypes.Add(_viewModel.LocaleTypeString);
            }
            // For the position-images processor, the view model's Indexs are copied into the
            // argument before validation, and IndexsLoad is called afterwards.
            if (_viewModel.SelectedModel is Model.Images)
            {
                if (((Model.Images)_viewModel.SelectedModel).Processors[index] is Processor.SettingPositionImagesProcessor)
                {
                    ((Processor.SettingPositionImagesProcessor)(((Model.Images)_viewModel.SelectedModel).Processors[index])).Argument.Indexs = _viewModel.Indexs;
                    _viewModel.IndexsLoad();
                }
            }
            // The item wraps the selected model. It is created before ResetArgument runs, so
            // whatever the model captures must be taken before the argument is cleared.
            if (!processor.HasError)
            {
                item = new ActionItem(_viewModel.SelectedModel);
                if (isReset)
                {
                    processor.ResetArgument();
                }
                return true;
            }
            else
            {
                // On failure the out value is null, and callers check the return value before
                // using it.
                item = null;
                if (isReset)
                {
                    MessageBoxHelper.ShowMessage(processor.Error);
                }
                return false;
            }
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {            
            SaveEdit();
        }
        /// <summary>
        /// Validates the form, then writes it back into the item being edited. When SaveActionItem
        /// returns false, the user may add the content as a new item instead. isEndEdit false lets
        /// EditItem_Executed save without unlocking the pickers, because it starts another edit
        /// straight away.
        /// </summary>
        bool SaveEdit(bool isEndEdit = true)
        {
            ActionItem item;
            if (TryCreateActionItem(out item, true))
            {
                if (!_viewModel.SaveActionItem(_currentEditActionItem, item))
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容？"))
                    {
                        _viewModel.AddActionItem(item);
                    }
                }
                // Editing ends only after a valid item was built. On a validation error the form
                // stays in edit mode so the user can correct it.
                if (isEndEdit)
                    EndEidt();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends the edit first and then clears the processor's argument, so the values loaded by
        /// BeginEdit are dropped and the stored item keeps its own argument.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            EndEidt();
            _viewModel.SelectedModel.GetSelectedProcessor().ResetArgument();
        }
        /// <summary>
        /// Removes the item. If it is the one being edited, editing is ended so a later Save cannot
        /// target an item that is no longer in the list.
        /// </summary>
        private void DeleteItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var actionItem = e.Parameter as ActionItem;
            _viewModel.DelateItem(actionItem);
            if (_currentEditActionItem == actionItem)
            {
                EndEidt();
            }
        }
        /// <summary>
        /// Switches the form to edit another stored item. If an item is already being edited and
        /// its argument differs from the processor's current argument, the user can save it first;
        /// a failed save returns and keeps the current edit. With no edit in progress, valid
        /// unsaved input in the form may be added as a new item before it is overwritten.
        /// </summary>
        private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (_currentEditActionItem != null)
            {
                if (_currentEditActionItem.Argument != _viewModel.SelectedModel.GetSelectedProcessor().GetArgument())
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否保存当前修改内容？"))
                    {
                        if (!SaveEdit(false))
                            return;
                    }
                }
                // Clears the old item's editing flag here because BeginEdit sets
                // _currentEditActionItem to the new item without going through EndEidt.
                _currentEditActionItem.IsEditing = false;
            }
            else
            {
                ActionItem item;
                if (TryCreateActionItem(out item, false)&&MessageBoxHelper.ConfirmYesNo("是否要保存当前新增内容？"))
                {
                    _viewModel.AddActionItem(item);
                }
            }

            // The command parameter must be an ActionItem. BeginEdit dereferences it at once.
            _currentEditActionItem = e.Parameter as ActionItem;
            BeginEdit();
        }

        /// <summary>
        /// The item now loaded into the form for editing, or null when no edit is in progress.
        /// EditItem_Executed sets it, and EndEidt clears it.
        /// </summary>
        private ActionItem _currentEditActionItem;
        /// <summary>
        /// The order matters: the model is selected first, then its processor index, and only then
        /// is the stored argument pushed into that processor. Otherwise the argument would land in
        /// whichever processor was selected before.
        /// </summary>
        private void BeginEdit()
        {
            _currentEditActionItem.IsEditing = true;
            _viewModel.SelectedModel = _currentEditActionItem.Model;
            _viewModel.SelectedModel.SelectedProcessorIndex = _currentEditActionItem.SelectedProcessorIndex;
            _viewModel.SelectedModel.GetSelectedProcessor().SetArgument(_currentEditActionItem.Argument);
            // Locking both pickers keeps the user from switching to another model or processor
            // while a stored item's argument is loaded, so Save writes back to the processor that
            // item came from.
            cmbModels.IsEnabled = Processors.IsEnabled = false;
            Add.Visibility = Visibility.Collapsed;
            Save.Visibility = Cancel.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Does nothing harmful when no item is being edited. It always restores the pickers and
        /// the Add button and hides Save and Cancel.
        /// </summary>
        private void EndEidt()
        {
            if (_currentEditActionItem != null)
            {
                _currentEditActionItem.IsEditing = false;
                _currentEditActionItem = null;
            }
            cmbModels.IsEnabled = Processors.IsEnabled = true;
            Add.Visibility = Visibility.Visible;
            Save.Visibility = Cancel.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Closing requires at least one pending item. Setting DialogResult to true closes the
        /// dialog and makes ShowDialog return true.
        /// </summary>
        private void Execute_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.ActionItems.Count > 0)
            {
                ActionItems = _viewModel.ActionItems;
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("没有任何修改项");
            }
        }
        /// <summary>
        /// Clears every pending item after confirmation. It does not end an edit in progress.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm("确认清空所有项？"))
            {
                _viewModel.ActionItems.Clear();
            }
        }

        #region 说明弹窗
        private void OpenExplain_Click(object sender, ExecutedRoutedEventArgs e)
        {
            WebUtility.OpenUrl("https://sell.aliexpress.com/zh/__pc/post_image_127468002.htm?spm=5261.product_publish.0.0.531654b2Zwgya0");
        }
        #endregion

        #region 图片相关处理
        /// <summary>
        /// The image URL comes from the command parameter, or from the Tag of the sending menu item
        /// when there is no parameter. The use of the feature is recorded before the save.
        /// </summary>
        private void ImageSaveAs_Click(object sender, ExecutedRoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.BatchEditImageSaveAs, null);
            Utilities.ImageUtility.SaveAs((e.Parameter ?? (sender as MenuItem)?.Tag)?.ToString());
        }
        private void CopyText_Click(object sender, ExecutedRoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.BatchEditCopyImageUrl, null);
            // Uses the same parameter-or-Tag rule as ImageSaveAs_Click, here to put the URL on the
            // clipboard.
            ClipboardUtility.SetText((e.Parameter ?? (sender as MenuItem)?.Tag)?.ToString());
        }
        private void Add_marketing_Click(object sender, ExecutedRoutedEventArgs e)
        {
            JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo item = e.Parameter as JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo;
            // Tag "1" targets the 3:4 (rectangular) slot. Add_marketing uses the local picker and
            // Add_marketing1 the online one.
            string tag = "1";
            AddImagesS(SelectImageType.Local, tag, item.Models);
        }
        private void Add_marketing1_Click(object sender, ExecutedRoutedEventArgs e)
        {

            JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo item = e.Parameter as JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo;
            string tag = "1";
            AddImagesS(SelectImageType.Online, tag, item.Models);
        }
        /// <summary>
        /// Opens the local or online picker that type selects and passes the first chosen image to
        /// AddMainImagesImg with the slot tag and the marketing list.
        /// </summary>
        void AddImagesS(SelectImageType type, string tag, List<ChoiceMarketImageInfo> list)
        {
            // The event-args object only carries the shop, the picker type, the cancel flag and
            // the chosen images within this method.
            var cancelArgs = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            if (cancelArgs.Type == SelectImageType.Local)
            {
                IEnumerable<Uri> local;
                cancelArgs.Cancel = !SelectImageHelper.SelectLocalImages(out local, true, true, true);
                cancelArgs.Images = local;
            }
            else
            {
                IEnumerable<Uri> online;
                cancelArgs.Cancel = !SelectImageHelper.SelectOnlineImages(out online, true);
                cancelArgs.Images = online;
            }
            if (!cancelArgs.Cancel && cancelArgs.Images != null)
            {
                // The loop breaks after its first pass, so only the first selected image is
                // checked and stored, even when several are chosen.
                foreach (var item in cancelArgs.Images)
                {
                    AddMainImagesImg(item.AbsoluteUri, type, tag, list);
                    break;
                }
            }
        }
        /// <summary>
        /// Checks one chosen image against the size rule for its slot and stores its URL there. Tag
        /// "1" fills rectangular and needs width/height exactly 0.75 with width at least 750, so
        /// 750x1000 and 900x1200 pass and 760x1000 fails. Tag "2" fills square and needs a square
        /// at least 800 wide, so 800x800 passes and 800x801 fails. Any other image only shows the
        /// size message.
        /// </summary>
        void AddMainImagesImg(string absoluteUri, SelectImageType type, string ImageType, List<JSON.GTA.Choice.Entity.ChoiceMarketImageInfo> listCommon)
        {
            JSON.GTA.Ali.Entity.MobileDetailForImageItem imageItem = new JSON.GTA.Ali.Entity.MobileDetailForImageItem();
            // When the list fails IsEmptyAndGreaterThanZero, or holds a single entry, a two-slot
            // list (rectangular, square) is built here. A single entry's URL is carried over into the
            // slot of its own type.
            if (listCommon.IsEmptyAndGreaterThanZero() == false)
            {
                listCommon = new List<JSON.GTA.Choice.Entity.ChoiceMarketImageInfo>() {
                     new JSON.GTA.Choice.Entity.ChoiceMarketImageInfo(){ImageType=JSON.GTA.Choice.Entity.ChoiceMarketImageType.rectangular},
                new JSON.GTA.Choice.Entity.ChoiceMarketImageInfo(){ImageType=JSON.GTA.Choice.Entity.ChoiceMarketImageType.square}
                    };
            }
            else
            {
                if (listCommon.Count() == 1)
                {
                    listCommon = new List<JSON.GTA.Choice.Entity.ChoiceMarketImageInfo>() {
                     new JSON.GTA.Choice.Entity.ChoiceMarketImageInfo(){ImageType=JSON.GTA.Choice.Entity.ChoiceMarketImageType.rectangular,
                            Url=listCommon.FirstOrDefault(o=>o.ImageType==JSON.GTA.Choice.Entity.ChoiceMarketImageType.rectangular)?.Url},
                new JSON.GTA.Choice.Entity.ChoiceMarketImageInfo(){ImageType=JSON.GTA.Choice.Entity.ChoiceMarketImageType.square,
                Url=listCommon.FirstOrDefault(o=>o.ImageType==JSON.GTA.Choice.Entity.ChoiceMarketImageType.square)?.Url}
                    };
                }
            }

            // The image size is read from the URI, with type passed through to GetImageSize,
            // before either size rule is tested.
            imageItem = JSON.GTA.Ali.Entity.MobileDetailForImageItem.GetImageSize(new Uri(absoluteUri), type);
            if (ImageType == "2" && imageItem.Height == imageItem.Width && imageItem.Width >= 800)
            {
                listCommon.FirstOrDefault(o => o.ImageType == JSON.GTA.Choice.Entity.ChoiceMarketImageType.square).Url = absoluteUri;
                return;
            }
            if (ImageType == "1" && (System.Convert.ToDouble(imageItem.Width) / System.Convert.ToDouble(imageItem.Height) == (double)0.75 && imageItem.Width >= 750))
            {
                listCommon.FirstOrDefault(o => o.ImageType == JSON.GTA.Choice.Entity.ChoiceMarketImageType.rectangular).Url = absoluteUri;
                return;
            }

            MessageBoxHelper.ShowMessage("所选的图片不符合需要的尺寸");
        }
        private void AddTwo_marketing_Click(object sender, ExecutedRoutedEventArgs e)
        {

            if (e.Parameter != null)
            {
                JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo item = e.Parameter as JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo;
                // Tag "2" targets the 1:1 (square) slot. The AddTwo commands do nothing without a
                // parameter.
                string tag = "2";
                AddImagesS(SelectImageType.Local, tag, item.Models);
            }

        }
        private void AddTwo_marketing1_Click(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo item = e.Parameter as JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo;

                string tag = "2";

                AddImagesS(SelectImageType.Online, tag, item.Models);
            }
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo item = e.Parameter as JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo;
                // Delete clears the square slot, and Delete2 below clears rectangular.
                item.Models.FirstOrDefault(o => o.ImageType == JSON.GTA.Choice.Entity.ChoiceMarketImageType.square).Url = null;
            }
        }

        private void CommandBinding_Executed_1(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo item = e.Parameter as JSON.GTA.Choice.BatchEdit.Processor.ReplaceWishMarketImagesProcessor.MarketingInfo;
                item.Models.FirstOrDefault(o => o.ImageType == JSON.GTA.Choice.Entity.ChoiceMarketImageType.rectangular).Url = null;
            }
        }
        #endregion

        /// <summary>
        /// The template filter matches case-sensitively on template name; blank search text accepts
        /// every template. It only re-runs when RefreshBatchEditTemplateData refreshes the view.
        /// </summary>
        private void CbxLogisticsListCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            string text = this.txtSearch.Text;
            if (!String.IsNullOrWhiteSpace(text))
            {
                if (((BatchEditTemplateInfo)e.Item).Name.Contains(text))
                    e.Accepted = true;
                else
                    e.Accepted = false;
            }
            else
            {
                e.Accepted = true;
            }
        }

        #region 隐藏或显示批量修改项

        /// <summary>
        /// 隐藏或显示
        /// </summary>
        private void IsShowHide_Click(object sender, RoutedEventArgs e)
        {
            // The models now shown are passed as the ticked items, and every model title as the
            // options. The dialog returns null when nothing should be saved.
            string[] selectedItems = _viewModel.ModelDatas.Select(m => m.Title).ToArray();
            selectedItems = selectedItems == null ? new string[] { } : selectedItems;
            //可选择项   
            string[] options = _viewModel.Models.Select(m => m.Title).ToArray();
            options = options == null ? new string[] { } : options;
            var list = ShowHideConfig.ShowDialog("显示或隐藏批量修改项", new ObservableCollection<string>(selectedItems), new ObservableCollection<string>(options), Window.GetWindow(this),false);
            // Saves the chosen titles, then rebuilds the models so the list reflects them.
            if (list != null)
            {
                _viewModel.SaveSelectModel(list);
                _viewModel.InitModels();
            }
        }
        #endregion

        #region 修改项搜索
        private string search;
        /// <summary>
        /// The search text must be stored before Filter is assigned, because the Filter delegate
        /// reads the search field rather than the sender.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            search = (sender as TextBox).Text;
            _viewModel.ModelsGroupList.Filter = Filter;
        }
        /// <summary>
        /// Title matching uses string.Contains, which is case-sensitive, so "Image" does not match
        /// "image". Blank search shows every model.
        /// </summary>
        bool Filter(object item)
        {
            var model = (IModel)item;
            if (String.IsNullOrWhiteSpace(search))
                return true;
            else
            {
                return model.Title.Contains(search);
            }

        }
        #endregion
        #region 常用设置
        /// <summary>
        /// Toggles the common flag on a model. The button's Tag is matched by title against
        /// _viewModel.Models, so the entry that gets changed is the one in Models, whatever
        /// instance the Tag holds.
        /// </summary>
        private void Set_Click(object sender, RoutedEventArgs e)
        {
            var set = sender as ImageButton;
            var model = set.Tag as IModel;
            model = _viewModel.Models.FirstOrDefault(s => s.Title == model.Title);
            if (model != null)
                model.IsCommon = !model.IsCommon;
            // Distinct removes repeated titles before they are saved. After InitModels rebuilds
            // the list, the search filter is applied again so the current search still holds.
            var strs = _viewModel.Models?.Where(m => m.IsCommon == true)?.Select(s => s.Title).Distinct().ToArray();
            if (strs != null)
            {
                _viewModel.SaveCommonModel(strs);
                _viewModel.InitModels();
            }
            _viewModel.ModelsGroupList.Filter = Filter;
        }
        #endregion

        #region 模版管理处理

        #region 保存模版
        private void SaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveTemplate();
        }
        #endregion

        #region 搜索
        /// <summary>
        /// Re-runs the filter on the template list. The null checks make this a no-op when the
        /// resource or its view is not there.
        /// </summary>
        public void RefreshBatchEditTemplateData()
        {
            CollectionViewSource collectionViewSource = base.FindResource("BatchEditTemplateData") as CollectionViewSource;
            collectionViewSource?.View?.Refresh();
        }
        /// <summary>
        /// Typing alone does not filter the templates; only clearing the box refreshes at once, and
        /// Search or Enter applies non-empty text.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                RefreshBatchEditTemplateData();
            }
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            RefreshBatchEditTemplateData();
        }
        #endregion

        #region 生成分享密码
        /// <summary>
        /// Shares the selected templates. More than 100 ids are cut down to the first 100 with a
        /// message, so 130 selected templates give 100 ids.
        /// </summary>
        private void GeneratePassword_Click(object sender, RoutedEventArgs e)
        {
            var entity = listViewt.GetSelectedItems<BatchEditTemplateInfo>();
            if (entity.IsEmptyAndGreaterThanZero())
            {
                var ids = entity.Select(o => o.Id).ToArray();
                if (ids.Length > 100)
                {
                    MessageBoxHelper.ShowMessage("分享的模板超过100,已自动取前100个");
                    ids = ids.Take(100).ToArray();
                }
                // The true flag and the ids put the password dialog in share mode;
                // PasswordImport_Click opens it with false and no ids.
                ModifyTemplatePassWord modifyPassWord = new ModifyTemplatePassWord(true, ids);
                modifyPassWord.ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要分享的模板");
            }
        }
        #endregion

        #region 分享密码导入
        private void PasswordImport_Click(object sender, RoutedEventArgs e)
        {
            ModifyTemplatePassWord modifyPassWord = new ModifyTemplatePassWord(false, null);
            var result = modifyPassWord.ShowDialog();
            // The templates are queried again only when the import dialog returns true, so
            // imported templates show up.
            if (result == true)
            {
                _viewModel.QueryTemplate();
            }
        }
        #endregion

        #region 过滤搜索
        /// <summary>
        /// 过滤事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // Same rule as the collection-view filter above: case-sensitive name match, with blank
            // text accepting all.
            string text = this.txtSearch.Text;
            if (!String.IsNullOrWhiteSpace(text))
            {
                if (((BatchEditTemplateInfo)e.Item).Name.Contains(text))
                    e.Accepted = true;
                else
                    e.Accepted = false;
            }
            else
            {
                e.Accepted = true;
            }
        }
        #endregion

        #region 全选
        /// <summary>
        /// The checkbox state drives the template list: ticked selects every row, unticked clears
        /// the selection.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked == true)
            {
                listViewt.SelectAll();
            }
            else
            {
                listViewt.UnselectAll();
            }
        }
        #endregion

        #region 名称
        /// <summary>
        /// 名称离开焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Ends a template rename. A blank name is ignored and leaves the row in edit mode. An
            // unchanged name just leaves edit mode without contacting the service.
            var nameBox = (TextBox)sender;
            if (!string.IsNullOrWhiteSpace(nameBox.Text))
            {
                string newName = nameBox.Text;
                var BatchEdit = nameBox.Tag as BatchEditTemplateInfo;
                BatchEdit.IsEdit = false;
                if (BatchEdit.Name != newName)
                {
                    // The duplicate check and rename run inside ThreadProxy.Execute.
                    ThreadProxy.Execute(() =>
                    {
                        // Names are checked for duplicates among Choice templates. On a duplicate
                        // the templates are queried again, so the row shows its stored name, and a
                        // message is shown.
                        if (ApiClient.GetBatchEditTempClient().ExistNameByShopType(newName, ShopType.Choice))
                        {
                            _viewModel.QueryTemplate();
                            MessageBoxHelper.ShowMessage("保存异常", "模板名重复", false);
                        }
                        else
                        {
                            if (ApiClient.GetBatchEditTempClient().UpdateName(BatchEdit.Id, newName))
                            {
                                // The new name is added to the list of shown template names before
                                // saving, so the renamed template stays visible after the query;
                                // the old name is kept in that list.
                                var shownNames = _viewModel.BatchEditTemplateDataShow.Select(m => m.Name).ToList();
                                shownNames.Add(newName);
                                _viewModel.SaveSelectedTemplate(shownNames);
                                _viewModel.QueryTemplate();
                            }
                        }
                    });
                }
            }
        }
        #endregion

        #region 修改名称
        private void UpdateName_Click(object sender, RoutedEventArgs e)
        {
            var set = sender as ImageButton;
            var liat = set.Tag as BatchEditTemplateInfo;
            // Puts the template row into name-edit mode; TextBox_LostFocus commits or drops the
            // new name.
            liat.IsEdit = true;
        }
        #endregion

        #region 模板使用
        /// <summary>
        /// Applies a template to the form. Afterwards any edit is ended and the selected
        /// processor's argument is cleared so no earlier input mixes with the template. Any
        /// exception is shown to the user in a dialog.
        /// </summary>
        private void quote_Click(object sender, RoutedEventArgs e)
        {
            var a = (sender as Hyperlink).Tag as BatchEditTemplateInfo;
            try
            {
                _viewModel.SelectedItemTemplate(a);
                EndEidt();
                if (_viewModel.SelectedModel != null)
                {
                    _viewModel.SelectedModel.GetSelectedProcessor().ResetArgument();
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowDialogMessage(ex.Message);
            }
        }
        #endregion

        #region 模版删除
        private void option_Click(object sender, RoutedEventArgs e)
        {
            var a = (sender as Hyperlink).Tag as BatchEditTemplateInfo;
            // Deletes a template after a yes/no confirmation that names it.
            if (MessageBoxHelper.ConfirmYesNo("是否删除 " + a.Name + " 模版"))
            {
                _viewModel.Delete(a);
            }
        }
        #endregion

        #region 隐藏或显示批量修改模板
        /// <summary>
        /// 隐藏或显示批量修改模板
        /// </summary>
        private void TemplateIsShowHide_Click(object sender, RoutedEventArgs e)
        {
            string[] selectedItems = _viewModel.BatchEditTemplateData.Select(m => m.Name).ToArray();
            selectedItems = selectedItems == null ? new string[] { } : selectedItems;
            //可选择项
            string[] options = _viewModel.BatchEditTemplateDataShow?.Select(m => m.Name).ToArray();
            options = options == null ? new string[] { } : options;
            // Uses the same show/hide dialog as the model list, but ticks all template names and
            // offers the names in BatchEditTemplateDataShow, which may be null and then gives no
            // options.
            var list = ShowHideConfig.ShowDialog("显示或隐藏批量修改模板", new ObservableCollection<string>(selectedItems), new ObservableCollection<string>(options), Window.GetWindow(this),false);
            if (list != null)
            {
                _viewModel.SaveSelectedTemplate(list);
                _viewModel.InitInitTemplateModels();
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Same as Execute_Click, but sets IsPublish before closing so the caller can act on the
        /// choice.
        /// </summary>
        private void ExecutePublish_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.ActionItems.Count > 0)
            {
                IsPublish = true;
                ActionItems = _viewModel.ActionItems;
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("没有任何修改项！");

            }
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RefreshBatchEditTemplateData();
            }
        }
        #region 拖拽处理2018-09-12
        /// <summary>
        /// Starts a move drag with the border's DataContext as the data. The drop handler reads
        /// that data back as an int, so these borders carry list indexes.
        /// </summary>
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && sender is Border)
            {
                Border border = sender as Border;
                DragDrop.DoDragDrop(border, border.DataContext, DragDropEffects.Move);
            }
        }
        /// <summary>
        /// Both indexes come from DataContext values. Dragging the item at index 2 onto the one at
        /// index 0 calls Drag(2, 0), and the view model reorders the list.
        /// </summary>
        private void ListBoxItem_Drop(object sender, DragEventArgs e)
        {
            int oldIndex = (int)e.Data.GetData(typeof(int));
            int newIndex = (int)(sender as Border).DataContext;
            _viewModel.Drag(oldIndex, newIndex);
        }
        #endregion

        #region 选择图片操作
        /// <summary>
        /// Removes one image from the selected detail-image processor. For the remove processor the
        /// image is dropped from imageUrls. For the replace processor the source image and its
        /// paired replacement are removed together, or a replacement slot's image is cleared.
        /// </summary>
        private void SelectImage_Click(object sender, RoutedEventArgs e)
        {
            var imageButton = sender as ImageButton;
           if (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] is Processor.RemoveImageInDetailProcessor)
            {
                (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] as Processor.RemoveImageInDetailProcessor).Argument.imageUrls.Remove(imageButton.Tag as DetailImageInfo);
            }
            else if (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] is Processor.ReplaceImageInDetailProcessor)
            {
                var a = (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] as Processor.ReplaceImageInDetailProcessor).Argument;
                if (imageButton.Tag is DetailImageInfo)
                {
                    DetailImageInfo detailImageInfo = imageButton.Tag as DetailImageInfo;
                    // The replacement is removed first because its position is looked up in
                    // imageUrls, and that lookup needs the source image to still be in the list.
                    if (a.imageUrls.Contains(detailImageInfo))
                    {
                        a.ReplaceImageUrls.RemoveAt(a.imageUrls.IndexOf(detailImageInfo));
                        a.imageUrls.Remove(detailImageInfo);
                    }
                }
                if (imageButton.Tag is Processor.images)
                {
                    (imageButton.Tag as Processor.images).Images = null;
                }
            }

        }
        /// <summary>
        /// Opens the picker for detail images and stores the result with a null entry added at its
        /// end. For the replace processor, the replacement slots are then resized to match the
        /// picks.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] is Processor.RemoveImageInDetailProcessor)
            {
                Processor.DetailImageInfoImageInDetailProcessor a = (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] as Processor.RemoveImageInDetailProcessor).Argument;
                BatchEditSelectImages batchEditSelectImage = new BatchEditSelectImages(_viewModel.ImagesInDetail, a.imageUrls, false);
                if (batchEditSelectImage.ShowDialog() == true)
                {
                    batchEditSelectImage.Datas.Add(null);
                    a.imageUrls = new ObservableCollection<DetailImageInfo>(batchEditSelectImage.Datas);
                }
            }
            else if (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] is Processor.ReplaceImageInDetailProcessor)
            {
                ReplaceImageInDetailImageInDetailProcessor a = (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] as Processor.ReplaceImageInDetailProcessor).Argument;
                BatchEditSelectImages batchEditSelectImage = new BatchEditSelectImages(_viewModel.ImagesInDetail, a.imageUrls, true);
                if (batchEditSelectImage.ShowDialog() == true)
                {
                    batchEditSelectImage.Datas.Add(null);
                    a.imageUrls = new ObservableCollection<DetailImageInfo>(batchEditSelectImage.Datas);
                    // The null added at the end counts in Datas, so CountAdd is the number of
                    // picks minus the existing slots. Example: 3 picks give 4 Datas; with 1 slot
                    // CountAdd is 4-1-1 = 2, which makes 3 slots. With equal counts CountAdd is -1
                    // and nothing is added.
                    if (batchEditSelectImage.Datas.Count() >= a.ReplaceImageUrls.Count())//有增加或相等
                    {
                        int CountAdd = batchEditSelectImage.Datas.Count() - a.ReplaceImageUrls.Count() - 1;
                        for (int i = 0; i < CountAdd; i++)
                        {
                            a.ReplaceImageUrls.Add(new Processor.images());
                        }
                    }
                    else //减少
                    {
                        // When slots outnumber Datas, entries are removed from the end until the
                        // count equals Datas.Count, the trailing null included. For example, 5
                        // slots and 3 Datas remove the last two.
                        for (int i = a.ReplaceImageUrls.Count(); i > batchEditSelectImage.Datas.Count(); i--)
                        {
                            a.ReplaceImageUrls.RemoveAt(i - 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Link 1 fills replacement slots from the local picker, and link 2 from the online picker.
        /// </summary>
        private void ReplaceAddImage1_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            ReplaceAddImage("1", hyperlink.Tag as Processor.images);
        }
        private void ReplaceAddImage2_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            ReplaceAddImage("2", hyperlink.Tag as Processor.images);
        }
        /// <summary>
        /// Writes the chosen images into the replace processor's slots. Filling starts at the
        /// clicked slot and moves forward one image per slot until images or slots run out. For
        /// example, with 4 slots, a click on slot 1 and 2 images chosen, slots 1 and 2 are filled
        /// and slot 3 is left unchanged.
        /// </summary>
        private void ReplaceAddImage(string tag, Processor.images image)
        {
            string[] selectedImages = null;
            IEnumerable<Uri> selected;
            if (tag == "1")
            {
                SelectImageHelper.SelectLocalImages(out selected, true, true, true);
            }
            else
            {
                SelectImageHelper.SelectOnlineImages(out selected, true);
            }
            if (selected.IsEmptyAndGreaterThanZero())
            {
                selectedImages = selected.Select<Uri, string>(o => o.AbsoluteUri).ToArray();
            }
            if (selectedImages.IsEmptyAndGreaterThanZero() && _viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] is Processor.ReplaceImageInDetailProcessor)
            {
                ReplaceImageInDetailImageInDetailProcessor a = (_viewModel.SelectedModel.Processors[_viewModel.SelectedModel.SelectedProcessorIndex] as Processor.ReplaceImageInDetailProcessor).Argument;
                int selectindex = 0;
                for (int i = a.ReplaceImageUrls.IndexOf(image); i < a.ReplaceImageUrls.Count(); i++)
                {
                    // selectindex only moves forward when an image is placed, so the slots after
                    // the last image keep their values.
                    if (selectindex+1 <= selectedImages.Length)
                    {
                        a.ReplaceImageUrls[i].Images = selectedImages[selectindex];
                        selectindex++;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A list of several choices hands what is ticked to its item: the special product types to their
        /// processor's argument, the values to their attribute.
        /// </summary>
        private void MultiSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            var special = list.DataContext as SpecialBaseProcessor;
            // The whole argument is replaced on every change with the ticked types in list order.
            // The DataContext check decides which kind of item this list serves.
            if (special != null)
                special.Argument = list.SelectedItems.Cast<SpecialProductType>().ToArray();
            var attribute = list.DataContext as AliProductAttribute2WithChildren;
            if (attribute != null)
                attribute.ReplaceSelection(list.SelectedItems.Cast<AliProductAttributeValue2>());
        }
    }
}
