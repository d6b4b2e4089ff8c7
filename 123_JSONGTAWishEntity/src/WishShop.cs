using System;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A Wish store account saved for a logged-in member (table WishShop).
    /// </summary>
    public class WishShop
    {
        public int ShopSeqID { get; set; }

        public int LoginMemberId { get; set; }

        public string ShopName { get; set; }

        public string ShopToken { get; set; }

        public string ShopMerchantId { get; set; }

        public string RefreshToken { get; set; }

        public DateTime UpdateTime { get; set; }

        public DateTime OrderLastTime { get; set; }

        public bool IsEnable { get; set; }

        public string Currency { get; set; }
    }
}
