using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;

namespace MS.Miravia.SDK.Dtos.Enum
{
    /// <summary>
    /// Sent as "HTML" or "PDF", not as 0 or 1.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FileTypeEnum
    {
        /// <summary>
        /// HTML
        /// </summary>
        [Description("HTML")]
        HTML = 0,

        /// <summary>
        /// PDF
        /// </summary>
        [Description("PDF")]
        PDF = 1,

        /// <summary>
        /// URL (as the logistics SDK, part 116, names it)
        /// </summary>
        [Description("URL")]
        URL = 2
    }
}
