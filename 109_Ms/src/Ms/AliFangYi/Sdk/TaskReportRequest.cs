/*
 * Request for reporting finished tasks, whose item list is turned into JSON text by hand before
 * TaskReport sends it.
 */
namespace Ms.AliFangYi.Sdk
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 任务上报
    /// </summary>
    public class TaskReportRequest
    {
        /// <summary>
        /// 任务类型
        /// 1、标题优化
        /// 2、描述优化
        /// 3、图片优化
        /// </summary>
        public string task_type { get; set; }

        /// <summary>
        /// 鉴权参数，填入淘宝集市服务码 Token
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// 任务列表
        /// </summary>
        public List<ReportDetail> report_detail { get; set; }

        /// <summary>
        /// Writes each item as a JSON object in list order, with platform, product_id and task_id
        /// as quoted strings. Example: idx 2, platform ebay, product_id 5, task_id 9 gives
        /// [{"idx":2,"platform":"ebay","product_id":"5","task_id":"9"}].
        /// </summary>
        public string GetReportDetailSerialize()
        {
            if (report_detail != null && report_detail.Any())
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("[");
                foreach (var item in report_detail)
                {
                    // Length above 1 means an object already follows the opening bracket, so a
                    // comma goes before every item except the first.
                    if (sb.Length > 1)
                        sb.Append(",");
                    // idx is written only when positive; zero or negative drops the key entirely.
                    if (item.idx > 0)
                        sb.Append("{\"idx\":"+item.idx+ ",\"platform\":\""+item.platform+"\",\"product_id\":\""+item.product_id+"\",\"task_id\":\""+item.task_id+"\"}");
                    else
                        sb.Append("{\"platform\":\"" + item.platform + "\",\"product_id\":\"" + item.product_id + "\",\"task_id\":\"" + item.task_id + "\"}");

                }
                sb.Append("]");
                return sb.ToString();
            }

            // A null or empty list yields an empty string, not [].
            return string.Empty;
        }
    }

    public class ReportDetail
    {
        /// <summary>
        /// 商品的批量改写顺序
        /// </summary>
        public int idx { get; set; }

        /// <summary>
        /// 商品所在平台
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 商品 ID
        /// </summary>
        public long product_id { get; set; }

        /// <summary>
        /// 服务任务 ID
        /// </summary>
        public long task_id { get; set; }
    }
}
