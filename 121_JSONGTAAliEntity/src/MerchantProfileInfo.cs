namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The seller's profile: country, quotation currency and product limits.
    /// </summary>
    public class MerchantProfileInfo
    {
        public long AuthStoreProductNumber { get; set; }

        public string Country { get; set; }

        public long LimitStoreProductNumber { get; set; }

        public long OnlineStoreProductNumber { get; set; }

        public string QuotationCurrency { get; set; }

        public long SellerId { get; set; }
    }
}
