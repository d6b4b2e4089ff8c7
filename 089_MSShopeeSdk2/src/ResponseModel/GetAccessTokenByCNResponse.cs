/*
 * Token reply carrying BaseResponseDto's error fields. Unlike GetAccessTokenResponse, its ids are
 * int arrays and expire_in is a string.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetAccessTokenByCNResponse : BaseResponseDto
    {
        public int[] merchant_id_list { get; set; }

        public int[] shop_id_list { get; set; }

        public string access_token { get; set; }

        public string expire_in { get; set; }

        public string refresh_token { get; set; }
    }
}
