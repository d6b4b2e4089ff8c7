/*
 * Carries a product's attribute array and its category id to the property processors. Only the
 * attributes can be replaced afterwards.
 */
using JSON.GTA.Lazada.Entity;
using System.Windows.Automation.Peers;
using System.Windows;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class PropertiesInfo
    {
        public long CategoryId { get; private set; }
        public LazadaAttribute[] ProductProperties { get; set; }

        public PropertiesInfo(LazadaAttribute[] productProperties, long? categoryId)
        {
            // A missing category id is stored as 0.
            if (categoryId != null)
                CategoryId = categoryId.Value;
            else
                CategoryId = 0;

           this.ProductProperties = productProperties;
        }



    
    }
}
