using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Reply after updating prices in a batch. Successes and failures are split within
    /// BatchResultInfo.
    /// </summary>
    public class UpdatePriceBatchResponse : Model.ErrorBase
    {
        /// <summary>
        /// Modifications holds ids as strings, while FailuresInfos holds ids as long values.
        /// </summary>
        public BatchResult BatchResultInfo { get; set; }
    }

    /// <summary>
    /// 批量更新产品价格时，费用调整报告
    /// </summary>
    public class BatchResult
    {
        /// <summary>
        /// 修改的产品ID列表
        /// </summary>
        public List<string> Modifications { get; set; }
        /// <summary>
        /// 更新失败产品ID列表
        /// </summary>
        public List<FailuresInfo> FailuresInfos { get; set; }
    }

    /// <summary>
    /// 批量更新产品价格时，更新失败产品ID列表
    /// </summary>
    public class FailuresInfo
    {
        /// <summary>
        /// 更新失败产品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 更新失败描述
        /// </summary>
        public string ErrorDescription { get; set; }
    }
}
