namespace JSON.GTA.Utilities
{
    /// <summary>
    /// With MaxValue at a 400x400 limit, an 800x600 image becomes 400x300, keeping its aspect
    /// ratio; images already within the limit stay as they are.
    /// </summary>
    public enum ZoomMode
    {

        /// <summary>
        /// 指定宽度
        /// </summary>
        Width = 0,


        /// <summary>
        /// 指定高度
        /// </summary>
        Height = 1,

        /// <summary>
        /// 指定宽度+指定高度
        /// </summary>
        WidthAndHeight = 2,
        /// <summary>
        /// 指定最大值，以验证码 400X400，控制 宽度不能超过400，高度不能超过400（大的将会被缩小）
        /// </summary>
        MaxValue = 3,
        /// <summary>
        /// 百分比缩放
        /// </summary>
        Percent = 4
    }
}
