/*
 * Data holder for a channel's details: label strings, owner channel, print and submit config maps,
 * and Min/Max pairs for freight, supported weight and day counts.
 */
namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 物流渠道详细信息
    /// </summary>
    public class JsonChannelDetails
    {
        public string LabelFor10 { get; set; }

        public string LabelForA4 { get; set; }

        public string OwnerChannel { get; set; }

        /// <summary>
        /// 打印配置项
        /// </summary>
        public JsonConfigMap[] PrintConfig { get; set; }

        /// <summary>
        /// 提交配置项
        /// </summary>
        public JsonConfigMap[] SubmitConfig { get; set; }

        /// <summary>
        /// A plain double, set by whoever fills the object; nothing here computes it.
        /// </summary>
        public double PacketLoss { get; set; }

        public string ProductType { get; set; }

        public double MinFreight { get; set; }

        public double MaxFreight { get; set; }

        public double SupportMinWeight { get; set; }

        public double SupportMaxWeight { get; set; }

        public int MinNumberDays { get; set; }

        public int MaxNumberDays { get; set; }

        /// <summary>
        /// The freight and day ranges carry no unit themselves. FreightUnit and NumberDaysUnit hold
        /// their units as text.
        /// </summary>
        public string FreightUnit { get; set; }

        public string NumberDaysUnit { get; set; }

        public string DeliveryAddress { get; set; }

        public string Warehouse { get; set; }
    }
}
