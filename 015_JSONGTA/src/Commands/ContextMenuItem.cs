namespace JSON.GTA.Commands
{
    /// <summary>
    /// An entry of a tree node's context menu (SearchItem.ContextMenuItems). The nodes only
    /// hold the array; no caller reads a member yet.
    /// </summary>
    public class ContextMenuItem
    {
    }
}
