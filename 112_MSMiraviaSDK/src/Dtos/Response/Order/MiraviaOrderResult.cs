namespace MS.Miravia.SDK.Dtos.Response.Order
{
    /// <summary>
    /// 基类 用于序列化包装
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    public class MiraviaOrderResultBase<TData>
    {
        /// <summary>
        /// Null when the reply lacks "result".
        /// </summary>
        public MiraviaOrderResult<TData> result { get; set; }
    }

    /// <summary>
    /// Check success before reading data. On failure data is the type's default.
    /// </summary>
    public class MiraviaOrderResult<TData>
    {
        /// <summary>
        /// 是否调用成功
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// 接口异常的时候的，返回错误信息
        /// </summary>
        public string error_msg { get; set; }

        /// <summary>
        /// 接口异常的时候的，返回错误code
        /// </summary>
        public string error_code { get; set; }

        /// <summary>
        /// 所有接口返回数据
        /// </summary>
        public TData data { get; set; }
    }
}
