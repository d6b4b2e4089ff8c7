/*
 * Edits the ordered list of product-description modules (text, image, text with image, rich text,
 * video, related product) for one locale and one of two detail lists, WebDetail or MobileDetail,
 * chosen by Locales and DetailType from the per-locale records in Datas. Changing Datas, Locales
 * or DetailType reloads the private observable list _datas from the chosen record. Any add,
 * delete, move or conversion on _datas flows back the other way, rebuilding Datas as a new
 * read-only collection with that record's list replaced. The _isInteriorChanged flag keeps these
 * two directions from setting each other off, and both end by copying _datas into DisplayDatas,
 * which drives the per-type counters and the HTML preview. Conversions between the two lists run
 * through ThreadProxy and land in PcCallbackMethod, which replaces _datas with the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;
using System.Collections.ObjectModel;
using JSON.GTA.Utilities;
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.PMS;
using JSON.GTA.Ali;
using JSON.GTA.BLL;
using JSON.GTA.Ali.BLL;
using JSON.GTA.ControlLibrary.Editor;
using JSON.GTA.Ali.Views.ProductDetailsNew;
using System.Collections.Specialized;
using JSON.GTA.Ali.ViewModels;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.BLL;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// MobileDetailControlNew.xaml 的交互逻辑
    /// </summary>
    public partial class MobileDetailControlNew : UserControl
    {
        /// <summary>
        /// The editable module list for the record selected by Locales and DetailType. Reloads fill
        /// it from that record, and every edit (add, delete, move, drag, conversion) goes through
        /// it so that its CollectionChanged handler can copy it back into Datas.
        /// </summary>
        ObservableCollection<ProductDetailNew> _datas;
        public MobileDetailControlNew()
        {
            // Each visibility change, whether the control becomes shown or hidden, raises
            // Hyperlink_Click for the host.
            this.IsVisibleChanged += OrderBasicInfo_IsVisibleChanged;
            // _datas is created and hooked up before InitializeComponent, so property-changed
            // callbacks that fire while the XAML loads already find it.
            _datas = new ObservableCollection<ProductDetailNew>();
            _datas.CollectionChanged += _datas_CollectionChanged;
            InitializeComponent();
        }

        

        /// <summary>
        /// Makes sure Datas holds a record for the current locale, then refreshes the DisplayDatas
        /// snapshot. With no Datas at all it creates a single zh_CN record. With Datas but no
        /// record for Locales it appends an empty one; for example, Datas holding only zh_CN while
        /// Locales is another locale gains a second record for that locale. Existing records are
        /// kept as they are.
        /// </summary>
        public void InitializeData()
        {
            if (this.Datas == null)
                this.SetCurrentValue(DatasProperty, new ReadOnlyCollection<DeTailLocale>(new List<DeTailLocale> { new DeTailLocale { LocaleType = JSON.GTA.Ali.Entity.Locale.zh_CN, } }));
            else
            {
                // A fresh list and a new ReadOnlyCollection are built because Datas is read-only;
                // assigning a new instance is also what lets the property system and bindings see
                // a changed value.
                var datas = this.Datas?.ToList();
                if (this.Datas.FirstOrDefault(o => o.LocaleType == this.Locales) == null)
                {
                    var data = this.Datas.FirstOrDefault(o => o.LocaleType == JSON.GTA.Ali.Entity.Locale.zh_CN);
                    datas.Add(new DeTailLocale { LocaleType = this.Locales, });
                    this.SetCurrentValue(DatasProperty, new ReadOnlyCollection<DeTailLocale>(datas));
                }
            }
            // DisplayDatas is a copy, so later edits to _datas show up only when one of the paths
            // sets it again.
            this.SetCurrentValue(DisplayDatasProperty, this._datas.ToList());
        }
        private void OrderBasicInfo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnHyperlink_Click();
        }
        /// <summary>
        /// Set while the control is moving data between Datas and _datas. Each handler that moves
        /// data checks it first and returns, so a reload does not write back and a write-back does
        /// not reload.
        /// </summary>
        private bool _isInteriorChanged;
        /// <summary>
        /// Write-back path: runs after any add, remove, move or clear on _datas made outside a
        /// reload, copies the list into the matching record of Datas and refreshes the counters.
        /// </summary>
        private void _datas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_isInteriorChanged)
            {
                _isInteriorChanged = true;
                // InitializeData runs first so the record for Locales exists before it is looked
                // up below, and so DisplayDatas already holds the new list when the counters are
                // computed.
                this.InitializeData();
                // The copied list holds the same record objects as the old collection, so the
                // assignment below changes the record itself; wrapping the list again then
                // publishes it as a new Datas value.
                var datas = new List<DeTailLocale>(this.Datas);
                // Any DetailType value other than these two leaves the record unchanged.
                switch (DetailType)
                {
                    case DetailType.WebDetail:
                        datas.FirstOrDefault(o => o.LocaleType == Locales).WebDetail = this._datas.ToList();
                        break;
                    case DetailType.MobileDetail:
                        datas.FirstOrDefault(o => o.LocaleType == Locales).MobileDetail = this._datas.ToList();
                        break;
                }
                this.SetCurrentValue(DatasProperty, new ReadOnlyCollection<DeTailLocale>(datas));
                ChangeTheNumber();
                _isInteriorChanged = false;

            }
        }
        /// <summary>
        /// Writes the per-type count next to each add button as used/limit, counted from the
        /// DisplayDatas snapshot; three text modules, for example, give " (3/30)". The text, image,
        /// text-image, rich-text and video limits shown are the ones the Add methods below enforce.
        /// </summary>
        public void ChangeTheNumber()
        {
            AddTextB.Text = " (" + DisplayDatas.Where(o => o is ProductDetailNewForText).Count().ToString() + "/30)";
            AddImageB.Text = " (" + DisplayDatas.Where(o => o is ProductDetailNewForImge).Count().ToString() + "/30)";
            AddTextImageB.Text = " (" + DisplayDatas.Where(o => o is ProductDetailNewFroTextImage).Count().ToString() + "/15)";
            Html_buttonB.Text = " (" + DisplayDatas.Where(o => o is ProductDetailNewForHtml).Count().ToString() + "/15)";
            AddMediaB.Text = " (" + DisplayDatas.Where(o => o is ProductDetailNewForMedia).Count().ToString() + "/1)";
            Dynamic_buttonB.Text = " (" + DisplayDatas.Where(o => o is ProductDetailNewForDynamic).Count().ToString() + "/3)";
        }

        /// <summary>
        /// Lets the host show a status text; PcConvertWeb and WebConvertPc_Click set it before a
        /// conversion, and PcCallbackMethod clears it with an empty string.
        /// </summary>
        public event EventHandler<ProgressMessageEventArgs> ProgressMessage;
        private void OnProgressMessage(string message)
        {
            if (ProgressMessage != null)
                ProgressMessage(this, new ProgressMessageEventArgs(message));
        }
        /// <summary>
        /// Raised from the IsVisibleChanged handler with empty RoutedEventArgs; nothing else in
        /// this control raises it.
        /// </summary>
        public event EventHandler<RoutedEventArgs> Hyperlink_Click;
        private void OnHyperlink_Click()
        {
            if (Hyperlink_Click != null)
                Hyperlink_Click(this, new RoutedEventArgs());
        }
        /// <summary>
        /// Raised with true when a conversion starts and with false in PcCallbackMethod, whether or
        /// not the conversion failed.
        /// </summary>
        public event EventHandler<IsShowProgressBarEventArgs> IsShowProgressBar;
        private void OnIsShowProgressBar(bool isShow)
        {
            if (IsShowProgressBar != null)
                IsShowProgressBar(this, new IsShowProgressBarEventArgs(isShow));
        }
        #region Property
        /// <summary>
        /// 预览模式
        /// </summary>
        public bool IsPreviewMode
        {
            get { return (bool)GetValue(IsPreviewModeProperty); }
            set { SetValue(IsPreviewModeProperty, value); }
        }
        /// <summary>
        /// Defaults to false. Each change goes to OnIsPreviewModeChanged, which relabels the switch
        /// button and saves the mode as a setting.
        /// </summary>
        public static readonly DependencyProperty IsPreviewModeProperty =
            DependencyProperty.Register("IsPreviewMode", typeof(bool), typeof(MobileDetailControlNew), new PropertyMetadata(false, OnIsPreviewModeChanged));
        private EventHandler<SelectImageUriEventArgs> _selectOnlineBankImage;
        public event EventHandler<SelectImageUriEventArgs> SelectOnlineBankImage
        {
            add { this._selectOnlineBankImage += value; }
            remove { this._selectOnlineBankImage -= value; }
        }
        static void OnIsPreviewModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MobileDetailControlNew)d).OnIsPreviewModeChanged((Boolean)e.NewValue, (Boolean)e.OldValue);
        }
        private void OnIsPreviewModeChanged(Boolean newValue, Boolean oldValue)
        {
            this.switchMode.Content = newValue ? "简单模式" : "预览模式";
            // The mode is saved as "1" or "0" through AppUtility.SaveForSetting on every change,
            // always under the same key.
            AppUtility.SaveForSetting("Ali.Product.MobileDetail", newValue ? "1" : "0");
        }
        /// <summary>
        /// 数据描述
        /// </summary>
        public ReadOnlyCollection<DeTailLocale> Datas
        {
            get { return (ReadOnlyCollection<DeTailLocale>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }
        /// <summary>
        /// Changes to Datas from outside go to OnDatasChanged, which reloads _datas. Values set by
        /// this control's own handlers arrive while _isInteriorChanged is set and are ignored
        /// there.
        /// </summary>
        public static readonly DependencyProperty DatasProperty  = DependencyProperty.Register("Datas", typeof(ReadOnlyCollection<DeTailLocale>), typeof(MobileDetailControlNew), new PropertyMetadata( OnDatasChanged));
        /// <summary>
        /// 显示列表
        /// </summary>
        public IList<ProductDetailNew> DisplayDatas
        {
            get { return (IList<ProductDetailNew>)GetValue(DisplayDatasProperty); }
            set { SetValue(DisplayDatasProperty, value); }
        }
        /// <summary>
        /// Snapshot of _datas for display, counting and preview. It has no change callback, so
        /// setting it never touches Datas.
        /// </summary>
        public static readonly DependencyProperty DisplayDatasProperty = DependencyProperty.Register("DisplayDatas", typeof(IList<ProductDetailNew>), typeof(MobileDetailControlNew), new PropertyMetadata());
        /// <summary>
        /// 展示的语言
        /// </summary>
        public JSON.GTA.Ali.Entity.Locale Locales
        {
            get { return (JSON.GTA.Ali.Entity.Locale)GetValue(LocalesProperty); }
            set { SetValue(LocalesProperty, value); }
        }
        /// <summary>
        /// A locale change reloads _datas from that locale's record, adding an empty record first
        /// if Datas has none for it.
        /// </summary>
        public static readonly DependencyProperty LocalesProperty = DependencyProperty.Register("Locales", typeof(JSON.GTA.Ali.Entity.Locale), typeof(MobileDetailControlNew), new PropertyMetadata(OnLocalesChanged));
        /// <summary>
        /// Registered under the name Product; the online image picker in viewImage_SelectImage
        /// takes the product's images from it.
        /// </summary>
        public static readonly DependencyProperty ProductTypeProperty = DependencyProperty.Register("Product", typeof(ChoiceProductInfo), typeof(MobileDetailControlNew), new PropertyMetadata());
        /// <summary>
        /// A change swaps which buttons are shown and reloads _datas from the chosen list.
        /// </summary>
        public static readonly DependencyProperty DetailTypeProperty = DependencyProperty.Register("DetailType", typeof(DetailType), typeof(MobileDetailControlNew), new PropertyMetadata(OnDatasDetailType));

        static void OnLocalesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MobileDetailControlNew)d).OnLocalesChanged((Locale)e.NewValue, (Locale)e.OldValue);
        }
        /// <summary>
        /// 在 webdetail和 Mobiledetail 切换
        /// </summary>
        /// <param name="deTailLocale"></param>
        /// <returns></returns>
        public List<ProductDetailNew> IsDetailType(DeTailLocale deTailLocale)
        {
            // Picks the list of the given record that DetailType selects. It returns the record's
            // own list, not a copy, so the reload handlers put the very same module objects into
            // _datas. A null record, or any DetailType other than these two, gives null.
            if (deTailLocale != null)
            {
                switch (DetailType)
                {
                    case DetailType.WebDetail:
                        return deTailLocale.WebDetail;
                    case DetailType.MobileDetail:
                        return deTailLocale.MobileDetail;
                }
            }
            return null;
        }
        public ChoiceProductInfo Product
        {
            get { return (ChoiceProductInfo)GetValue(ProductTypeProperty); }
            set { SetValue(ProductTypeProperty, value); }
        }

        public DetailType DetailType
        {
            get { return (DetailType)GetValue(DetailTypeProperty); }
            set { SetValue(DetailTypeProperty, value); }
        }

        /// <summary>
        /// Mobile mode hides the related-product and rich-text controls and shows WebAutomatical;
        /// PC mode does the reverse and shows PcAutomatical instead. The instance reload runs after
        /// the visibility change either way.
        /// </summary>
        static void OnDatasDetailType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MobileDetailControlNew control = d as MobileDetailControlNew;
            if ((DetailType)e.NewValue == DetailType.MobileDetail)
            {
                control.Dynamic_buttonB.Visibility = Visibility.Collapsed;
                control.Html_buttonB.Visibility = Visibility.Collapsed;
                control.Html.Visibility = Visibility.Collapsed;
                control.WebAutomatical.Visibility = Visibility.Visible;
                control.PcAutomatical.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.Dynamic_buttonB.Visibility = Visibility.Visible;
                control.Html_buttonB.Visibility = Visibility.Visible;
                control.Html.Visibility = Visibility.Visible;
                control.WebAutomatical.Visibility = Visibility.Collapsed;
                control.PcAutomatical.Visibility = Visibility.Visible;
            }
            control.OnDatasDetailType((DetailType)e.NewValue);
        }

        /// <summary>
        /// Reload path with the same shape as OnLocalesChanged: clear _datas, make sure a record
        /// exists, fill _datas from the record's list, then refresh DisplayDatas and the counters.
        /// </summary>
        void OnDatasDetailType(DetailType newValue)
        {
            if (!_isInteriorChanged)
            {
                _isInteriorChanged = true;
                // Clearing while the flag is set matters: an unguarded Clear would write an empty
                // list back into the record before it was read below.
                this._datas.Clear();
                this.InitializeData();

                var deTailLocale = IsDetailType(Datas.FirstOrDefault(o => o.LocaleType == Locales));

                if (deTailLocale != null)
                {
                    foreach (var item in deTailLocale)
                    {
                        this._datas.Add(item);
                    }
                }
                this.SetCurrentValue(DisplayDatasProperty, this._datas.ToList());
                ChangeTheNumber();
                _isInteriorChanged = false;
            }

        }

        static void OnDatasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MobileDetailControlNew)d).OnDatasChanged((ReadOnlyCollection<DeTailLocale>)e.NewValue, (ReadOnlyCollection<DeTailLocale>)e.OldValue);
        }
        /// <summary>
        /// Reload for a new Datas value. A value that passes IsEmptyAndGreaterThanZero fills _datas
        /// from the record for Locales. InitializeData is not called in that branch, so if no
        /// record for Locales exists, _datas stays empty and none is added until the next edit.
        /// </summary>
        void OnDatasChanged(ReadOnlyCollection<DeTailLocale> newValue, ReadOnlyCollection<DeTailLocale> oldValue)
        {
            if (!_isInteriorChanged)
            {
                _isInteriorChanged = true;
                this._datas.Clear();
                if (newValue.IsEmptyAndGreaterThanZero())
                {
                    var deTailLocale = IsDetailType(newValue.FirstOrDefault(o => o.LocaleType == Locales));

                    if (deTailLocale != null)
                    {

                        foreach (var item in deTailLocale)
                        {
                            this._datas.Add(item);
                        }
                    }

                    this.SetCurrentValue(DisplayDatasProperty, this._datas.ToList());
                }
                else
                {
                    // In this branch InitializeData supplies the default zh_CN record when Datas
                    // is null, or a record for Locales when Datas lacks one, and refreshes
                    // DisplayDatas.
                    InitializeData();
                }
                ChangeTheNumber();
                _isInteriorChanged = false;
            }
        }

        /// <summary>
        /// Same reload as OnDatasDetailType, run for the new locale. InitializeData adds an empty
        /// record for a locale that Datas lacks, so switching to such a locale starts with an empty
        /// list.
        /// </summary>
        void OnLocalesChanged(Locale newValue, Locale oldValue)
        {
            if (!_isInteriorChanged)
            {
                _isInteriorChanged = true;
                this._datas.Clear();
                this.InitializeData();
                var deTailLocale = IsDetailType(Datas.FirstOrDefault(o => o.LocaleType == Locales));

                if (deTailLocale != null)
                {
                    foreach (var item in deTailLocale)
                    {
                        this._datas.Add(item);
                    }
                }
                this.SetCurrentValue(DisplayDatasProperty, this._datas.ToList());
                ChangeTheNumber();
                _isInteriorChanged = false;
            }

        } 
        #endregion

        #region Event
        private void PcConvertWeb_Click(object sender, RoutedEventArgs e)
        {
            PcConvertWeb();
        }
        /// <summary>
        /// 从PC 描述转化为 手机描述
        /// </summary>
        public void PcConvertWeb()
        {
            // The conversion's result replaces the whole current list in PcCallbackMethod;
            // DetailType decides which list of the record that write-back lands in.
            OnProgressMessage("正在转化");
            OnIsShowProgressBar(true);
            // Datas and Locales are read here and passed as arguments, so the conversion method
            // works on these values and not on the control's properties.
            ThreadProxy.Execute(PcConvertWeb, Datas, this.Locales, PcCallbackMethod, null);
        }
        /// <summary>
        /// Shared by both conversions. The progress text and bar are cleared first, on success and
        /// on error alike. An exception thrown by the conversion, such as the one for an empty
        /// source list, is shown as a message and nothing changes.
        /// </summary>
        private void PcCallbackMethod(ThreadProxyCallbackResult result)
        {
            OnProgressMessage("");
            OnIsShowProgressBar(false);
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            List<ProductDetailNew> newdatas = (List<ProductDetailNew>)result.Result;
            if (newdatas.IsEmptyAndGreaterThanZero())
            {
                // Clear and each Add run outside a reload, so each raises the write-back; after
                // the last Add the record holds the full converted list. A result that fails the
                // check leaves the current list as it was.
                this._datas.Clear();
                newdatas.ForEach(o => { _datas.Add(o); });
            }

        }
        /// <summary>
        /// 转化逻辑
        /// </summary>
        /// <param name="Datas"></param>
        /// <param name="Locales"></param>
        /// <returns></returns>
        public List<ProductDetailNew> PcConvertWeb(ReadOnlyCollection<DeTailLocale> Datas, Locale Locales)
        {
            // Reads once per conversion whether text titles should be split; MenuItem_Click saves
            // this setting.
            var isSpilt = false;
            if (SettingBLL.CreateInstance().GetSetting(SettingKeys.DTextTitle) == RSEntity.SpiltTitle)
                isSpilt = true;
            // The record for Locales must have PC modules; otherwise the exception below reaches
            // PcCallbackMethod as the error message.
            if (Datas.FirstOrDefault(o => o.LocaleType == Locales).WebDetail.IsEmptyAndGreaterThanZero())
            {
                List<ProductDetailNew> datas = new List<ProductDetailNew>();
                foreach (var item in Datas.FirstOrDefault(o => o.LocaleType == Locales).WebDetail)
                {
                    // Related-product modules are dropped and rich-text modules are parsed into
                    // mobile modules. Every other module is added as a copy of the one in the
                    // PC list.
                    if (item is ProductDetailNewForDynamic || item is ProductDetailNewForHtml)
                    {
                        if (item is ProductDetailNewForHtml)
                        {
                            var itemData = item as ProductDetailNewForHtml;
                            if (!string.IsNullOrWhiteSpace(itemData.Contents))
                            {
                                // Removes an inline script that sets an account id before parsing.
                                // The stripped text is written back to the PC module itself, not
                                // to a copy.
                                Regex regex = new Regex("<script>window.adminAccountId=[\\d]+;</script>");
                                itemData.Contents = regex.Replace(itemData.Contents, "");
                                // The rich text is parsed with the WebToMobile extraction, and the
                                // resulting entries are turned into modules by
                                // mobileDescribeConvert, in order, using the split-title setting
                                // read above.
                                MobileDetail[] mobileDetails = DetailHtmlAnalysis.GetMobileDetails(itemData.Contents, DetailExtractType.WebToMobile, 0, 0, true);
                                if (mobileDetails.IsEmptyAndGreaterThanZero())
                                {
                                    var newDatas = DeTailLocale.mobileDescribeConvert(mobileDetails, isSpilt);
                                    if (newDatas.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var detail in newDatas)
                                        {

                                            datas.Add(detail);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        datas.Add(item.Copy());
                    }
                }

                // The result keeps the PC order, with each rich-text module replaced in place by
                // the modules parsed from it.
                return datas;
            }
            else
            {
                throw new Exception("pc描述为空");
            }
        }

        /// <summary>
        /// Opens the menu holding the two title options handled by MenuItem_Click.
        /// </summary>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            menu.IsOpen = true;
        }
        /// <summary>
        /// 设置标题的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A menu item tagged "1" selects split titles; any other tag, including none, selects
            // unsplit titles.
            var tag = (sender as MenuItem).Tag as string;
            if (tag == "1")
            {
                tag = RSEntity.SpiltTitle;
            }
            else
            {
                tag = RSEntity.NoSpiltTitle;
            }
            setMenuCheck(tag);
            // The choice is saved as a setting and read again by the next PcConvertWeb run.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.DTextTitle, tag);

        }
        /// <summary>
        /// 设置设置
        /// </summary>
        /// <param name="tag"></param>
        private void setMenuCheck(string tag)
        {
            // Keeps exactly one of the two menu items checked; any value other than SpiltTitle
            // checks the second.
            if (tag == RSEntity.SpiltTitle)
            {
                this.menuItem1.IsChecked = true;
                this.menuItem2.IsChecked = false;
            }
            else
            {
                this.menuItem1.IsChecked = false;
                this.menuItem2.IsChecked = true;
            }

        }
        /// <summary>
        /// Opens the editor of the double-clicked module, dispatched by its Type exactly as
        /// EditItem_Click does. Only clicks whose original source is a Border count, and that
        /// Border's DataContext is taken as the module.
        /// </summary>
        private void ItemsControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e?.OriginalSource is Border)
            {
                var border = (e.OriginalSource as Border);
                var itemData = ((ProductDetailNew)border.DataContext);
                switch (itemData.Type)
                {
                    case NewMobileDetailType.Image:
                        AddImage(itemData);
                        break;
                    case NewMobileDetailType.Text:
                        AddText(itemData);
                        break;
                    case NewMobileDetailType.TextImage:
                        AddTextImage(itemData);
                        break;
                    case NewMobileDetailType.Media:
                        AddMedia(itemData);
                        break;
                    case NewMobileDetailType.Dynamic:
                        EditDynamic(itemData);
                        break;
                    case NewMobileDetailType.Html:
                        AddHtml(itemData);
                        break;
                }
                // Edits change a module's properties without raising CollectionChanged on _datas,
                // so DisplayDatas is refreshed here to show them.
                this.SetCurrentValue(DisplayDatasProperty, this._datas.ToList());
            }
        }
        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="detailNew"></param>
        public void AddImage(ProductDetailNew detailNew = null)
        {
            // A null argument adds a new image module; a module argument edits that module through
            // the same dialog.
            DeatilForImage viewImage = new DeatilForImage(detailNew, false);
            viewImage.SelectImage += viewImage_SelectImage;
            viewImage.Owner = Window.GetWindow(this);
            // Nothing changes unless the dialog returns true.
            if (viewImage.ShowDialog() == true)
            {
                if (detailNew == null)
                {
                    // The limit of 30 image modules is checked only after the dialog closes, so a
                    // full list rejects the new module after it was filled in.
                    if (this._datas.Where(o => o is ProductDetailNewForImge)?.Count() < 30)
                    {
                        this._datas.Add(new ProductDetailNewForImge
                        {
                            Images = viewImage.Images?.ToArray(),
                            IsHasMargin = viewImage.IsHasMargin,
                        });
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("添加失败", "图片模块最多只能30个");
                    }
                }
                else
                {
                    // The module is found in _datas by reference and updated in place. This raises
                    // no collection change, which is why both callers refresh DisplayDatas
                    // afterwards.
                    var data = this._datas.FirstOrDefault(o => o == detailNew) as ProductDetailNewForImge;
                    data.Images = viewImage.Images?.ToArray();
                    data.IsHasMargin = viewImage.IsHasMargin;
                }
            }
            viewImage = null;
        }
        /// <summary>
        /// 添加文字
        /// </summary>
        /// <param name="detailNew"></param>
        public void AddText(ProductDetailNew detailNew = null)
        {
            // Null adds a new text module; anything else edits the given one.
            DeatilForText mobileDetailText = new DeatilForText(detailNew);
            mobileDetailText.Owner = Window.GetWindow(this);
            if (mobileDetailText.ShowDialog() == true)
            {
                if (detailNew == null)
                {
                    if (this._datas.Where(o => o is ProductDetailNewForText)?.Count() < 30)
                    {
                        // The dialog's own DeatilText object becomes the new module.
                        this._datas.Add(mobileDetailText.DeatilText);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("添加失败", "文字模块最多只能30个");
                    }
                }
                else
                {
                    // Editing copies four fields from the dialog's result into the existing
                    // module, so the module object in the list stays the same.
                    var data = this._datas.FirstOrDefault(o => o == detailNew) as ProductDetailNewForText;
                    data.Content = mobileDetailText.DeatilText.Content;
                    data.ContentTitle = mobileDetailText.DeatilText.ContentTitle;
                    data.TitleStyle = mobileDetailText.DeatilText.TitleStyle;
                    data.ContentStyle = mobileDetailText.DeatilText.ContentStyle;

                }
            }

            mobileDetailText = null;
        }
        /// <summary>
        /// Handles text-with-image modules the way AddImage handles image modules, with a limit of
        /// 15 and with content and title also taken from the dialog.
        /// </summary>
        public void AddTextImage(ProductDetailNew detailNew = null)
        {
            DeatilForImage viewImage = new DeatilForImage(detailNew, true);
            viewImage.SelectImage += viewImage_SelectImage;
            viewImage.Owner = Window.GetWindow(this);
            if (viewImage.ShowDialog() == true)
            {
                if (detailNew == null)
                {
                    if (this._datas.Where(o => o is ProductDetailNewFroTextImage)?.Count() < 15)
                    {
                        this._datas.Add(new ProductDetailNewFroTextImage
                        {
                            Images = viewImage.Images?.ToArray(),
                            Content = viewImage.Contents,
                            ContentTitle = viewImage.ContentTitle,
                            IsHasMargin = viewImage.IsHasMargin,

                        });
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("添加失败", "图文模块最多只能15个");
                    }
                }
                else
                {
                    var data = this._datas.FirstOrDefault(o => o == detailNew) as ProductDetailNewFroTextImage;
                    data.Images = viewImage.Images?.ToArray();
                    data.Content = viewImage.Contents;
                    data.ContentTitle = viewImage.ContentTitle;
                    data.IsHasMargin = viewImage.IsHasMargin;
                }
            }
            viewImage = null;
        }

        //添加视频
        public void AddMedia(ProductDetailNew detailNew = null)
        {
            DeatilForMedia viewImage = new DeatilForMedia(detailNew);
            viewImage.Owner = Window.GetWindow(this);
            if (viewImage.ShowDialog() == true)
            {
                if (detailNew == null)
                {
                    // At most one video module can exist; a new one is added only if _datas holds
                    // none.
                    if (this._datas.FirstOrDefault(o => o is ProductDetailNewForMedia) == null)
                    {
                        this._datas.Add(viewImage.Media);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("视频模块只能有一个");
                    }
                }
                else
                {
                    var data = this._datas.FirstOrDefault(o => o == detailNew);
                }
            }
            viewImage = null;
        }
        /// <summary>
        /// 编辑关联商品
        /// </summary>
        /// <param name="productDetailNew"></param>
        public void EditDynamic(ProductDetailNew productDetailNew)
        {
            // Related-product modules are not edited in this control. Their ModuleId is put into
            // the query of an editing web page that is opened instead, and _datas is not changed.
            var moduleId = (productDetailNew as ProductDetailNewForDynamic).ModuleId;
            WebUtility.OpenUrl(string.Format("http://posting.aliexpress.com/wsproduct/detailmodule/editRelationProductModule.htm?moduleId={0}", moduleId));
        }
        /// <summary>
        /// 添加html
        /// </summary>
        /// <param name="detailNew"></param>
        public void AddHtml(ProductDetailNew detailNew = null)
        {
            // Handles rich-text modules with a limit of 15; the dialog's image requests go to the
            // SelectImageUriEventArgs overload of viewImage_SelectImage.
            DeatilForHtml viewImage = new DeatilForHtml(detailNew);
            viewImage.Owner = Window.GetWindow(this);
            viewImage.SelectOnlineBankImage += viewImage_SelectImage;
            if (viewImage.ShowDialog() == true)
            {
                if (detailNew == null)
                {
                    if (this._datas.Where(o => o is ProductDetailNewForHtml)?.Count() < 15)
                    {
                        this._datas.Add(new ProductDetailNewForHtml
                        {
                            Contents = viewImage.ContentText,
                        });
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("添加失败", "富文本模块最多只能15个");
                    }
                }
                else
                {
                    var data = this._datas.FirstOrDefault(o => o == detailNew) as ProductDetailNewForHtml;
                    data.Contents = viewImage.ContentText;
                    // Adding and at once removing a throwaway module raises two collection
                    // changes. That way the edited contents are written back into Datas and the
                    // counters are updated, although the list ends as it was.
                    ProductDetailNewForHtml removeForHtml = new ProductDetailNewForHtml();
                    this._datas.Add(removeForHtml);
                    this._datas.Remove(removeForHtml);
                }
            }
            viewImage = null;
        }
        /// <summary>
        /// Answers a dialog's request for images as URIs. Computer opens the local file picker; any
        /// other type opens the online picker, which is given the product's images and the current
        /// shop. Cancel is set when the picker returns false.
        /// </summary>
        private void viewImage_SelectImage(object sender, SelectImageUriEventArgs e)
        {
            IEnumerable<Uri> uri;
            switch (e.Type)
            {
                case SelectImageType.Computer:
                    e.Cancel = !SelectImageHelper.SelectLocalImages(out uri, true, true, true);
                    break;
                default:
                    e.Cancel = !SelectImageHelper.NewSelectOnlineImages(() => Product?.GetImages(), AppContext.CurrentShop, out uri, true, 0, SelectImageType.OnLine);
                    break;
            }
            e.Images = uri;
        }
        /// <summary>
        /// Answers the same request for the image dialogs with strings: each chosen URI is passed
        /// on as its OriginalString, and a null selection gives null.
        /// </summary>
        private void viewImage_SelectImage(object sender, SelectImageEventArgs e)
        {
            IEnumerable<Uri> uri;
            switch (e.Type)
            {
                case SelectImageType.Computer:
                    e.Cancel = !SelectImageHelper.SelectLocalImages(out uri, true, true, true);
                    break;
                default:
                    e.Cancel = !SelectImageHelper.SelectOnlineImages(out uri, true);
                    break;
            }
            e.Images = uri?.Select(o => o.OriginalString)?.ToArray();
        }
        /// <summary>
        /// 拖拽排序
        /// </summary>
        private void grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (e.ButtonState == MouseButtonState.Pressed)
            {
                Grid gs = (Grid)sender;
                // Rows without a Tag do not start a drag. Otherwise the Tag, the row's module, is
                // the drag payload, and DoDragDrop returns only once the drag ends.
                if (gs.Tag != null)
                {
                    DragDrop.DoDragDrop(gs, gs.Tag, DragDropEffects.Move);
                }
            }

        }

        /// <summary>
        /// A module dropped on another row moves there (see Drop); the dragged module is stored
        /// under its own type's name.
        /// </summary>
        private void grid_Drop(object sender, DragEventArgs e)
        {
            string[] formats = e.Data.GetFormats();
            // Only the first data format is read; a payload that is not a ProductDetailNew gives
            // null and the drop is ignored.
            ProductDetailNew dragData = formats.Length > 0 ? e.Data.GetData(formats[0]) as ProductDetailNew : null;
            ProductDetailNew targetData = ((Grid)sender).Tag as ProductDetailNew;
            if (dragData != null && targetData != null)
            {
                Drop(dragData, targetData);
            }
        }
        /// <summary>
        /// Moves dragData to the index targetData had before the move. For A, B, C: dragging A onto
        /// C removes A and inserts it at 2, giving B, C, A; dragging C onto A inserts it at 0,
        /// giving C, A, B. Dropping a module on itself, or on a module not in _datas, does nothing.
        /// Each remove and each insert raises its own write-back.
        /// </summary>
        public void Drop(ProductDetailNew dragData, ProductDetailNew targetData)
        {
            if (!dragData.Equals(targetData))
            {
                int targetIndex = this.GetDataItemIndex(targetData);
                if (targetIndex >= 0)
                {
                    // Insertion happens only if the removal succeeded, so a dragged module not in
                    // the list is never added.
                    if (this._datas.RemoveForThread(dragData))
                    {
                        this._datas.InsertForThread(targetIndex, dragData);
                    }
                }
            }
        }
        private int GetDataItemIndex(ProductDetailNew item)
        {
            return this._datas.IndexOfForThread(item);
        }
        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveToUpItem_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's CommandParameter is the module. Moving it swaps it with its
            // neighbour and raises a write-back, while the first row only shows a message.
            var productDetailNew = (sender as Button).CommandParameter as ProductDetailNew;
            var oldIndex = this._datas.IndexOf(productDetailNew);
            if (oldIndex > 0)
            {
                this._datas.Move(oldIndex, (oldIndex - 1));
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
            var productDetailNew = (sender as Button).CommandParameter as ProductDetailNew;
            var oldIndex = this._datas.IndexOf(productDetailNew);
            // The last row shows a message instead of moving.
            if (oldIndex < this._datas.Count - 1)            {
                this._datas.Move(oldIndex, (oldIndex + 1));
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
            // Opens the editor for the button's module; the Add methods receive the module, so
            // they edit it instead of adding one.
            var itemData = (sender as Button).CommandParameter as ProductDetailNew;
            switch (itemData.Type)
            {
                case NewMobileDetailType.Image:
                    AddImage(itemData);
                    break;
                case NewMobileDetailType.Text:
                    AddText(itemData);
                    break;
                case NewMobileDetailType.TextImage:
                    AddTextImage(itemData);
                    break;
                case NewMobileDetailType.Media:
                    AddMedia(itemData);
                    break;
                case NewMobileDetailType.Dynamic:
                    EditDynamic(itemData);
                    break;
                case NewMobileDetailType.Html:
                    AddHtml(itemData);
                    break;
            }
            // Refreshes the snapshot for the same reason as the double-click path.
            this.SetCurrentValue(DisplayDatasProperty, this._datas.ToList());
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var itemData = (sender as Button).CommandParameter as ProductDetailNew;
            // The confirmation names the module through its ToString text; the removal raises the
            // write-back to Datas.
            if (MessageBoxHelper.Confirm(string.Format("确定移除“{0}”项？", itemData.ToString())))
            {
                this._datas.Remove(itemData);
            }
        }
        /// <summary>
        /// 添加文字按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddText_Click(object sender, RoutedEventArgs e)
        {
            // Called with no module, so AddText adds a new one; the other add buttons below work
            // the same way.
            AddText();
        }
        /// <summary>
        /// 添加图片按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddImage_Click(object sender, RoutedEventArgs e)
        {
            AddImage();
        }
        /// <summary>
        /// 添加图文按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddTextImage_Click(object sender, RoutedEventArgs e)
        {
            AddTextImage();
        }
        /// <summary>
        /// 添加Html按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddHtml_Click(object sender, RoutedEventArgs e)
        {
            AddHtml();
        }
        /// <summary>
        /// 添加视频按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddMedia_Click(object sender, RoutedEventArgs e)
        {
            AddMedia();
        }
        private void AddDynamic_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 手机转电脑的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebConvertPc_Click(object sender, RoutedEventArgs e)
        {
            // Runs WebConvertPc the same way PcConvertWeb() runs its conversion, with
            // PcCallbackMethod replacing the list with the result.
            OnProgressMessage("正在转化");
            OnIsShowProgressBar(true);
            ThreadProxy.Execute(WebConvertPc, Datas, this.Locales, PcCallbackMethod, null);
        }
        /// <summary>
        /// 手机转电脑的方法
        /// </summary>
        /// <param name="Datas"></param>
        /// <param name="Locales"></param>
        /// <returns></returns>
        public List<ProductDetailNew> WebConvertPc(ReadOnlyCollection<DeTailLocale> Datas, Locale Locales)
        {
            // The record for Locales must have mobile modules; otherwise the exception below is
            // shown by PcCallbackMethod.
            if (Datas.FirstOrDefault(o => o.LocaleType == Locales).MobileDetail.IsEmptyAndGreaterThanZero())
            {
                List<ProductDetailNew> datas = new List<ProductDetailNew>();
                foreach (var item in Datas.FirstOrDefault(o => o.LocaleType == Locales)?.MobileDetail)
                {
                    // Each module goes through Copy(), as in PcConvertWeb for non-rich-text
                    // modules.
                    datas.Add(item.Copy());
                }
                // The copies keep the mobile order, and the result is written into whichever list
                // DetailType selects.
                return datas;
            }
            else
            {
                throw new Exception("手描为空");
            }
        }
        #endregion
        /// <summary>
        /// 点击换模式的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchMode_Click(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue flips the mode without replacing a binding on IsPreviewMode; the
            // change callback then relabels the button and saves the mode.
            this.SetCurrentValue(IsPreviewModeProperty, !this.IsPreviewMode);
        }
        /// <summary>
        /// 点击预览的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            // Builds an HTML page from the DisplayDatas snapshot, each module adding its own
            // ConvertHtml output inside the body, and shows it in a preview window. An empty
            // snapshot gives only a message.
            if (DisplayDatas.IsEmptyAndGreaterThanZero())
            {
                StringBuilder bulider = new StringBuilder();
                bulider.AppendFormat("<!DOCTYPE html>");
                bulider.AppendFormat("<html>");
                bulider.AppendFormat("<body>");
                foreach (var item in DisplayDatas)
                {
                    bulider.Append(item.ConvertHtml());
                }
                bulider.AppendFormat("</body>");
                bulider.AppendFormat("</html>");
                // Matches the first video block, non-greedily up to the first three closing div
                // tags in a row, so that it can be replaced with a static placeholder.
                Regex regexMedia = new Regex("<div([^>]*)class=\"detailmodule_media\"[\\s\\S]+?</div></div></div>");
                string detailContent = bulider.ToString();
                //特殊情况：视频，需转换
                if (regexMedia.IsMatch(detailContent))
                {
                    // Only the first match is used. Its id and data-previewurl attribute values
                    // are copied into the placeholder, and they stay empty strings if absent.
                    string mediaDiv = regexMedia.Match(detailContent).Groups[0].Value;
                    string disPlayImg = "icon.png";
                    //URL
                    string previewimg = string.Empty;
                    //id
                    string id = string.Empty;
                    //获取id
                    if (Regex.IsMatch(mediaDiv, "id=\"([^\"]+)"))
                    {
                        id = Regex.Match(mediaDiv, "id=\"([^\"]+)").Groups[1].Value;
                    }
                    //获取previewimg
                    if (Regex.IsMatch(mediaDiv, "data-previewurl=\"([^\"]+)"))
                    {
                        previewimg = Regex.Match(mediaDiv, "data-previewurl=\"([^\"]+)").Groups[1].Value;
                    }
                    string imgDiv = "<img src=\"" + previewimg + "\" width=\"560\" height=\"315\" />";
                    // The placeholder shows the preview image at 560 by 315, with a gray layer of
                    // the same size and 70% opacity on top that holds a 50 by 50 icon from the
                    // application's editor theme folder. The layer is centred by left 50% and a
                    // margin of -280px, half of 560; the icon's top margin of 132.5px is (315 -
                    // 50) / 2, which centres it vertically.
                    string detailVideo = "<div class=\"detail-video\" id=\"" + id + "\" data-previewurl=\"" + previewimg + "\" style=\"position:relative;text-align:center;\">" + imgDiv + "<div style=\"width:560px;height:315px;position: absolute;top:0px;left:50%;margin-left:-280px;background:#7f7f7f;filter:alpha(opacity=70);\"><img src=\"" + AppUtility.ExecPath + "/kindeditor/themes/common/" + disPlayImg + "\" style=\"cursor:pointer;margin:132.5px 0px 0px 0px;\" width=\"50\" height=\"50\"></div></div>";
                    // Replace swaps every occurrence of the matched block's exact text.
                    detailContent = detailContent.Replace(mediaDiv, detailVideo);

                }

                // The preview window is modal and owned by the window containing this control.
                Preveiw window = new Preveiw(detailContent);
                window.Owner = Window.GetWindow(this);
                window.ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("预览模块为空。");
            }
        }
    }
}
