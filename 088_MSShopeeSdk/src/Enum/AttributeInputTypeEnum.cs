/*
 * Input control kinds for an attribute, serialized to JSON by member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Shopee.Sdk.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AttributeInputTypeEnum
    {
        DROP_DOWN,
        TEXT_FILED,
        COMBO_BOX
    }
}
