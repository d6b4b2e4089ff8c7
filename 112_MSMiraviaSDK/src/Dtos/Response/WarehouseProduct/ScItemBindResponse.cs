/*
 * Warehouse SKU bind response. The result holds success, a string data value, err_code and
 * err_message, which are named differently from the other results.
 */
namespace MS.Miravia.SDK.Dtos.Response.WarehouseProduct
{
    public class ScItemBindResponse
    {
        public ScItemBindResult result { get; set; }
    }

    public class ScItemBindResult
    {
        public string data { get; set; }

        public string err_code { get; set; }

        public bool success { get; set; }

        public string err_message { get; set; }
    }
}
