/*
 * Keeps product base-data templates that can be stored as JSON files and laid onto products.
 * GetJson reads one template from a file, ProductConvert writes its fields over a product's, and
 * Clone gives an independent copy.
 */
using JSON.GTA.Ali.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 产品基础数据模板: a product's reusable fields saved under a name, one JSON file per template.
    /// </summary>
    public class ProductBasisData
    {
        public Guid ID { get; set; }

        public string TemplateName { get; set; }

        public int UnitID { get; set; }

        public ProductStockType ProductType { get; set; }

        public List<SpecialProductType> SpecialProductTypeList { get; set; }

        public bool PackageType { get; set; }

        public uint LotNum { get; set; }

        public long CategoryId { get; set; }

        public ReadOnlyCollection<CarCascadeData> CarCascadeDatas { get; set; }

        public ReadOnlyCollection<AliProductProperty> PropertyList { get; set; }

        /// <summary>
        /// 模板名称必填
        /// </summary>
        [JsonIgnore]
        public string Error => string.IsNullOrWhiteSpace(TemplateName) ? "请填写模板名称" : null;

        public static ProductBasisData GetJson(string path)
        {
            // A missing file or malformed JSON throws instead of returning a template.
            return JsonConvert.DeserializeObject<ProductBasisData>(File.ReadAllText(path));
        }

        /// <summary>
        /// Quotes the template: its fields replace the product's.
        /// </summary>
        public void ProductConvert(ChoiceProductInfo product)
        {
            product.UnitID = UnitID;
            product.ProductType = ProductType;
            // The list is copied so editing the product's list leaves the template's; a null list
            // stays null.
            product.SpecialProductTypeList = SpecialProductTypeList == null ? null : new List<SpecialProductType>(SpecialProductTypeList);
            product.PackageType = PackageType;
            product.LotNum = LotNum;
            // The product raises KeywordChanged only when this id differs from its current
            // category.
            product.CategoryId = CategoryId;
            // These two collections are assigned, not copied, so the template and the product
            // share them.
            product.CarCascadeDatas = CarCascadeDatas;
            product.PropertyList = PropertyList;
        }

        public ProductBasisData Clone()
        {
            // The JSON round trip builds new objects for every serialized property, so the copy
            // shares no lists with its source.
            return JsonConvert.DeserializeObject<ProductBasisData>(JsonConvert.SerializeObject(this));
        }
    }
}
