/*
 * Edits a text module's title and text and, on accept, builds a new ProductDetailNewForText
 * instead of changing the one passed in. The incoming module, or an empty one when the detail is
 * of another type, is kept as _source so that its title and content styles carry over.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Ali.Views.ProductDetailsNew
{
    /// <summary>
    /// Edits a text module of a detail: its title and text; the styles stay those of the module edited.
    /// </summary>
    public class DeatilForText : InputWindowBase
    {
        private readonly ProductDetailNewForText _source;
        private readonly System.Windows.Controls.TextBox _title;
        private readonly System.Windows.Controls.TextBox _content;

        public DeatilForText(ProductDetailNew detail) : base("文字模块")
        {
            _source = detail as ProductDetailNewForText ?? new ProductDetailNewForText();
            _title = AddTextBox("标题：", _source.ContentTitle, false);
            _content = AddTextBox("文字：", _source.Content, true);
            AddButtons();
        }

        public ProductDetailNewForText DeatilText { get; private set; }

        protected override bool Accept()
        {
            // Either field alone is enough; input is refused only when both are blank or
            // whitespace.
            if (string.IsNullOrWhiteSpace(_title.Text) && string.IsNullOrWhiteSpace(_content.Text))
            {
                MessageBoxHelper.ShowMessage("请输入标题或文字");
                return false;
            }
            // DeatilText stays null until an accept passes this check, and the module that was
            // passed in is never modified.
            DeatilText = new ProductDetailNewForText
            {
                ContentTitle = _title.Text,
                Content = _content.Text,
                TitleStyle = _source.TitleStyle,
                ContentStyle = _source.ContentStyle
            };
            return true;
        }
    }
}
