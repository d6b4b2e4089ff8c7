namespace MS.Miravia.SDK.Dtos.Response.WarehouseProduct
{
    /// <summary>
    /// Payload sits under "result".
    /// </summary>
    public class ScItemCreateResponse
    {
        public ScItemCreateResult result { get; set; }
    }

    /// <summary>
    /// data holds the new SKU id. It is nullable so a failed call leaves it null rather than 0.
    /// </summary>
    public class ScItemCreateResult
    {
        /// <summary>
        /// SKU_ID
        /// </summary>
        public long? data { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public string error_code { get; set; }

        /// <summary>
        /// 请求号
        /// </summary>
        public string request_no { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string error_msg { get; set; }
    }
}
