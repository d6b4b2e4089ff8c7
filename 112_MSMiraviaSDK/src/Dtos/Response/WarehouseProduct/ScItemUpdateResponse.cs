namespace MS.Miravia.SDK.Dtos.Response.WarehouseProduct
{
    /// <summary>
    /// Payload sits under "result".
    /// </summary>
    public class ScItemUpdateResponse
    {
        public ScItemUpdateResult result { get; set; }

    }

    /// <summary>
    /// There is no data field. Only status and the request number come back.
    /// </summary>
    public class ScItemUpdateResult
    {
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
