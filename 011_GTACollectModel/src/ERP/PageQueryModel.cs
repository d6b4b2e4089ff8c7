namespace GTA.Collect.Model.ERP
{
    /// <summary>
    /// 分页查询实体
    /// </summary>
    public class PageQueryModel
    {
        /// <summary>
        /// 当前页码
        /// </summary>
        public int PageIndex { get; set; } = 1;

        /// <summary>
        /// 每页数量
        /// </summary>
        public int PageSize { get; set; } = 100;
    }
}
