namespace GTA.Collect.Model.Paging
{
    /// <summary>
    /// 分页搜索实体
    /// </summary>
    public class PageSearch<T> : Paging
    {
        /// <summary>
        /// 搜索条件实体
        /// </summary>
        public T SearchFilter { get; set; }
    }
}
