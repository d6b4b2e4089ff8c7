/*
 * Describes a service response envelope whose Data payload carries a shop's authorization details,
 * such as access and refresh tokens, expiry, shop identity and enterprise owner. Apart from Data's
 * type, the shape matches MemberInfoDAL.
 */
namespace MS.Shopify.Sdk.DAL
{
    public class ShopInfoDAL
    {
        public bool Status { get; set; }
        public object Code { get; set; }
        public object Message { get; set; }
        public Data Data { get; set; }
        public object ErrorLink { get; set; }
    }

    public class Data
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string AuthStateCode { get; set; }
        /// <summary>
        /// Expiry and update times are kept as raw strings, so callers must parse them themselves.
        /// </summary>
        public string ExpiredTime { get; set; }
        public string ShopName { get; set; }
        public int ShopId { get; set; }
        public string PlatformType { get; set; }
        public bool Authrized { get; set; }
        public string LastUpdatedTime { get; set; }
        public bool NeedReAuthrize { get; set; }
        public string AuthrizeAccount { get; set; }
        public int EnterpriseId { get; set; }
        public string ShopAccount { get; set; }
        public int LastUpdatedUserId { get; set; }
        public string AuthrizeCode { get; set; }
        public bool Enabled { get; set; }
    }


}
