/*
 * Stored record of one connected shop: its owner, platform, type, site and identifiers, plus
 * access and refresh tokens with their expiry times.
 */
using System;

namespace JSON.GTA.IM.Model
{
    public class ShopInfo
    {
        public int ShopId { get; set; }
        public int MemberId { get; set; }
        public string MemberName { get; set; }
        public string ShopIdentity { get; set; }
        public PlatformType ShopPlatform { get; set; }
        public ShopTypeEnum ShopType { get; set; }
        public string ShopSite { get; set; }
        public string ShopName { get; set; }
        public string AccountId { get; set; }
        public string SellerId { get; set; }
        public string UserId { get; set; }

        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }

        /// <summary>
        /// Nullable, so a token can be stored without a known expiry.
        /// </summary>
        public DateTime? ExpiresTime { get; set; }

        public DateTime? RefreshExpiresTime { get; set; }

        /// <summary>
        /// Not nullable, unlike the two expiry times.
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
