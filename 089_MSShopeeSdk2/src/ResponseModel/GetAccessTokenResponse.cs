/*
 * Token pair with an int expire_in and long id lists; check the inherited IsSuccess first.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetAccessTokenResponse : BaseResponseDto
    {
        public string access_token { get; set; }

        public int expire_in { get; set; }

        public string refresh_token { get; set; }

        public long[] merchant_id_list { get; set; }

        public long[] shop_id_list { get; set; }
    }
}
