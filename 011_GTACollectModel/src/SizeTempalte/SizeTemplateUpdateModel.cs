namespace GTA.Collect.Model.SizeTempalte
{
    /// <summary>
    /// 库存属性修改模板
    /// </summary>
    public class SizeTemplateUpdateModel : SizeTemplateModel
    {
        /// <summary>
        /// 模板Id
        /// </summary>
        public int TemplateId { get; set; }
    }
}
