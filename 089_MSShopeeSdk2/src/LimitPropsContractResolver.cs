/*
 * Lets Json.NET serialize only a named subset of a type's properties, or every property except
 * that subset, depending on the retain flag set in the constructor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace MS.Shopee.Sdk2
{
    internal class LimitPropsContractResolver : DefaultContractResolver
    {
        string[] props = null;

        bool retain;//true:保留Model中指定的字段；false:排除Model中指定的字段
        public LimitPropsContractResolver(string[] props, bool retain = true)
        {
            //指定要序列化属性的清单
            this.props = props;
            this.retain = retain;
        }
        /// <summary>
        /// Property names must match the serialized names exactly, because Contains compares them
        /// case-sensitively.
        /// </summary>
        protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
        {
            //只保留清单有列出的属性
            return base.CreateProperties(type, memberSerialization).Where(p => retain ? props.Contains(p.PropertyName) : !props.Contains(p.PropertyName)).ToList();
        }
    }
}
