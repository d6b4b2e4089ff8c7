/*
 * Holds one promotion of a shop. The constructor sets only the shop, and every other value is set
 * afterwards through its property.
 */
using System;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A marketing promotion of the shop (discounts, store promotions) as the platform lists it.
    /// </summary>
    public class MarketingPromotion
    {
        /// <summary>
        /// A null shop is accepted and stored as given.
        /// </summary>
        public MarketingPromotion(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        public OnlineShop CurrentShop { get; set; }

        public long PromotionId { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public PromotionType MarketingType { get; set; }

        public PromotionStatus Status { get; set; }

        public string ApplyScene { get; set; }

        public string PromMode { get; set; }

        public string PromRule { get; set; }

        public string CreatorLoginId { get; set; }

        public string PayTimeLimit { get; set; }

        public string StockChannelId { get; set; }

        /// <summary>
        /// The four dates are nullable, so an unset date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? AttractStartDate { get; set; }

        public DateTime? AttractEndDate { get; set; }

        public DateTime? ReleaseStartDate { get; set; }

        public DateTime? ReleaseEndDate { get; set; }
    }
}
