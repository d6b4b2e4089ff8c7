/*
 * Models the blocks of a product-details page: an abstract Template base with one subclass per
 * TemplateType, each able to render itself as an HTML fragment, clone itself, copy from another
 * block of the same type, and report a validation message. The notifying setters call
 * OnPropertyChanged, which raises PropertyChanged and then rebuilds Html from the subclass's
 * ConvertHtml, so Html follows each such edit. IsDisplayDefault starts true and is switched off by
 * the content setters of TemplateHtml, TemplateImage, TemplateMarketingCampaign and
 * TemplateSizeImage, which in turn re-derives the DisplayDefaultButton caption. ToJsonData
 * rebuilds a mixed list of blocks from a JSON array by reading each element's numeric Type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.DetailsTemplate;
using System.Drawing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
namespace JSON.GTA.DetailsTemplate
{
    /// <summary>
    /// Base for every details block; each subclass fixes its TemplateType through this constructor
    /// and supplies ConvertHtml, both Clone methods and Error.
    /// </summary>
    public abstract class Template : INotifyPropertyChanged
    {
        #region 事件


        /// <summary>
        /// Handlers are stored in the _propertyChanged field, which carries the NonSerialized
        /// attribute.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// 引发属性值变更的通知
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // After notifying, Html is rebuilt from ConvertHtml on every call, including a change
            // to Html itself. That inner change re-enters here once more, computes the same string
            // from unchanged state and stops at the Html setter's equality check, so the chain
            // ends after one extra pass.
            Html = ConvertHtml();
        }
        #endregion

        #region 字段
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Written only through Html, whose value OnPropertyChanged keeps in step with ConvertHtml.
        /// </summary>
        private string _html;
        private string _displayDefaultButton;
        private System.Drawing.Bitmap _displayBitmap;
        #endregion

        #region 属性
        /// <summary>
        /// Marks a block still showing its placeholder; JsonIgnore keeps this and the other UI-only
        /// properties out of the JSON form.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsDisplayDefault
        {
            get { return _isDisplayDefault; }
            set
            {
                if (_isDisplayDefault != value)
                {
                    _isDisplayDefault = value;
                    OnPropertyChanged("IsDisplayDefault");
                    // The caption is recomputed after the notification, so a listener reacting to
                    // IsDisplayDefault still sees the old DisplayDefaultButton text until the
                    // DisplayDefaultButton notification follows.
                    DisplayDefaultButton = DisplayDefaultButtonString(IsDisplayDefault);
                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string Html
        {
            get { return _html; }
            set
            {
                if (_html != value)
                {
                    _html = value;
                    // Raising Html here re-enters OnPropertyChanged, which calls ConvertHtml
                    // again; since the value now matches, that second assignment changes nothing.
                    OnPropertyChanged("Html");
                }
            }
        }


        [Newtonsoft.Json.JsonIgnore]
        public string DisplayDefaultButton
        {
            get { return _displayDefaultButton; }
            set
            {
                if (_displayDefaultButton != value)
                {
                    _displayDefaultButton = value;
                    OnPropertyChanged("DisplayDefaultButton");
                }
            }
        }

        /// <summary>
        /// Picks the button caption from Type and the passed flag, not from the property of the
        /// same name: prompt text while the block is still default, edit or replace text once
        /// content exists. Example: an Image block gives "请选择图片" for true and "更换图片" for false.
        /// </summary>
        public string DisplayDefaultButtonString(bool IsDisplayDefault)
        {
            string displayDefaultString = string.Empty;
            switch (Type)
            {
                case TemplateType.ProductAttribute:
                case TemplateType.MasterImage:
                case TemplateType.SpecificationsFigure:
                    // These three types ignore the flag and always say the block is generated
                    // automatically from the type's display name, looked up through
                    // DisplayHelper.GetDisplayName.
                    displayDefaultString = "根据" + DisplayHelper.GetDisplayName(Type) + "自动生成";
                    break;
                case TemplateType.MarketingCampaign:
                    if (IsDisplayDefault)
                        displayDefaultString = "请选择营销模块";
                    else
                        displayDefaultString = "更换营销模块";
                    break;
                case TemplateType.SizeImage:
                    if (IsDisplayDefault)
                        displayDefaultString = "请选择尺码模块";
                    else
                        displayDefaultString = "更换尺码模块";
                    break;
                case TemplateType.Html:
                    if (IsDisplayDefault)
                        displayDefaultString = "请输入富文本内容";
                    else
                        displayDefaultString = "编辑富文本";
                    break;
                case TemplateType.Text:
                    if (IsDisplayDefault)
                        displayDefaultString = "请输入文字内容";
                    else
                        displayDefaultString = "编辑文字内容";
                    break;
                case TemplateType.Image:
                    if (IsDisplayDefault)
                        displayDefaultString = "请选择图片";
                    else
                        displayDefaultString = "更换图片";
                    break;
                case TemplateType.TextImage:
                    if (IsDisplayDefault)
                        displayDefaultString = "请输入内容";
                    else
                        displayDefaultString = "编辑内容";
                    break;
                // Any other type leaves the caption empty.
                default:
                    break;
            }
            return displayDefaultString;
        }

        /// <summary>
        /// Holds a WPF element tied to the block; no code in this class reads or sets it, and it is
        /// left out of JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.Windows.FrameworkElement Element
        {
            get;
            set;
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// Starts true so a new block shows its prompt caption; the content setters of the editable
        /// subclasses set it to false.
        /// </summary>
        private bool _isDisplayDefault = true;

        /// <summary>
        /// Runs before the subclass constructor body. Assigning DisplayDefaultButton goes through
        /// OnPropertyChanged, which calls the subclass's ConvertHtml while the subclass fields
        /// still hold their defaults, so every ConvertHtml must cope with unset content.
        /// </summary>
        public Template(TemplateType type)
        {
            // Type is set first because both the default image and the caption are chosen from it.
            Type = type;
            DefaultImage = GetDefaultImage(type);
            DisplayDefaultButton = DisplayDefaultButtonString(IsDisplayDefault);
        }
        #endregion

        #region 模块

        /// <summary>
        /// 用于列表显示的图片
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.Drawing.Bitmap DisplayBitmap
        {
            // Changing the bitmap also triggers an Html rebuild through OnPropertyChanged, though
            // no ConvertHtml here reads the bitmap.
            get { return _displayBitmap; }
            set
            {
                if (_displayBitmap != value)
                {
                    _displayBitmap = value;
                    OnPropertyChanged("DisplayBitmap");
                }
            }
        }

        /// <summary>
        /// 默认占位符图片链接
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DefaultImage
        {
            // Holds one of the key strings returned by GetDefaultImage, chosen once from Type in
            // the constructor.
            get;
            private set;
        }

        /// <summary>
        /// 模块类型
        /// </summary>
        public TemplateType Type { get; private set; }
        #endregion

        #region 帮助
        /// <summary>
        /// 验证数据是否合法
        /// </summary>
        /// <returns>验证结果，错误消息</returns>
        public abstract string Error();

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public abstract Template Clone();
        /// <summary>
        /// 克隆
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public abstract void Clone(Template data);


        /// <summary>
        /// 转换为Html标签字符串
        /// </summary>
        /// <returns></returns>
        public abstract string ConvertHtml();
        /// <summary>
        /// json数据转换
        /// </summary>
        /// <returns></returns>
        public static List<Template> ToJsonData(string context)
        {
            // Null, empty or whitespace input returns an empty list without parsing.
            List<Template> templates = new List<Template>();
            if (!string.IsNullOrWhiteSpace(context))
            {
                // The input must be a JSON array; each element describes one block.
                Newtonsoft.Json.Linq.JArray jar = Newtonsoft.Json.Linq.JArray.Parse(context);
                foreach (var item in jar)
                {
                    Template template = null;
                    // The numeric Type of each element decides which subclass its JSON text is
                    // handed to through ToJsonData; for example an element whose Type is the value
                    // of TemplateType.Image becomes a TemplateImage.
                    switch ((TemplateType)item.Value<int>("Type"))
                    {
                        case TemplateType.ProductAttribute:
                            template = item.ToString().ToJsonData<TemplateProductAttribute>();
                            break;
                        case TemplateType.MarketingCampaign:
                            template = item.ToString().ToJsonData<TemplateMarketingCampaign>();
                            break;
                        case TemplateType.SizeImage:
                            template = item.ToString().ToJsonData<TemplateSizeImage>();
                            break;
                        case TemplateType.Html:
                            template = item.ToString().ToJsonData<TemplateHtml>();
                            break;
                        case TemplateType.Text:
                            template = item.ToString().ToJsonData<TemplateText>();
                            break;
                        case TemplateType.Image:
                            template = item.ToString().ToJsonData<TemplateImage>();
                            break;
                        case TemplateType.TextImage:
                            template = item.ToString().ToJsonData<TemplateTextImage>();
                            break;
                        case TemplateType.MasterImage:
                            template = item.ToString().ToJsonData<TemplateMasterImage>();
                            break;
                        case TemplateType.SpecificationsFigure:
                            template = item.ToString().ToJsonData<TemplateSpecificationsFigure>();
                            break;
                    }
                    // A Type value not matched above leaves template null, and that null is still
                    // added, so the list keeps one entry per array element, in array order.
                    templates.Add(template);
                }
            }
            return templates;
        }

        /// <summary>
        /// 返回默认图URL
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetDefaultImage(TemplateType type)
        {
            // Maps each type to its default-image key; Html and Text share one key, and a type not
            // listed returns an empty string.
            string DefaultImage = string.Empty;
            switch (type)
            {
                case TemplateType.ProductAttribute:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultImageProductAttribute";
                    break;
                case TemplateType.MarketingCampaign:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultImageMarketingCampaign";
                    break;
                case TemplateType.SizeImage:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultImageSizeImage";
                    break;
                case TemplateType.Html:
                case TemplateType.Text:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultText";
                    break;
                case TemplateType.Image:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultImage";
                    break;
                case TemplateType.TextImage:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultTextImage";
                    break;
                case TemplateType.MasterImage:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultMasterImage";
                    break;
                case TemplateType.SpecificationsFigure:
                    DefaultImage = "DetailsTemplate_DetailsTemplateDefaultSpecificationsFigure";
                    break;

            }
            return DefaultImage;
        }


        /// <summary>
        /// Shortens text for list labels: when content is longer than length it keeps the first
        /// length characters, turns CRLF pairs in that part into spaces and appends "...";
        /// otherwise content comes back unchanged. Example: a 40-character string with length 30
        /// gives 30 characters plus "...".
        /// </summary>
        public string GetLeft(string content, int length)
        {
            // For null content the lifted comparison null > length is false, so null is returned.
            if (content?.Length > length)
                return content.Substring(0, length).Replace("\r\n", " ") + "...";
            else
                return content;
        }
        #endregion
    }
    /// <summary>
    /// DetailsTemple富文本模块
    /// </summary>
    public class TemplateHtml : Template
    {
        #region 字段
        /// <summary>
        /// Raw HTML entered by the user; ConvertHtml returns it unchanged.
        /// </summary>
        private string _content;
        #endregion

        #region 构造函数
        public TemplateHtml() : base(TemplateType.Html)
        {

        }
        #endregion

        #region 属性

        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    OnPropertyChanged("Content");

                    // Any real change of Content, even to an empty string, marks the block as no
                    // longer default; this runs after the notification above has rebuilt Html.
                    IsDisplayDefault = false;
                }
            }
        }
        #endregion


        public override string ToString()
        {
            // Shows at most the first 30 characters of Content after the label.
            return "富文本模块:" + GetLeft(Content, 30);
        }

        public override Template Clone()
        {
            // Setting Content in the initializer also sets IsDisplayDefault false on the copy
            // whenever the source Content is not null.
            return new TemplateHtml
            {
                Content = Content,
            };
        }

        public override string ConvertHtml()
        {
            // Content is emitted as is, with no encoding; null Content gives a null Html.
            return Content;
        }

        public override void Clone(Template data)
        {
            // Blocks are matched by Type and then cast; a block of another type throws with a
            // message saying the returned type is wrong.
            if (data.Type == Type)
            {
                var p = data as TemplateHtml;
                Content = p.Content;
            }
            else
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // Whitespace-only content counts as empty; an empty string result means the block is
            // valid.
            if (!string.IsNullOrWhiteSpace(Content)) return string.Empty;
            return "富文本不允许为空";
        }
    }
    /// <summary>
    /// DetailsTemple图片模块
    /// </summary>
    public class TemplateImage : Template
    {
        #region 字段
        /// <summary>
        /// Images of the block in display order; null until set.
        /// </summary>
        private TemplateImageItem[] _imageUrls;
        /// <summary>
        /// Block-wide margin flag; ConvertHtml reads this one, not the per-item IsHasMargin on
        /// TemplateImageItem.
        /// </summary>
        private bool _isHasMargin;
        #endregion

        #region 构造函数
        public TemplateImage() : base(TemplateType.Image)
        {

        }
        #endregion

        #region 属性
        public TemplateImageItem[] ImageUrls
        {
            get { return _imageUrls; }
            set
            {
                if (_imageUrls != value)
                {
                    _imageUrls = value;
                    OnPropertyChanged("ImageUrls");
                    // Replacing the array marks the block as non-default. This class does not
                    // listen to the items, so editing an item inside the array does not rebuild
                    // Html; only a new array reference or another property change does.
                    IsDisplayDefault = false;
                }
            }
        }

        public bool IsHasMargin
        {
            get { return _isHasMargin; }
            set
            {
                if (_isHasMargin != value)
                {
                    _isHasMargin = value;
                    OnPropertyChanged("IsHasMargin");
                }
            }
        }
        #endregion

        public override string ToString()
        {
            // ImageUrls?.Length is null for a null array, which string.Format prints as empty
            // text.
            return string.Format("图片模块:共{0}张图片", ImageUrls?.Length);
        }

        public override Template Clone()
        {
            // Each item is cloned, so editing the copy's items leaves the source's items
            // untouched; a null source array stays null, and the copy then keeps IsDisplayDefault
            // true.
            return new TemplateImage
            {
                ImageUrls = ImageUrls?.Select(i => i.Clone()).ToArray(),
                IsHasMargin = this.IsHasMargin
            };
        }

        public override string ConvertHtml()
        {
            // Builds one div holding every image in order. Example: two items, the first with
            // TargetUrl "a" and the margin off, give the div, an a tag wrapping the first img,
            // then the second img alone, then the closing div.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat(@"<div class=""detailmodule_image"">");
            // Items are written only when ImageUrls passes IsEmptyAndGreaterThanZero; otherwise
            // the div is empty.
            if (ImageUrls.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ImageUrls)
                {
                    // A link is opened only for a non-whitespace TargetUrl, and the same test
                    // below closes it, so the a tags always pair.
                    if (!string.IsNullOrWhiteSpace(item.TargetUrl))
                    {
                        try
                        {
                            sb.Append(string.Format(@"<a href=""{0}"" target=""_self"">", item.TargetUrl));
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    // With IsHasMargin set, every image in the block gets a 20px bottom margin.
                    if (IsHasMargin)
                    {
                        sb.AppendFormat(@"<img class=""detail-desc-decorate-image"" src=""{0}"" style=""margin-bottom:20px;""  />", item.ImgUrl);
                    }
                    else
                    {
                        sb.AppendFormat(@"<img class=""detail-desc-decorate-image"" src=""{0}"" />", item.ImgUrl);
                    }
                    if (!string.IsNullOrWhiteSpace(item.TargetUrl))
                    { 
                        sb.AppendFormat(@"</a>"); 
                    }
                }
            }
            sb.AppendFormat(@"</div>");
            return sb.ToString();
        }

        public override void Clone(Template data)
        {
            if (data.Type == Type)
            {
                var p = data as TemplateImage;
                // The margin is copied before the array, so the Html rebuilt when ImageUrls
                // changes already uses the new margin.
                IsHasMargin = p.IsHasMargin;
                // Items are cloned as in Clone(), so the two blocks never share TemplateImageItem
                // instances.
                ImageUrls = p.ImageUrls?.Select(i => i.Clone()).ToArray();
            }
            else
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // Valid only when the array passes IsEmptyAndGreaterThanZero; otherwise the
            // empty-image message is returned.
            if (ImageUrls.IsEmptyAndGreaterThanZero())
                return string.Empty;
            return "图片模块：图片为空";
        }
    }
    /// <summary>
    /// DetailsTemple图片模块中的图片项
    /// </summary>
    public class TemplateImageItem : INotifyPropertyChanged
    {
        #region 事件

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// 引发属性值变更的通知
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                // Unlike Template.OnPropertyChanged, this only raises the event; an item has no
                // Html of its own to rebuild.
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 字段
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private string _imgUrl;
        /// <summary>
        /// Width and Height are stored and cloned but not read by TemplateImage.ConvertHtml.
        /// </summary>
        private int _width;
        private int _height;
        /// <summary>
        /// Per-item margin flag, copied by Clone; TemplateImage.ConvertHtml uses the block's own
        /// flag instead.
        /// </summary>
        private bool _isHasMargin;
        private string _targetUrl;
        #endregion

        #region 方法
        #endregion

        #region 属性
        public string ImgUrl
        {
            get { return _imgUrl; }
            set
            {
                if (_imgUrl != value)
                {
                    _imgUrl = value;
                    OnPropertyChanged("ImgUrl");
                }
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        public bool IsHasMargin
        {
            get { return _isHasMargin; }
            set
            {
                if (_isHasMargin != value)
                {
                    _isHasMargin = value;
                    OnPropertyChanged("IsHasMargin");
                }
            }
        }

        public string TargetUrl
        {
            get { return _targetUrl; }
            set
            {
                if (_targetUrl != value)
                {
                    _targetUrl = value;
                    OnPropertyChanged("TargetUrl");
                    // HasTargetUrl is derived from TargetUrl and has no setter, so its change
                    // notice is raised here with each TargetUrl change.
                    OnPropertyChanged("HasTargetUrl");
                }
            }
        }

        public bool HasTargetUrl
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TargetUrl);
            }
        }
        #endregion

        /// <summary>
        /// Copies all five stored values into a new item; handlers are not carried over because the
        /// event field is not copied.
        /// </summary>
        public TemplateImageItem Clone()
        {
            return new TemplateImageItem
            {
                ImgUrl = ImgUrl,
                Height = Height,
                Width = Width,
                TargetUrl = TargetUrl,
                IsHasMargin = IsHasMargin
            };
        }

        public TemplateImageItem()
        {
        }
    }
    /// <summary>
    /// DetailsTemple营销模块
    /// </summary>
    public class TemplateMarketingCampaign : Template
    {
        #region 字段
        /// <summary>
        /// Name shown by ToString only; it does not affect Html or validation.
        /// </summary>
        private string _moduleName;
        /// <summary>
        /// HTML of the chosen marketing block, returned as is by ConvertHtml.
        /// </summary>
        private string _contents;
        #endregion

        #region 构造函数
        public TemplateMarketingCampaign() : base(TemplateType.MarketingCampaign)
        {

        }
        #endregion

        #region 属性
        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                if (_moduleName != value)
                {
                    _moduleName = value;
                    OnPropertyChanged("ModuleName");
                }
            }
        }

        public string Contents
        {
            get { return _contents; }
            set
            {
                if (_contents != value)
                {
                    _contents = value;
                    OnPropertyChanged("Contents");
                    // Only a Contents change switches the block off default; changing ModuleName
                    // alone keeps the "choose" caption.
                    IsDisplayDefault = false;
                }
            }
        }
        #endregion
        public override string ToString()
        {
            return "营销模块:" + ModuleName;
        }

        public override Template Clone()
        {
            // Contents is set first on the copy, then ModuleName; each real change rebuilds the
            // copy's Html.
            return new TemplateMarketingCampaign
            {
                Contents = this.Contents,
                ModuleName = this.ModuleName,
            };
        }

        public override string ConvertHtml()
        {
            return Contents;
        }

        public override void Clone(Template data)
        {
            if (data.Type == Type)
            {
                var p = data as TemplateMarketingCampaign;
                Contents = p.Contents;
                ModuleName = p.ModuleName;
            }
            else
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // Whitespace Contents is invalid; ModuleName is not checked.
            if (!string.IsNullOrWhiteSpace(Contents)) return string.Empty;
            return "营销模块：模块为空";
        }
    }
    /// <summary>
    /// 主图模块
    /// </summary>
    public class TemplateMasterImage : Template
    {
        #region 构造函数
        public TemplateMasterImage() : base(TemplateType.MasterImage)
        {
        }
        #endregion
        #region 属性
        #endregion
        public override Template Clone()
        {
            // The block has no state, so a clone is simply a new instance.
            return new TemplateMasterImage();
        }

        public override string ConvertHtml()
        {
            // Always renders the fixed master-image placeholder at 950px wide; nothing in the
            // block changes the output.
            return string.Format(@"<img class=""detail-desc-decorate-image"" src=""{0}"" style=""margin-bottom:20px;width:950px;""  />", "http://images.example/Data/Images/DetailsTemplateDefaultMasterImage.png");
        }

        public override string ToString()
        {
            return "主图模块";
        }

        public override void Clone(Template data)
        {
            // Only checks the type; there is no content to copy.
            if (data.Type != Type)
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // Always valid.
            return string.Empty;
        }
    }
    /// <summary>
    /// 产品属性模块
    /// </summary>
    public class TemplateProductAttribute : Template
    {
        #region 构造函数
        public TemplateProductAttribute() : base(TemplateType.ProductAttribute)
        {
        }
        #endregion
        #region 属性
        #endregion
        public override Template Clone()
        {
            // No state to copy, so a new instance is a full clone.
            return new TemplateProductAttribute();
        }

        public override string ConvertHtml()
        {
            // Always renders the fixed product-attribute placeholder at 950px wide.
            return string.Format(@"<img class=""detail-desc-decorate-image"" src=""{0}"" style=""margin-bottom:20px;width:950px;""  />", "http://images.example/Data/Images/DetailsTemplateDefaultImageProductAttribute.png");
        }

        public override string ToString()
        {
            return "产品属性模块";
        }

        public override void Clone(Template data)
        {
            // Only checks the type; there is no content to copy.
            if (data.Type != Type)
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // Always valid.
            return string.Empty;
        }
    }
    /// <summary>
    /// DetailsTemplate尺寸图模块
    /// </summary>
    public class TemplateSizeImage : Template
    {
        #region 字段
        /// <summary>
        /// URL of the size-chart image placed in the rendered img tag.
        /// </summary>
        private string _ImageUrl;
        #endregion

        #region 构造函数
        public TemplateSizeImage() : base(TemplateType.SizeImage)
        {

        }
        #endregion

        #region 属性

        public string ImageUrl
        {
            get { return _ImageUrl; }
            set
            {
                if (_ImageUrl != value)
                {
                    _ImageUrl = value;
                    OnPropertyChanged("ImageUrl");

                    // A new URL marks the block non-default after Html has been rebuilt.
                    IsDisplayDefault = false;
                }
            }
        }
        #endregion

        public override string ToString()
        {
            return "尺码表模块";
        }

        public override string ConvertHtml()
        {
            // A null ImageUrl is formatted as an empty src attribute.
            return string.Format(@"<img class=""detail-desc-decorate-image"" src=""{0}"" style=""margin-bottom:20px;""  />", ImageUrl);
        }

        public override Template Clone()
        {
            return new TemplateSizeImage
            {
                ImageUrl = ImageUrl
            };
        }

        public override void Clone(Template data)
        {
            if (data.Type == Type)
            {
                var p = data as TemplateSizeImage;
                // Assigning through the setter rebuilds Html and switches off the default caption
                // when the URL differs.
                ImageUrl = p.ImageUrl;
            }
            else
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // A whitespace URL is invalid.
            if (!string.IsNullOrWhiteSpace(ImageUrl)) return string.Empty;
            return "尺码表模块：尺码图片为空";
        }
    }
    /// <summary>
    /// 规格图模块
    /// </summary>
    public class TemplateSpecificationsFigure : Template
    {
        #region 构造函数
        public TemplateSpecificationsFigure() : base(TemplateType.SpecificationsFigure)
        {
        }
        #endregion
        #region 属性
        #endregion
        public override Template Clone()
        {
            // No state to copy, so a new instance is a full clone.
            return new TemplateSpecificationsFigure();
        }

        /// <summary>
        /// Always renders the fixed specifications-figure placeholder image at 950px width.
        /// </summary>
        public override string ConvertHtml()
        {
            return string.Format(@"<img class=""detail-desc-decorate-image"" src=""{0}"" style=""margin-bottom:20px;width:950px;""  />", "http://images.example/Data/Images/DetailsTemplateDefaultSpecificationsFigure.png");
        }

        public override string ToString()
        {
            return "规格图模块";
        }

        public override void Clone(Template data)
        {
            // Only checks the type; there is no content to copy.
            if (data.Type != Type)
                throw new Exception("返回类型错误");
        }

        public override string Error()
        {
            // Always valid.
            return string.Empty;
        }
    }
}
