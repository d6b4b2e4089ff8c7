using GTA.Collect.Model.SizeProperty;
using System.Collections.Generic;

namespace GTA.Collect.Model.SizeTempalte
{
    /// <summary>
    /// 库存属性模板
    /// </summary>
    public class SizeTemplateModel
    {
        #region 属性

        /// <summary>
        /// Serves both create and, through SizeTemplateUpdateModel with its TemplateId, update.
        /// CategoryPropertyInfos pairs each size entry with its category properties.
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 是否创建INCH类目
        /// </summary>
        public bool IsCreateInches { get; set; }

        /// <summary>
        /// 父级Id
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 类目Id
        /// </summary>
        public int CategoryId { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 模板样式
        /// </summary>
        public SizeTemplateStyle TemplateStyle { get; set; }

        /// <summary>
        /// 类目与属性信息
        /// </summary>
        public List<Model.SizeProperty.CategoryPropertyInfo> CategoryPropertyInfos { get; set; }

        #endregion 属性
    }
}
