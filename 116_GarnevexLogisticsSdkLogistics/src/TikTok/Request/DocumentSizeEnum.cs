/*
 * Label paper size. StringEnumConverter writes the member name ("A6" or "A5") to JSON, not 1 or 2,
 * so renaming a member changes the JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Request
{
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum DocumentSizeEnum
    {
        /// <summary>
        /// 面单 A6
        /// </summary>
        [Description("A6")]
        A6 = 1,

        /// <summary>
        /// 面单 A5
        /// </summary>
        [Description("A5")]
        A5 = 2
    }
}
