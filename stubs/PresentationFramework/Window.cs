// Test-only stand-in for WPF's PresentationFramework, which Mono lacks: the window type and the member that the
// channel form's load callback names, so that callback runs in the tests. No window can be shown here.
namespace System.Windows
{
    public class Window
    {
        public bool? ShowDialog()
        {
            throw new NotSupportedException("WPF windows do not open under Mono.");
        }
    }
}
