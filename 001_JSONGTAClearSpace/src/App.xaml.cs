using System.Windows;

namespace JSON.GTA.ClearSpace
{
    /// <summary>
    /// The clean-up tool's start: opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
