/*
 * Reply model for goodsRemove; each Msg names the codeno and sku_codeno it refers to, together
 * with a message.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyGoodsRemoveResponse
    {
        public int code { get; set; }
        public int status { get; set; }
        public Msg[] msg { get; set; }

        public class Msg
        {
            public string codeno { get; set; }
            public string sku_codeno { get; set; }
            public string msg { get; set; }
        }
    }
}
