/*
 * Reply model for updateGoods; per-goods errors are listed in msg.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyUpdateGoodsResponse: BaseErrorMsg
    {
        public int code { get; set; }
        public BaseErrorMsg[] msg { get; set; }
        
    }
}
