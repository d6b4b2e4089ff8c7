/*
 * Exposes the product's Subject as the string the inherited text rules edit: GetValue reads it
 * before a rule runs and SetValue writes the processed string back.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 从Arise/BatchEdit/Model/TextModelBase.cs继承
    /// 产品-标题
    /// </summary>
    class SubjectModel : TextModelBase
    {
        /// <summary>
        /// 设置分类
        /// </summary>
        public override string Category { get; set; } = ("基本信息");
        /// <summary>
        /// 设置标题
        /// </summary>
        public override string Title
        {
            get { return "标题"; }
        }
        
        protected override string GetValue(AriseProduct product)
        {
            return product.Subject;
        }
        protected override void SetValue(ref AriseProduct product, string value)
        {
            product.Subject = value;
        }
    }
}
