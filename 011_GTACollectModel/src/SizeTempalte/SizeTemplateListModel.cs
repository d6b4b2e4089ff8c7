using System;

namespace GTA.Collect.Model.SizeTempalte
{
    /// <summary>
    /// Summary row for template lists. The full content is in SizeTemplateModel, and
    /// SizeTemplateUpdateModel carries the same TemplateId.
    /// </summary>
    public class SizeTemplateListModel
    {
        /// <summary>
        /// 模板Id
        /// </summary>
        public int TemplateId { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 模板修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
