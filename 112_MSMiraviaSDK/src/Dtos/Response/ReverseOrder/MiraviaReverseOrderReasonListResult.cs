/*
 * Cancel and return reason list response. Its generic data payload is an array of reasons, each
 * with a numeric ID, a text and a multi-language text.
 */
using MS.Miravia.SDK.Dtos.Response.Order;

namespace MS.Miravia.SDK.Dtos.Response.ReverseOrder
{
    /// <summary>
    /// 取消，退货原因
    /// </summary>
    public class MiraviaReverseOrderReasonListResult : MiraviaOrderResultBase<MiraviaReverseOrderReasonInfo[]>
    {

    }

    public class MiraviaReverseOrderReasonInfo
    {
        /// <summary>
        ///  原因ID
        /// </summary>
        public long reason_id { get; set; }
        /// <summary>
        /// 原因名称
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// 多语言原因名称
        /// </summary>
        public string muti_language_text { get; set; }
    }
}
