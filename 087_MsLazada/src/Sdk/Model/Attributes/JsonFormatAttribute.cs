/*
 * Sends an attribute-marked parameter as its Json.NET serialization, so arrays and objects go out
 * as JSON text.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Attributes
{
    /// <summary>
    /// 以JSON文本发送，例如 long[]{1,2} 发送为 [1,2]
    /// </summary>
    public class JsonFormatAttribute : DataFormatAttribute
    {
        public override string DataFormat(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
