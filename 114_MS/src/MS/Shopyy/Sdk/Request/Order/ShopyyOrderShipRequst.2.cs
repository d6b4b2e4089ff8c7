/*
 * Holds a ship-order result: an integer code and per-order messages keyed by itemno.
 */
namespace MS.Shopyy.Sdk.Request.Order
{
    public class ShopyyOrderShipRequst
    {
        public int code { get; set; }
        public Msg[] msg { get; set; }
        public class Msg
        {
            public string itemno { get; set; }
            public string msg { get; set; }
        }
    }
}
