/*
 * Deserialization target for a category's attributes: an array of attribute descriptions in which
 * every field is a string except Options.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Jumia.Sdk.Response
{

    public class GetCategoryAttributesResponse
    {
        public Attribute[] Attribute { get; set; }
    }

    /// <summary>
    /// Inside this namespace, Attribute names this class rather than System.Attribute, even with
    /// using System.
    /// </summary>
    public class Attribute
    {
        public string Label { get; set; }

        public string Name { get; set; }

        public string FeedName { get; set; }

        public string GlobalIdentifier { get; set; }

        public string GroupName { get; set; }

        /// <summary>
        /// The lower-case name still binds, because Newtonsoft matches property names
        /// case-insensitively when deserializing.
        /// </summary>
        public string isMandatory { get; set; }

        public string IsGlobalAttribute { get; set; }

        public string Description { get; set; }

        public string ProductType { get; set; }

        public string InputType { get; set; }

        public string AttributeType { get; set; }

        public string ExampleValue { get; set; }

        public string MaxLength { get; set; }

        /// <summary>
        /// Typed as object, so option data stays a raw JSON token.
        /// </summary>
        public object Options { get; set; }
    }
}
