using System;

namespace JSON.GTA.GtaAttribute
{
    /// <summary>
    /// 将过滤字段转为中文
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class FilterFieldDisplayAttribute : Attribute
    {
        /// <summary>
        /// 中文
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 属于什么平台的过滤
        /// </summary>
        public FilterShopEnum ShopType { get; set; }
    }
}
