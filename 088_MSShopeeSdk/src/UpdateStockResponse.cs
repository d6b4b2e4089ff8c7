using System;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新产品库存
    /// </summary>
    public class UpdateStockResponse : Model.ErrorBase
    {
        /// <summary>
        /// 无任何异常返回0. 否则返回：
        /// 未授权的访问、非法的请求/访问、参数缺失、无效的参数、无效的库存、内部错误
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
        /// <summary>
        /// 库存更新结果、更新值
        /// </summary>
        public int Stock { get; set; }
    }
}
