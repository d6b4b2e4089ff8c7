using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using JSON.GTA.API.Contract;
using JSON.GTA.Excel;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The Excel export's columns: the user ticks them, may save them as a template under a name, and exports
    /// (btSelect is then "SaveAndExport").
    /// </summary>
    public class ExportExcelDialog : BaseWindow
    {
        private readonly TextBox _templateName = new TextBox();

        public ExportExcelDialog(ShopType shopType, ExportSheet[] sheets, object owner, string templatePath, string hint, bool b1 = false, bool b2 = false, bool b3 = false)
        {
            Title = "导出Excel";
            SizeToContent = SizeToContent.WidthAndHeight;
            var panel = new StackPanel { Margin = new Thickness(12) };
            if (!string.IsNullOrWhiteSpace(hint))
                panel.Children.Add(new TextBlock { Text = hint, Margin = new Thickness(0, 0, 0, 6) });
            foreach (var sheet in sheets)
            {
                var columns = new WrapPanel { MaxWidth = 640 };
                foreach (var column in sheet.Columns)
                {
                    var box = new CheckBox { Content = column.Title, Margin = new Thickness(0, 0, 10, 4), DataContext = column };
                    box.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected"));
                    columns.Children.Add(box);
                }
                panel.Children.Add(columns);
            }
            panel.Children.Add(new TextBlock { Text = "模板名称（留空则不保存模板）", Margin = new Thickness(0, 6, 0, 2) });
            panel.Children.Add(_templateName);
            var export = new Button { Content = "导出", IsDefault = true, MinWidth = 70, Margin = new Thickness(0, 10, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            export.Click += (s, e) =>
            {
                if (!sheets.Any(sheet => sheet.IsSelected))
                {
                    MessageBoxHelper.ShowMessage("请选择需要导出的列！");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(_templateName.Text))
                    ExcelUtility.SaveTemplate(sheets, Path.Combine(templatePath, _templateName.Text.Trim() + ".xml"));
                btSelect = "SaveAndExport";
                DialogResult = true;
            };
            panel.Children.Add(export);
            Content = panel;
        }

        /// <summary>
        /// The user's choice: "SaveAndExport" to export, else empty.
        /// </summary>
        public string btSelect { get; private set; } = string.Empty;
    }

    /// <summary>
    /// The saved Excel templates (files matching the filter in the folder): the picked one sets the sheets' columns for
    /// the export (btSelect is then "SaveAndExport"), or is deleted.
    /// </summary>
    public class ExprotExcelTemplateView : BaseWindow
    {
        private readonly ListBox _templates = new ListBox { Width = 300, Height = 220 };

        public ExprotExcelTemplateView(ShopType shopType, string path, string filter, ExportSheet[] sheets, bool b1 = false, bool b2 = false)
        {
            Title = "Excel模板";
            SizeToContent = SizeToContent.WidthAndHeight;
            Directory.CreateDirectory(path);
            var export = new Button { Content = "按模板导出", IsDefault = true, MinWidth = 70 };
            var delete = new Button { Content = "删除模板", MinWidth = 70, Margin = new Thickness(6, 0, 0, 0) };
            export.Click += (s, e) =>
            {
                var file = _templates.SelectedItem as string;
                if (file == null)
                    return;
                ExcelUtility.SetTemplate(sheets, Path.Combine(path, file));
                btSelect = "SaveAndExport";
                DialogResult = true;
            };
            delete.Click += (s, e) =>
            {
                var file = _templates.SelectedItem as string;
                if (file != null && MessageBoxHelper.Confirm("确定删除模板" + file + "？"))
                {
                    File.Delete(Path.Combine(path, file));
                    Load(path, filter);
                }
            };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 0) };
            buttons.Children.Add(export);
            buttons.Children.Add(delete);
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(_templates);
            panel.Children.Add(buttons);
            Content = panel;
            Load(path, filter);
        }

        /// <summary>
        /// The user's choice: "SaveAndExport" to export, else empty.
        /// </summary>
        public string btSelect { get; private set; } = string.Empty;

        private void Load(string path, string filter)
        {
            _templates.ItemsSource = Directory.GetFiles(path, filter).Select(Path.GetFileName).ToList();
        }
    }
}
