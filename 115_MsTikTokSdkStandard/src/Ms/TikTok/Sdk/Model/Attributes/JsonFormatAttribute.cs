/*
 * Marks a property whose value is sent as a JSON string: DataFormat serializes any non-null object
 * with JsonConvert and returns an empty string for null.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Model.Attributes
{
    /// <summary>
    /// Json格式化
    /// </summary>
    public class JsonFormatAttribute : DataFormatAttribute
    {
        //以当前为标识，在对象属性上打标，设置为Json序列化格式，用于处理tiktok api参数中有多个对象集合序列化问题

        public override string DataFormat(object obj)
        {
            if (obj == null)
                return string.Empty;

            return JsonConvert.SerializeObject(obj);
        }
    }
}
