// Stand-in, for the tests under Mono only, for WPF's PresentationFramework, which Mono lacks: it holds just Page, the
// type a platform's shop controller names in its members (CreateNewPage, CreateSelectProduct), so that the controller
// loads and its members that touch no WPF type (Add, Login) run. On .NET Framework the framework's own is loaded.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Controls
{
    public class Page
    {
    }
}
