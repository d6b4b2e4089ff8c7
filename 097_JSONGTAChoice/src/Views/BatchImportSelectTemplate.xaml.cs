/*
 * Drives a three-step batch import dialog that turns captured products into ChoiceProductInfo
 * records and saves them to the chosen online shops. The window only handles clicks, list-box
 * selection and resizing, and hands the slow work to ThreadProxy.Execute on the nested
 * BatchImportProductViewModel. InitDatas converts the products and builds the custom-property
 * choices. InSkuDatas applies those choices and prepares the SKU attribute matching.
 * MatchProductSkuAttr checks the SKU matches and then calls Save. Each finished background step
 * moves CaptureDataSelect forward by one, so the steps must run in that order, and Save relies on
 * AliProducts, ProductList, CaptureAttrMappingss and MatchSkuAttributes left by the earlier steps.
 * Choices made in the dialog are stored through MappingBLL and settings, and the next import reads
 * them back as preselections.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Ali;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.CaptureData;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ComponentModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using Image = System.Drawing.Image;

namespace JSON.GTA.Choice.Views
{

    /// <summary>
    /// BatchImportSelectTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class BatchImportSelectTemplate : BaseWindow
    {
        #region constant

        /// <summary>
        /// The three step names are also the navigation keys: CaptureDatas lists them in this
        /// order, so indexes 0, 1 and 2 passed to NavigationNhange mean these constants, and
        /// LastStep_Click and NextStep_Click switch on them by value.
        /// </summary>
        const string CaptureDataBasic = "编辑基本信息";
        const string CaptureDataSystem = "设置系统属性";
        const string CaptureDataSku = "设置规格属性";

        #endregion

        #region field

        /// <summary>
        /// Created once in the constructor and also set as the DataContext, so bindings and event
        /// handlers share one instance and all of its state across the three steps.
        /// </summary>
        private BatchImportProductViewModel viewModel;

        /// <summary>
        /// Set while ListBox_LoadedChanged restores a saved selection, so that
        /// ListBox_SelectionChanged ignores the selection events that the restoring itself raises.
        /// </summary>
        public bool IsSelection = false;
        #endregion

        #region constructor
        /// <summary>
        /// toShops must hold at least one shop, because the view model takes the first as
        /// CurrentShop; detailTemplates is the host callback the template buttons use to add or
        /// edit detail templates.
        /// </summary>
        public BatchImportSelectTemplate(CaptureProduct[] capturePro, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            this.InitializeComponent();

            // The view model constructor reads settings, the flag file and the template XML file,
            // so building this window does file I/O before it is shown.
            this.DataContext = viewModel = new BatchImportProductViewModel(capturePro, toShops, detailTemplates);
        }
        #endregion


        /// <summary>
        /// Shared completion callback for both background steps of NextStep_Click. The Tag is the
        /// string given to ThreadProxy.Execute ("1" or "2"), which ToInt32 turns into the index of
        /// the step to show. A null result or an error leaves the current step on screen; the
        /// error's message is shown and the wait state is cleared in every case.
        /// </summary>
        private void DefautlCallBackInitialize(ThreadProxyCallbackResult result)
        {
            viewModel.IsWaiting = false;
            viewModel.WaitMessage = string.Empty;
            if (result == null) { return; }
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            viewModel.NavigationNhange(result.Tag.ToInt32(0));
        }

        #region html

        /// <summary>
        /// Asks the host, through the callback given to the constructor, to add a template (true,
        /// no template) and hands it a copy of the current template list; afterwards the list is
        /// reread from the XML file so the new template appears.
        /// </summary>
        private void BtAddHtml_Click(object sender, RoutedEventArgs e)
        {
            viewModel.DetailTemplateCallBack.Invoke(true, viewModel.DetailMoudlNameList == null ? null : viewModel.DetailMoudlNameList.ToList(), null);
            viewModel.LoadTemplatesList();
        }

        /// <summary>
        /// Opens the template bound to the clicked hyperlink's Tag for editing (false, no list) and
        /// then reloads the list, which keeps the current selection when its Guid is still in the
        /// file.
        /// </summary>
        private void EditorHtml_Click(object sender, RoutedEventArgs e)
        {
            DetailTemplateEntity templat = (sender as Hyperlink).Tag as DetailTemplateEntity;
            viewModel.DetailTemplateCallBack.Invoke(false, null, templat);
            viewModel.LoadTemplatesList();
        }

        /// <summary>
        /// Deletes the clicked template on a background thread through TemplateViewModel.Delete,
        /// using the window's own progress bar instead of the view model's IsWaiting overlay.
        /// </summary>
        private void Deletedescribe_Click(object sender, RoutedEventArgs e)
        {
            DetailTemplateEntity templat = (sender as Hyperlink).Tag as DetailTemplateEntity;
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在删除" + templat.TemplateName + "模板....";
            // The list is reloaded and the progress bar cleared before the error check, so both
            // happen whether the delete worked or failed.
            ThreadProxy.Execute(new TemplateViewModel(false, null, templat).Delete, (relust) =>
            {
                viewModel.LoadTemplatesList();
                this.IsShowProgressBar = false;
                this.ProgressMessage = "";
                if (relust.HasError)
                {
                    MessageBoxHelper.ShowMessage(relust.Error.Message);
                    return;
                }
            }, null);
        }

        /// <summary>
        /// 选中值更改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while ListBox_LoadedChanged adds items one at a time; otherwise each Add
            // would write a partial array into SelectedValues, and that setter rebuilds
            // MatchAttributeValue from scratch, dropping the saved targets SetMatchAttributes had
            // restored.
            if (IsSelection) return;

            var listBox = sender as ListBox;
            // Each list box sits in a template for one MatchSkuAttribute, so its DataContext is
            // that row; copying the selected captured property names into SelectedValues makes the
            // setter recompute the value combinations for that SKU attribute.
            var matchSkuAttribute = listBox.DataContext as BatchImportProductViewModel.MatchSkuAttribute;
            if (matchSkuAttribute != null)
            {
                matchSkuAttribute.SelectedValues = listBox.SelectedItems.OfType<string>().ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Pushes the SelectedValues chosen by SetMatchAttributes into the list box when it loads,
        /// with IsSelection raised so that the additions are not written back.
        /// </summary>
        private void ListBox_LoadedChanged(object sender, RoutedEventArgs e)
        {
            IsSelection = true;
            var listBox = sender as ListBox;
            var matchSkuAttribute = listBox.DataContext as BatchImportProductViewModel.MatchSkuAttribute;
            if (matchSkuAttribute != null)
            {
                // The names are added as strings, the same form SelectionChanged reads back
                // through OfType<string>.
                if (matchSkuAttribute.SelectedValues.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in matchSkuAttribute.SelectedValues)
                    {
                        listBox.SelectedItems.Add(item);
                    }
                }
                
            }
            // Cleared after the loop so that clicks made by the user afterwards are written to
            // SelectedValues again.
            IsSelection = false;
        }

        /// <summary>
        /// Moves back one step: from CaptureDataSystem to index 0 and from CaptureDataSku to index
        /// 1; on the first step nothing happens. Going back does not undo changes the view model
        /// already made to the products.
        /// </summary>
        private void LastStep_Click(object sender, RoutedEventArgs e)
        {

            switch (viewModel.CaptureDataSelect)
            {
                case CaptureDataSystem:
                    viewModel.NavigationNhange(0);
                    break;
                case CaptureDataSku:
                    viewModel.NavigationNhange(1);
                    break;
            }
        }

        /// <summary>
        /// Moves forward by running the current step's work in the background; the callback gets
        /// the Tag and navigates to that index only on success. From CaptureDataSku there is no
        /// next step here, saving is started by Save_Click.
        /// </summary>
        private void NextStep_Click(object sender, RoutedEventArgs e)
        {

            switch (viewModel.CaptureDataSelect)
            {
                case CaptureDataBasic:
                    {
                        viewModel.IsWaiting = true;
                        viewModel.WaitMessage = "正在初始化数据...";
                        // The combo box index is passed to InitDatas and reaches ConvertData,
                        // where index 0 moves images beyond the sixth into the detail HTML.
                        ThreadProxy.Execute((o) => viewModel.InitDatas(o), this._comboBox.SelectedIndex, DefautlCallBackInitialize, "1");
                        break;
                    }
                case CaptureDataSystem:
                    {
                        viewModel.IsWaiting = true;
                        viewModel.WaitMessage = "正在组装SKU数据...";
                        // InSkuDatas applies the custom-property choices from the second step and
                        // builds MatchSkuAttributes for the SKU step.
                        ThreadProxy.Execute(viewModel.InSkuDatas, DefautlCallBackInitialize, "2");
                        break;
                    }
            }
        }

        #region Save


		/// <summary>
		/// Checks and saves on a background thread; MatchProductSkuAttr throws one combined message
		/// when selections repeat, and in that case Save is not called.
		/// </summary>
		private void Save_Click(object sender, RoutedEventArgs e)
        {
           
            viewModel.IsWaiting = true;
            viewModel.WaitMessage = "正在保存数据...";
            ThreadProxy.Execute(viewModel.MatchProductSkuAttr,
                MatchSkuAttrCallBack, null);

        }

        /// <summary>
        /// Setting DialogResult to true closes a window shown with ShowDialog and tells the caller
        /// the import ran; the shown counts come from Save and count one attempt for each product
        /// and shop pair.
        /// </summary>
        private void MatchSkuAttrCallBack(ThreadProxyCallbackResult result)
        {
            viewModel.IsWaiting = false;
            viewModel.WaitMessage = string.Empty;
            if (result == null) { return; }
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            this.DialogResult = true;
            MessageBoxHelper.ShowMessage(string.Format("导入成功，可在新增列表内查看！成功{0}，失败{1}", viewModel.successCount, viewModel.failureCount));
        }

        #endregion

        /// <summary>
        /// Re-centres the window on the primary screen whenever its size changes; for a 1920×1080
        /// screen and an 800×600 window, Left becomes 960 - 400 = 560 and Top becomes 540 - 300 =
        /// 240.
        /// </summary>
        private void Property_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var pScreenWidth = SystemParameters.PrimaryScreenWidth;
            var pScreenHeight = SystemParameters.PrimaryScreenHeight;
            var tWidth = e.NewSize.Width;
            var tHeight = e.NewSize.Height;

            //距离左侧的距离=屏幕宽度/2-窗口宽度/2 
            //距离顶部的距离=屏幕高度/2-窗口高度/2 
            this.Left = pScreenWidth / 2 - tWidth / 2;
            this.Top = pScreenHeight / 2 - tHeight / 2;

        }

        /// <summary>
        /// 类目属性和值
        /// </summary>
        private class BatchImportProductViewModel : INotifyPropertyChanged
        {
            #region constant

            /// <summary>
            /// How execute treats each captured custom property: System maps it to a category
            /// attribute, Custom keeps it as a free custom property, and Invalid drops it and saves
            /// -1 so initDatas preselects Invalid next time. The Display names are what
            /// AttributeOption.ToString shows for the two non-system choices.
            /// </summary>
            public enum AttributeOptionType
            {
                [Display(Name = "系统属性")]
                System = 0,

                [Display(Name = "自定义属性")]
                Custom = 1,

                [Display(Name = "无效属性")]
                Invalid = 2
            }
            #endregion

            /// <summary>
            /// The detail template chosen in the combo box; SelectTemplateChange looks its Guid up
            /// in the XML file, and the placeholder entry built by LoadTemplatesList has no Guid,
            /// so choosing it means no header, tail or image width.
            /// </summary>
            public DetailTemplateEntity SelectDetailMoudlName
            {
                get { return _selectDetailMoudlName; }
                set
                {
                    if (this._selectDetailMoudlName != value)
                    {
                        this._selectDetailMoudlName = value;
                        this.OnPropertyChanged("SelectDetailMoudlName");
                    }
                }
            }
            private DetailTemplateEntity _selectDetailMoudlName;

            /// <summary>
            /// Replaced with a new collection by each LoadTemplatesList call while the XML file
            /// exists; its first entry is the IsEmpty placeholder in every rebuild.
            /// </summary>
            public ObservableCollection<DetailTemplateEntity> DetailMoudlNameList
            {
                get { return _detailMoudlNameList; }
                set
                {
                    if (this._detailMoudlNameList != value)
                    {
                        this._detailMoudlNameList = value;
                        this.OnPropertyChanged("DetailMoudlNameList");
                    }
                }
            }
            private ObservableCollection<DetailTemplateEntity> _detailMoudlNameList;

            /// <summary>
            /// Host callback taking (isAdd, current list, template): the window passes true with
            /// the list to add a template, and false with one template to edit it.
            /// </summary>
            public JSON.GTA.CaptureData.CaptureDelegate.CallBackDetailTemplates DetailTemplateCallBack { get; set; }

            #region Current Shop Info
            /// <summary>
            /// 当前店铺
            /// </summary>
            public OnlineShop CurrentShop
            {
                // The first of OnlineShops; ProductCategoryBLL, ProductBLL and CaptureBLL are
                // created for it, and its private setter means it stays fixed after construction.
                get { return _currentShop; }
                private set
                {
                    if (_currentShop != value)
                    {
                        _currentShop = value;
                        this.OnPropertyChanged("CurrentShop");
                    }
                }
            }
            private OnlineShop _currentShop;


         
            /// <summary>
            /// shops 编辑产品可用店铺
            /// </summary>
            public JSON.GTA.Entity.OnlineShop[] OnlineShops
            {
                // All target shops; Save writes every product to each of them, the USD shops
                // first.
                get;
                private set;
            }

            #endregion

            /// <summary>
            /// Settings key under which Save stores CategoryId at the end and the constructor reads
            /// it back, so the next import starts in the category used last.
            /// </summary>
            SettingKeys choiceCaptureCategoryId = SettingKeys.cChoiceCaptureCategoryId;

            public BatchImportProductViewModel(CaptureProduct[] capturePro, OnlineShop[] toShops,
                CaptureDelegate.CallBackDetailTemplates detailTemplates)
            {

                this._settingBLL = SettingBLL.CreateInstance();

                // A blank setting skips the assignment and leaves CategoryId at 0; otherwise the
                // text goes through ToInt64 with 0 as its fallback.
                var _categoryId = _settingBLL.GetSetting(choiceCaptureCategoryId);
                if (!string.IsNullOrWhiteSpace(_categoryId))
                {
                    CategoryId = _categoryId.ToInt64(0);
                }

                this.OnlineShops = toShops;
                // First throws on an empty array, so at least one shop is required.
                this.CurrentShop = toShops.First();
                this.DetailTemplateCallBack = detailTemplates;
                // The paths are assigned before GetIsDetailImageFile and LoadTemplatesList, which
                // read them; moving those calls above this point would combine a null path.
                xmlFile = Path.Combine(AppUtility.ExecPath, "Capture", "CaptureXml", "DetailMoudl.xml");
                aliFilePath = Path.Combine(JSON.GTA.Entity.OnlineShop.GetPlatformPath(JSON.GTA.API.Contract.ShopType.AliExpress), "Capture");
                AliCaptureSettingPath = Path.Combine(aliFilePath, "Setting");
                GetIsDetailImageFile();

                // Loads the templates and selects the default one, then shows the first step.
                LoadTemplatesList();
                NavigationNhange(0);

                // _categoryBLL is created last, once CurrentShop is known; ProductCategoryBLL is
                // needed by InputProductBasisData and InitDatas.
                this.CaptureProducts = capturePro;
                mappingBLL = new MappingBLL();
                _categoryBLL = ProductCategoryBLL.CreateInstance(this.CurrentShop);
            }
            private MappingBLL mappingBLL;
            private readonly ProductCategoryBLL _categoryBLL;
            SettingBLL _settingBLL;

            /// <summary>
            /// Selects a step by its position in CaptureDatas; an index outside 0 to 2 throws.
            /// </summary>
            public void NavigationNhange(int index)
            {
                this.CaptureDataSelect = this.CaptureDatas[index];
            }

            /// <summary>
            /// 采集产品基本数据
            /// </summary>
            public CaptureProduct[] CaptureProducts
            {
                // The captured source products; their order defines the product index i used by
                // Save, MatchProductSkuAttr and Values2.Indexs, and ConvertProduct keeps
                // AliProducts in the same order.
                get { return this._captureProducts; }
                set
                {
                    if (this._captureProducts != value)
                    {
                        this._captureProducts = value;
                        this.OnPropertyChanged("CaptureProducts");
                    }
                }
            }
            private CaptureProduct[] _captureProducts;

            /// <summary>
            /// 转换后的数据
            /// </summary>
            public List<ChoiceProductInfo> AliProducts
            {
                // Converted products, one per CaptureProducts entry in the same order; filled by
                // ConvertProduct and finished and written out by Save.
                get { return this._aliProducts; }
                set
                {
                    if (this._aliProducts != value)
                    {
                        this._aliProducts = value;
                        this.OnPropertyChanged("AliProducts");
                    }
                }
            }
            private List<ChoiceProductInfo> _aliProducts;




            #region 自定义属性更改事件至类目/属性/属性值/模板管理中
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            #region CaptureDatas 采集数据
            /// <summary>
            /// 采集数据基本信息
            /// </summary>
            public string[] CaptureDatas
            {
                get { return this._captureData; }
                set
                {
                    if (this._captureData != value)
                    {
                        this._captureData = value;
                        this.OnPropertyChanged("CaptureDatas");
                    }
                }
            }
            /// <summary>
            /// The step list behind navigation; NavigationNhange indexes into it, so its order must
            /// match the indexes used by LastStep_Click and the ThreadProxy tags "1" and "2".
            /// </summary>
            private string[] _captureData = new string[]
                                            {
                                                CaptureDataBasic,CaptureDataSystem,CaptureDataSku
                                            };

            /// <summary>
            /// The current step; LastStep_Click and NextStep_Click compare it by value with the
            /// three constants.
            /// </summary>
            public string CaptureDataSelect
            {
                get { return this._captureDataSelect; }
                set
                {
                    if (this._captureDataSelect != value)
                    {
                        this._captureDataSelect = value;
                        this.OnPropertyChanged("CaptureDataSelect");
                    }
                }
            }
            private string _captureDataSelect;
            #endregion

            #region 类目 产品
            /// <summary>
            /// 产品类目
            /// </summary>
            public long CategoryId
            {
                // The category InputProductBasisData gives every converted product; it must be a
                // local leaf category or conversion stops with an exception, and Save stores it
                // for the next dialog.
                get { return this._categoryId; }
                set
                {
                    if (this._categoryId != value)
                    {
                        this._categoryId = value;
                        this.OnPropertyChanged("CategoryId");
                    }
                }
            }
            private long _categoryId;

            /// <summary>
            /// 尺码表ID
            /// </summary>
            public long SizeChartId
            {
                // Copied onto every converted product by InputProductBasisData.
                get { return this._sizeChartId; }
                set
                {
                    if (this._sizeChartId != value)
                    {
                        this._sizeChartId = value;
                        this.OnPropertyChanged("SizeChartId");
                    }
                }
            }
            private long _sizeChartId;

            #endregion

            #region 产品单位

            public int UnitID
            {
                // Copied onto every product by InputProductBasisData, which replaces the unit that
                // ConvertData and GetProductUnit found.
                get
                {
                    return this.unitId;
                }
                set
                {
                    if (this.unitId != value)
                    {
                        this.unitId = value;
                        this.OnPropertyChanged("UnitID");
                    }
                }
            }
            private int unitId;
            #endregion

            #region 打包信息

            #region PackageType
            /// <summary>
            /// 打包类型
            /// </summary>
            public bool PackageType
            {
                // Linked to LotNum: turning it off resets LotNum to 1, turning it on raises LotNum
                // to at least 2. The field is assigned before LotNum is touched, so the LotNum
                // setter's own PackageType = true finds no change and the two setters do not call
                // each other again.
                get { return this.packageType; }
                set
                {
                    if (this.packageType != value)
                    {
                        this.packageType = value;
                        this.OnPropertyChanged("PackageType");

                        if (packageType == false)
                        {
                            this.LotNum = 1;
                        }
                        else
                        {
                            if (this.LotNum < 2)
                            {
                                this.LotNum = 2;
                            }
                        }
                    }
                }
            }
            private bool packageType = false;
            #endregion

            #region LotNum
            /// <summary>
            /// 同时销售
            /// </summary>
            public uint LotNum
            {
                // Zero becomes 1, and any value of 2 or more turns PackageType on; setting 1
                // leaves PackageType as it was. For example LotNum = 5 sets PackageType to true,
                // whose setter then sees LotNum is not below 2 and leaves it at 5.
                get { return this._lotNum; }
                set
                {
                    if (this._lotNum != value)
                    {
                        if (value <= 0)
                        {
                            this._lotNum = 1;
                        }
                        else
                        {
                            this._lotNum = value;
                        }

                        if (this._lotNum >= 2)
                        {
                            PackageType = true;
                        }

                        this.OnPropertyChanged("LotNum");
                    }
                }
            }
            private uint _lotNum = 1;
            #endregion

            #endregion


 



            #region 市场主图

            public int SelectMarketImageIndex
            {
                // The getter reads the saved setting on every call and ignores the backing field,
                // returning 0 when the setting is missing, not a number, or its read throws. Save
                // treats 0 as no market image and any positive value as a 1-based position among
                // the product's images.
                get
                {
                    try
                    {
                        int index;
                        if (Int32.TryParse(SettingBLL.CreateInstance().GetSetting(SettingKeys.c编辑市场主图下标), out index))
                        {
                            return index;
                        }
                    }
                    catch
                    {

                    }
                    return 0;

                }
                set
                {
                     // A changed value is kept and written to settings; a failing write is
                     // ignored, and then the getter keeps returning the value saved before.
                     if (this._selectMarketImageIndex != value)
                    {
                        this._selectMarketImageIndex = value;
                        this.OnPropertyChanged("SelectMarketImageIndex");

                        try
                        {
                            SettingBLL.CreateInstance().SaveSetting(SettingKeys.c编辑市场主图下标, value.ToString());
                        }
                        catch 
                        {

                          
                        }
                     
                    }
                }
            }
            private int _selectMarketImageIndex;
            #endregion

            




            /// <summary>
            /// 更新模板
            /// </summary>
            public void UpdateTemplate(DetailTemplateEntity template)
            {
                // Edits the given template through the host callback, then reloads the list so the
                // selection refers to an entry of the new list.
                DetailTemplateCallBack.Invoke(false, null, template);
                LoadTemplatesList();
                string head = string.Empty;
                string end = string.Empty;
                //这里是用来搜索出现在的详情模板信息
                if (File.Exists(xmlFile))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlFile);
                    var xmlList = doc.SelectSingleNode("Templates").ChildNodes;
                    foreach (XmlElement item in xmlList)
                    {

                        if (SelectDetailMoudlName != null && item.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                        {
                            head = item.GetElementsByTagName("Header")[0].InnerText;
                            end = item.GetElementsByTagName("Tail")[0].InnerText;
                            break;
                        }
                    }
                }
                else
                {
                    UserInterfaceFactory.Message.ShowMessage("路径:" + xmlFile + " 文件丢失");
                }
            }


            /// <summary>
            /// Rebuilds the template list from DetailMoudl.xml, whose Templates element has one
            /// child per template; Name, Guid and Default are read here. The list always begins
            /// with a placeholder marked IsEmpty. When the file does not exist, DetailMoudlNameList
            /// and the selection stay as they were.
            /// </summary>
            public void LoadTemplatesList(bool isLoad = false)
            {
                var DetailMoudlTempList = new List<DetailTemplateEntity>();
                DetailTemplateEntity item = new DetailTemplateEntity() { TemplateName = "请选择", IsEmpty = true };
                DetailMoudlTempList.Add(item);
                if (File.Exists(xmlFile))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlFile);
                    var xmlList = doc.SelectSingleNode("Templates");
                    // isLoad forces the template marked Default to be selected, whatever was
                    // selected before.
                    if (isLoad)
                    {
                        foreach (XmlElement inXml in xmlList.ChildNodes)
                        {
                            item = new DetailTemplateEntity();
                            item.TemplateName = inXml.GetElementsByTagName("Name")[0].InnerText;
                            item.Guid = inXml.GetElementsByTagName("Guid")[0].InnerText;
                            item.IsEmpty = false;
                            DetailMoudlTempList.Add(item);
                            if (inXml.GetElementsByTagName("Default")[0].InnerText == "true")
                            {
                                SelectDetailMoudlName = item;
                            }
                        }

                    }
                    else
                    {

                        // With no selection yet, the template whose Default text is exactly "true"
                        // becomes selected; a later such template replaces an earlier one.
                        if (SelectDetailMoudlName == null)
                        {
                            foreach (XmlElement inXml in xmlList.ChildNodes)
                            {
                                item = new DetailTemplateEntity();
                                item.TemplateName = inXml.GetElementsByTagName("Name")[0].InnerText;
                                item.Guid = inXml.GetElementsByTagName("Guid")[0].InnerText;
                                item.IsEmpty = false;
                                DetailMoudlTempList.Add(item);
                                if (inXml.GetElementsByTagName("Default")[0].InnerText == "true")
                                {
                                    SelectDetailMoudlName = item;
                                }
                            }
                        }
                        else
                        {
                            // With an existing selection, the file is searched for its Guid first
                            // to decide whether it can be kept.
                            bool isExist = false;
                            foreach (XmlElement inXml in xmlList.ChildNodes)
                            {
                                if (inXml.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                                {
                                    isExist = true;
                                }
                            }
                            // The selection is swapped for the new object with the same Guid, so
                            // the combo box selects an item that really is in the new list; the
                            // Default flag is ignored on this path.
                            if (isExist)
                            {

                                foreach (XmlElement inXml in xmlList.ChildNodes)
                                {
                                    item = new DetailTemplateEntity();
                                    item.TemplateName = inXml.GetElementsByTagName("Name")[0].InnerText;
                                    item.Guid = inXml.GetElementsByTagName("Guid")[0].InnerText;
                                    item.IsEmpty = false;
                                    DetailMoudlTempList.Add(item);
                                    if (inXml.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                                    {
                                        SelectDetailMoudlName = item;
                                    }
                                }
                            }
                            else
                            {
                                // The selected template is no longer in the file, so the Default
                                // template is selected instead.
                                foreach (XmlElement inXml in xmlList.ChildNodes)
                                {
                                    item = new DetailTemplateEntity();
                                    item.TemplateName = inXml.GetElementsByTagName("Name")[0].InnerText;
                                    item.Guid = inXml.GetElementsByTagName("Guid")[0].InnerText;
                                    item.IsEmpty = false;
                                    DetailMoudlTempList.Add(item);
                                    if (inXml.GetElementsByTagName("Default")[0].InnerText == "true")
                                    {
                                        SelectDetailMoudlName = item;
                                    }
                                }
                            }
                        }
                    }

                    DetailMoudlNameList = new ObservableCollection<DetailTemplateEntity>(DetailMoudlTempList);
                }
            }
            /// <summary>
            /// 替换详情图
            /// </summary>
            /// <param name="describe"></param>
            /// <returns></returns>
            public string SelectTemplateChange(string describe)
            {

                // Builds the detail HTML for one product from the selected template as header,
                // body and tail. A blank describe is treated as an empty string so the regex and
                // concatenation below get a value.
                if (string.IsNullOrWhiteSpace(describe))
                    describe = "";
                string head = string.Empty;
                string detailDesc = string.Empty;
                string end = string.Empty;
                int imageWidth = 0;
                //这里是用来搜索出现在的详情模板信息
                if (File.Exists(xmlFile))
                {
                    // The placeholder has no Guid, so choosing it skips the file and leaves
                    // header, tail and width empty.
                    if (SelectDetailMoudlName?.Guid != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(xmlFile);
                        var xmlList = doc.SelectSingleNode("Templates").ChildNodes;
                        foreach (XmlElement item in xmlList)
                        {
                            if (item.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                            {
                                head = item.GetElementsByTagName("Header")[0].InnerText;
                                end = item.GetElementsByTagName("Tail")[0].InnerText;
                                // Width goes through ToInt32 with 0 as fallback, so a missing or
                                // non-numeric width gives 0 and no Width attribute is written
                                // below.
                                imageWidth = item.GetElementsByTagName("Width")[0].InnerText.ToInt32(0);
                                if (SelectDetailMoudlName != null) { break; }
                                SelectDetailMoudlName = new DetailTemplateEntity()
                                {
                                    TemplateName = item.GetElementsByTagName("Name")[0].InnerText,
                                    Guid = item.GetElementsByTagName("Header")[0].InnerText,
                                    IsEmpty = true
                                };

                                break;
                            }
                        }
                    }
                }
                // With IsDetailImage on, only the images of the captured detail are kept: each img
                // tag's src is pulled out and written again centred in its own div, and all other
                // markup and text is dropped. For two images and template width 750, the body
                // becomes two divs whose img tags carry Width="750", each followed by </br>.
                if (IsDetailImage)
                {
                    StringBuilder imageBuilder = new StringBuilder();
                    var imageMatches = Regex.Matches(describe, "<img[^>]+>");
                    if (imageMatches.Count > 0)
                    {
                        foreach (var item in imageMatches)
                        {
                            if (!string.IsNullOrWhiteSpace(item?.ToString()))
                            {
                                // The src pattern accepts single or double quotes and any spacing
                                // around the equals sign, case-insensitively; a tag without src
                                // produces an img with empty src and alt.
                                var imgSrc = Regex.Match(item.ToString(), "\\ssrc\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase).Groups[1].Value;
                                imageBuilder.Append("<div style=\"text-align:center;\"><img  alt=\"" + imgSrc + "\" src=\"");
                                imageBuilder.Append(imgSrc + "\"");
                                if (imageWidth > 0)
                                    imageBuilder.Append(" Width=\"" + imageWidth.ToString() + "\"");
                                imageBuilder.Append(" /></div></br>");
                            }
                        }
                    }
                    // Header and tail get a <br /> only when they are not blank, so an empty
                    // template adds nothing around the body.
                    if (!string.IsNullOrWhiteSpace(head))
                    {
                        head += "<br />";
                    }
                    if (!string.IsNullOrWhiteSpace(end))
                    {
                        end += "<br />";
                    }
                    detailDesc = head + imageBuilder.ToString() + end;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(head))
                    {
                        head += "<br />";
                    }
                    if (!string.IsNullOrWhiteSpace(end))
                    {
                        end += "<br />";
                    }
                    detailDesc = head + describe + end;
                }
                // Removes every <kse:widget>…</kse:widget> block; the lazy +? stops at the first
                // closing tag, so two widgets with text between them are removed separately and
                // that text is kept.
                Regex reg = new Regex("<kse:widget[\\s\\S]+?</kse:widget>");//去除securityLinks链接
                if (!string.IsNullOrWhiteSpace(detailDesc) && reg.IsMatch(detailDesc))
                {
                    detailDesc = reg.Replace(detailDesc, "");
                }
                return detailDesc;
            }
            #region isDetailImage配置文件
            /// <summary>
            /// Path of the detail template XML under the application folder, set in the
            /// constructor.
            /// </summary>
            string xmlFile;
            string aliFilePath;
            /// <summary>
            /// Folder holding the IsDetailImage flag file, under the AliExpress platform's Capture
            /// folder.
            /// </summary>
            string AliCaptureSettingPath;
            /// <summary>
            /// Every change is written to the flag file as "True" or "False", which
            /// GetIsDetailImageFile reads back at construction; a failing write throws out of the
            /// setter.
            /// </summary>
            public bool IsDetailImage
            {
                get { return _isDetailImage; }
                set
                {
                    if (_isDetailImage != value)
                    {
                        _isDetailImage = value;
                        this.OnPropertyChanged("IsDetailImage");
                        File.WriteAllText(IsDetailImageFile(), value.ToString());
                    }
                }
            }
            private bool _isDetailImage;
            private string IsDetailImageFile()
            {
                return Path.Combine(AliCaptureSettingPath, "CaptureIsIsDetailImage.txt");
            }
            /// <summary>
            /// Restores the flag during construction; a missing file, or text that Boolean.Parse
            /// rejects, leaves it false. Going through the setter rewrites the file with the value
            /// just read.
            /// </summary>
            private void GetIsDetailImageFile()
            {
                var isDetailImageFile = IsDetailImageFile();
                if (File.Exists(isDetailImageFile))
                {
                    try
                    {
                        IsDetailImage = Boolean.Parse(File.ReadAllText(isDetailImageFile));
                    }
                    catch { }
                }
            }
            #endregion

            #region 等待提示
            /// <summary>
            /// 是否正在等待
            /// </summary>
            public bool IsWaiting
            {
                // Set by the window before each background step and cleared in the callbacks;
                // during Save, WaitMessage is also updated for each product and shop.
                get { return this._isWaiting; }
                set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }
            private bool _isWaiting;

            /// <summary>
            /// 等待提示信息
            /// </summary>
            public string WaitMessage
            {
                get { return this._waitMessage; }
                set
                {
                    if (this._waitMessage != value)
                    {
                        this._waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }
            private string _waitMessage;
            #endregion

            #region  ProductCategory 类目

            /// <summary>
            /// 产品类目
            /// </summary>
            public JSON.GTA.Ali.Entity.AliProductCategory Category { get; private set; }

            /// <summary>
            /// 产品
            /// </summary>
            public JSON.GTA.Choice.Entity.ChoiceProductInfo[] ProductList { get; private set; }
            #endregion

            #region 处理自定义属性 => 系统属性、自定义属性

            /// <summary>
            /// Choices offered for every custom property: Custom first, Invalid second, then each
            /// non-SKU attribute of the category, as AttributeOption.Create returns them; initDatas
            /// relies on Custom being at index 0.
            /// </summary>
            public List<AttributeOption> AttributeOptions
            {
                get { return this._attributeOptions; }
                set
                {
                    if (this._attributeOptions != value)
                    {
                        this._attributeOptions = value;
                        this.OnPropertyChanged("AttributeOptions");
                    }
                }
            }
            private List<AttributeOption> _attributeOptions;

            /// <summary>
            /// 属性选项列表
            /// </summary>
            public List<PropertyOption> PropertyOptions
            {
                // One entry per distinct custom property name across ProductList, holding every
                // distinct value seen; execute looks entries up by name.
                get { return this._propertyOptions; }
                private set
                {
                    if (this._propertyOptions != value)
                    {
                        this._propertyOptions = value;
                        this.OnPropertyChanged("PropertyOptions");
                    }
                }
            }
            private List<PropertyOption> _propertyOptions;

            /// <summary>
            /// 每个产品的属性映射
            /// </summary>
            private List<List<CaptureAttrMapping>> CaptureAttrMappingss = new List<List<CaptureAttrMapping>>();

            /// <summary>
            /// 执行属性匹配
            /// </summary>
            public void execute()
            {
                // Applies the choices made on the custom property step to each product in
                // ProductList and records one list of attribute mappings per product, in the same
                // order, so Save can read them by product index. The list is cleared first because
                // going back and forward runs this again.
                CaptureAttrMappingss.Clear();
                mappingBLL = new MappingBLL();
                // Without products no mapping lists are made at all.
                if (this.ProductList == null) return;
                if (this.ProductList.Length == 0) return;

                foreach (var product in this.ProductList)
                {
                    var captureAttrMappings = new List<CaptureAttrMapping>();
                    // A product without custom properties still gets an empty list so that the
                    // positions stay aligned with ProductList.
                    if (product.CustomPropertyList == null || product.CustomPropertyList.Count <= 0)
                    {
                        CaptureAttrMappingss.Add(captureAttrMappings);
                        continue;
                    }
                    var propertyList = new List<AliProductProperty>();
                    if (product.PropertyList != null && product.PropertyList.Count > 0)
                    {
                        propertyList.AddRange(product.PropertyList);
                    }
                    var customPropertyList = new List<AliProductCustomProperty>();
                    foreach (var customProperty in product.CustomPropertyList)
                    {
                        // First throws when a name has no option; the options are built in
                        // initDatas from these same products' custom property names.
                        var propertyOption = this.PropertyOptions.First(p => p.Name == customProperty.Name);


                        switch (propertyOption.SelectedAttributeOption.OptionType)
                        {
                            // Custom: kept as a free-text custom property of the product.
                            case AttributeOptionType.Custom:
                                {
                                    customPropertyList.Add(customProperty);
                                    break;
                                }
                            // Invalid: the property is dropped from the product and -1 is saved as
                            // its target, which initDatas turns back into the Invalid choice next
                            // time.
                            case AttributeOptionType.Invalid:
                                {

                                    mappingBLL.SaveAttribute(Category.ID, customProperty.Name, customProperty.Value, -1, null);
                                    break;
                                }
                            // System: the property becomes category attribute values and a mapping
                            // record is added for this product.
                            case AttributeOptionType.System:
                                {
                                    CaptureAttrMapping capatureMapping = new CaptureAttrMapping()
                                    {
                                        SourceAttrName = propertyOption.Name,
                                        TargeAttrId = propertyOption.SelectedAttributeOption.ProductAttribute.Id,
                                        TargeAttrName = propertyOption.SelectedAttributeOption.ProductAttribute.Names.NameCn,
                                        CaptureAttrValueMappings = new List<CaptureAttrValueMapping>()
                                    };
                                    CaptureAttrValueMapping capatureValueMapping = new CaptureAttrValueMapping();
                                    var valueOption = propertyOption.ValueOptions.First(v => v.Value == customProperty.Value);
                                    // The value option for this exact value holds the per-value
                                    // clone of the attribute on which the user chose the target;
                                    // Read's result is used twice below, to replace same-attribute
                                    // properties and in the saved mapping.
                                    var attrValueList = valueOption.ProductAttribute.Read();
                                    switch (propertyOption.SelectedAttributeOption.ProductAttribute.AttributeShowTypeValue)
                                    {
                                        // Only list box and check box attributes produce a value
                                        // mapping: a list box gives its selected item when its Id
                                        // is positive, a check box its first selected item. Other
                                        // show types still add the attribute mapping, with an
                                        // empty value list.
                                        case AliProductAttributeShowTypes.ListBox:
                                            {
                                                var aValueOption = valueOption.ProductAttribute as AliProductAttribute2ForListBox;
                                                if (aValueOption.SelectedItem != null && aValueOption.SelectedItem.Id > 0)
                                                {
                                                    capatureValueMapping.SourceAttrValueName = customProperty.Value;
                                                    capatureValueMapping.TargeAttrValueName = aValueOption.SelectedItem.Names.NameCn;
                                                    capatureValueMapping.TargeAttrValueId = aValueOption.SelectedItem.Id;
                                                    capatureMapping.CaptureAttrValueMappings.Add(capatureValueMapping);
                                                }

                                                break;
                                            }
                                        case AliProductAttributeShowTypes.CheckBox:
                                            {
                                                var aValueOption = valueOption.ProductAttribute as AliProductAttribute2ForCheckBox;
                                                if (aValueOption.SelectedItems.IsEmptyAndGreaterThanZero())
                                                {
                                                    capatureValueMapping.SourceAttrValueName = customProperty.Value;
                                                    capatureValueMapping.TargeAttrValueName = aValueOption.SelectedItems[0].Names.NameCn;
                                                    capatureValueMapping.TargeAttrValueId = aValueOption.SelectedItems[0].Id;
                                                    capatureMapping.CaptureAttrValueMappings.Add(capatureValueMapping);
                                                }
                                               
                                                break;
                                            }
                                    }
                                    captureAttrMappings.Add(capatureMapping);
                                    // For non-SKU attributes the values read replace any existing
                                    // property with the same AttrId; a captured property with
                                    // AttrId 10 is removed and the newly read values for AttrId 10
                                    // are added in its place.
                                    if (!propertyOption.SelectedAttributeOption.IsSku)
                                    {
                                        propertyList.RemoveAll(p => attrValueList.Contains(l => l.AttrId == p.AttrId));
                                        propertyList.AddRange(attrValueList);
                                    }
                                    // The chosen target is saved under category, property name and
                                    // value, where initDatas and PropertyValueOption read it back
                                    // to preselect it next time.
                                    mappingBLL.SaveAttribute(Category.ID, customProperty.Name, customProperty.Value, propertyOption.SelectedAttributeOption.ProductAttribute.Id, attrValueList.ToList());
                                    break;
                                }
                        }
                    }
                    // Only properties kept as Custom remain custom properties; the product's lists
                    // are overwritten, so a second run of execute sees just those.
                    product.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropertyList);
                    product.PropertyList = new ReadOnlyCollection<AliProductProperty>(propertyList);
                    CaptureAttrMappingss.Add(captureAttrMappings);
                }
            }

            #region 属性选项
            /// <summary>
            /// 属性选项
            /// </summary>
            public class AttributeOption
            {
                /// <summary>
                /// Null for the Custom and Invalid options, which are built without an attribute.
                /// </summary>
                public AliProductAttribute2 ProductAttribute { get; private set; }

                public bool IsSku { get; private set; }

                public AttributeOptionType OptionType { get; private set; }

                private AttributeOption(AttributeOptionType type)
                {
                    OptionType = type;
                }

                private AttributeOption(AliProductAttribute2 productAttribute)
                    : this(AttributeOptionType.System)
                {
                    ProductAttribute = productAttribute;
                    // SKU attributes are left out by Create; they are matched on the SKU step
                    // instead.
                    IsSku = this.ProductAttribute is AliProductAttribute2ForSku;
                }

                /// <summary>
                /// Builds the option list: Custom, Invalid, then each non-SKU attribute in input
                /// order; a null input gives only the first two.
                /// </summary>
                public static List<AttributeOption> Create(AliProductAttribute2[] productAttributeList)
                {
                    var result = new List<AttributeOption>();
                    result.Add(new AttributeOption(AttributeOptionType.Custom));
                    result.Add(new AttributeOption(AttributeOptionType.Invalid));
                    if (productAttributeList == null) return result;
                    foreach (var productAttribute in productAttributeList)
                    {
                        var item = new AttributeOption(productAttribute);
                        if (item.IsSku) continue;
                        result.Add(item);
                    }
                    return result;
                }

                /// <summary>
                /// Custom and Invalid show their Display names; a system option shows its
                /// attribute's names.
                /// </summary>
                public override string ToString()
                {
                    if (OptionType != AttributeOptionType.System)
                    {
                        return DisplayHelper.GetDisplayName(this.OptionType);
                    }
                    return this.ProductAttribute.Names.ToString();
                }
            }
            #endregion

            #region 属性选项
            /// <summary>
            /// 属性选项
            /// </summary>
            public class PropertyOption : INotifyPropertyChanged
            {
                /// <summary>
                /// 构造函数
                /// </summary>
                public PropertyOption(long categoryID, string name, List<string> values)
                {
                    this.CategoryID = categoryID;
                    this.Name = name;
                    // The distinct captured values for this property name, collected by initDatas
                    // in first-seen order.
                    this.Values = values;

                }
                /// <summary>
                /// 类目ID
                /// </summary>
                public long CategoryID { get; private set; }

                /// <summary>
                /// 自定义属性名称
                /// </summary>
                public string Name { get; private set; }

                /// <summary>
                /// 自定义属性值
                /// </summary>
                public List<string> Values { get; private set; }

                /// <summary>
                /// 匹配值选项
                /// </summary>
                public List<PropertyValueOption> ValueOptions
                {
                    get { return this._valueOptions; }
                    set
                    {
                        if (this._valueOptions != value)
                        {
                            this._valueOptions = value;
                            this.OnPropertyChanged("ValueOptions");
                        }
                    }
                }
                private List<PropertyValueOption> _valueOptions;

                /// <summary>
                /// 获取或设置 所选择的属性选项
                /// </summary>
                public AttributeOption SelectedAttributeOption
                {
                    // Changing the choice rebuilds ValueOptions, giving each value a fresh clone
                    // of the chosen attribute; choosing Custom or Invalid sets ValueOptions to
                    // null. initDatas sets it in the object initializer, so the saved choice
                    // arrives together with its value options.
                    get { return this._selectedAttributeOption; }
                    set
                    {
                        if (this._selectedAttributeOption != value)
                        {
                            this._selectedAttributeOption = value;
                            this.OnPropertyChanged("SelectedAttributeOption");
                            this.ValueOptions = PropertyValueOption.Create(this, this.SelectedAttributeOption, this.Values);
                        }
                    }
                }
                private AttributeOption _selectedAttributeOption;

                #region 自定义属性更改事件至请选择属性中

                [field: NonSerialized]
                public event PropertyChangedEventHandler PropertyChanged;

                protected virtual void OnPropertyChanged(string propertyName)
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }
                }
                #endregion
            }
            #endregion

            #region 属性值选项
            /// <summary>
            /// 属性值选项
            /// </summary>
            public class PropertyValueOption
            {
                /// <summary>
                /// Preselects the target from the saved mapping. A blank value keeps the empty
                /// list, so Bind is called with nothing; a non-blank value reads the saved mapping,
                /// and only when that returns null does an input-type attribute take the captured
                /// text as its value.
                /// </summary>
                private PropertyValueOption(PropertyOption owner, string value, AliProductAttribute2 productAttribute)
                {
                    this.Owner = owner;
                    this.Value = value;
                    this.ProductAttribute = productAttribute;
                    List<AliProductProperty> list = new List<AliProductProperty>();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        list = new MappingBLL().ReadAttributeValue(this.Owner.CategoryID, this.Owner.Name, this.Value);
                    }
                    if (list != null)
                    {
                        this.ProductAttribute.Bind(list);
                        return;
                    }
                    if (productAttribute is AliProductAttribute2ForInput)
                    {
                        ((AliProductAttribute2ForInput)productAttribute).Value = value;
                    }

                }

                public PropertyOption Owner { get; private set; }

                public string Value { get; private set; }

                public AliProductAttribute2 ProductAttribute { get; private set; }

                public static List<PropertyValueOption> Create(PropertyOption owner, AttributeOption attrbuteOption, List<string> valueList)
                {
                    // Null for no choice or for a Custom or Invalid choice, which have no values
                    // to map.
                    if (attrbuteOption == null) return null;
                    if (attrbuteOption.OptionType != AttributeOptionType.System) return null;
                    var result = new List<PropertyValueOption>();
                    foreach (var item in valueList)
                    {
                        // Clone gives every value its own attribute instance, so picking a target
                        // for one value does not change the others.
                        PropertyValueOption v = new PropertyValueOption(owner, item, attrbuteOption.ProductAttribute.Clone());
                        result.Add(v);
                    }
                    return result;
                }
            }
            #endregion
            #endregion

            #region 处理SKU属性
            /// <summary>
            /// 源属性和匹配属性关系
            /// </summary>
            public ReadOnlyCollection<MatchSkuAttribute> MatchSkuAttributes
            {
                // One row per SKU attribute of the category in Spec order, built by
                // SetMatchAttributes and read by MatchProductSkuAttr and Save.
                get { return this._matchSkuAttributes; }
                set
                {
                    if (this._matchSkuAttributes != value)
                    {
                        this._matchSkuAttributes = value;
                        this.OnPropertyChanged("MatchSkuAttributes");
                    }
                }
            }
            private ReadOnlyCollection<MatchSkuAttribute> _matchSkuAttributes;
            private List<string> firstPro
            {
                get;
                set;
            }

            /// <summary>
            /// 记录采集产品原有的规格属性
            /// </summary>
            private void OldProductPropertys()
            {
                // Records each captured SKU property as "ProductID,PropertyName,VALUES" with the
                // value text upper-cased; product 12 with Color "Red,Blue" gives
                // "12,Color,RED,BLUE".
                firstPro = new List<string>();
                foreach (var item in CaptureProducts)
                {
                    if (item.FilterSkuPropertys != null)
                    {
                        foreach (var property in item.FilterSkuPropertys)
                        {
                            var builder = new StringBuilder();
                            builder.Append(item.ProductID);
                            builder.Append(",");
                            builder.Append(property.PropertyName);
                            builder.Append(",");
                            builder.Append(property.PropertyValueName.ToUpper());
                            firstPro.Add(builder.ToString());
                        }
                    }
                }
            }

            /// <summary>
            /// One target SKU attribute and the captured property names that feed it: Values offers
            /// every name, SelectedValues holds the chosen ones, and MatchAttributeValue holds one
            /// row per distinct combination of their values.
            /// </summary>
            public class MatchSkuAttribute : INotifyPropertyChanged, JSON.GTA.ComponentModel.ITranslate
            {
                #region 属性更改
                public event PropertyChangedEventHandler PropertyChanged;

                protected void OnPropertyChanged(string propertyName)
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }
                }
                #endregion


                #region 组成一个SkuAttribute具有的属性信息
                /// <summary>
                /// Per product, in CaptureProducts order, that product's captured SKU properties;
                /// the outer index is the product index stored in Values2.Indexs. It must be set
                /// before SelectedValues, whose setter reads it.
                /// </summary>
                private ProductProperty[][] _productPropertyss;
                /// <summary>
                /// 组成一个SkuAttribute具有的属性信息
                /// </summary>
                public ProductProperty[][] ProductPropertyss
                {
                    get { return this._productPropertyss; }
                    set
                    {
                        if (this._productPropertyss != value)
                        {
                            this._productPropertyss = value;
                            OnPropertyChanged("ProductPropertyss");
                        }
                    }
                }
                #endregion

                #region Attribute2ForSku属性
                private AliProductAttribute2ForSku _attribute2ForSku;
                /// <summary>
                /// 等待匹配的值
                /// </summary>
                public AliProductAttribute2ForSku Attribute2ForSku
                {
                    get { return this._attribute2ForSku; }
                    set
                    {
                        if (this._attribute2ForSku != value)
                        {
                            this._attribute2ForSku = value;
                            OnPropertyChanged("Attribute2ForSku");
                        }
                    }
                }
                #endregion

                #region values属性
                /// <summary>
                /// 等待匹配的值
                /// </summary>
                public string[] Values
                {
                    // All captured property names across the products, offered for selection.
                    get { return this._values; }
                    set
                    {
                        if (this._values != value)
                        {
                            this._values = value;
                            this.OnPropertyChanged("Values");
                        }
                    }
                }
                private string[] _values;
                #endregion

                #region SelectedValues 选择的索引
                /// <summary>
                /// 选择的索引
                /// </summary>
                public string[] SelectedValues
                {
                    get { return this._selectedValues; }
                    set
                    {
                        // Arrays compare by reference, so any new array, even one with the same
                        // names, rebuilds MatchAttributeValue from scratch and discards earlier
                        // picks.
                        if (this._selectedValues != value)
                        {
                            this._selectedValues = value;
                            this.OnPropertyChanged("SelectedValues");
                            // With no selected names or no products the rows are cleared to an
                            // empty array.
                            if (SelectedValues.IsEmptyAndGreaterThanZero() && ProductPropertyss.IsEmptyAndGreaterThanZero())
                            {
                                var list = new List<Values2>();

                                var proIndex = 0;
                                // Each product in turn combines the values of its properties whose
                                // names are selected.
                                foreach (var productProperty in ProductPropertyss)
                                {
                                    var values2sDatas = new List<AliProductAttributeValue2>();
                                    if (productProperty.IsEmptyAndGreaterThanZero())
                                    {
                                        var prosDatas = new List<ProductProperty>();
                                        #region 获取SkuAttribute属性名
                                        foreach (var item in productProperty)
                                        {
                                            // Names are compared exactly with the entries of
                                            // SelectedValues.
                                            if (SelectedValues.Contains(item.PropertyName))
                                            {
                                                prosDatas.Add(item);
                                            }
                                        }
                                        #endregion

                                        #region 循环获取属性信息
                                        if (prosDatas.IsEmptyAndGreaterThanZero())
                                        {
                                            #region 获取所有的属性信息
                                            // One index list per selected property, sized by the
                                            // count of comma-separated values in its
                                            // PropertyValueName.
                                            var _proLeng = new List<List<int>>();
                                            foreach (var item in prosDatas)
                                            {
                                                _proLeng.Add(CaptureBLL.Conversion(item.PropertyValueName.Split(',').Count()));
                                            }
                                            #endregion
                                            #region 组合属性
                                            // Each combination holds one index per selected
                                            // property, item[i] picking from the i-th property's
                                            // comma-separated values.
                                            foreach (var item in CaptureBLL.AllCombinationsOf(_proLeng))
                                            {

                                                #region 数据
                                                var vals = new List<string>();
                                                for (var i = 0; i < _proLeng.Count; i++)
                                                {
                                                    #region 数据
                                                    var index = item[i];
                                                    vals.Add(prosDatas[i].PropertyValueName.Split(',')[index]);
                                                    #endregion
                                                }

                                                // The key is the picked values sorted and
                                                // comma-joined, so one pair gives one row whatever
                                                // the property order: indexes (0, 2) over Color
                                                // "Red,Blue" and Size "S,M,L" give "L,Red".
                                                if (list.FirstOrDefault(o => o.SelectPropertyName == string.Join(",", vals.OrderBy(y => y))) == null)
                                                {
                                                    #region 判断
                                                    #region 判断
                                                    // A new row starts with this product's index and
                                                    // every value of the target attribute as its
                                                    // choices.
                                                    var values2sData = new Values2() { Indexs = new List<int>() { proIndex }, SelectPropertyName = string.Join(",", vals.OrderBy(y => y)), Values = Attribute2ForSku.Values.ToArray() };
                                                    // A target value whose Chinese name equals the key
                                                    // exactly is preselected; otherwise the first value
                                                    // with a non-zero Id not already preselected for
                                                    // this product is taken, so one product's rows start
                                                    // on different targets.
                                                    if (Attribute2ForSku.Values.FirstOrDefault(o => o?.Names?.NameCn == values2sData.SelectPropertyName) != null)
                                                    {
                                                        values2sData.SelectAliAttributeValue = Attribute2ForSku.Values.FirstOrDefault(o => o?.Names?.NameCn == values2sData.SelectPropertyName);
                                                    }
                                                    else
                                                    {
                                                        foreach (var aliAttr in Attribute2ForSku.Values)
                                                        {
                                                            if (values2sDatas.FirstOrDefault(s => s.Id == aliAttr.Id) == null && aliAttr.Id != 0)
                                                            {
                                                                values2sData.SelectAliAttributeValue = aliAttr;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // values2sDatas tracks targets already used for the
                                                    // current product only; it starts empty again for
                                                    // each product.
                                                    if (values2sData.SelectAliAttributeValue != null && values2sDatas.FirstOrDefault(s => s.Id == values2sData.SelectAliAttributeValue.Id) == null)
                                                    {
                                                        values2sDatas.Add(values2sData.SelectAliAttributeValue);
                                                    }
                                                    #endregion
                                                    #endregion

                                                    list.Add(values2sData);

                                                }
                                                else
                                                {
                                                    // A key already made for an earlier product gains
                                                    // this product's index, so one row can drive several
                                                    // products.
                                                    list.FirstOrDefault(o => o.SelectPropertyName == string.Join(",", vals.OrderBy(y => y))).Indexs.Add(proIndex);
                                                }
                                                #endregion
                                            }
                                            #endregion
                                        }
                                        #endregion
                                    }
                                    proIndex++;
                                }
                                MatchAttributeValue = list.ToArray();

                            }
                            else
                            {
                                MatchAttributeValue = new Values2[] { };
                            }
                        }
                    }
                }
                private string[] _selectedValues;
                #endregion

                #region 匹配 保存的值2
                /// <summary>
                /// 匹配 保存的值2
                /// </summary>
                public Values2[] MatchAttributeValue
                {
                    get { return this._matchAttributeValue; }
                    set
                    {
                        if (this._matchAttributeValue != value)
                        {
                            this._matchAttributeValue = value;
                            this.OnPropertyChanged("MatchAttributeValue");
                        }
                    }
                }
                private Values2[] _matchAttributeValue;
                #endregion

                /// <summary>
                /// Values receives all captured names; SetMatchAttributes then sets
                /// ProductPropertyss and, after it, SelectedValues.
                /// </summary>
                public MatchSkuAttribute(AliProductAttribute2ForSku attribute2ForSku, string[] values)
                {
                    this.Attribute2ForSku = attribute2ForSku;
                    this.Values = values;
                }
            }
            #region 匹配 AliProductAttributeValue2
            /// <summary>
            /// One matchable combination of captured values: Indexs lists the products that have
            /// it, SelectPropertyName is the sorted comma-joined key, Values the target choices and
            /// SelectAliAttributeValue the chosen target.
            /// </summary>
            public class Values2 : INotifyPropertyChanged
            {
                #region 自定义属性更改事件至私有属性中
                [field: NonSerialized]
                public event PropertyChangedEventHandler PropertyChanged;

                protected virtual void OnPropertyChanged(string propertyName)
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }
                }
                #endregion

                /// <summary>
                /// Positions in CaptureProducts; Save and MatchProductSkuAttr filter rows by
                /// whether this list holds the product index i.
                /// </summary>
                public List<int> Indexs
                {
                    get;
                    set;
                }
                #region SelectPropertyName
                public string SelectPropertyName
                {
                    get { return this._selectPropertyName; }
                    set
                    {
                        if (this._selectPropertyName != value)
                        {
                            this._selectPropertyName = value;
                            this.OnPropertyChanged("SelectPropertyName");
                        }
                    }
                }
                private string _selectPropertyName;
                #endregion

                #region SelectAliAttributeValue
                public AliProductAttributeValue2 SelectAliAttributeValue
                {
                    get { return this._selectAliAttributeValue; }
                    set
                    {
                        if (this._selectAliAttributeValue != value)
                        {
                            this._selectAliAttributeValue = value;
                            this.OnPropertyChanged("SelectAliAttributeValue");
                        }
                    }
                }
                private AliProductAttributeValue2 _selectAliAttributeValue;
                #endregion

                #region Values
                /// <summary>
                /// 等待匹配的属性值
                /// </summary>
                public AliProductAttributeValue2[] Values
                {
                    get { return this._values; }
                    set
                    {
                        if (this._values != value)
                        {
                            this._values = value;
                            this.OnPropertyChanged("Values");
                        }
                    }
                }
                private AliProductAttributeValue2[] _values;
                #endregion

            }

            #endregion

            /// <summary>
            /// 保存成功数量
            /// </summary>
            public int successCount { get; set; }

            /// <summary>
            /// 保存失败数量
            /// </summary>
            public int failureCount { get; set; }

            /// <summary>
            /// 执行保存
            /// </summary>
            public void Save()
            {
                // Finishes each converted product and writes it to every shop. For each product i
                // it trims images, builds SKU properties and prices from the matched rows, and
                // sets market images and mapping info; then it saves attribute mappings, saves
                // products to USD shops, calls UpdateCurrency on every product, saves to the
                // remaining shops, records the import and stores CategoryId. AliProducts[i] pairs
                // with CaptureProducts[i] and CaptureAttrMappingss[i].
                List<int> idList = new List<int>();
                #region 记录所有的自定义字段

                // Mappings from captured SKU property names to target SKU attributes, gathered
                // across all products and saved after the product loop.
                List<ReadAttributeProperty> readAttributeList = new List<ReadAttributeProperty>();
                #endregion

                for (int i = 0; i < AliProducts.Count(); i++)
                {

                    AliProducts[i].UpdateTime = DateTime.Now;

                    #region 当前产品的映射属性
                    var captureAttrMappings = new List<CaptureAttrMapping>();
                    #endregion
                    //截取ali图片大于6张
                    if (AliProducts[i].Images?.Count() > 6)
                    {
                        // Keeps the first six images; a null Images value fails the lifted
                        // comparison above and stays null.
                        AliProductImage[] imageDatas = new AliProductImage[6];
                        for (int m = 0; m < 6; m++)
                        {
                            imageDatas[m] = AliProducts[i].Images[m];
                        }
                        AliProducts[i].Images = imageDatas;
                    }

                    // Same index in CaptureProducts, because ConvertProduct builds AliProducts in
                    // that order.
                    var product = this.CaptureProducts[i];

                    // One list per matched SKU attribute holding that attribute's chosen targets
                    // for this product; the lists are crossed below to form SKUs.
                    var relationSkuMatchDatas = new List<List<AliProductSkuProperty>>();

                    var skuPriceList = new List<ChoiceProductSkuPrice>();

                    var listAliProductSkuProperty = new List<AliProductSkuProperty>();

                    // Maps each built SKU property back to the captured key it came from, so each
                    // SKU can be matched with a captured price entry.
                    var chooseMatchDatas = new Dictionary<AliProductSkuProperty, string[]>();

                    #region 获取匹配关系
                    foreach (var item in this.MatchSkuAttributes)
                    {
                        // Attributes with no selected names add nothing for any product.
                        if (item.SelectedValues.IsEmptyAndGreaterThanZero())
                        {
                            var aliProductSkupropertyList = new List<AliProductSkuProperty>();
                            var aliProductPropertyList = new List<AliProductProperty>();
                            #region 记录采集值
                            // SourceAttrName joins, sorted by name, the selected names this
                            // product actually has, for example "Color,Size".
                            var capatureAttrMapping = new CaptureAttrMapping()
                            {
                                SourceAttrName = string.Join(",", (product.FilterSkuPropertys ?? new ProductProperty[0]).Where(o => item.SelectedValues.Contains(o.PropertyName)).OrderBy(o => o.PropertyName).Select(p => p.PropertyName)),
                                TargeAttrName = item.Attribute2ForSku.DisplayName,
                                TargeAttrId = item.Attribute2ForSku.Id,
                                CaptureAttrValueMappings = new List<CaptureAttrValueMapping>()
                            };

                            if (item.MatchAttributeValue.IsEmptyAndGreaterThanZero())
                            {
                                #region 关系类型
                                // Only rows whose Indexs include this product, and only those with
                                // a target chosen (Id not 0), become SKU properties.
                                if (item.MatchAttributeValue.Where(h => h.Indexs.Contains(i)).IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var matchAttributeValue in item.MatchAttributeValue.Where(h => h.Indexs.Contains(i)))
                                    {
                                        if (matchAttributeValue.SelectAliAttributeValue != null && matchAttributeValue.SelectAliAttributeValue.Id != 0)
                                        {
                                            #region 匹配的属性赋值
                                            // Each row gives one SKU property pairing the target
                                            // attribute Id with the chosen target value Id.
                                            var aliProductSkuProperty = new AliProductSkuProperty(item.Attribute2ForSku.Id, matchAttributeValue.SelectAliAttributeValue.Id);
                                            var vals = matchAttributeValue.SelectPropertyName.Split(',').ToArray();
                                            // The SKU image comes from the first captured price
                                            // entry having a property whose value name is one of
                                            // the key's parts and whose image is set; with none,
                                            // null is passed to AliProductImage.Create.
                                            var proproperty = product.PriceSkuList?.FirstOrDefault(o => o.SkuPropertyList.FirstOrDefault(p => vals.Contains(p.PropertyValueName) && !string.IsNullOrWhiteSpace(p.AttrValueImage)) != null)?.SkuPropertyList?.FirstOrDefault(p => vals.Contains(p.PropertyValueName) && !string.IsNullOrWhiteSpace(p.AttrValueImage))?.AttrValueImage;
                                            // The captured key, such as "L,Red", is kept as the
                                            // custom value name of the SKU property.
                                            aliProductSkuProperty.CustomAttrValue = matchAttributeValue.SelectPropertyName;
                                            aliProductSkuProperty.CustomImage = AliProductImage.Create(proproperty);
                                            aliProductSkupropertyList.Add(aliProductSkuProperty);
                                            chooseMatchDatas.Add(aliProductSkuProperty, new string[] { matchAttributeValue.SelectPropertyName });

                                            //处理产品属性
                                            aliProductPropertyList.Add(new AliProductProperty(item.Attribute2ForSku.Id, matchAttributeValue.SelectAliAttributeValue.Id, matchAttributeValue.SelectPropertyName));
                                            #endregion

                                            #region 记录采集映射信息

                                            //采集类目信息（产品类目Name/Categoryid）
                                            capatureAttrMapping.CaptureAttrValueMappings.Add(new CaptureAttrValueMapping()
                                            {
                                                CustomImage = proproperty,
                                                CustomName = matchAttributeValue.SelectPropertyName,
                                                TargeAttrValueId = matchAttributeValue.SelectAliAttributeValue.Id,
                                                TargeAttrValueName = matchAttributeValue.SelectAliAttributeValue.Names.NameCn,
                                                SourceAttrValueName = matchAttributeValue.SelectPropertyName
                                            });
                                            #endregion
                                        }
                                    }
                                }
                                #endregion
                            }

                            if (aliProductSkupropertyList.Count() > 0)
                            {
                                //跟踪条码匹配关系
                                relationSkuMatchDatas.Add(aliProductSkupropertyList);
                            }

                            // A mapping is recorded only when the attribute yielded at least one
                            // property for this product.
                            if (aliProductPropertyList.IsEmptyAndGreaterThanZero())
                            {
                                captureAttrMappings.Add(capatureAttrMapping);
                                // Saved after the loop through MappingBLL.SaveAttribute with the
                                // product's category, the target attribute's Chinese name and the
                                // comma-joined source names; SetMatchAttributes later queries
                                // saved mappings through ReadAttributeName and ReadAttributeValue.
                                readAttributeList.Add(new ReadAttributeProperty
                                {
                                    CateId = AliProducts[i].CategoryId,
                                    TargetAttrValue = aliProductPropertyList,      //从详细页面读取（ 属性名+属性值）对应关系不在采集映射处理范围

                                    TargetAttrId = item.Attribute2ForSku.Id,       //从详细页面读取
                                    SourceAttrName = item.Attribute2ForSku.Names.NameCn,   //采集映射处理范围  获取SourceProduct.ProductProperty.PropertyName                    
                                    SourceAttrValue = string.Join(",", product.FilterSkuPropertys.Where(o => item.SelectedValues.Contains(o.PropertyName)).Select(p => p.PropertyName))//SourceProduct.ProductProperty.PropertyValueName

                                });

                            }
                            #endregion
                        }
                    }
                    #endregion
                    //接下来要进行sku组合（）
                    //比如 
                    //属性1 4个选项
                    //属性2 2个选项
                    //属性3 3个选项

                    if (relationSkuMatchDatas.IsEmptyAndGreaterThanZero())
                    {
                        // One index list per attribute, sized by its number of matched targets;
                        // each combination read below picks one target per attribute by position.
                        var sequences = new List<List<int>>();
                        foreach (var item in relationSkuMatchDatas)
                        {
                            sequences.Add(CaptureBLL.Conversion(item.Count()));
                        }
                        //组合
                        var combinationList = CaptureBLL.AllCombinationsOf(sequences);
                        foreach (var combination in combinationList)
                        {
                            List<AliProductSkuProperty> aliProductSkuPropertyList = new List<AliProductSkuProperty>();
                            for (int j = 0; j < sequences.Count(); j++)
                            {
                                // combination[j] indexes into the j-th attribute's list of SKU
                                // properties.
                                int index = combination[j];
                                aliProductSkuPropertyList.Add(relationSkuMatchDatas[j][index]);
                                // Every used property is also collected for the product-level
                                // list, which is de-duplicated when assigned.
                                listAliProductSkuProperty.Add(relationSkuMatchDatas[j][index]);
                            }
                            // Starts from the product price; a matching captured price entry below
                            // replaces it.
                            var choiceProductSkuPrice = new ChoiceProductSkuPrice(aliProductSkuPropertyList) { SupplyPrice = product.ProductPrice };
                            var skulist = new List<string>();
                            foreach (var skuAttribute in choiceProductSkuPrice.SkuPropertyList)
                            {
                                // The captured values behind this SKU: each property's key split
                                // on commas, for example {"Red", "L"}. The dictionary lookup
                                // relies on every SKU property having been added to
                                // chooseMatchDatas above.
                                skulist.AddRange(chooseMatchDatas.FirstOrDefault(o => o.Key.AttrId == skuAttribute.AttrId && o.Key.AttrValueId == skuAttribute.AttrValueId).Value.SelectMany(v => v.Split(',')));
                            }

                            //判断是否存在价格
                            if (product.PriceSkuList != null)
                            {
                                foreach (var item in product.PriceSkuList)
                                {
                                    // A captured price entry matches when it has as many
                                    // properties as skulist has values and each of its value names
                                    // is in skulist; an entry with Red and L matches {"Red", "L"},
                                    // one with Red, L and Cotton does not. A later matching entry
                                    // overwrites an earlier one.
                                    if (skulist.Count == item.SkuPropertyList.Count())
                                    {
                                        bool allMatch = true;
                                        foreach (var sku in item.SkuPropertyList)
                                        {
                                            if (!skulist.Contains(sku.PropertyValueName))
                                            {
                                                allMatch = false;
                                                break;
                                            }
                                        }
                                        if (allMatch)
                                        {
                                            // A zero Price falls back to ActivityPrice; the
                                            // entry's StoreCode becomes the SKU code and the
                                            // product's package size and weight are copied.
                                            choiceProductSkuPrice.SupplyPrice = item.Price == 0 ? item.ActivityPrice : item.Price;
                                            choiceProductSkuPrice.SkuCode = item.StoreCode;
                                            choiceProductSkuPrice.PackagWeight = product.ProductWeight;
                                            choiceProductSkuPrice.PackageWidth = product.PackageWidth;
                                            choiceProductSkuPrice.PackageLength = product.PackageLength;
                                            choiceProductSkuPrice.PackageHeight = product.PackageHeigth;
                                        }
                                    }
                                }

                            }

                            skuPriceList.Add(choiceProductSkuPrice);
                        }
                    }
                    else
                    {
                        // Without matched SKU attributes the product gets a single SKU with no
                        // properties, the parent SKU code, and the product price, or ActivityPrice
                        // when that price is 0.
                        skuPriceList.Add(new ChoiceProductSkuPrice(new List<AliProductSkuProperty>())
                        {
                            SkuCode = product.ParentSku,
                            PackagWeight = product.ProductWeight,
                            PackageWidth = product.PackageWidth,
                            PackageLength = product.PackageLength,
                            PackageHeight = product.PackageHeigth,
                            SupplyPrice = product.ProductPrice == 0 ? product.ActivityPrice : product.ProductPrice
                        });
                    }

                    // Distinct removes repeats according to AliProductSkuProperty's equality.
                    AliProducts[i].SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(listAliProductSkuProperty.Distinct().ToList());
                    AliProducts[i].SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(skuPriceList);

                    #region 保存
                    // A positive ProLocalId, copied from the capture product by ConvertData and
                    // used by InitDatas to pair products, is set to 0 before saving.
                    if (AliProducts[i].ProLocalId > 0)
                    {
                        AliProducts[i].ProLocalId = 0;
                    }

                    #endregion
                    #region 市场主图
                    // Market images come from one source, tried in this order: for ES captures,
                    // the JSON array in Productmorekeyword1 with Name and Value; for Ali captures,
                    // the same field with ImageType and Url; otherwise a resized copy of the
                    // chosen main image. A "1" becomes Absent and a "2" Discount; other entries
                    // are skipped.
                    if (product.CaptureUrlType == global::GTA.Collect.Model.PlatFormType.ES && !string.IsNullOrWhiteSpace(product.Productmorekeyword1))
                    {
                        try
                        {
                            var v = new List<ChoiceMarketImageInfo>();
                            // Text that JArray.Parse rejects throws into the empty catch, leaving
                            // MarketImageList as it was.
                            foreach (JObject item in JArray.Parse(product.Productmorekeyword1))
                            {
                                if (item.Value<string>("Name") == "1")
                                {
                                    v.Add(new ChoiceMarketImageInfo { Url = item.Value<string>("Value"), ImageType = ChoiceMarketImageType.Absent });
                                }
                                else if (item.Value<string>("Name") == "2")
                                {
                                    v.Add(new ChoiceMarketImageInfo { Url = item.Value<string>("Value"), ImageType = ChoiceMarketImageType.Discount });
                                }
                            }
                            AliProducts[i].MarketImageList = v.ToArray();
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else if (product.CaptureUrlType == global::GTA.Collect.Model.PlatFormType.Ali && !string.IsNullOrWhiteSpace(product.Productmorekeyword1))
                    {
                        try
                        {
                            var v = new List<ChoiceMarketImageInfo>();
                            foreach (JObject item in JArray.Parse(product.Productmorekeyword1))
                            {
                                if (item.Value<string>("ImageType") == "1")
                                {
                                    v.Add(new ChoiceMarketImageInfo { Url = item.Value<string>("Url"), ImageType = ChoiceMarketImageType.Absent });
                                }
                                else if (item.Value<string>("ImageType") == "2")
                                {
                                    v.Add(new ChoiceMarketImageInfo { Url = item.Value<string>("Url"), ImageType = ChoiceMarketImageType.Discount });
                                }
                            }
                            AliProducts[i].MarketImageList = v.ToArray();
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else if (SelectMarketImageIndex > 0 && AliProducts[i].Images.Length >= SelectMarketImageIndex)
                    {

                        // SelectMarketImageIndex is 1-based here, so 1 picks Images[0]; the check
                        // above needs at least that many images.
                        var url = AliProducts[i].Images[SelectMarketImageIndex - 1]?.ImageUri;
                        if (!string.IsNullOrWhiteSpace(url))
                        {
                            // GetImage11 gives the square copy used as Discount and GetImage34 the
                            // 3:4 copy used as Absent; GetImage11 returns null on failure, while
                            // GetImage34 has no catch of its own, so its failure leaves Save.
                            var url11 = GetImage11(url);
                            var url34 = GetImage34(url);
                            AliProducts[i].MarketImageList = new ChoiceMarketImageInfo[]
                {
                                new ChoiceMarketImageInfo{ ImageType= ChoiceMarketImageType.Absent,Url=url34 },
                                new ChoiceMarketImageInfo{ ImageType= ChoiceMarketImageType.Discount,Url=url11 },
                };
                        }

                    }

                    #endregion
                    #region 保存产品采集映射数据
                    // Mapping info starts from what MappingManager derives from the capture
                    // product for the Choice platform; the SKU mappings, target category and
                    // custom attribute mappings are then set on it.
                    AliProducts[i].CaptureMappingInfo = MappingManager.GetMapping(new MappingModel()
                    {
                        SourceProductInfo = product,
                        TargePlatFormType = global::GTA.Collect.Model.PlatFormType.AliChoice,
                        TargetSite = JSON.GTA.API.Contract.ShopSite.CHOICE
                    });
                    AliProducts[i].CaptureMappingInfo.CaptureSkuMappings = captureAttrMappings;
                    AliProducts[i].CaptureMappingInfo.TargeCategoryId = AliProducts[i].CategoryId;
                    AliProducts[i].CaptureMappingInfo.TargeCategoryName = AliProducts[i].CategoryName;
                    // Read by the same index i; execute filled CaptureAttrMappingss with one list
                    // per ProductList entry, in order.
                    AliProducts[i].CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappingss[i];
                    #endregion
                }
                // Saved with the most comma-separated source names first, so "Color,Size" is
                // written before "Color".
                if (readAttributeList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in readAttributeList.OrderByDescending(u => u.SourceAttrValue.Split(',').Length))
                    {
                        mappingBLL.SaveAttribute(item.CateId, item.SourceAttrName, item.SourceAttrValue, item.TargetAttrId, item.TargetAttrValue);
                    }
                }
                // One ProductBLL built for CurrentShop is used for every shop; the target shop is
                // passed as an argument to SaveProduct.
                var grivalbProductBLL = ProductBLL.CreateInstance(this.CurrentShop);
                // A deferred query that is enumerated again at each use below; it yields the same
                // shops each time because OnlineShops is set only in the constructor.
                var usdList = OnlineShops.Where(o => o.Currency == "USD");
                if (usdList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in usdList)
                    {
                        for (int i = 0; i < AliProducts.Count(); i++)
                        {
                            var isSaveSuccess = false;
                            WaitMessage = $"正在保存第{i + 1}个产品到{item.Nickname}的新增!";

                            // With several shops each product goes to the given shop through
                            // SaveProduct; with a single shop EnsureLocalLatest is used and no
                            // shop is passed.
                            if (this.OnlineShops.Count() > 1)
                            {
                                isSaveSuccess = grivalbProductBLL.SaveProduct(this.AliProducts[i], item);
                            }
                            else
                            {
                                isSaveSuccess = grivalbProductBLL.EnsureLocalLatest(this.AliProducts[i], false, false, false, null);
                            }
                            // Counts are per product and shop, so 3 products and 2 shops make 6
                            // attempts; they are not reset here and add up over the view model's
                            // life.
                            if (isSaveSuccess)
                            {
                                successCount++;
                                idList.Add(CaptureProducts[i].ProductLocalId);
                            }
                            else
                            {
                                failureCount++;
                            }
                        }
                    }
                }
                // UpdateCurrency runs on every product after the USD shops are done and before the
                // remaining shops, so the two groups of shops receive the products before and
                // after that call.
                foreach (var item in AliProducts)
                {
                    ProductBLL.CreateInstance(this.CurrentShop).UpdateCurrency(item, "USD", "CNY", 0);
                }

                foreach (var item in this.OnlineShops)
                {
                    // Only the shops not in the USD group are saved in this pass.
                    if ((usdList == null ? true : !usdList.Contains(item)))
                    {
                        for (int i = 0; i < AliProducts.Count(); i++)
                        {
                            var isSaveSuccess = false;
                            WaitMessage = $"正在保存第{i + 1}个产品到{item.Nickname}的新增!";
                            if (this.OnlineShops.Count() > 1)
                            {
                                isSaveSuccess = grivalbProductBLL.SaveProduct(this.AliProducts[i], item);
                            }
                            else
                            {
                                isSaveSuccess = grivalbProductBLL.EnsureLocalLatest(this.AliProducts[i], false, false, false, null);
                            }
                            if (isSaveSuccess)
                            {
                                successCount++;
                                idList.Add(CaptureProducts[i].ProductLocalId);
                            }
                            else
                            {
                                failureCount++;
                            }
                        }
                    }
                }

                //采集信息
                CaptureBLL.CreateInstance(CurrentShop).UploadImportRecord(idList.Distinct().ToArray());
                 // The category is stored last, and the constructor reads it back the next time
                 // the dialog opens.
                 _settingBLL.SaveSetting(choiceCaptureCategoryId, CategoryId.ToString());


            }

            /// <summary>
            /// 上传主图 400*400
            /// </summary>
            /// <param name="imageUrl"></param>
            public string GetImage11(string imageUrl)
            {
                // Makes a square image of at least 800×800 for the Discount market image. A
                // smaller image is first centred on a white canvas raised to 800 on each short
                // side and saved to the cache folder; a non-square result is then cut with its
                // shorter side as both width and height. For 600×900: padding gives 800×900 and
                // the cut is 800×800. Any exception gives null.
                try
                {
                    byte[] imageData = ImageUtility.DownloadImage(imageUrl);
                    var image = ImageUtility.GetImageSize(imageData);
                    if (image.Width < 800 || image.Height < 800)
                    {
                        var dirPath = imagePath();
                        var path = Path.Combine(dirPath, Guid.NewGuid() + ".jpg");
                        fillImage(imageData, image.Width < 800 ? 800 : image.Width, image.Height < 800 ? 800 : image.Height, image.Width, image.Height, path);
                        // DownloadImage is given the local path to read the padded file back, and
                        // that path replaces the URL as the result for a square image.
                        imageData = ImageUtility.DownloadImage(path);
                        imageUrl = path;
                        image = ImageUtility.GetImageSize(imageData);
                    }
                    if (image.Width >= 800 && image.Height >= 800)
                    {
                        if (image.Width == image.Height)
                        {
                            return imageUrl;

                        }
                        else
                        {
                            var pianju = new List<int>() { image.Width, image.Height }.Min();
                            var dirPath = imagePath();
                            var path = Path.Combine(dirPath, Guid.NewGuid() + ".jpg");
                            ImageUtility.CutForCustom(imageData, path, pianju, pianju);
                            return path;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }

            /// <summary>
            /// Cache folder for generated images under the application folder, created on first
            /// use; each generated file gets a new Guid as its name.
            /// </summary>
            private string imagePath()
            {
                var dirPath = Path.Combine(AppUtility.ExecPath, "_cache", "EditImage");
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                return dirPath;
            }
            /// <summary>
            /// 上传主画面处理 750*1000
            /// </summary>
            /// <param name="imageUrl"></param>
            public string GetImage34(string imageUrl)
            {

                // Makes a 3:4 image of at least 750×1000 for the Absent market image, padding
                // first as GetImage11 does. The image is returned unchanged only when its width
                // equals height*3/4 in integer arithmetic; otherwise CutForCustom gets a 3:4 size.
                // For 1200×1000, width exceeds height, so the cut is 750×1000. There is no catch
                // here, so a failed download throws to the caller.
                byte[] imageData = ImageUtility.DownloadImage(imageUrl);
                var image = ImageUtility.GetImageSize(imageData);
                if (image.Width < 750 || image.Height < 1000)
                {
                    var path = Path.Combine(imagePath(), Guid.NewGuid() + ".jpg");
                    fillImage(imageData, image.Width < 750 ? 750 : image.Width, image.Height < 1000 ? 1000 : image.Height, image.Width, image.Height, path);
                    imageData = ImageUtility.DownloadImage(path);
                    imageUrl = path;
                    image = ImageUtility.GetImageSize(imageData);
                }
                if (image.Width >= 750 && image.Height >= 1000)
                {
                    // For 750×1000, 1000*3/4 = 750, so the image or padded file is used as it is.
                    if (image.Width == image.Height * 3 / 4)
                    {
                        return imageUrl;
                    }
                    else
                    {
                        var path = Path.Combine(imagePath(), Guid.NewGuid() + ".jpg");
                        int newWidth = 0;
                        int newHeight = 0;
                        if (image.Width > image.Height || image.Height == image.Width)
                        {
                            newHeight = image.Height;
                            newWidth = newHeight * 3 / 4;
                        }
                        else if (image.Height > image.Width)
                        {
                            newWidth = image.Width;
                            newHeight = newWidth * 4 / 3;
                        }
                        ImageUtility.CutForCustom(imageData, path, newWidth, newHeight);
                        return path;
                    }
                }
                return null;
            }
            /// <summary>
            /// 填充图片
            /// </summary>
            /// <param name="datas"></param>
            /// <param name="width"></param>
            /// <param name="height"></param>
            /// <param name="sourceWidth"></param>
            /// <param name="sourceHeight"></param>
            /// <param name="path"></param>
            private void fillImage(byte[] datas, int width, int height, int sourceWidth, int sourceHeight, string path)
            {
                // Draws the source at its own size in the middle of a white width×height canvas
                // and saves it as JPEG to path. The offsets are half the added size: a 600×900
                // source on an 800×900 canvas is drawn at (100, 0). The bitmap is encoded into
                // memory first and then copied to the file, which is created or overwritten.
                var widthChanch = width - sourceWidth;
                var heightChanch = height - sourceHeight;
                // The object from GetImageSize is drawn below with DrawImage and disposed at the
                // end of this block.
                using (var image = ImageUtility.GetImageSize(datas))
                {
                    System.Drawing.Size size = new System.Drawing.Size(width, height);

                    Bitmap originalImage = new Bitmap(size.Width, size.Height);
                    using (var graphics = Graphics.FromImage(originalImage))
                    {

                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.SmoothingMode = SmoothingMode.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        graphics.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
                        graphics.DrawImage(image, widthChanch / 2, heightChanch / 2, sourceWidth, sourceHeight);
                        using (var ms = new MemoryStream())
                        {
                            originalImage.Save(ms, ImageUtility.GetFormate(FileType.Jpg));
                            using (var mss = new MemoryStream(ms.ToArray()))
                            {
                                using (var fs = new FileStream(path, System.IO.FileMode.Create))
                                {
                                    mss.WriteTo(fs);
                                }
                            }
                        }
                    }

                }

            }
            #endregion


            #region 转换产品数据

            /// <summary>
            /// Converts every capture product, in order, into a ChoiceProductInfo: base fields from
            /// ConvertData, then the dialog's category and packaging from InputProductBasisData,
            /// then the detail HTML from the selected template. ConvertData runs first because it
            /// may prepend extra images to ProductDeteil, which SelectTemplateChange then reads.
            /// The whole call stops if InputProductBasisData rejects the category.
            /// </summary>
            public void ConvertProduct(int SelectedIndex)
            {
                IList<ChoiceProductInfo> aliProductList = new List<ChoiceProductInfo>();
                foreach (var item in this.CaptureProducts)
                {
                    var aliPro = InputProductBasisData(ConvertData(item, SelectedIndex));
                    string describe = SelectTemplateChange(item.ProductDeteil);
                    var locale = new List<JSON.GTA.Ali.Entity.DeTailLocale>();

                    // The detail is set as a single Chinese locale holding one HTML block.
                    locale.Add(new JSON.GTA.Ali.Entity.DeTailLocale()
                    {
                        LocaleType = JSON.GTA.Ali.Entity.Locale.Chinese,
                        WebDetail = new List<JSON.GTA.Ali.Entity.ProductDetailNew>
                    {
                         new JSON.GTA.Ali.Entity.ProductDetailNewForHtml()
                         {                                                            
                             Contents=describe
                         }
                    }
                    });


                    aliPro.DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Ali.Entity.DeTailLocale>(locale);


                    aliProductList.Add(aliPro);
                }
                this.AliProducts = aliProductList.ToList();

                OldProductPropertys();
            }

            /// <summary>
            /// 录入产品基础数据
            /// </summary>
            /// <param name="aliPro"></param>
            public ChoiceProductInfo InputProductBasisData(ChoiceProductInfo aliPro)
            {

                // Stamps the dialog's category, lot number, package type, size chart and unit onto
                // the product, replacing what ConvertData derived; a CategoryId that is not a
                // local leaf category throws before anything is set.
                if (_categoryBLL.GetLocalLeafCategoryById(this.CategoryId) == null)
                {
                    throw new Exception("当前产品模板中选择的产品类目已无效，请刷新类目后，重新选择一个有效的类目");
                }
                aliPro.CategoryId = this.CategoryId;
                aliPro.LotNum = this.LotNum;
                aliPro.PackageType = this.PackageType;
                aliPro.SizeChartId = this.SizeChartId;
                aliPro.UnitID = this.UnitID;
                return aliPro;
            }


            /// <summary>
            /// 转换数据到AliProduct中
            /// </summary>
            /// <param name="captureProduct"></param>
            public static ChoiceProductInfo ConvertData(CaptureProduct captureProduct, int SelectedIndex)
            {
                // Copies a capture product's fields into a new ChoiceProductInfo; any exception is
                // swallowed and the partly filled product is returned, so the fields after the
                // failing step keep their defaults.
                ChoiceProductInfo umProductInfo = new ChoiceProductInfo();
                try
                {
                    umProductInfo.ProLocalId = captureProduct.ProductLocalId;
                    umProductInfo.Subject = captureProduct.Subject;
                    umProductInfo.CategoryId = captureProduct.CategoryId;
                    umProductInfo.CategoryName = captureProduct.CategoryName;
                    // With more than six images, the first six become product images and, when
                    // SelectedIndex is 0, the rest are prepended as img tags to the capture
                    // product's own ProductDeteil; 9 images put 3 tags before the detail. This
                    // changes the capture product itself.
                    if (captureProduct.ProductImg?.Length > 6)
                    {
                        umProductInfo.Images = AliProductImage.Create(captureProduct.ProductImg.Take(6).ToList());
                        if (SelectedIndex == 0)
                        {
                            var s = new StringBuilder();
                            foreach (var item in captureProduct.ProductImg.Skip(6))
                            {
                                s.AppendFormat("<img class=\"detail-desc-decorate-image\" src=\"{0}\" />", item);
                            }
                            captureProduct.ProductDeteil = s.ToString() + captureProduct.ProductDeteil;
                        }
                    }
                    else
                    {
                        // A null ProductImg throws here and ends the conversion through the catch
                        // below.
                        umProductInfo.Images = AliProductImage.Create(captureProduct.ProductImg.ToList());
                    }

                    // Unit 1 stays when GetProductUnit finds no match.
                    umProductInfo.UnitID = 1;
                    umProductInfo.PackageType = captureProduct.IsPackSale == 1 ? true : false;

                    // The values pass through ToString and Parse; a count that does not parse as
                    // uint throws and ends the conversion here.
                    umProductInfo.LotNum = uint.Parse(captureProduct.PackSaleCount.ToString());
                    // A zero package dimension becomes 1, and a zero weight becomes 1 as well.
                    umProductInfo.PackageHeight = int.Parse(captureProduct.PackageHeigth.ToString()) == 0 ? 1 : int.Parse(captureProduct.PackageHeigth.ToString());
                    umProductInfo.PackageLength = int.Parse(captureProduct.PackageLength.ToString()) == 0 ? 1 : int.Parse(captureProduct.PackageLength.ToString());
                    umProductInfo.PackageWidth = int.Parse(captureProduct.PackageWidth.ToString()) == 0 ? 1 : int.Parse(captureProduct.PackageWidth.ToString());
                    umProductInfo.GrossWeight = captureProduct.ProductWeight == 0 ? 1 : captureProduct.ProductWeight;

                    //转换sku价格列表
                    GetProductSkuPrice(umProductInfo, captureProduct);

                    //获取基础属性
                    GetProductProperty(umProductInfo, captureProduct);

                    //获取自定义属性
                    GetProductCustomProperty(umProductInfo, captureProduct);

                    //获取采集来源链接
                    GetProductSouce(umProductInfo, captureProduct);

                    GetProductUnit(umProductInfo, captureProduct);
                }
                catch
                {

                }

                return umProductInfo;
            }
            #region 获取产品单位
            /// <summary>
            /// 获取产品单位
            /// </summary>
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductUnit(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                // Sets the unit whose EnName, CnName or EnNames equals the trimmed captured unit
                // text; the first match wins, and no match keeps the unit already set.
                var AliUnits = UnitBLL.Instance.Units;
                if (!string.IsNullOrWhiteSpace(captureProduct.ProductUnit))
                {
                    var aliUnit = AliUnits.FirstOrDefault(p => p.EnName == captureProduct.ProductUnit?.Trim() || p.CnName == captureProduct.ProductUnit?.Trim() || p.EnNames == captureProduct.ProductUnit?.Trim());
                    if (aliUnit != null)
                    {
                        aliProduct.UnitID = aliUnit.Id;
                    }
                }
            }
            #endregion
            #region 转换产品来源信息
            /// <summary>
            /// 生成产品来源信息
            /// </summary>
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductSouce(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                // Builds a one-entry source list with the capture URL and a title chosen by the
                // first domain found in it, checked in the order below; other URLs take the
                // display name of CaptureUrlType. A null CaptureUrl throws from Contains, which
                // ConvertData catches.
                ChoiceProductSource[] productSource = new ChoiceProductSource[1];
                ChoiceProductSource source = new ChoiceProductSource();
                source.Uri = captureProduct.CaptureUrl;
                if (source.Uri.Contains("aliexpress.com"))
                {
                    source.Title = "速卖通";
                }
                else if (source.Uri.Contains("ebay.com"))
                {
                    source.Title = "eBay";
                }
                else if (source.Uri.Contains("taobao.com"))
                {
                    source.Title = "淘宝";
                }
                else if (source.Uri.Contains("tmall.com"))
                {
                    source.Title = "天猫";
                }
                else if (source.Uri.Contains("dhgate.com"))
                {
                    source.Title = "敦煌";
                }
                else if (source.Uri.Contains("1688.com"))
                {
                    source.Title = "1688";
                }
                else
                {
                    source.Title = DisplayHelper.GetDisplayName(captureProduct.CaptureUrlType);
                }
                productSource[0] = source;
                aliProduct.SourceList = productSource;
            }
            #endregion

            #region 转换自定义属性
            /// <summary>
            /// 获取产品自定义属性列表
            /// </summary>
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductCustomProperty(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                // Copies every category property as a name and value pair into CustomPropertyList;
                // with no category properties the list is left unset.
                try
                {
                    var customPropertyList = new List<AliProductCustomProperty>();
                    AliProductCustomProperty customProperty = null;
                    if (captureProduct.CagegoryProperty != null)
                    {
                        foreach (var item in captureProduct.CagegoryProperty)
                        {
                            customProperty = new AliProductCustomProperty();
                            customProperty.Name = item.PropertyName;
                            customProperty.Value = item.PropertyValueName;
                            customPropertyList.Add(customProperty);
                        }
                        aliProduct.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropertyList);
                    }
                }
                catch (Exception)
                {
                }
            }
            #endregion

            #region 转换产品Sku信息

            /// <summary>
            /// 获取产品Sku价格列表
            /// </summary>
            /// <param name="captureProduct"></param>
            /// <param name="aliProduct"></param>
            public static void GetProductSkuPrice(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                // Converts captured price entries into SKU prices; a product whose PriceSkuList
                // fails the check keeps no SKU lists. Property and value ids go through ToInt64
                // with 0 as fallback, and each property keeps its entry's image.
                if (!captureProduct.PriceSkuList.IsEmptyAndGreaterThanZero())
                {
                    return;
                }

                try
                {
                    List<ChoiceProductSkuPrice> umSkuPriceList = new List<ChoiceProductSkuPrice>(captureProduct.PriceSkuList.Length);
                    var aliProductSkuPropertyList = new List<AliProductSkuProperty>();

                    //转换Sku对象
                    for (int i = 0; i < captureProduct.PriceSkuList.Length; i++)
                    {
                        //转换Sku属性
                        AliProductSkuProperty skuProperty = null;
                        for (int j = 0; j < captureProduct.PriceSkuList[i].SkuPropertyList.Length; j++)
                        {
                            var attribName = ConvertExt.ToInt64(captureProduct.PriceSkuList[i].SkuPropertyList[j].PropertyId, 0);
                            var attribValue = ConvertExt.ToInt64(captureProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueId, 0);
                            //记录自定义属性数据
                            skuProperty = new AliProductSkuProperty(attribName, attribValue);
                            skuProperty.CustomImage = AliProductImage.Create(captureProduct.PriceSkuList[i].SkuPropertyList[j].AttrValueImage);
                            aliProductSkuPropertyList.Add(skuProperty);
                        }

                        var umSkuPrice = new ChoiceProductSkuPrice(aliProductSkuPropertyList);
                        umSkuPrice.SkuCode = captureProduct.PriceSkuList[i].StoreCode;
                        //供货价
                        umSkuPrice.SupplyPrice = captureProduct.PriceSkuList[i].Price;
                        umSkuPriceList.Add(umSkuPrice);
                    }

                    // The product's SKU property list keeps one entry per (AttrId, AttrValueId)
                    // pair, the first one seen; Red appearing in three price entries is kept once.
                    var skuattributelist = new List<AliProductSkuProperty>();
                    for (int s = 0; s < aliProductSkuPropertyList.Count(); s++)
                    {
                        if (skuattributelist.FirstOrDefault(p => p.AttrId == aliProductSkuPropertyList[s].AttrId && p.AttrValueId == aliProductSkuPropertyList[s].AttrValueId) == null)
                        {
                            skuattributelist.Add(aliProductSkuPropertyList[s]);
                        }
                    }
                    aliProduct.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuattributelist);
                    aliProduct.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(umSkuPriceList.ToList());
                }
                catch
                {
                }
            }
            #endregion
            #region 获取产品基础属性

            /// <summary>
            /// 获取产品基础属性
            /// </summary>
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductProperty(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                // Builds base properties from category properties: with both ids, an (id, value
                // id) property; with only a value id, one made from the value id and value name;
                // with neither, nothing.
                try
                {
                    if (!captureProduct.CagegoryProperty.IsEmptyAndGreaterThanZero())
                    {
                        return;
                    }
                    var aliProductPropertyList = new List<AliProductProperty>();
                    for (int j = 0; j < captureProduct.CagegoryProperty.Length; j++)
                    {
                        if (captureProduct.CagegoryProperty[j].PropertyId.HasValue && captureProduct.CagegoryProperty[j].PropertyValueId.HasValue)
                        {
                            aliProductPropertyList.Add(new AliProductProperty(captureProduct.CagegoryProperty[j].PropertyId.Value, long.Parse(captureProduct.CagegoryProperty[j].PropertyValueId.ToString())));
                        }
                        else if (captureProduct.CagegoryProperty[j].PropertyValueId.HasValue)
                        {
                            aliProductPropertyList.Add(new AliProductProperty(captureProduct.CagegoryProperty[j].PropertyValueId.Value, captureProduct.CagegoryProperty[j].PropertyValueName));
                        }
                    }
                    if (aliProductPropertyList != null)
                        aliProduct.PropertyList = new ReadOnlyCollection<AliProductProperty>(aliProductPropertyList);

                }
                catch
                {
                }
            }
            #endregion
            #endregion

            #region 产品Sku预处理

            /// <summary>
            /// 执行
            /// </summary>
            public void InitDatas(int SelectedIndex)
            {
                // First step's background work: converts all products, resolves the category and
                // collects the custom property choices. Conversion must come first because it
                // fills AliProducts, which the grouping below reads.
                this.ConvertProduct(SelectedIndex);

                // InputProductBasisData gives every product the same CategoryId, so there is a
                // single group here; its leaf category becomes Category and its products become
                // ProductList.
                foreach (var item in AliProducts.GroupBy(p => p.CategoryId))
                {
                    if (item.Key > 0)
                    {
                        this.Category = this._categoryBLL.GetLocalLeafCategoryById(item.Key);
                        if (Category != null)
                        {
                            ProductList = item.ToArray();
                        }
                    }
                }
                if (CaptureProducts != null)
                {
                    foreach (var item in CaptureProducts)
                    {
                        // Products still without custom properties get them from the capture
                        // product with the same local id, built from its CagegoryProperty.
                        for (int i = 0; i < ProductList.Length; i++)
                        {
                            if (ProductList[i].CustomPropertyList == null || ProductList[i].CustomPropertyList.Count == 0)
                            {
                                if (ProductList[i].ProLocalId == item.ProductLocalId)
                                {
                                    if (item.CagegoryProperty != null)
                                    {
                                        this.productPropertyList = new List<AliProductCustomProperty>();
                                        foreach (var property in item.CagegoryProperty)
                                        {
                                            this.productPropertyList.Add(new AliProductCustomProperty { Name = property.PropertyName, Value = property.PropertyValueName });
                                        }
                                    }
                                    if (productPropertyList != null)
                                    {
                                        ProductList[i].CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(productPropertyList);
                                    }
                                }
                            }
                        }
                    }
                }

                this.initDatas();
            }

            private List<AliProductCustomProperty> productPropertyList;
            /// <summary>
            /// 初始化数据
            /// </summary>
            private void initDatas()
            {
                // Reads the category's attributes and builds AttributeOptions, the Spec-ordered
                // SKU attribute list, and one PropertyOption per custom property name, each preset
                // from the saved mapping. Any exception is thrown again to the caller.
                try
                {
                    //获取当前类目下的所有属性
                    var attributeList = this._categoryBLL.GetProductAttributes(this.Category.ID, false, true);
                    this.AttributeOptions = AttributeOption.Create(attributeList);

                    var skuAttributeList = new List<AliProductAttribute2ForSku>();
                    //获取当前类目下的sku属性信息
                    foreach (var item in attributeList)
                    {
                        if (item is AliProductAttribute2ForSku)
                        {
                            var attribute2ForSku = item as AliProductAttribute2ForSku;
                            var index = 0;
                            // Insertion keeps SKU attributes sorted by Spec ascending; the scan
                            // stops only at a strictly larger Spec, so equal Specs keep their
                            // input order. Specs 3, 1, 2 end up as 1, 2, 3.
                            for (; index < skuAttributeList.Count; index++)
                            {
                                if (attribute2ForSku.Spec < skuAttributeList[index].Spec) break;
                            }

                            attribute2ForSku.ConvertValues();
                            skuAttributeList.Insert(index, attribute2ForSku);
                        }
                    }
                    this.SkuAttributes = new ReadOnlyCollection<AliProductAttribute2ForSku>(skuAttributeList.ToArray());

                    var propertyNameValueMap = new Dictionary<string, List<string>>();

                    #region 循环产品源

                    // Collects each custom property name with its distinct values across all
                    // products in first-seen order; Material "Cotton" on two products and "Silk"
                    // on one gives Material → [Cotton, Silk].
                    foreach (var xitem in this.ProductList)
                    {
                        if (xitem.CustomPropertyList != null)
                        {
                            foreach (var customProperty in xitem.CustomPropertyList)
                            {
                                //判断产品属性源字典中是否包含当前源
                                List<string> propertyValues;
                                if (!propertyNameValueMap.TryGetValue(customProperty.Name, out propertyValues))
                                {
                                    propertyValues = new List<string>();
                                    propertyNameValueMap.Add(customProperty.Name, propertyValues);
                                }

                                //判断当前源属性值列表中是否包含
                                if (!propertyValues.Contains(customProperty.Value))
                                {
                                    propertyValues.Add(customProperty.Value);
                                }
                            }
                        }
                    }

                    #endregion
                    var mappingBLL = new MappingBLL();
                    // AttributeOptions[0] is the Custom option, used whenever nothing usable was
                    // saved.
                    var emptyAttributeOption = this.AttributeOptions[0];
                    var propertyOptionList = new List<PropertyOption>();
                    #region 匹配属性和属性值
                    foreach (var item in propertyNameValueMap)
                    {
                        var attributeOption = emptyAttributeOption;

                        //获取当前属性名下的属性ID
                        var attributeID = mappingBLL.ReadAttributeName(this.Category.ID, item.Key);

                        // A positive saved id selects the matching system option, falling back to
                        // Custom when that attribute is gone or is a SKU attribute; -1, which
                        // execute saves for Invalid choices, selects Invalid; any other id stays
                        // Custom.
                        if (attributeID > 0)
                        {
                            var systemOption = this.AttributeOptions.FirstOrDefault(o => o.OptionType == AttributeOptionType.System && o.ProductAttribute.Id == attributeID);
                            if (systemOption != null)
                            {
                                attributeOption = systemOption;
                            }
                        }
                        else if (attributeID == -1)
                        {
                            attributeOption = this.AttributeOptions.FirstOrDefault(o => o.OptionType == AttributeOptionType.Invalid);
                        }
                        // Setting SelectedAttributeOption in the initializer builds the value
                        // options at once.
                        propertyOptionList.Add(new PropertyOption(this.Category.ID, item.Key, item.Value) { SelectedAttributeOption = attributeOption });
                    }
                    this.PropertyOptions = propertyOptionList;
                    #endregion
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }

            #region 用于转换的属性
            /// <summary>
            /// 源中sku的属性列表
            /// </summary>
            public ReadOnlyCollection<AliProductAttribute2ForSku> SkuAttributes
            {
                // SKU attributes of the category in Spec order, filled by initDatas;
                // SetMatchAttributes makes one MatchSkuAttribute per entry.
                get { return this._skuAttributes; }
                set
                {
                    if (this._skuAttributes != value)
                    {
                        this._skuAttributes = value;
                        this.OnPropertyChanged("SkuAttributes");
                    }
                }
            }
            private ReadOnlyCollection<AliProductAttribute2ForSku> _skuAttributes;
            #endregion

            /// <summary>
            /// 设置匹配的顺序
            /// </summary>
            private void SetMatchAttributes()
            {
                #region 获取源的属性匹配关系
                // Builds MatchSkuAttributes in two passes. First, for each product and SKU
                // attribute, saved mappings show which captured property names fed that attribute
                // before and which target each captured value got. Then one MatchSkuAttribute per
                // SKU attribute is made with all captured names, preselected with the names found,
                // and its generated rows take the saved targets.
                var MatchList = new List<List<MatchSkuPropertyData>>();
                foreach (var item in this.CaptureProducts)
                {
                    var ProductPropertyss = new List<MatchSkuPropertyData>();
                    foreach (var skuAttribute in SkuAttributes)
                    {
                        var matchSkuPropertyData = new MatchSkuPropertyData();
                        var _pross = new List<ProductProperty>() ;
                        if (item.FilterSkuPropertys != null && item.FilterSkuPropertys.Length > 0)
                        {
                            // Only properties with both a name and a value can be matched.
                            _pross.AddRange( item.FilterSkuPropertys.Where(o=> !string.IsNullOrWhiteSpace(o.PropertyName)&& !string.IsNullOrWhiteSpace(o.PropertyValueName)));
                        }
                        matchSkuPropertyData.CapturePropertyList = _pross.ToArray();
                        matchSkuPropertyData.SkuAttribute = skuAttribute;
                        matchSkuPropertyData.CaptureSkuPricePro = item.PriceSkuList;
                        ProductPropertyss.Add(matchSkuPropertyData);
                    }
                    if (ProductPropertyss != null && ProductPropertyss.Count > 0)
                    {
                        MappingBLL mappingBLL = new MappingBLL();
                        // Products without captured SKU properties keep their entries with nothing
                        // preselected.
                        if (item.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var matchSkuPropertyData in ProductPropertyss)
                            {
                                // The attribute with Id 200007763 is never preselected from saved
                                // mappings.
                                if (matchSkuPropertyData.SkuAttribute.Id != 200007763)
                                {
                                    //读取映射属性名称   （属性Id）   
                                    foreach (var srcAttrName in mappingBLL.ReadAttributeName(this.AliProducts[0].CategoryId, matchSkuPropertyData.SkuAttribute.Id))
                                    {
                                        //判断获取的映射属性名称在截取中是否存在 

                                        #region 存在获取该属性名称下的属性值进行匹配
                                        bool _flg = true;
                                        // Each saved source string is a comma list of property
                                        // names; it is used only when every name exists on this
                                        // product, and the first such string ends the search.
                                        var selprotys = new List<ProductProperty>();
                                        var _names = srcAttrName.SplitExt(",");
                                        for (int i = 0; i < _names.Length; i++)
                                        {
                                            var sourceAttrName = _names[i];
                                            var selprop = matchSkuPropertyData.CapturePropertyList.FirstOrDefault(o => o.PropertyName == sourceAttrName);
                                            if (selprop == null)
                                            {
                                                _flg = false;
                                                break;
                                            }
                                            else
                                            {
                                                selprotys.Add(selprop);
                                                continue;
                                            }
                                        }
                                        if (_flg && selprotys.IsEmptyAndGreaterThanZero())
                                        {
                                            matchSkuPropertyData.SelectProperty = selprotys.ToArray();
                                            #region 获取匹配属性的值
                                            //根据类目ID、属性源名称获取匹配的类目属性（一个）
                                            var sourceAttrName2 = matchSkuPropertyData.SkuAttribute.DisplayName;
                                            // Saved targets are read under the first product's
                                            // category for all products; when none exist, the
                                            // search stops without trying later saved names.
                                            var AliProductPropertys = mappingBLL.ReadAttributeValue(this.AliProducts[0].CategoryId, sourceAttrName2, srcAttrName);
                                            //从属性值中找到匹配的属性值
                                            if (AliProductPropertys == null)
                                            {
                                                break;
                                            }
                                            // Each captured value whose saved target is still
                                            // among its choices gets that target preselected.
                                            foreach (var matchAttributeValue in matchSkuPropertyData.MatchAttributeValue)
                                            {
                                                //存在匹配的
                                                var aliProductProperty = AliProductPropertys.FirstOrDefault(o => o.AttrValue == matchAttributeValue.CaptureAttributeValue);
                                                if (matchAttributeValue.AliAttributeValue.FirstOrDefault(a => a.Id == aliProductProperty?.AttrValueId) != null
                                                    )
                                                {

                                                    matchAttributeValue.SelectAliAttributeValue = matchAttributeValue.AliAttributeValue.FirstOrDefault(a => a.Id == aliProductProperty?.AttrValueId);
                                                }
                                            }
                                            #endregion  
                                            break;
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                    MatchList.Add(ProductPropertyss);
                }
                #endregion
                #region 按照顺序排列
                var SortMatchSkuPropertyData = new List<MatchSkuAttribute>();
                var properList = new List<string>();
                #region proList
                // Offered names: every non-blank property name across the products, in first-seen
                // order.
                foreach (var item in CaptureProducts)
                {
                    if (item.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var pro in item.FilterSkuPropertys)
                        {
                            if (!properList.Contains(pro.PropertyName) && !string.IsNullOrWhiteSpace(pro.PropertyName) && !string.IsNullOrWhiteSpace(pro.PropertyValueName))
                            {
                                properList.Add(pro.PropertyName);
                            }
                        }
                    }
                }
                #endregion
                foreach (var skuAttribute in SkuAttributes)
                {
                    var item = new MatchSkuAttribute(skuAttribute, properList.ToArray());
                    // Set before SelectedValues because the setter reads it to build the rows;
                    // these are the unfiltered FilterSkuPropertys arrays, one per product.
                    item.ProductPropertyss = CaptureProducts.Select(o => o.FilterSkuPropertys).ToArray();
                    var selectList = new List<string>();
                    // Names found for this attribute on any product are merged, duplicates removed
                    // below.
                    foreach (var match in MatchList)
                    {
                        if (match.FirstOrDefault(u => u.SkuAttribute == skuAttribute) != null)
                        {
                            if (match.FirstOrDefault(u => u.SkuAttribute == skuAttribute).SelectProperty.IsEmptyAndGreaterThanZero())
                            {
                                selectList.AddRange(match.FirstOrDefault(u => u.SkuAttribute == skuAttribute).SelectProperty.Select(o => o.PropertyName));
                            }
                        }
                    }
                    // Assigning SelectedValues generates MatchAttributeValue with its automatic
                    // preselection, which the saved targets below can override.
                    item.SelectedValues = selectList.Distinct().ToArray();

                    #region 记录选中MatchAttributeValue
                    if (item.MatchAttributeValue.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var values in item.MatchAttributeValue)
                        {
                            // Each row takes the saved target recorded for the first product in
                            // its Indexs, when that product has a saved value equal to the row's
                            // key.
                            var s = MatchList[values.Indexs.FirstOrDefault()].FirstOrDefault(u => u.SkuAttribute == skuAttribute);
                            if (s != null && s.MatchAttributeValue.IsEmptyAndGreaterThanZero() && s.MatchAttributeValue.Contains(p => p.CaptureAttributeValue == values.SelectPropertyName))
                            {
                                values.SelectAliAttributeValue = s.MatchAttributeValue.FirstOrDefault(p => p.CaptureAttributeValue == values.SelectPropertyName)?.SelectAliAttributeValue;
                            }
                        }
                    }
                    #endregion
                    SortMatchSkuPropertyData.Add(item);
                }
                MatchSkuAttributes = new ReadOnlyCollection<MatchSkuAttribute>(SortMatchSkuPropertyData);
                #endregion
            }
            /// <summary>
            /// 初始化数据源
            /// </summary>
            public void InSkuDatas()
            {
                // Second step's background work: apply the custom-property choices with execute,
                // then build the SKU match rows; both use Category and ProductList left by
                // InitDatas.
                this.execute();
                InitProDatas();
            }
            private void InitProDatas()
            {
                this.SetMatchAttributes();
            }

            /// <summary>
            /// 保存匹配的值
            /// </summary>
            public void MatchProductSkuAttr()
            {
                // Checks the SKU step before saving: a captured property name may feed only one
                // SKU attribute, and within one attribute two rows of the same product may not
                // point at the same target value. All problems are collected and thrown together
                // as one message, one per line; Save is called only when none are found.
                var listProperNameDatas = new List<string>();
                var errsDatas = new List<string>();
                #region 必须要填
                foreach (var item in MatchSkuAttributes)
                {
                    if (item.SelectedValues.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var xitem in item.SelectedValues)
                        {
                            if (!listProperNameDatas.Contains(xitem))
                            {
                                listProperNameDatas.Add(xitem);
                            }
                            else
                            {
                                errsDatas.Add($"{xitem} 选择重复");
                            }
                        }
                    }
                    if (item.MatchAttributeValue.IsEmptyAndGreaterThanZero())
                    {
                        for (int i = 0; i < CaptureProducts.Count(); i++)
                        {
                            var listDatas = new List<Values2>();
                            if (item.MatchAttributeValue.Where(u => u.Indexs.Contains(i)).IsEmptyAndGreaterThanZero())
                            {
                                foreach (var matchAttributeValue in item.MatchAttributeValue.Where(u => u.Indexs.Contains(i)))
                                {
                                    if (matchAttributeValue.SelectAliAttributeValue != null && matchAttributeValue.SelectAliAttributeValue.Id != 0)
                                    {
                                        // Rows "Red" and "Crimson" of product 0 both set to the
                                        // same target Id give one error naming both keys.
                                        if (!listDatas.Contains(h => h.SelectAliAttributeValue.Id == matchAttributeValue.SelectAliAttributeValue.Id))
                                        {
                                            listDatas.Add(matchAttributeValue);
                                        }
                                        else
                                        {
                                            errsDatas.Add($"属性名{matchAttributeValue.SelectPropertyName}和{listDatas.FirstOrDefault(h => h.SelectAliAttributeValue.Id == matchAttributeValue.SelectAliAttributeValue.Id).SelectPropertyName} 的属性值选择重复");
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                if (errsDatas.IsEmptyAndGreaterThanZero())
                {
                    throw new Exception(string.Join("\r\n", errsDatas));
                }

                #endregion
                this.Save();
            }
            #endregion
        }
    }
}
