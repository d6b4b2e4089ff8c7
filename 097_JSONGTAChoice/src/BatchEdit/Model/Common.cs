using System.Windows.Input;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// The commands on an edit of the batch-edit list: delete it, or edit it again (the edit is
    /// the command's parameter).
    /// </summary>
    public static class Common
    {
        public static readonly RoutedCommand Delete = new RoutedCommand("Delete", typeof(Common));

        public static readonly RoutedCommand Edit = new RoutedCommand("Edit", typeof(Common));
    }
}
