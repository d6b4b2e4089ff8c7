/*
 * A language type with a single None member, serialized as "None".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace MS.Shopee.Sdk.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LanguageTypeEnum
    {
        None
    }
}
