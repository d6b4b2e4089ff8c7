using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 批量更新产品变体价格
    /// </summary>
    public class UpdateVariationPriceBatchResponse : Model.ErrorBase
    {
        /// <summary>
        /// 修改的产品变体
        /// </summary>
        public BatchVariationResultInfo BatchVariationResultInfo { get; set; }
    }

    /// <summary>
    /// 批量更新产品变体结果
    /// </summary>
    public class BatchVariationResultInfo
    {
        /// <summary>
        /// 修改的产品变体
        /// </summary>
        public List<Modification> Modifications { get; set; }
        /// <summary>
        /// 修改失败
        /// </summary>
        public List<Failure> Failures { get; set; }
    }

    /// <summary>
    /// 修改的产品变体
    /// </summary>
    public class Modification
    {
        /// <summary>
        /// Product that owns the updated variation. A variation id is only meaningful together with
        /// its product id.
        /// </summary>
        public long ProductId { get; set; }

        /// <summary>
        /// 更新的产品变体ID
        /// </summary>
        public long VariationId { get; set; }
    }

    /// <summary>
    /// 修改失败
    /// </summary>
    public class Failure : Modification
    {
        /// <summary>
        /// 更新失败描述
        /// </summary>
        public string ErrorDescription { get; set; }
    }
}
