/*
 * Bundles a logistics query record with its label bytes and the ids of its invoice and shipping
 * labels.
 */
namespace JSON.GTA.LogisticsNew.Model.Print
{
    /// <summary>
    /// 运单标签信息
    /// </summary>
    public class LabelsInfo
    {
        /// <summary>
        /// The label array is kept by reference, not copied; after construction only Label can be
        /// replaced.
        /// </summary>
        public LabelsInfo(LogisticsQureyInfo info, byte[] label, int invoiceLabelId, int shippingLabelId)
        {
            Logistics = info;
            Label = label;
            InvoiceLabelId = invoiceLabelId;
            ShippingLabelId = shippingLabelId;
        }

        /// <summary>
        /// 物流运单
        /// </summary>
        public LogisticsQureyInfo Logistics { get; private set; }
        /// <summary>
        /// 电子面单
        /// </summary>
        public byte[] Label { get; set; }

        /// <summary>
        /// 发票标签id
        /// </summary>
        public int InvoiceLabelId { get; private set; }

        /// <summary>
        /// 物流标签id
        /// </summary>
        public int ShippingLabelId { get; private set; }
    }
}
