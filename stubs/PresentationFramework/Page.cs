// Test-only stand-in for WPF's PresentationFramework (see Window.cs): Page, the type a platform's shop controller names
// in its members (CreateNewPage, CreateSelectProduct), so that the controller loads and its Add and Login run.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Controls
{
    public class Page
    {
    }
}
