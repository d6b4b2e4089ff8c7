/*
 * Data holder for one logistics channel: its code, numeric Id, title, forecast-support flags and
 * text fields. A nested JsonChannelDetails object holds its print and submit config maps.
 */
namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 物流渠道
    /// </summary>
    public class JsonChannel
    {
        /// <summary>
        /// 渠道代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 渠道详细信息
        /// </summary>
        public JsonChannelDetails Details { get; set; }

        /// <summary>
        /// Numeric identifier kept separately from the string Code.
        /// </summary>
        public int Id { get; set; }

        public bool IsSupportLogisticsForecast { get; set; }

        public bool IsSupportSubmitLogisticsForecast { get; set; }

        public string SupportSubmitLogisticsForecastSmtCode { get; set; }

        /// <summary>
        /// 渠道名称
        /// </summary>
        public string Title { get; set; }

        public string Address { get; set; }

        public string Prescription { get; set; }
    }
}
