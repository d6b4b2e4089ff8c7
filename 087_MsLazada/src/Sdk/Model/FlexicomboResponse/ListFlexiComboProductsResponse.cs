/*
 * Paged response whose data_list holds only long values, with total, current and page_size
 * describing the page.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.FlexicomboResponse
{
    public class ListFlexiComboProductsResponse:ResponseBase
    {
        public Data data { get; set; }

        public class Data
        {
            public long[] data_list { get; set; }
            public int total { get; set; }
            public int current { get; set; }
            public int page_size { get; set; }
        }

    }
}
