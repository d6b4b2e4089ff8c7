/*
 * Two-letter names are what JSON carries, so renaming a member changes the value sent and
 * accepted.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{/// <summary>
 /// 国家代码
 /// </summary>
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
