namespace JSON.GTA.Entity
{
    /// <summary>
    /// The shipment of a DRP order as the platform reports it; a refused query is one record with
    /// DeliveryStatus Error and the platform's message.
    /// </summary>
    public class DRPLogisics
    {
        public string DRPNo { get; set; }

        public string OriginalNo { get; set; }

        public string ChannelCode { get; set; }

        public string LogisticsCompanyName { get; set; }

        public string LogisticsNo { get; set; }

        public double DeclareValue { get; set; }

        public double Freight { get; set; }

        public double Weight { get; set; }

        public DRPLogisicsSku[] SkuList { get; set; }

        public DeliveryStatu DeliveryStatus { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class DRPLogisicsSku
    {
        public string SkuCode { get; set; }

        public int Number { get; set; }

        public string ProductImage { get; set; }
    }
}
