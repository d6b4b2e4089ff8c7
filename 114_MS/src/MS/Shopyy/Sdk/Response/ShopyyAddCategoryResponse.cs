/*
 * Reply model for addCategory; each Msg pairs an int index with its message text.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyAddCategoryResponse
    {
        public int code { get; set; }
        public Msg[] msg { get; set; }

        public class Msg
        {
            public int index { get; set; }
            public string msg { get; set; }
        }
    }
}
