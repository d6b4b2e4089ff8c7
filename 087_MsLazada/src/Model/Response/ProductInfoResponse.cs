/*
 * Maps a product listing response: data gives total_products as a string and an array of products,
 * each with item id, category, status and several loosely typed fields.
 */
using Ms.Lazada.Sdk.Model;

namespace Ms.Lazada.Model.Response
{
    public class ProductInfoResponse: ErrorBase
    {
        public Data data { get; set; }
        public class Data
        {
            public string total_products { get; set; }
            public Product[] products { get; set; }
        }
        /// <summary>
        /// Product matches GetProductItemResponse.Data without the variation field; skus, images,
        /// attributes, times and the suspension and rejection fields remain object-typed raw
        /// tokens.
        /// </summary>
        public class Product
        {
            public object skus { get; set; }

            public long item_id { get; set; }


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
