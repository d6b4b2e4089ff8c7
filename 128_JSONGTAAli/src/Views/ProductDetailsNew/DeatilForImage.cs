/*
 * Loads a module's image addresses into a one-per-line text box, adds title and text boxes when
 * withText is set, and adds a margin check box. The two image buttons raise SelectImage for local
 * or online pictures and merge the answer into the box, so the event handler decides where the
 * addresses come from. Accept turns the lines back into MobileDetailForImageItem entries and fills
 * the result properties, which hold nothing until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Views.ProductDetailsNew
{
    /// <summary>
    /// Edits an image module of a detail, or with text a text-image module: its image addresses (one a line,
    /// added from the computer or online through SelectImage), its title and text, and its margin.
    /// </summary>
    public class DeatilForImage : InputWindowBase
    {
        private readonly TextBox _images;
        private readonly TextBox _title;
        private readonly TextBox _content;
        private readonly CheckBox _margin;

        public DeatilForImage(ProductDetailNew detail, bool withText) : base(withText ? "图文模块" : "图片模块")
        {
            var image = detail as ProductDetailNewForImge;
            var textImage = detail as ProductDetailNewFroTextImage;
            // The detail may be an image module, a text-image module or neither; the first match
            // supplies the images, and neither gives an empty box.
            var items = image?.Images ?? textImage?.Images ?? new MobileDetailForImageItem[0];
            _images = AddTextBox("图片（每行一张）：", string.Join(Environment.NewLine, items.Select(i => i.ImgUrl)), true);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 6) };
            buttons.Children.Add(ImageButton("本地图片", SelectImageType.Local));
            buttons.Children.Add(ImageButton("在线图片", SelectImageType.Online));
            Panel.Children.Add(buttons);
            // Without text, the title and content boxes stay null, so Accept also leaves
            // ContentTitle and Contents null.
            if (withText)
            {
                _title = AddTextBox("标题：", textImage?.ContentTitle, false);
                _content = AddTextBox("文字：", textImage?.Content, true);
            }
            // The margin uses the same fallback order as the images and starts unticked when the
            // detail is neither module type.
            _margin = new CheckBox { Content = "图片间留白", IsChecked = image?.IsHasMargin ?? textImage?.IsHasMargin ?? false, Margin = new Thickness(0, 0, 0, 6) };
            Panel.Children.Add(_margin);
            AddButtons();
        }

        public event EventHandler<SelectImageEventArgs> SelectImage;

        public IEnumerable<MobileDetailForImageItem> Images { get; private set; }

        public string ContentTitle { get; private set; }

        public string Contents { get; private set; }

        public bool IsHasMargin { get; private set; }

        private Button ImageButton(string text, SelectImageType type)
        {
            var button = new Button { Content = text, Margin = new Thickness(0, 0, 6, 0), MinWidth = 70 };
            button.Click += (s, e) =>
            {
                var args = new SelectImageEventArgs(AppContext.CurrentShop, type);
                SelectImage?.Invoke(this, args);
                // Existing lines go through Lines before the new addresses are appended, so blank
                // lines typed into the box disappear on each pick; a cancelled pick leaves the box
                // unchanged.
                if (!args.Cancel && args.Images != null)
                    _images.Text = string.Join(Environment.NewLine, Lines(_images.Text).Concat(args.Images));
            };
            return button;
        }

        private static IEnumerable<string> Lines(string text)
        {
            // Splitting on both CR and LF and dropping empty entries handles either kind of line
            // end; e.g. "a", a blank line and "  b " give just "a" and "b".
            return text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).Where(l => l.Length > 0);
        }

        protected override bool Accept()
        {
            // New items are built with only ImgUrl set, so any other property the original items
            // carried is not copied over.
            Images = Lines(_images.Text).Select(url => new MobileDetailForImageItem { ImgUrl = url }).ToList();
            ContentTitle = _title?.Text;
            Contents = _content?.Text;
            IsHasMargin = _margin.IsChecked == true;
            return true;
        }
    }
}
