/*
 * Gathers the watermark dialogs. Tick-list pickers built on ChecklistWindow hand back ticked
 * images or picture kinds. Forms add or edit text watermark templates and a shop's default
 * watermark through WatermarkTemplateApi, a manager window lists templates, and a static check
 * asks for a default before watermarking. Pickers fill their result properties in Accept just
 * before the base check, so callers read Datas, SelectedItem or SelectTemplat once the dialog
 * returns. Saving the default calls the server and then reloads the shop's
 * WatermarkTemplateDefaultBLL instance, which BatchWatermarks, DefaultWatermarkSetting and
 * CheckIsSetting all read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.WatermarkTemplate;
using TemplateSetting = JSON.GTA.Utilities.WatermarkSetting;

namespace JSON.GTA.ControlLibrary.Watermark
{
    /// <summary>What a DownloadImages window is opened for; the versions' names for each stand side by side.</summary>
    public enum DownloadImagesType
    {
        Download = 0,
        /// <summary>
        /// Several names share one value, so a test against Download also matches 保存的图片 and
        /// SelectFloder. For example, a DownloadImages opened with SelectFloder still shows the
        /// save-as box.
        /// </summary>
        保存的图片 = Download,
        SelectFloder = Download,
        Editor = 1,
        编辑 = Editor,
        EditorProducts = Editor,
        Translate = 2,
        翻译 = Translate,
        /// <summary>
        /// PrettyPictures has no alias. A DownloadImages opened with it is neither Translate nor
        /// Editor, so it gets the 下载图片 title, and it is not Download, so it gets no save-as box.
        /// </summary>
        PrettyPictures = 3
    }

    /// <summary>A dialog that lists items with ticks; OK needs at least one ticked.</summary>
    public abstract class ChecklistWindow : InputWindowBase
    {
        /// <summary>
        /// Each box is paired with the item it stands for, kept in the order added, so Ticked
        /// returns items in that order.
        /// </summary>
        private readonly List<Tuple<CheckBox, object>> _checks = new List<Tuple<CheckBox, object>>();

        protected ChecklistWindow(string title) : base(title)
        {
        }

        protected void AddCheck(object item, string text)
        {
            // Every item starts ticked, so OK with no changes returns all items.
            var check = new CheckBox { Content = text, IsChecked = true, Margin = new Thickness(2) };
            _checks.Add(Tuple.Create(check, item));
            Panel.Children.Add(check);
        }

        protected IEnumerable<T> Ticked<T>()
        {
            // The query is lazy and reads the boxes only when enumerated, which is why subclasses
            // call ToArray inside Accept. T must be the type the items were added as, or the cast
            // fails.
            return _checks.Where(c => c.Item1.IsChecked == true).Select(c => (T)c.Item2);
        }

        protected override bool Accept()
        {
            // With no items added nothing can be ticked, so such a window can never be accepted.
            if (_checks.Any(c => c.Item1.IsChecked == true))
                return true;
            MessageBoxHelper.ShowMessage("请至少选择一项！");
            return false;
        }

        /// <summary>The account's watermark templates to choose from, the given one chosen.</summary>
        internal static ComboBox TemplateBox(int selectedId)
        {
            // A null answer from the server becomes an empty list, so the box is empty instead of
            // the call failing.
            var templates = new WatermarkTemplateApi().GetWatermarkSettings() ?? new List<TemplateSetting>();
            var box = new ComboBox { DisplayMemberPath = "TemplateName", Margin = new Thickness(0, 0, 0, 6), ItemsSource = templates };
            // An Id of 0, or one not in the list, leaves nothing selected because FirstOrDefault
            // gives null.
            box.SelectedItem = templates.FirstOrDefault(t => t.Id == selectedId);
            return box;
        }
    }

    /// <summary>Picks the main images to watermark; Datas holds the ticked ones.</summary>
    public class MainFigureAddWatermark : ChecklistWindow
    {
        public MainFigureAddWatermark(string[] images) : base("主图加水印")
        {
            // Blank and repeated addresses are dropped. For example, {"a", "", "a", "b"} gives two
            // boxes, a and b. A null array gives none, and OK then always fails.
            foreach (var url in (images ?? new string[0]).Where(u => !string.IsNullOrWhiteSpace(u)).Distinct())
                AddCheck(url, url);
            AddButtons();
        }

        public string[] Datas { get; private set; } = new string[0];

        protected override bool Accept()
        {
            // Datas is set even when base.Accept then refuses, so after a failed OK it holds an
            // empty array.
            Datas = Ticked<string>().ToArray();
            return base.Accept();
        }
    }

    /// <summary>Picks which pictures of the products to download, translate or edit, and whether to save them as copies.</summary>
    public class DownloadImages : ChecklistWindow
    {
        private readonly CheckBox _saveAs = new CheckBox { Content = "另存为（不覆盖原图）", Margin = new Thickness(2, 8, 2, 2) };
        private Button _ok, _cancel;

        /// <summary>
        /// Translate and Editor get their own titles; every other type falls through to 下载图片.
        /// </summary>
        public DownloadImages(DownLoadWatermark[] kinds, DownloadImagesType type) : base(type == DownloadImagesType.Translate ? "翻译图片" : type == DownloadImagesType.Editor ? "编辑图片" : "下载图片")
        {
            Type = type;
            foreach (var kind in kinds ?? new DownLoadWatermark[0])
                AddCheck(kind, kind.GetDisplayName());
            if (type == DownloadImagesType.Download)
                Panel.Children.Add(_saveAs);
            AddButtons();
            // These casts need AddButtons to have just added, as the panel's last child, a
            // StackPanel whose first two children are the OK and cancel buttons.
            var buttons = ((StackPanel)Panel.Children[Panel.Children.Count - 1]).Children;
            _ok = (Button)buttons[0];
            _cancel = (Button)buttons[1];
        }

        public DownloadImagesType Type { get; private set; }

        public DownLoadWatermark[] SelectedItem { get; private set; } = new DownLoadWatermark[0];

        public bool IsSaveAs => _saveAs.IsChecked == true;

        /// <summary>Sets the OK button's text.</summary>
        public void _DetermineConvert(string text)
        {
            _ok.Content = text;
        }

        /// <summary>Sets the cancel button's text.</summary>
        public void _CoveredProductMapConvert(string text)
        {
            _cancel.Content = text;
        }

        protected override bool Accept()
        {
            // The kinds are captured before the base check, so they match what was ticked when OK
            // was pressed.
            SelectedItem = Ticked<DownLoadWatermark>().ToArray();
            return base.Accept();
        }
    }

    /// <summary>Picks the pictures of the selected products to watermark and the template to use.</summary>
    public class BatchWatermarks : ChecklistWindow
    {
        private readonly ComboBox _template;

        public BatchWatermarks(OnlineShop shop, DownLoadWatermark[] kinds) : base("批量添加水印")
        {
            Panel.Children.Add(new TextBlock { Text = "水印模板：", Margin = new Thickness(0, 0, 0, 4) });
            // The shop's default template is preselected. With no default setting the Id is 0,
            // nothing is selected, and the user must pick one.
            _template = TemplateBox(WatermarkTemplateDefaultBLL.EnsureInstance(shop).Setting?.WatermarkTemplateId ?? 0);
            Panel.Children.Add(_template);
            foreach (var kind in kinds ?? new DownLoadWatermark[0])
                AddCheck(kind, kind.GetDisplayName());
            AddButtons();
        }

        public DownLoadWatermark[] SelectedItem { get; private set; } = new DownLoadWatermark[0];

        public WatermarlTemplat SelectTemplat { get; private set; }

        protected override bool Accept()
        {
            // The template check runs before the tick check, so a missing template is reported
            // first.
            var template = _template.SelectedItem as TemplateSetting;
            if (template == null)
            {
                MessageBoxHelper.ShowMessage("请选择水印模板！");
                return false;
            }
            // Only Id, name and creation time are carried over, and the type is always common,
            // whatever the stored setting holds.
            SelectTemplat = new WatermarlTemplat { Id = template.Id, TemplateName = template.TemplateName, WatermarkType = WatermarkType.common, CreateTime = template.CreateTime };
            SelectedItem = Ticked<DownLoadWatermark>().ToArray();
            return base.Accept();
        }
    }

    /// <summary>Adds a text watermark template on the watermark server, or edits one.</summary>
    public class AddWatermark : InputWindowBase
    {
        private readonly TemplateSetting _setting;
        private readonly Action _saved;
        private readonly TextBox _name, _text, _fontSize, _color, _opacity;
        /// <summary>
        /// Items are the enum's own values, so SelectedItem is a boxed WatermarkPosition that
        /// Accept casts straight back.
        /// </summary>
        private readonly ComboBox _position = new ComboBox { Margin = new Thickness(0, 0, 0, 6), ItemsSource = Enum.GetValues(typeof(WatermarkPosition)) };

        public AddWatermark(OnlineShop shop, TemplateSetting setting = null, Action saved = null) : base(setting == null ? "添加水印" : "编辑水印")
        {
            // A new template starts as white 24-point Arial at 0.6 opacity in the bottom-right
            // corner, with scale ratio 1.
            _setting = setting ?? new TemplateSetting { FontFamily = "Arial", FontSize = 24, FontColor = "#FFFFFF", Opacity = 0.6f, Position = WatermarkPosition.BottomRight, ScaleRatio = 1 };
            _saved = saved;
            _name = AddTextBox("模板名称：", _setting.TemplateName, false);
            _text = AddTextBox("水印文字：", _setting.DrawText, false);
            _fontSize = AddTextBox("字号：", _setting.FontSize.ToString(), false);
            _color = AddTextBox("颜色（#RRGGBB）：", _setting.FontColor, false);
            _opacity = AddTextBox("透明度（0-1）：", _setting.Opacity.ToString(), false);
            Panel.Children.Add(new TextBlock { Text = "位置：", Margin = new Thickness(0, 0, 0, 4) });
            // The boxed enum items compare by value, so the setting's position finds its matching
            // entry.
            _position.SelectedItem = _setting.Position;
            Panel.Children.Add(_position);
            AddButtons();
        }

        protected override bool Accept()
        {
            float fontSize, opacity;
            if (string.IsNullOrWhiteSpace(_name.Text) || string.IsNullOrWhiteSpace(_text.Text))
            {
                MessageBoxHelper.ShowMessage("请填写模板名称和水印文字！");
                return false;
            }
            // Font size must parse above zero and opacity must lie in 0 to 1 inclusive. For
            // example, "0" opacity passes, while "1.5" opacity or a "0" font size is refused.
            if (!float.TryParse(_fontSize.Text, out fontSize) || fontSize <= 0 || !float.TryParse(_opacity.Text, out opacity) || opacity < 0 || opacity > 1)
            {
                MessageBoxHelper.ShowMessage("字号或透明度不正确！");
                return false;
            }
            // Fields are written into _setting before the server call. When editing, this is the
            // manager list's own object, so a failed save still shows the new values until the
            // list reloads.
            _setting.TemplateName = _name.Text.Trim();
            _setting.DrawText = _text.Text;
            _setting.FontSize = fontSize;
            _setting.FontColor = _color.Text.Trim();
            _setting.Opacity = opacity;
            _setting.Position = (WatermarkPosition)_position.SelectedItem;
            try
            {
                var api = new WatermarkTemplateApi();
                // An Id above zero marks a stored template to update; anything else is added as
                // new.
                if (_setting.Id > 0)
                    api.UpdateWatermarkSettings(_setting);
                else
                    api.AddWatermarkSettings(_setting);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return false;
            }
            // The callback runs only after a save that threw nothing. WatermarkManage passes its
            // Load here so the list refreshes.
            _saved?.Invoke();
            return true;
        }
    }

    /// <summary>The account's watermark templates on the watermark server: add, edit, delete.</summary>
    public class WatermarkManage : BaseWindow
    {
        private readonly OnlineShop _shop;
        private readonly ListBox _list = new ListBox { Height = 260, DisplayMemberPath = "TemplateName" };

        public WatermarkManage(OnlineShop shop, bool showDefaultSetting = false)
        {
            _shop = shop;
            Title = "水印管理";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 6, 0, 0) };
            // Load is handed over as the saved callback, so the list refreshes only after a
            // successful add.
            row.Children.Add(Button("添加", () => new AddWatermark(_shop, null, Load) { Owner = this }.ShowDialog()));
            row.Children.Add(Button("编辑", Edit));
            row.Children.Add(Button("删除", Delete));
            if (showDefaultSetting)
                row.Children.Add(Button("默认水印", () => new DefaultWatermarkSetting(_shop, true) { Owner = this }.ShowDialog()));
            var panel = new StackPanel { Margin = new Thickness(12), MinWidth = 320 };
            panel.Children.Add(_list);
            panel.Children.Add(row);
            Content = panel;
            // Templates are read when the window is shown, not in the constructor.
            Loaded += (s, e) => Load();
        }

        private static Button Button(string text, Action click)
        {
            var button = new Button { Content = text, MinWidth = 70, Margin = new Thickness(0, 0, 6, 0) };
            button.Click += (s, e) => click();
            return button;
        }

        private void Load()
        {
            try
            {
                // On failure the message is shown and the previous items stay in the list.
                _list.ItemsSource = new WatermarkTemplateApi().GetWatermarkSettings();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("读取水印模板失败：" + ex.Message);
            }
        }

        private void Edit()
        {
            var setting = _list.SelectedItem as TemplateSetting;
            if (setting == null)
                MessageBoxHelper.ShowMessage("请选择水印模板！");
            else
                new AddWatermark(_shop, setting, Load) { Owner = this }.ShowDialog();
        }

        private void Delete()
        {
            var setting = _list.SelectedItem as TemplateSetting;
            if (setting == null)
            {
                MessageBoxHelper.ShowMessage("请选择水印模板！");
                return;
            }
            try
            {
                // The server call takes an array of WatermarlTemplat, so the single choice is
                // wrapped with its Id and the common type.
                new WatermarkTemplateApi().DeleteWatermarkSettings(new[] { new WatermarlTemplat { Id = setting.Id, WatermarkType = WatermarkType.common } });
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            // Load runs after a failed delete too, so the list shows what the server holds either
            // way.
            Load();
        }
    }

    /// <summary>The shop's default watermark: its template, whether new pictures get it, and which pictures.</summary>
    public class DefaultWatermarkSetting : InputWindowBase
    {
        private readonly OnlineShop _shop;
        private readonly ComboBox _template;
        private readonly CheckBox _auto, _main, _sku, _describe;

        public DefaultWatermarkSetting(OnlineShop shop, bool showAutoWatermark = false) : base("默认水印设置")
        {
            _shop = shop;
            // Without a saved default, the form starts with only main pictures ticked and template
            // Id 0, so no template is selected.
            var current = WatermarkTemplateDefaultBLL.EnsureInstance(shop).Setting ?? new WatermarkSettingDefault { MainFigureWatermark = true };
            Panel.Children.Add(new TextBlock { Text = "水印模板：", Margin = new Thickness(0, 0, 0, 4) });
            _template = ChecklistWindow.TemplateBox(current.WatermarkTemplateId);
            Panel.Children.Add(_template);
            // When hidden, the auto box still holds the saved value, and Accept sends that value
            // back unchanged.
            _auto = Check("自动添加水印", current.AutoWatermark, showAutoWatermark);
            _main = Check("主图", current.MainFigureWatermark, true);
            _sku = Check("SKU图", current.SKUWatermark, true);
            _describe = Check("详情图", current.DescribeWatermark, true);
            AddButtons();
        }

        private CheckBox Check(string text, bool value, bool shown)
        {
            var check = new CheckBox { Content = text, IsChecked = value, Margin = new Thickness(2), Visibility = shown ? Visibility.Visible : Visibility.Collapsed };
            Panel.Children.Add(check);
            return check;
        }

        protected override bool Accept()
        {
            var template = _template.SelectedItem as TemplateSetting;
            if (template == null)
            {
                MessageBoxHelper.ShowMessage("请选择水印模板！");
                return false;
            }
            try
            {
                new WatermarkTemplateApi().DefaultWatermarkSetting(new WatermarkSettingDefault
                {
                    ShopId = (int)_shop.ShopId,
                    WatermarkTemplateId = template.Id,
                    WatermarkType = WatermarkType.common,
                    AutoWatermark = _auto.IsChecked == true,
                    MainFigureWatermark = _main.IsChecked == true,
                    SKUWatermark = _sku.IsChecked == true,
                    DescribeWatermark = _describe.IsChecked == true
                });
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return false;
            }
            // Reloading after a successful save lets later reads through EnsureInstance, such as
            // CheckIsSetting, see the new default.
            WatermarkTemplateDefaultBLL.EnsureInstance(_shop).Reload();
            return true;
        }
    }

    /// <summary>The default watermark window under the older versions' name.</summary>
    public class DefaultWatermarkSettingOld : DefaultWatermarkSetting
    {
        /// <summary>
        /// Always hides the auto-watermark choice by using the base class's default for
        /// showAutoWatermark.
        /// </summary>
        public DefaultWatermarkSettingOld(OnlineShop shop) : base(shop)
        {
        }
    }
}

namespace JSON.GTA.ControlLibrary
{
    /// <summary>The check before watermarking: a shop without a default watermark is asked to set one.</summary>
    public static class WatermarkSetting
    {
        public static bool CheckIsSetting(OnlineShop shop, DependencyObject owner = null)
        {
            if (WatermarkTemplateDefaultBLL.EnsureInstance(shop).Setting != null)
                return true;
            MessageBoxHelper.ShowMessage("请先设置默认水印！");
            // A null owner leaves the dialog without an owner window; otherwise the window holding
            // the given element becomes its owner.
            new Watermark.DefaultWatermarkSetting(shop) { Owner = owner == null ? null : Window.GetWindow(owner) }.ShowDialog();
            // The setting is read again after the dialog, so this returns true only if the user
            // saved a default there, since saving reloads it.
            return WatermarkTemplateDefaultBLL.EnsureInstance(shop).Setting != null;
        }
    }
}
