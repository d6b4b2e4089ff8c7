/*
 * Maps a single product lookup: ErrorBase supplies the error fields, and data gives the item id,
 * category, status, sub-status, variation setup and several loosely typed fields.
 */
namespace Ms.Lazada.Model.Response
{
    public class GetProductItemResponse : ErrorBase
    {
        public Data data { get; set; }
        public class Data
        {
            /// <summary>
            /// skus, images, attributes, times and the suspension and rejection fields are typed
            /// object, so Json.NET keeps them as raw tokens for the caller to inspect.
            /// </summary>
            public object skus { get; set; }

            public long item_id { get; set; }

            /// <summary>
            /// variation is read into the same ProductVariationInfo type that product creation
            /// uses.
            /// </summary>
            public Sdk.Model.ProductVariationInfo variation { get; set; }

            public bool trialProduct { get; set; }

            public object marketImages { get; set; }

            public long primary_category { get; set; }

            public object attributes { get; set; }

            public object images { get; set; }

            public object created_time { get; set; }

            public object updated_time { get; set; }

            public string status { get; set; }
            public string subStatus { get; set; }
            public object suspendedSkus { get; set; }
            public object rejectReason { get; set; }

        }


    }
}
