using GTA.Collect.Model.Enum;
using System;

namespace GTA.Collect.Model.Product
{
    /// <summary>
    /// 产品编辑创建模型
    /// </summary>
    public class ProductListModel : ProductModel
    {
        /// <summary>
        /// 标识
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 采集状态
        /// </summary>
        public CollectStatus Status { get; set; }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
