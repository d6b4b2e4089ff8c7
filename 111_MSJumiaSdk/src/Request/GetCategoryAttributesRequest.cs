/*
 * Query model; PrimaryCategory is a long, so it is always sent, 0 included.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Sdk.Request
{
    public class GetCategoryAttributesRequest
    {

        public long PrimaryCategory { get; set; }
    }
}
