namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 水印位置
    /// </summary>
    public enum WatermarkPosition
    {
        /// <summary>
        /// 绝对值
        /// </summary>
        Absolute,


        /// <summary>
        /// 上左
        /// </summary>
        TopLeft,

        /// <summary>
        /// 上右
        /// </summary>
        TopRight,

        /// <summary>
        /// 上中
        /// </summary>
        TopMiddle,

        /// <summary>
        /// 下左
        /// </summary>
        BottomLeft,

        /// <summary>
        /// 下右
        /// </summary>
        BottomRight,

        /// <summary>
        /// 下中
        /// </summary>
        BottomMiddle,

        /// <summary>
        /// 左中
        /// </summary>
        MiddleLeft,

        /// <summary>
        /// 右中
        /// </summary>
        MiddleRight,
        /// <summary>
        /// 中及中
        /// </summary>
        Center

    }
}
