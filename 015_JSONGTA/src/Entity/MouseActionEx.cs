/*
 * Mouse action states: None is 0, Drag is 1 and DragMove is 2.
 */
namespace JSON.GTA.Entity
{
    /// <summary>
    /// 鼠标自定义状态
    /// </summary>
    public enum MouseActionEx
    {
        None,
        Drag,
        DragMove
    }
}
