/*
 * Defines the stored member with its tokens and expiry times, and the string response shape the
 * mapping fills; that response has no AccessToken, UserId or MemberId.
 */
namespace GTA.Collect.Model.CollectBox
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;

    public class TaoBaoGlobalMember
    {
        /// <summary>
        /// The mapping compares this with local time to choose the AuthType.
        /// </summary>
        public DateTime Expiresin { get; set; }
        public string AccountId { get; set; }
        public string SellerId { get; set; }
        public string UserId { get; set; }
        public string ShortCode { get; set; }
        public string AccountPlatform { get; set; }

        public string AccessToken { get; set; }
        public string Account { get; set; }
        public int MemberId { get; set; }
        public string RefreshToken { get; set; }
        /// <summary>
        /// The mapping fills nothing from this, although the response has a RefreshExpiresIn field.
        /// </summary>
        public DateTime RefreshExpiresIn { get; set; }
    }

    public class TaoBaoGlobalMemberRes
    {
        public string ExpiresIn { get; set; }
        public string AccountId { get; set; }
        public string ShortCode { get; set; }
        public string AccountPlatform { get; set; }
        public string Account { get; set; }
        public string RefreshToken { get; set; }
        public string RefreshExpiresIn { get; set; }
        public string AuthType { get; set; }
        public string SellerId { get; set; }

    }
}
