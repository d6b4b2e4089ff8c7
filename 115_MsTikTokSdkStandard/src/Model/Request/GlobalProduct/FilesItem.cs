/*
 * Declares two small JSON shapes for global product requests: a list of integer exemption reasons,
 * and a file reference made of an id, a name and a type.
 */
using System;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    /// <summary>
    /// A class with the same name and shape is declared in the Product request namespace, and the
    /// two are separate types; which one a file gets depends on its namespace and using directives.
    /// </summary>
    public class ExemptionOfIdentifierCode
    {
        [JsonProperty("exemption_reason")]
        public int[] ExemptionReason { get; set; }
    }

    public class FilesItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
