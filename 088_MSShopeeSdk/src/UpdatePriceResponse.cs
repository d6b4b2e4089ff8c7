using System;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新产品价格
    /// </summary>
    public class UpdatePriceResponse : Model.ErrorBase
    {
        /// <summary>
        /// 无任何异常返回0.
        /// 否则返回：未授权的访问、非法的请求/访问、参数缺失、无效的参数、无效的金额、无效的时间、内部错误
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
        /// <summary>
        /// 价格更新结果、更新值
        /// </summary>
        public double Price { get; set; }
    }
}
