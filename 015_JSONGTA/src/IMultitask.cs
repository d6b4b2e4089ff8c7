namespace JSON.GTA
{
    /// <summary>
    /// 多任务进度
    /// </summary>
    public interface IMultitask
    {
        /// <summary>
        /// 标题
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 已完成数
        /// </summary>
        int FinishCount { get; }

        /// <summary>
        /// 备注
        /// </summary>
        string Remark1 { get; set; }
    }
}
