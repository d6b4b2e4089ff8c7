/*
 * Success body whose only field, WarningDetail, stays a raw JSON token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Sdk.Response
{
    public class ProductCreateResponse
    {

        public object WarningDetail { get; set; }
    }
}
