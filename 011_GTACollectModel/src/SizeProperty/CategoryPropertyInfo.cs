using System.Collections.Generic;

namespace GTA.Collect.Model.SizeProperty
{
    /// <summary>
    /// 类目属性信息
    /// </summary>
    public class CategoryPropertyInfo
    {
        /// <summary>
        /// 类目信息数据
        /// </summary>
        public Model.SizeTempalte.SizeInfo SizeInfo { get; set; }

        /// <summary>
        /// 属性信息
        /// </summary>
        public List<Model.SizeTempalte.CategoryProperty> CategoryPropertys { get; set; }
    }
}
