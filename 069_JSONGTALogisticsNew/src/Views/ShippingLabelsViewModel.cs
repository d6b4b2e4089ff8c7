/*
 * Backs the window that edits one shipping label template. It holds the name, margins, font size,
 * rotation and label text, checks them through IDataErrorInfo, and saves them as a PrintStamp
 * through LogisticsBLL. The label text and the ticked fields stay in step in both directions:
 * SetLabel builds ContentText from SelectPrintFields, and every change to ContentText re-ticks
 * FieldItems by parsing the bracketed field names back out of the text. Changes to the margins or
 * the rotation also raise SiteChangedHandler, so listeners can move the label on screen. The
 * constructor must fill PrintItems before it copies a template, because setting ContentText
 * already parses into those items.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model.Print;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.LogisticsNew.Views
{
    public class ShippingLabelsViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Marked NonSerialized so event subscribers are left out of binary serialization. The
        /// event below uses explicit add and remove so the attribute can sit on a plain field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 属性

        /// <summary>
        /// Created in the constructor and used only by Save.
        /// </summary>
        LogisticsBLL LogisticsBLL { get; set; }

        private bool _isWaiting = false;

        /// <summary>
        /// Input for SetLabel. It is separate from the IsSelect flags on FieldItems, which only
        /// text parsing updates.
        /// </summary>
        private List<PrintInfoEnum> _selectPrintFields = new List<PrintInfoEnum>();//需要打印的字段

        public List<PrintInfoEnum> SelectPrintFields
        {
            get { return _selectPrintFields; }
            set
            {
                // Compares references, so only assigning a new list raises the notification;
                // adding to or removing from the current list does not.
                if (_selectPrintFields != value)
                {
                    _selectPrintFields = value;
                    OnPropertyChanged("SelectPrintFields");
                }
            }
        }

        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;
        /// <summary>
        /// 等待提示信息
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        #region 名称

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        #endregion

        #region 旋转角度

        /// <summary>
        /// Keys are the rotation in degrees as text, for the int held in SelectedRotate. A new
        /// dictionary is built on every read.
        /// </summary>
        public Dictionary<string, string> RotateItems
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { "0", "不旋转"},
                    { "90", "90°"},
                    { "180", "180°"},
                    { "270", "270°"},
                };
            }
        }

        private int _selectedRotate;

        public int SelectedRotate
        {
            get { return _selectedRotate; }
            set
            {
                if (_selectedRotate != value)
                {
                    _selectedRotate = value;
                    OnPropertyChanged("SelectedRotate");
                    // A rotation change counts as a position change, so position listeners are
                    // notified with null event args.
                    OnSiteChangedHandler(null);
                }
            }
        }
        #endregion

        #region 字体大小

        /// <summary>
        /// The default of 8 is one of the entries in FontSizes.
        /// </summary>
        private int _fontSize = 8;

        public int[] FontSizes
        {
            get
            {
                // A new array is built on every read; the sizes run from 5 to 18.
                return new int[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 };

            }
        }

        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    OnPropertyChanged("FontSize");
                }
            }
        }

        #endregion
        #region 字段
        /// <summary>
        /// The constructor fills this with one group, ShippingInfo, holding one FieldItem per
        /// ProductInfo entry.
        /// </summary>
        public List<PrintItemsConfig> PrintItems { get; private set; }

        /// <summary>The fields the window offers to tick, of every group.</summary>
        public List<FieldItem> FieldItems { get { return PrintItems.SelectMany(s => s.InfoEnums).ToList(); } }


        /// <summary>
        /// These are the only five fields that GetEnum recognises and SetLabel can write.
        /// </summary>
        public PrintInfoEnum[] ProductInfo
        {
            get { return new[] { PrintInfoEnum.ShopName, PrintInfoEnum.ProSku, PrintInfoEnum.ProSpecification, PrintInfoEnum.ProQuantity, PrintInfoEnum.ProBuyerRemark }; }
        }
        #endregion
        /// <summary>
        /// Stays 0 when there is no template, and is passed unchanged to SaveStamp.
        /// </summary>
        public int SeqId { get; private set; }

        private string _contentText;
        /// <summary>
        /// 标签内容
        /// </summary>
        public string ContentText
        {
            get
            {
                return _contentText;
            }
            set
            {
                if (_contentText != value)
                {
                    _contentText = value;
                    OnPropertyChanged("ContentText");
                    // Re-parses on every change, so both typed text and SetLabel output update the
                    // ticks.
                    TextConverSelectItems(value);
                }
            }
        }

        private int _leftMargin;
        /// <summary>
        /// 左边距
        /// </summary>
        public int LeftMargin
        {
            get
            {
                return _leftMargin;

            }
            set
            {
                if (_leftMargin != value)
                {
                    _leftMargin = value;
                    OnPropertyChanged("LeftMargin");
                    // Margin changes notify position listeners in the same way as rotation.
                    OnSiteChangedHandler(null);
                }
            }
        }

        private int _topMargin;
        /// <summary>
        /// 上边距
        /// </summary>
        public int TopMargin
        {
            get
            {
                return _topMargin;
            }
            set
            {
                if (_topMargin != value)
                {
                    _topMargin = value;
                    OnPropertyChanged("TopMargin");
                    // Same notification as for the left margin.
                    OnSiteChangedHandler(null);
                }
            }
        }

        #endregion

        #region event
        /// <summary>
        /// 位置改变通知
        /// </summary>
        protected virtual void OnSiteChangedHandler(EventArgs e)
        {
            if (SiteChangedHandler != null)
            {
                SiteChangedHandler(this, e);
            }
        }
        public event EventHandler SiteChangedHandler;

        #endregion

        public ShippingLabelsViewModel(PrintStamp template)
        {

            LogisticsBLL = LogisticsBLL.CreateInstance();
            PrintItems = new List<PrintItemsConfig>();
            // Must run before the template is copied, because the ContentText setter walks
            // PrintItems.
            PrintItems.Add(new PrintItemsConfig() { FieldTypeEnum = PrintFieldTypeEnum.ShippingInfo, InfoEnums = ProductInfo.Select(s => new FieldItem() { Field = s }).ToList() });

            if (template != null)
            {
                // These setters raise their events, but nothing can subscribe yet while the object
                // is still being built.
                SeqId = template.SeqId;
                Name = template.Name;
                LeftMargin = template.LeftMargin;
                TopMargin = template.TopMargin;
                FontSize = template.FontSize;
                ContentText = template.Context;
                SelectedRotate = template.Rotate;
                // Needed when the setter did not fire. For example, a null Context equals the
                // field's default null, so no parse happened, and this call still clears every
                // tick.
                TextConverSelectItems(ContentText);
            }
        }
        /// <summary>
        /// 根据保存的模板内容关联选择的字段
        /// </summary>
        /// <param name="text"></param>
        public void TextConverSelectItems(string text)
        {
            // All ticks are cleared first, so fields removed from the text are unticked.
            foreach (PrintItemsConfig config in PrintItems)
            {
                foreach (var item in config.InfoEnums)
                {
                    item.IsSelect = false;
                }
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                // Captures the text between each pair of square brackets, without the brackets.
                // For example, "[A][B*C,D]" yields "A" and "B*C,D".
                MatchCollection matchCollection = Regex.Matches(text, @"(?is)(?<=\[)[^\]]+(?=\])");
                foreach (var item in matchCollection)
                {
                    // Splits on the same separators SetLabel writes: "B*C,D" becomes "B", "C" and
                    // "D". Spaces are kept, so " C" will not match a field.
                    string[] values = item.ToString().Split(',', '*');
                    foreach (string v in values)
                    {
                        // Names that are not field names return null and tick nothing, so other
                        // bracketed text is ignored.
                        var field = GetEnum(v);
                        if (field != null)
                        {
                            foreach (PrintItemsConfig config in PrintItems)
                            {
                                foreach (var f in config.InfoEnums)
                                {
                                    // The matching item is ticked in every group that holds the
                                    // field.
                                    if (f.Field == field.Value)
                                    {
                                        f.IsSelect = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private PrintInfoEnum? GetEnum(string name)
        {
            // Matches exactly and case-sensitively against the display name of each of the five
            // fields; anything else gives null.
            if (name == DisplayHelper.GetDisplayName(PrintInfoEnum.ShopName))
            {
                return PrintInfoEnum.ShopName;
            }
            else if (name == DisplayHelper.GetDisplayName(PrintInfoEnum.ProSku))
            {
                return PrintInfoEnum.ProSku;
            }
            else if (name == DisplayHelper.GetDisplayName(PrintInfoEnum.ProSpecification))
            {
                return PrintInfoEnum.ProSpecification;
            }
            else if (name == DisplayHelper.GetDisplayName(PrintInfoEnum.ProQuantity))
            {
                return PrintInfoEnum.ProQuantity;
            }
            else if (name == DisplayHelper.GetDisplayName(PrintInfoEnum.ProBuyerRemark))
            {
                return PrintInfoEnum.ProBuyerRemark;
            }

            return null;
        }

        /// <summary>
        /// 设置模板
        /// </summary>
        public void SetLabel()
        {
            // contexts collects top-level bracket groups; children collects the parts of the
            // second group.
            List<string> contexts = new List<string>();
            List<string> children = new List<string>();

            if (SelectPrintFields.Contains(PrintInfoEnum.ShopName))
            {
                // The shop name always gets its own bracket group, placed first.
                contexts.Add(string.Format("[{0}]", DisplayHelper.GetDisplayName(PrintInfoEnum.ShopName)));
            }
            // When SKU and quantity are both chosen they become one part joined by "*", so the
            // text reads like "[Shop][SKU*Qty,Spec]", using the display names.
            if (SelectPrintFields.Contains(PrintInfoEnum.ProSku) && SelectPrintFields.Contains(PrintInfoEnum.ProQuantity))
            {
                children.Add(DisplayHelper.GetDisplayName(PrintInfoEnum.ProSku) + "*" + DisplayHelper.GetDisplayName(PrintInfoEnum.ProQuantity));
            }
            else
            {
                if (SelectPrintFields.Contains(PrintInfoEnum.ProSku))
                {
                    children.Add(DisplayHelper.GetDisplayName(PrintInfoEnum.ProSku));
                }
                if (SelectPrintFields.Contains(PrintInfoEnum.ProQuantity))
                {
                    children.Add(DisplayHelper.GetDisplayName(PrintInfoEnum.ProQuantity));
                }
            }
            // The order of parts is fixed (SKU or quantity, then specification, then remark),
            // whatever order the fields were selected in.
            if (SelectPrintFields.Contains(PrintInfoEnum.ProSpecification))
            {
                children.Add(DisplayHelper.GetDisplayName(PrintInfoEnum.ProSpecification));
            }
            if (SelectPrintFields.Contains(PrintInfoEnum.ProBuyerRemark))
            {
                children.Add(DisplayHelper.GetDisplayName(PrintInfoEnum.ProBuyerRemark) ?? "");
            }

            // With no parts there is no second group. If nothing at all is selected, ContentText
            // becomes empty, which the ContentText rule reports as an error.
            if (children.Any())
            {
                contexts.Add(string.Format("[{0}]", string.Join(",", children)));
            }
            ContentText = string.Join("", contexts);

        }

        /// <summary>
        /// Copies the current values into a new PrintStamp. No validation runs here, so callers
        /// must check the errors first.
        /// </summary>
        public bool Save()
        {
            PrintStamp stampt = new PrintStamp()
            {
                Name = Name,
                LeftMargin = LeftMargin,
                TopMargin = TopMargin,
                SeqId = SeqId,
                Context = ContentText,
                FontSize = FontSize,
                Rotate = SelectedRotate
            };

            return LogisticsBLL.SaveStamp(stampt);
        }

        #region IDataErrorInfo

        public string Error
        {
            get { return this.GetError(); }
        }

        public string this[string columnName]
        {
            get
            {
                // Only these four property names are checked; any other name returns an empty
                // string, meaning valid.
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrWhiteSpace(Name)) { return "请输入模板名称！"; }
                        // Blank names and names over 100 characters are rejected.
                        if (Name.Length > 100) { return "模板名称长度不能超过100"; }
                        break;
                    case "LeftMargin":
                        // Both margins are valid from 0 to 100 inclusive.
                        if (LeftMargin < 0 || LeftMargin > 100)
                        {
                            return "左边距离必须在0-100之间！";
                        }
                        break;

                    case "TopMargin":
                        if (TopMargin < 0 || TopMargin > 100)
                        {
                            return "上边距离必须在0-100之间！";
                        }
                        break;
                    case "ContentText":
                        if (string.IsNullOrWhiteSpace(ContentText)) { return "请输入要加打的内容"; }

                        break;
                }

                return string.Empty;
            }
        }
        #endregion
    }
}
