using System.Windows;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// A question put to the user, answered yes or no; <see cref="MessageBoxHelper.Confirm(string, Window)"/> is one.
    /// </summary>
    public delegate bool ConfirmDelegate(string message, Window owner = null);
}
