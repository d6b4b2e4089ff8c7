namespace GTA.Collect.Model.Paging
{
    /// <summary>
    /// 查询页码范围
    /// </summary>
    public class PageRange
    {
        /// <summary>
        /// 开始
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// 结束
        /// </summary>
        public int End { get; set; }
    }
}
