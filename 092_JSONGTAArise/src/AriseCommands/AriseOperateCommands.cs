/*
 * Declares one shared routed UI command, RefreshBrand, for views to bind and handle.
 */
using System.Windows.Input;
namespace JSON.GTA.Arise.AriseCommands
{
    public static class AriseOperateCommands
    {
        public static RoutedUICommand RefreshBrand = new RoutedUICommand("RefreshBrand", "RefreshBrand", typeof(AriseOperateCommands));
    }
}
