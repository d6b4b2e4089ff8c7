using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The Excel import's column mapping: reads the file's first sheet, and lets the user pick the
    /// sheet column for each field (the column of the same title is taken by default).
    /// </summary>
    public class ImportExeclMapping : BaseWindow
    {
        private readonly List<ExcelMappingColumn> _columns;
        private readonly List<ComboBox> _choices = new List<ComboBox>();

        private ImportExeclMapping(List<ExcelMappingColumn> columns, DataTable table, string title)
        {
            _columns = columns;
            Title = string.IsNullOrEmpty(title) ? "导入Excel - 列对应" : title;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var headers = new[] { "" }.Concat(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)).ToList();
            var panel = new StackPanel { Margin = new Thickness(12) };
            foreach (var column in columns)
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 2, 0, 2) };
                row.Children.Add(new TextBlock { Text = column.Title + (column.IsRequired ? " *" : ""), Width = 200, VerticalAlignment = VerticalAlignment.Center });
                var choice = new ComboBox { ItemsSource = headers, Width = 220 };
                choice.SelectedItem = headers.Contains(column.ExcelName ?? column.Title) ? column.ExcelName ?? column.Title : "";
                _choices.Add(choice);
                row.Children.Add(choice);
                panel.Children.Add(row);
            }
            var ok = new Button { Content = "导入", MinWidth = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => Confirm();
            panel.Children.Add(ok);
            Content = new ScrollViewer { Content = panel, MaxHeight = 600, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        private void Confirm()
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                var name = _choices[i].SelectedItem as string;
                if (_columns[i].IsRequired && string.IsNullOrEmpty(name))
                {
                    MessageBoxHelper.ShowMessage(string.Format("请选择“{0}”对应的列！", _columns[i].Title));
                    return;
                }
                _columns[i].ExcelName = string.IsNullOrEmpty(name) ? null : name;
            }
            DialogResult = true;
        }

        /// <summary>
        /// The mapped columns and the sheet's rows; null when the file cannot be read or the user cancels.
        /// Runs the window on the UI thread, so an import task may call it.
        /// </summary>
        public static Tuple<List<ExcelMappingColumn>, DataTable> ShowDialog(List<ExcelMappingColumn> columns, string settingKey, string file, Visibility optionVisibility, string title)
        {
            DataTable table;
            try
            {
                table = ImportExcelBLL.ReadSheet(file);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("读取Excel失败：" + ex.Message);
                return null;
            }
            return Application.Current.Dispatcher.Invoke(() =>
                new ImportExeclMapping(columns, table, title).ShowDialog() == true ? Tuple.Create(columns, table) : null);
        }
    }
}
