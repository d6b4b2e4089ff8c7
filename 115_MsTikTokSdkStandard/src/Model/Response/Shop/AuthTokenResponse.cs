namespace Ms.TikTok.Sdk.Standard.Model.Response.Shop
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// Reply to a seller authorization. The access token JSON name starts with a capital letter;
    /// Json.NET falls back to a case-insensitive name match when reading, so a lowercase field
    /// still fills it. The expire values are counts of seconds; a value of 3600 means the token
    /// lapses an hour after the reply, so store the receive time alongside it.
    /// </summary>
    public class AuthTokenResponse
    {
        #region public - properties
        /// <summary>
        /// Access token.
        /// </summary>
        [JsonProperty("Access_token")]
        public string AccessToken { get; set; }
        
        /// <summary>
        /// Validity of Access token, unit: second.
        /// </summary>
        [JsonProperty("access_token_expire_in")]
        public long AccessTokenExpireIn { get; set; }
        
        /// <summary>
        /// Used to refresh Access token.
        /// </summary>
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
        
        /// <summary>
        /// Refresh token expiration time, in seconds.
        /// </summary>
        [JsonProperty("refresh_token_expire_in")]
        public long RefreshTokenExpireIn { get; set; }
        
        /// <summary>
        /// The open_id of the authorized seller account.
        /// </summary>
        [JsonProperty("open_id")]
        public string OpenId { get; set; }
        
        /// <summary>
        /// The seller name of the authorized seller account.
        /// </summary>
        [JsonProperty("seller_name")]
        public string SellerName { get; set; }
        
        /// <summary>
        /// Base region.
        /// </summary>
        [JsonProperty("seller_base_region")]
        public string SellerBaseRegion { get; set; }
        
        /// <summary>
        /// User type.
        /// </summary>
        [JsonProperty("user_type")]
        public int UserType { get; set; }
        #endregion
    }
}
