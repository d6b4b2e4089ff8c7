/*
 * Authorization record for one shop: its account, access token and one extra string field.
 */
namespace Garnevex.Logistics.Sdk.Authorize.Model
{
   public class AuthorizeInfo
    {
        public string ShopAccount { get; set; }
        public string AccessToken { get; set; }
        public string Extend1 { get; set; }
    }
}
