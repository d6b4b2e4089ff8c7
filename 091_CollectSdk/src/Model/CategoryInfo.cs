using System;

namespace CollectSdk.Model
{
    /// <summary>
    /// Category record; CategoryId is 64-bit so large platform ids fit.
    /// </summary>
    public class CategoryInfo
    {
        /// <summary>
        /// 类目id
        /// </summary>
        public Int64 CategoryId { get; set; }
        /// <summary>
        /// 类目英文名
        /// </summary>
        public string EnName { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string Name { get; set; }

    }
}
