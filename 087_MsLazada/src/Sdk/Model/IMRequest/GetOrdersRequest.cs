/*
 * Time bounds and sort settings are plain strings, passed through unchanged and skipped when null.
 * offset and limit are ints, so DictionaryParams always includes them, as 0 when unset.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class GetOrdersRequest
    {
        public string update_before { get; set; }

        public string sort_direction { get; set; }

        public int offset { get; set; }

        public int limit { get; set; }

        public string update_after { get; set; }

        public string sort_by { get; set; }

        public string created_before { get; set; }

        public string created_after { get; set; } 

        public string status { get; set; }
    }
}
