/*
 * Holds one product template's default values, with two checks: Error demands a template name, and
 * IsNullError tells whether any value other than the id, name and category name is set.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// A product template: the category, package, attributes, brand, delivery, warehouse, warranty and size
    /// chart a new product takes over.
    /// </summary>
    public class ProductTemplateData : NotifyPropertyBase
    {
        public int Id { get; set; }

        public string TemplateName { get; set; }

        public string CategoryId { get; set; }

        public string CategoryName { get; set; }

        /// <summary>
        /// Package sizes and weight are nullable, and IsNullError counts null as unset.
        /// </summary>
        public int? PackageHeight { get; set; }

        public int? PackageWidth { get; set; }

        public int? PackageLength { get; set; }

        public decimal? PackagWeight { get; set; }

        public TikTokAttribute[] ProductPropertys { get; set; }

        public string Brandid { get; set; }

        public TikTokDeliveryService[] Deliveryservices { get; set; }

        public string DeliveryservicesId { get; set; }

        public string WarehouseId { get; set; }

        public TikTokWarrantyPeriodEnum? Warrantyperiod { get; set; }

        public string Warrantypolicy { get; set; }

        public TikTokImageInfo Sizechart { get; set; }

        /// <summary>
        /// A template needs its name.
        /// </summary>
        public string Error
        {
            // Null means the template passes; an empty or whitespace-only name yields the prompt
            // text.
            get { return string.IsNullOrWhiteSpace(TemplateName) ? "请输入模板名称" : null; }
        }

        /// <summary>
        /// Whether the template holds nothing a product could take over.
        /// </summary>
        public bool IsNullError()
        {
            // True only when every value is unset: strings null or blank, nullable numbers and
            // warranty period null, arrays null or empty, no size chart. Id, TemplateName and
            // CategoryName are not checked. So a template with only a name set, with CategoryId ""
            // and everything else null, yields true.
            return string.IsNullOrWhiteSpace(CategoryId) && !PackageHeight.HasValue && !PackageWidth.HasValue && !PackageLength.HasValue
                && !PackagWeight.HasValue && (ProductPropertys == null || ProductPropertys.Length == 0) && string.IsNullOrWhiteSpace(Brandid)
                && (Deliveryservices == null || Deliveryservices.Length == 0) && string.IsNullOrWhiteSpace(DeliveryservicesId)
                && string.IsNullOrWhiteSpace(WarehouseId) && !Warrantyperiod.HasValue && string.IsNullOrWhiteSpace(Warrantypolicy) && Sizechart == null;
        }
    }
}
