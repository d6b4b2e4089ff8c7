/*
 * Edits a WatermarkPromotion in place. The constructor fills a style list fetched from
 * MarketingWatermarkApi and three text boxes from the promotion's fields. Accept validates the
 * input, writes it back into that same object and sends it to the server. A promotion whose Id is
 * above zero is updated and any other is saved as new. A failed call makes Accept return false.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.ControlLibrary.Watermark
{
    /// <summary>
    /// Adds or edits a marketing watermark (promotion badge) on the watermark server: its style,
    /// name, text and picture.
    /// </summary>
    public class AddMarketingWatermark : InputWindowBase
    {
        private readonly WatermarkPromotion _promotion;
        private readonly ComboBox _style;
        private readonly TextBox _name, _text, _image;

        public AddMarketingWatermark(OnlineShop shop, WatermarkPromotion promotion) : base(promotion == null ? "添加营销水印" : "编辑营销水印")
        {
            // A null promotion becomes a new one with Id 0, which later sends Accept down the Save
            // path rather than Update.
            _promotion = promotion ?? new WatermarkPromotion();
            var styles = new MarketingWatermarkApi().GetStyleList();
            _style = new ComboBox { DisplayMemberPath = "Name", SelectedValuePath = "Id", ItemsSource = styles, Margin = new Thickness(0, 0, 0, 6) };
            // The style is selected by Id through SelectedValuePath. If no style has this StyleId,
            // nothing is selected and Accept refuses until one is picked.
            _style.SelectedValue = _promotion.StyleId;
            Panel.Children.Add(new TextBlock { Text = "样式：" });
            Panel.Children.Add(_style);
            _name = AddTextBox("模板名称：", _promotion.TempName, false);
            _text = AddTextBox("文字内容：", _promotion.LogoTxt, false);
            _image = AddTextBox("主题图片（地址）：", _promotion.LogoImg, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            if (string.IsNullOrWhiteSpace(_name.Text) || _style.SelectedValue == null)
            {
                MessageBoxHelper.ShowMessage("请选择样式并填写模板名称！");
                return false;
            }
            // The caller's promotion object is changed here, before the server call, so a failed
            // save still leaves the edited values in it.
            _promotion.StyleId = (int)_style.SelectedValue;
            _promotion.TempName = _name.Text.Trim();
            _promotion.LogoTxt = _text.Text;
            _promotion.LogoImg = _image.Text.Trim();
            var api = new MarketingWatermarkApi();
            if (!(_promotion.Id > 0 ? api.Update(_promotion) : api.Save(_promotion)))
            {
                MessageBoxHelper.ShowMessage("保存失败！");
                return false;
            }
            return true;
        }
    }
}
