/*
 * A modal window built in code for one mark type. Refresh lists MarkBLL.Instance.Items of that
 * type; Add and Delete check the input, call MarkBLL, and then refresh whether or not the call
 * worked. The static ShowDialog is the entry point and turns any exception into a message.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The mark editor: lists the account's marks of one kind and adds or deletes them on the
    /// account server (MarkBLL).
    /// </summary>
    public class MarkView : BaseWindow
    {
        private readonly MarkType _type;
        /// <summary>
        /// Marks show by their Name property.
        /// </summary>
        private readonly ListBox _list = new ListBox { Height = 240, DisplayMemberPath = "Name" };
        private readonly TextBox _name = new TextBox { MinWidth = 180 };

        private MarkView(MarkType type)
        {
            _type = type;
            Title = "标记管理";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var add = new Button { Content = "添加", MinWidth = 70, Margin = new Thickness(6, 0, 0, 0) };
            var delete = new Button { Content = "删除", MinWidth = 70, Margin = new Thickness(0, 6, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            add.Click += (s, e) => Add();
            delete.Click += (s, e) => Delete();
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 6) };
            row.Children.Add(_name);
            row.Children.Add(add);
            var panel = new StackPanel { Margin = new Thickness(12), MinWidth = 320 };
            panel.Children.Add(row);
            panel.Children.Add(_list);
            panel.Children.Add(delete);
            Content = panel;
            Refresh();
        }

        private void Refresh()
        {
            // A new filtered list on each call, so the list shows MarkBLL's items as they are at
            // that moment.
            _list.ItemsSource = MarkBLL.Instance.Items.Where(m => m.MType == _type).ToList();
        }

        private void Add()
        {
            var name = _name.Text.Trim();
            if (name.Length == 0)
            {
                MessageBoxHelper.ShowMessage("请输入标记名称！");
                return;
            }
            // The duplicate check is exact and case-sensitive and only among marks of this type;
            // the same name under another type is allowed.
            if (MarkBLL.Instance.Items.Any(m => m.MType == _type && m.Name == name))
            {
                MessageBoxHelper.ShowMessage("该标记已存在！");
                return;
            }
            // A null result counts as failure; the box is still cleared and the list refreshed.
            if (MarkBLL.Instance.AddMark(name, _type) == null)
                MessageBoxHelper.ShowMessage("添加标记失败！");
            _name.Clear();
            Refresh();
        }

        private void Delete()
        {
            // Nothing selected, or an item that is not a MemberMark, gives the prompt.
            var mark = _list.SelectedItem as MemberMark;
            if (mark == null)
            {
                MessageBoxHelper.ShowMessage("请选择标记！");
                return;
            }
            // Refreshes after a failed delete too, so the list matches MarkBLL either way.
            if (!MarkBLL.Instance.DeleteMark(mark))
                MessageBoxHelper.ShowMessage("删除标记失败！");
            Refresh();
        }

        public static void ShowDialog(Window owner, MarkType type)
        {
            // Exceptions while building the window (it reads marks in its constructor) or while it
            // is open become a message instead of reaching the caller.
            try
            {
                new MarkView(type) { Owner = owner }.ShowDialog();
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex);
            }
        }
    }
}
