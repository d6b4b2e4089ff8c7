namespace JSON.GTA.Entity
{
    /// <summary>
    /// 鼠标在目标非客户区（包括标题栏、菜单、边框等）上的位置
    /// </summary>
    public enum MouseLocationEnum
    {
        /// <summary>
        /// 默认值，可以跳过
        /// </summary>
        None = 0,
        /// <summary>
        /// 左
        /// </summary>
        Left = 1,
        /// <summary>
        /// 上
        /// </summary>
        Up = 2,
        /// <summary>
        /// 右
        /// </summary>
        Right = 3,
        /// <summary>
        /// 下
        /// </summary>
        Down = 4,
        /// <summary>
        /// 左上
        /// </summary>
        LeftUp = 5,
        /// <summary>
        /// 左下
        /// </summary>
        LeftDown = 6,
        /// <summary>
        /// 右上
        /// </summary>
        RightUp = 7,
        /// <summary>
        /// 右下
        /// </summary>
        RightDown = 8,
    }
}
