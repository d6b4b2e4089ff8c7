/*
 * Exposes the product description for batch editing as a text field: GetValue reads
 * JumiaProduct.Description and SetValue writes the processed string back, while TextModelBase
 * supplies the text processing.
 */
using System;
using System.ComponentModel;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Jumia.BatchEdit.Model
{
    class DetailModel : TextModelBase
    {
        public override string Title
        {
            get { return "商品描述"; }
        }

        protected override String GetValue(JumiaProduct product)
        {
            return product.Description;
        }

        protected override void SetValue(ref JumiaProduct product, String value)
        {
            product.Description = value;
        }
    }
}
