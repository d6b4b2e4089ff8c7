/*
 * Text module of a product detail page: a title and body text, each with an optional
 * ProdocutDetailNewStyle, rendered to an HTML fragment by ConvertHtml. Every setter notifies
 * listeners and clears IsDisplayDefault when the value really changes, so any edit marks the
 * module as no longer showing its default state. Clone() builds an independent copy with cloned
 * styles, and Clone(Template) overwrites this instance from another text module. Error supplies
 * the validation message, which is empty when the module is acceptable.
 */
using GTA.AliTranslate.Models;
using System;
using System.Text;

namespace JSON.GTA.DetailsTemplate
{
    public class TemplateText : Template
    {
        public TemplateText()
            : base(TemplateType.Text)
        { }

        private string _contentTitle;

        public String ContentTitle
        {
            get { return _contentTitle; }
            set
            {
                if (_contentTitle != value)
                {
                    _contentTitle = value;
                    OnPropertyChanged("ContentTitle");
                    IsDisplayDefault = false;
                }
            }
        }

        private string _content;

        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    OnPropertyChanged("Content");
                    IsDisplayDefault = false;
                }
            }
        }

        private ProdocutDetailNewStyle _titleStyle;

        /// <summary>
        /// 标题具体诉求
        /// </summary>
        public ProdocutDetailNewStyle TitleStyle
        {
            get { return _titleStyle; }
            set
            {
                if (_titleStyle != value)
                {
                    _titleStyle = value;
                    OnPropertyChanged("TitleStyle");
                    IsDisplayDefault = false;
                }
            }
        }

        private ProdocutDetailNewStyle _contentStyle;

        /// <summary>
        /// 正文具体诉求
        /// </summary>
        public ProdocutDetailNewStyle ContentStyle
        {
            get { return _contentStyle; }
            set
            {
                if (_contentStyle != value)
                {
                    _contentStyle = value;
                    OnPropertyChanged("ContentStyle");
                    IsDisplayDefault = false;
                }
            }
        }

        public override string ConvertHtml()
        {
            // Each missing style or style value falls back to a fixed default: black, left, normal
            // weight and 20px. A set font size is written as the underlying integer of its
            // FontSizeType value, followed by px.
            var titleColor = this.TitleStyle?.Color ?? "#000000";

            var titleAlign = this.TitleStyle?.Align != null ? this.TitleStyle.Align.ToString() : "left";


            var titleFontweight = (this.TitleStyle?.FontWeight != null) ? this.TitleStyle.FontWeight.ToString() : "normal";


            var titleFont = this.TitleStyle?.FontSize != null ? (int)this.TitleStyle.FontSize.Value : 20;

            var contentColor = this.ContentStyle?.Color ?? "#000000";

            var contentAlign = this.ContentStyle?.Align != null ? this.ContentStyle.Align.ToString() : "left";


            var contentFontweight = (this.ContentStyle?.FontWeight != null) ? this.ContentStyle.FontWeight.ToString() : "normal";


            var contentFont = (this.ContentStyle?.FontSize != null) ? (int)this.ContentStyle.FontSize.Value : 20;


            StringBuilder html = new StringBuilder();


            html.AppendFormat(@"<div class=""detailmodule_text"">");

            // The title paragraph is written even when only the body was filled, and the title
            // text passes through HtmlConvert before it goes into the markup.
            html.Append($@"<p class=""detail-desc-decorate-title"" style=""color:{titleColor};text-align:{titleAlign};font-size:{titleFont}px;font-weight:{titleFontweight};margin-bottom:12px;white-space:pre-wrap;word-wrap:break-word;text-overflow:ellipsis;"">{this.ContentTitle.HtmlConvert()}");

            html.AppendFormat("</p>");

            // Body text is split on both '\r' and '\n', so a Windows line break yields an empty
            // piece between the two characters: "a\r\nb" becomes "a", "" and "b", giving three
            // paragraphs. Paragraphs are written only when Content is set and the split result
            // passes IsEmptyAndGreaterThanZero.
            if (this.Content?.HtmlConvert()?.Split(new[] { '\r', '\n' }).IsEmptyAndGreaterThanZero() == true)
            {
                foreach (var text in this.Content.HtmlConvert().Split(new[] { '\r', '\n' }))
                {
                    html.Append($@"<p class=""detail-desc-decorate-content"" style=""color:{contentColor};text-align:{contentAlign};font-size:{contentFont}px;font-weight:{contentFontweight};margin-bottom:2px;white-space:pre-wrap;word-wrap:break-word;text-overflow:ellipsis;"">{text}");

                    html.AppendFormat("</p>");
                }

            }

            html.AppendFormat("</div>");

            return html.ToString();
        }

        public override string ToString()
        {
            // Summary text shows the title plus the body as cut by the inherited GetLeft with
            // length 30.
            return $"文本模块：标题为{this.ContentTitle},正文为{GetLeft(this.Content, 30)}。";
        }

        public override Template Clone()
        {
            // The styles are cloned, so later style edits on the copy do not affect this module.
            return new TemplateText { Content = this.Content, ContentTitle = this.ContentTitle, TitleStyle = this.TitleStyle?.Clone(), ContentStyle = this.ContentStyle?.Clone() };
        }

        public override void Clone(Template data)
        {
            // Only the same TemplateType is accepted and any other type throws. Unlike Clone(),
            // the style objects are assigned by reference here, so afterwards both modules share
            // the same style instances.
            if (data.Type == this.Type) //如果类型等于才进行属性值copy
            {
                var text = data as TemplateText;
                this.Content = text.Content;
                this.ContentTitle = text.ContentTitle;
                this.TitleStyle = text.TitleStyle;
                this.ContentStyle = text.ContentStyle;
            }
            else
            {
                throw new Exception("返回类型错误");
            }
        }

        public override string Error()
        {
            // Validation fails only when both title and body are null, empty or whitespace; an
            // empty return string means no error.
            if (string.IsNullOrWhiteSpace(this.Content) && string.IsNullOrWhiteSpace(this.ContentTitle))
            {
                return "文本不允许为空";//验证
            }
            return string.Empty;
        }
    }
}
