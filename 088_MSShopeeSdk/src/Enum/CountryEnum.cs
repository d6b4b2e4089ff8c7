/*
 * Country codes, serialized by StringEnumConverter as their names, for example "SG".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Shopee.Sdk.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CountryEnum
    {
        SG,

        TW,

        ID, 

        TH,

        MY,

        PH,

        VN,

        CN,

        BR
    }
}
