/*
 * Reply model for updateSkuQty; each Msg pairs a codeno with its message.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyUpdateSkuQtyResponse
    {
        public int code { get; set; }
        public Msg[] msg { get; set; }

        public class Msg
        {
            public string codeno { get; set; }
            public string msg { get; set; }
        }
    }
}
