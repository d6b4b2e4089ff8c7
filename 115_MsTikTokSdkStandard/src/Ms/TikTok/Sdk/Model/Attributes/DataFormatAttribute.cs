using System;

namespace Ms.TikTok.Sdk.Model.Attributes
{
    /// <summary>
    /// 数据格式化特性
    /// </summary>
    public abstract class DataFormatAttribute : Attribute
    {
        /// <summary>
        /// 获取格式化数据
        /// </summary>
        /// <param name="obj">待格式化对象</param>
        /// <returns></returns>
        public abstract string DataFormat(object obj);
    }
}
