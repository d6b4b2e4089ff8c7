using System;

namespace Ms.Lazada.Sdk.Model.Attributes
{
    /// <summary>
    /// 数据格式化
    /// </summary>
    public abstract class DataFormatAttribute : Attribute
    {
        /// <summary>
        /// 实现数据格式化规则
        /// </summary>
        /// <param name="obj">格式化的对象</param>
        public abstract string DataFormat(object obj);
    }
}
