/*
 * Query model for a product listing. The four date-named strings match JumiaBase's filter list and
 * skip the second URL encoding. Limit, Offset and GlobalIdentifier are ints, so they are always
 * sent, 0 included.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Sdk.Request
{
    public class GetProductsRequest
    {

        public string CreatedAfter { get; set; }

        public string CreatedBefore { get; set; }

        public string UpdatedAfter { get; set; }

        public string UpdatedBefore { get; set; }

        public string Search { get; set; }

        public string Filter { get; set; }

        public int Limit { get; set; }

        public int Offset { get; set; }

        public string[] SkuSellerList { get; set; }

        public int GlobalIdentifier { get; set; }
    }
}
