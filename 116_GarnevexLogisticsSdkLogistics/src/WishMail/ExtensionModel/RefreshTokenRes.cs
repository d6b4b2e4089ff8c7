/*
 * Token reply: user id, token type, access and refresh tokens, plus expires_in and expiry_time as
 * longs.
 */
namespace Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel
{
    public class RefreshTokenRes : ExtensionRes
    {
        public string user_id { get; set; }
        public string token_type { get; set; }
        public string access_token { get; set; }
        public long expires_in { get; set; }
        public long expiry_time { get; set; }
        public string refresh_token { get; set; }
    }
}
