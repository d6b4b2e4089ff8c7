/*
 * ResponseBase fields plus a string map whose values DictionaryTranslateConverter translates when
 * this object is serialized.
 */
using Ms.Lazada.Sdk.Converter;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.FlexicomboResponse
{
    public class AddFlexiComboProductsResponse : ResponseBase
    {
        [JsonConverter(typeof(DictionaryTranslateConverter))]
        public Dictionary<string, string> data { get; set; }
    }
}
