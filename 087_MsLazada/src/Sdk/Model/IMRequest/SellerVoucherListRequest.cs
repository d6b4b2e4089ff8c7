/*
 * cur_page and page_size are ints and always flattened, as 0 when unset; the string filters are
 * dropped when null.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class SellerVoucherListRequest
    {
        public int cur_page { get; set; }

        public string voucher_type { get; set; }

        public string name { get; set; }

        public int page_size { get; set; }

        public string status { get; set; }
    }
}
