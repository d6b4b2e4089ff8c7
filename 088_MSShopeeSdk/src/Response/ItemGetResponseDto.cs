/*
 * Item lookup reply, reduced to the item id and its image links.
 */
using Newtonsoft.Json;

namespace MS.Shopee.Sdk.Response
{
    public class ItemGetResponseDto : BaseResponseDto
    {
        public ItemDto item { get; set; }

        public class ItemDto
        {
            public long item_id { get; set; }
            public string[] images { get; set; }

        }
    }
}
