/*
 * Groups item lines by order: data is an array where each entry carries an order id, an order
 * number and a list of GetOrderItemsResponse.Datum items.
 */
using System;
using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.IMResponse {
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class GetOrdersItemsResponse:Ms.Lazada.Model.Response.ErrorBase {
        public datas[] data {
            get; set;        
        }
        public class datas {
            /// <summary>
            /// JsonProperty binds the JSON key order_number to this oddly named property.
            /// </summary>
            [JsonProperty("order_number")]
            public Int64 OrderNorder_numberumber {
                get; set;
            }

            public Int64 order_id {
                get; set;
            }

            public List<GetOrderItemsResponse.Datum> order_items {
                get; set;
            }
        }
    }
}
