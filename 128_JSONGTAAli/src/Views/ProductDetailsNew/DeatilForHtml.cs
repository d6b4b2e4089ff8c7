/*
 * Shows a rich-text module's Contents in a multi-line box and, on accept, hands the edited text
 * back as ContentText. The picture button does not pick images itself: it raises
 * SelectOnlineBankImage with an online request for the current shop, and whoever handles the event
 * fills in the chosen addresses.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Views.ProductDetailsNew
{
    /// <summary>
    /// Edits a rich-text (html) module of a detail; pictures from the image bank go in as img tags.
    /// </summary>
    public class DeatilForHtml : InputWindowBase
    {
        private readonly TextBox _html;

        public DeatilForHtml(ProductDetailNew detail) : base("富文本模块")
        {
            // A detail that is not a ProductDetailNewForHtml, or is null, passes null as the
            // starting text.
            _html = AddTextBox("HTML：", (detail as ProductDetailNewForHtml)?.Contents, true);
            var insert = new Button { Content = "插入图片", HorizontalAlignment = HorizontalAlignment.Left, MinWidth = 70 };
            insert.Click += (s, e) =>
            {
                var args = new SelectImageUriEventArgs(AppContext.CurrentShop, SelectImageType.Online);
                SelectOnlineBankImage?.Invoke(this, args);
                // A cancelled pick or a null list leaves the text alone; otherwise every chosen
                // address is wrapped in an img tag using its OriginalString and appended at the
                // end of the text, whatever the caret position.
                if (!args.Cancel && args.Images != null)
                    _html.Text += string.Concat(args.Images.Select(uri => "<img src=\"" + uri.OriginalString + "\"/>"));
            };
            Panel.Children.Add(insert);
            AddButtons();
        }

        public event EventHandler<SelectImageUriEventArgs> SelectOnlineBankImage;

        public string ContentText { get; private set; }

        protected override bool Accept()
        {
            ContentText = _html.Text;
            return true;
        }
    }
}
