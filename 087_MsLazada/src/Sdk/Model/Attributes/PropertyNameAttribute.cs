/*
 * Holds a parameter name, but DictionaryParams reads only JsonPropertyAttribute and
 * DataFormatAttribute, so this attribute renames nothing there.
 */
using System;

namespace Ms.Lazada.Sdk.Model.Attributes
{
    [Obsolete("使用Newtonsoft.Json.JsonPropertyAttribute")]
    public class PropertyNameAttribute : Attribute
    {
        public PropertyNameAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
