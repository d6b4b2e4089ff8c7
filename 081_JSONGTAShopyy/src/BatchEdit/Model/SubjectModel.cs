/*
 * Binds a text batch edit to the product's Subject field, titled "商品名称". TextModelBase reads and
 * writes that field through GetValue and SetValue.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.BatchEdit.Processor;
using System.Windows;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Shopyy.BLL;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    class SubjectModel : TextModelBase
    {
        public override string Title
        {
            get { return "商品名称"; }
        }

        protected override string GetValue(ShopyyProduct product)
        {
            return product.Subject;
        }

        /// <summary>
        /// Because of ref, the assignment reaches the caller's product even if ShopyyProduct is a
        /// value type.
        /// </summary>
        protected override void SetValue(ref ShopyyProduct product, string value)
        {
            product.Subject = value;
        }
    }
}
