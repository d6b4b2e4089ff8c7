/*
 * Turns a field value into Json.NET serialized text; a null value yields an empty string rather
 * than the text null.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Attributes
{
    /// <summary>
    /// 使用Json格式化序列化的数据
    /// </summary>
    public class JsonFormatAttribute : DataFormatAttribute
    {
        public override string DataFormat(object obj)
        {
            if (null == obj)
            {
                return string.Empty;
            }

            return JsonConvert.SerializeObject(obj);
        }
    }
}
