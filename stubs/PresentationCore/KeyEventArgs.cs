// Test-only stand-in for WPF's PresentationCore, which Mono lacks: it holds the type that the program's window base
// (BaseWindow.OnKeyDown) names, so a method that names a window is compiled under Mono. No window is shown.
namespace System.Windows.Input
{
    public class KeyEventArgs : EventArgs
    {
    }
}
