namespace GTA.Collect.Model.ERP
{
    using System.Collections.Generic;

    /// <summary>
    /// 分页统一返回实体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PageListModel<T> : PageQueryModel
    {
        /// <summary>
        /// 当前结果集
        /// </summary>
        public IList<T> Rows { get; set; }

        /// <summary>
        /// 总行数
        /// </summary>
        public int Total { get; set; }
    }
}
