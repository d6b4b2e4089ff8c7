/*
 * Paged response listing full ComboDetail entries alongside total, current and page_size; its
 * nested Data is separate from the one in ListFlexiComboProductsResponse.
 */
using Ms.Lazada.Model.Response;
using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.FlexicomboResponse
{
    public class ListFlexiComboResponse:ResponseBase
    {
        public Data data { get; set; }

        public class Data
        {
            public List<ComboDetail> data_list { get; set; }
            public int total { get; set; }
            public int current { get; set; }
            public int page_size { get; set; }
        }

    }
}
