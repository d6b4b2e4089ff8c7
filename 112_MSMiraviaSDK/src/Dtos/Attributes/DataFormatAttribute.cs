using System;

namespace MS.Miravia.SDK.Dtos.Attributes
{
    /// <summary>
    /// 用于格式化字段序列化后的结果
    /// </summary>
    public abstract class DataFormatAttribute : Attribute
    {
        /// <summary>
        /// 格式化数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract string DataFormat(object obj);
    }
}
