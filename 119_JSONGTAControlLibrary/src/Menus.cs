using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>One tool of a <see cref="ToolButtonList"/>: a menu item that raises Click, or opens
    /// the tools (or ItemsSource entries) it holds.</summary>
    public class ToolButton : MenuItem
    {
    }

    /// <summary>A tool bar of <see cref="ToolButton"/>s.</summary>
    [ContentProperty("Tools")]
    public class ToolButtonList : Menu
    {
        public ToolButtonList()
        {
            Tools = new ObservableCollection<ToolButton>();
        }

        ObservableCollection<ToolButton> tools;

        public ObservableCollection<ToolButton> Tools
        {
            get { return tools; }
            set { ItemsSource = tools = value; }
        }

        /// <summary>
        /// Redraws the buttons after their state changed (the flag is taken from the callers).
        /// </summary>
        public void RefreshItems(bool refresh = true)
        {
            Items.Refresh();
        }
    }

    /// <summary>A menu item of the program's context menus.</summary>
    public class CustomMenuItem : MenuItem
    {
        /// <summary>Handlers a context menu's Opened and Closed call; no caller shows more to do than let the menu open and close.</summary>
        public static void ContextMenu_Opened(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public static void ContextMenu_Closed(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
