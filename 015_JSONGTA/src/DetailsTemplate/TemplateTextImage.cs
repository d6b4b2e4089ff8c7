/*
 * Image-and-text module of a product detail page: a title, a body and an ordered array of images,
 * each of which can link to a target URL. ConvertHtml renders it into an HTML fragment with fixed
 * inline styles. Setters notify listeners and clear IsDisplayDefault on real changes. Both Clone
 * overloads copy the image items through their own Clone, so a copy holds its own
 * TemplateImageItem objects. Error always reports no problem for this module.
 */
using GTA.AliTranslate.Models;
using System;
using System.Linq;
using System.Text;

namespace JSON.GTA.DetailsTemplate
{
    /// <summary>
    /// 图文
    /// </summary>
    public class TemplateTextImage : Template
    {
        public TemplateTextImage()
            : base(TemplateType.TextImage)
        { }

        private string _contentTitle;

        public string ContentTitle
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



        private TemplateImageItem[] _imageUrls;

        /// <summary>
        /// 图片地址
        /// </summary>
        public TemplateImageItem[] ImageUrls
        {
            get { return _imageUrls; }
            set
            {
                if (_imageUrls != value)
                {
                    _imageUrls = value;
                    OnPropertyChanged("ImageUrls");
                    IsDisplayDefault = false;
                }
            }
        }

        /// <summary>
        /// When true, every rendered image gets a 20px bottom margin.
        /// </summary>
        private bool _isHasMargin;

        public bool IsHasMargin
        {
            get { return _isHasMargin; }
            set
            {
                if (_isHasMargin != value)
                {
                    _isHasMargin = value;
                    OnPropertyChanged("IsHasMargin");
                    IsDisplayDefault = false;
                }
            }
        }

        public override string ToString()
        {
            return $"图文模块：标题为{this.ContentTitle},正文为{GetLeft(this.Content, 30)},共{this.ImageUrls?.Length}张图片。";
        }

        public override string ConvertHtml()
        {
            StringBuilder html = new StringBuilder();

            html.AppendFormat(@"<div class=""detailmodule_text_image"">");

            // Title and body use fixed colors and sizes here, unlike TemplateText, which reads
            // them from its styles; the body is written as one paragraph without splitting lines.
            html.AppendFormat(@"<p class=""detail-desc-decorate-title"" style=""color:#000000;line-height:28px;font-family:&quot;font-size:20px;font-weight:900;margin-bottom:12px;white-space:pre-wrap;word-wrap:break-word;text-overflow:ellipsis;"">{0}", this.ContentTitle.HtmlConvert());

            html.AppendFormat(@"</p>");


            html.AppendFormat(@"<p class=""detail-desc-decorate-content"" style=""color:#000000;line-height:20px;font-family:&quot;font-size:14px;font-weight:300;margin-bottom:12px;white-space:pre-wrap;word-wrap:break-word;text-overflow:ellipsis;"">{0}", this.Content.HtmlConvert());

            html.AppendFormat(@"</p>");



            // Images are written in array order, and only when ImageUrls passes
            // IsEmptyAndGreaterThanZero. An image with a non-blank TargetUrl is wrapped in a link
            // that opens in the same frame, and the closing tag is written under the same test so
            // each opened anchor is closed.
            if (this.ImageUrls.IsEmptyAndGreaterThanZero())
            {
                foreach (var image in this.ImageUrls)
                {
                    if (!String.IsNullOrWhiteSpace(image.TargetUrl))
                    {
                        html.AppendFormat($@"<a href=""{image.TargetUrl}"" target=""_self"">");
                    }

                    if (this.IsHasMargin)
                    {
                        html.AppendFormat(@"<img class=""detail-desc-decorate-image"" src=""{0}"" style=""margin-bottom:20px;""  />", image.ImgUrl);

                    }
                    else
                    {
                        html.AppendFormat(@"<img class=""detail-desc-decorate-image"" src=""{0}"" />", image.ImgUrl);


                    }
                    if (!String.IsNullOrWhiteSpace(image.TargetUrl))
                    {
                        html.AppendFormat("</a>");
                    }

                }


            }

            html.AppendFormat("</div>");

            return html.ToString();
        }

        public override Template Clone()
        {
            // Cloning each image item means editing an image in the copy leaves the original's
            // images untouched.
            return new TemplateTextImage { ContentTitle = this.ContentTitle, Content = this.Content, ImageUrls = this.ImageUrls?.Select(i => i.Clone()).ToArray(), IsHasMargin = this.IsHasMargin };
        }

        public override void Clone(Template data)
        {
            // Accepts only another text-image module and throws for any other type; unlike
            // TemplateText, the images are deep-copied here as well.
            if (data.Type == this.Type) //如果类型等于才进行属性值copy
            {
                var image = data as TemplateTextImage;
                this.ContentTitle = image.ContentTitle;
                this.Content = image.Content;
                this.ImageUrls = image.ImageUrls?.Select(i => i.Clone()).ToArray();
                this.IsHasMargin = image.IsHasMargin;
            }
            else
            {
                throw new Exception("返回类型错误");
            }
        }

        public override string Error()
        {
            // No validation rule applies to this module, so it returns the empty string, which
            // means valid.
            return string.Empty;
        }
    }
}
