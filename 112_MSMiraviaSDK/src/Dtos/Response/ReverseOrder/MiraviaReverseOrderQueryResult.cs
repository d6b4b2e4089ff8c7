using MS.Miravia.SDK.Model;
using MS.Miravia.SDK.Model.ReverseOrder;

namespace MS.Miravia.SDK.Dtos.Response.ReverseOrder
{
    /// <summary>
    /// 查询退换货单列表
    /// </summary>
    public class MiraviaReverseOrderQueryResult
    {
        /// <summary>
        /// Null when the reply lacks "result".
        /// </summary>
        public MiraviaReverseOrderQueryInfo result { get; set; }
    }

    /// <summary>
    /// Uses error_msg, not error_message, so the key names must stay as they are.
    /// </summary>
    public class MiraviaReverseOrderQueryInfo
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
        /// 返回退换货单详细信息
        /// </summary>
        public MiraviaReverseOrderInfo[] data_source { get; set; }

        /// <summary>
        /// 分页信息
        /// </summary>
        public MiraviaSecondPageInfo page_info { get; set; }
    }
}
