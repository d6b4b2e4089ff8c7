using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// One template in the template manager: whether it stays enabled, is to be deleted, or was edited
    /// (Update holds what the editor gave back).
    /// </summary>
    public class TemplateManageItem<T>
    {
        public T Data { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsDelete { get; set; }

        public bool IsUpdate { get; set; }

        public object Update { get; set; }
    }

    /// <summary>
    /// The template manager: each template with an enabled tick, a delete tick and an edit button that opens
    /// the caller's editor.
    /// </summary>
    public class TemplateManage : InputWindowBase
    {
        private TemplateManage(string title) : base(title)
        {
        }

        protected override bool Accept()
        {
            return true;
        }

        /// <summary>
        /// The templates as the user left them, or null when cancelled; enabled ones are those in the enabled list.
        /// </summary>
        public static List<TemplateManageItem<T>> ShowDialog<T>(string title, IEnumerable<T> all, IEnumerable<T> enabled, Window owner, Func<object, object> update)
        {
            var window = new TemplateManage(title) { Owner = owner };
            var items = all.Select(t => new TemplateManageItem<T> { Data = t, IsEnabled = enabled?.Contains(t) == true }).ToList();
            foreach (var item in items)
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 2, 0, 2) };
                var use = new CheckBox { Content = item.Data?.ToString(), IsChecked = item.IsEnabled, Width = 260, VerticalAlignment = VerticalAlignment.Center };
                use.Click += (s, e) => item.IsEnabled = use.IsChecked == true;
                var delete = new CheckBox { Content = "删除", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 6, 0) };
                delete.Click += (s, e) => item.IsDelete = delete.IsChecked == true;
                var edit = new Button { Content = "编辑", MinWidth = 60 };
                edit.Click += (s, e) =>
                {
                    var result = update?.Invoke(item.Data);
                    if (result != null)
                    {
                        item.Update = result;
                        item.IsUpdate = true;
                    }
                };
                row.Children.Add(use);
                row.Children.Add(delete);
                row.Children.Add(edit);
                window.Panel.Children.Add(row);
            }
            window.AddButtons();
            return window.ShowDialog() == true ? items : null;
        }
    }
}
