namespace MS.Miravia.SDK.Dtos.Response
{
    /// <summary>
    /// Partial success is possible. Both lists may be filled in the same reply.
    /// </summary>
    public class MiraviaSetStatusResult
    {
        /// <summary>
        /// 操作成功的产品id列表
        /// </summary>
        public long[] success_product_id_list { get; set; }

        /// <summary>
        /// 操作失败的产品详情
        /// </summary>
        public ErrorDetail[] error_detail_list { get; set; }

    }

    /// <summary>
    /// product_id is a string here, while success_product_id_list holds longs. Convert before
    /// matching.
    /// </summary>
    public class ErrorDetail
    {
        /// <summary>
        /// 产品编号
        /// </summary>
        public string product_id { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public string error_code { get; set; }
    }
}
