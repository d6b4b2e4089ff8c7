using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>Opens addresses, files and folders with the programs the system has for them.</summary>
    public static class ProcessHelper
    {
        public static void OpenUri(string uri)
        {
            Start(uri);
        }

        public static void OpenFile(string fileName)
        {
            Start(fileName);
        }

        public static void OpenDirectory(string folder)
        {
            Process.Start("explorer.exe", "\"" + folder + "\"");
        }

        static void Start(string target)
        {
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.ShowMessage(string.Format("无法打开：{0}，{1}", target, ex.Message));
            }
        }
    }

    /// <summary>Walks up the element tree.</summary>
    public static class ControlExpand
    {
        /// <summary>The visual parent, or the logical parent where there is none.</summary>
        public static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
