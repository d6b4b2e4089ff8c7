/*
 * Windows over the common (variant) properties that CommonPropertyBLL keeps as name-to-values
 * pairs. CommonPropertyManage lists the names and edits one property at a time. Each save or
 * delete goes through Run, which reloads the names or shows the exception's message.
 * SelectCommonProperty and SelectLocalOrNetworkImage are InputWindowBase dialogs; their Accept
 * fills the result properties and returns whether the input can be used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The common properties' list: a property picked shows its values (one a line) for editing; save keeps it, delete drops it.
    /// </summary>
    public class CommonPropertyManage : BaseWindow
    {
        private readonly CommonPropertyBLL _bll = new CommonPropertyBLL();
        private readonly ListBox _names = new ListBox { Width = 160, Height = 260 };
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _values = new TextBox { AcceptsReturn = true, Height = 220, Width = 260, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

        public CommonPropertyManage()
        {
            Title = "规格属性管理";
            SizeToContent = SizeToContent.WidthAndHeight;
            var save = new Button { Content = "保存", MinWidth = 70 };
            var delete = new Button { Content = "删除", MinWidth = 70, Margin = new Thickness(6, 0, 0, 0) };
            // The values are split on CR and LF with empty entries removed, so "Red", a blank
            // line, then "Blue" saves two values. The name is passed as typed, not trimmed.
            save.Click += (s, e) => Run(() => _bll.Save(_name.Text, _values.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)));
            // The selected name, or null when none is picked, goes to Delete; any exception it
            // throws is shown by Run.
            delete.Click += (s, e) => Run(() => _bll.Delete(_names.SelectedItem as string));
            _names.SelectionChanged += (s, e) =>
            {
                string[] values;
                var name = _names.SelectedItem as string;
                // GetAll is read again on every selection, so the editor shows the stored values.
                // A name that is no longer stored leaves the editor's text unchanged.
                if (name != null && _bll.GetAll().TryGetValue(name, out values))
                {
                    _name.Text = name;
                    _values.Text = string.Join(Environment.NewLine, values);
                }
            };
            var edit = new StackPanel { Margin = new Thickness(8, 0, 0, 0) };
            edit.Children.Add(new TextBlock { Text = "属性名称" });
            edit.Children.Add(_name);
            edit.Children.Add(new TextBlock { Text = "属性值（每行一个）" });
            edit.Children.Add(_values);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 6, 0, 0) };
            buttons.Children.Add(save);
            buttons.Children.Add(delete);
            edit.Children.Add(buttons);
            var root = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(12) };
            root.Children.Add(_names);
            root.Children.Add(edit);
            Content = root;
            Load();
        }

        /// <summary>
        /// The list reloads only when the action succeeds; after an exception it keeps its old
        /// items.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
                Load();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        private void Load()
        {
            // Replacing ItemsSource clears the selection, but the name and value boxes keep their
            // last text.
            _names.ItemsSource = _bll.GetAll().Keys.ToList();
        }
    }

    /// <summary>
    /// Picks a common property for a variant option: its name (PropertyName) and the ticked values (Values).
    /// </summary>
    public class SelectCommonProperty : InputWindowBase
    {
        /// <summary>
        /// All properties are read once, when the dialog is built; later changes to the store are
        /// not seen.
        /// </summary>
        private readonly Dictionary<string, string[]> _all = new CommonPropertyBLL().GetAll();
        private readonly ComboBox _names = new ComboBox { Margin = new Thickness(0, 0, 0, 6) };
        private readonly ListBox _values = new ListBox { SelectionMode = SelectionMode.Multiple, Height = 200, MinWidth = 260 };

        /// <param name="name">The option's name: the property of that name is shown first.</param>
        public SelectCommonProperty(string name)
            : base("选择规格属性")
        {
            _names.ItemsSource = _all.Keys.ToList();
            _names.SelectionChanged += (s, e) =>
            {
                string[] values;
                // No selection, or a name with no entry, shows an empty value list.
                _values.ItemsSource = _all.TryGetValue(_names.SelectedItem as string ?? string.Empty, out values) ? values : new string[0];
            };
            // This selects the property whose name matches the option's name, ignoring case, or
            // else the first one. It is set after the handler is attached, so the values fill at
            // once. With no properties stored, nothing is selected.
            _names.SelectedItem = _all.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) ?? _all.Keys.FirstOrDefault();
            Panel.Children.Add(_names);
            Panel.Children.Add(_values);
            AddButtons();
        }

        public string PropertyName { get; private set; }

        public string[] Values { get; private set; } = new string[0];

        protected override bool Accept()
        {
            // Values holds only the ticked entries and may be empty; Accept refuses only when no
            // property is selected.
            PropertyName = _names.SelectedItem as string;
            Values = _values.SelectedItems.Cast<string>().ToArray();
            return PropertyName != null;
        }
    }

    /// <summary>
    /// Web image addresses, one a line, for a product's pictures (Value).
    /// </summary>
    public class SelectLocalOrNetworkImage : InputWindowBase
    {
        private readonly TextBox _urls;

        public SelectLocalOrNetworkImage()
            : base("添加网络图片")
        {
            _urls = AddTextBox("图片地址（每行一个）", string.Empty, true);
            AddButtons();
        }

        public string[] Value { get; private set; } = new string[0];

        protected override bool Accept()
        {
            // Each line is trimmed and kept only if it is a well-formed absolute URI, so a
            // relative entry such as "b.jpg" is dropped.
            Value = _urls.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim())
                .Where(u => Uri.IsWellFormedUriString(u, UriKind.Absolute)).ToArray();
            // If no line survives, the user is told and Accept returns false, keeping the dialog
            // open.
            if (Value.Length == 0)
                MessageBoxHelper.ShowMessage("请输入正确的图片地址");
            return Value.Length > 0;
        }
    }
}
