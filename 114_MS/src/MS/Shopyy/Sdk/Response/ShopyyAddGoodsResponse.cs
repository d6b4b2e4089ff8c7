/*
 * Reply model for addGoods; it inherits BaseErrorMsg's fields and also lists BaseErrorMsg entries
 * in msg.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyAddGoodsResponse: BaseErrorMsg
    {
        public int code { get; set; }
        public int status { get; set; }
        public int failure_count { get; set; }
        public int success_count { get; set; }

        public BaseErrorMsg[] msg { get; set; }
        public string[] goods_ids { get; set; }
    }
}
