using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.CaptureData.AIMapping
{
    /// <summary>
    /// Mappings of captured products' categories and attributes onto a target platform's, kept as
    /// one JSON file per source category and target (Data\CaptureMapping\&lt;target&gt;_&lt;site&gt;\&lt;source&gt;_&lt;category&gt;.json).
    /// </summary>
    public static class MappingManager
    {
        /// <summary>
        /// Keeps the mapping the user confirmed, replacing the one saved before for the same
        /// source category and target; a mapping without a source product is not kept.
        /// </summary>
        public static void SaveMapping(MappingModel mapping)
        {
            var source = mapping?.SourceProductInfo;
            if (source == null)
                return;
            var file = MappingFile(mapping);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(mapping));
        }

        private static string MappingFile(MappingModel mapping)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CaptureMapping", mapping.TargePlatFormType + "_" + mapping.TargetSite);
            return Path.Combine(folder, mapping.SourceProductInfo.CaptureUrlType + "_" + mapping.SourceProductInfo.CategoryId + ".json");
        }

        /// <summary>
        /// The mapping for the given captured product and target: the one kept by SaveMapping for the same
        /// source category and target, else the given model; its source attributes are the product's.
        /// </summary>
        public static MappingModel GetMapping(MappingModel mapping)
        {
            var source = mapping.SourceProductInfo;
            if (source == null)
                return mapping;
            var file = MappingFile(mapping);
            if (File.Exists(file))
            {
                var saved = JsonConvert.DeserializeObject<MappingModel>(File.ReadAllText(file));
                mapping.TargeCategoryId = saved.TargeCategoryId;
                mapping.TargeCategoryName = saved.TargeCategoryName;
                mapping.CaptureAttrMappings = saved.CaptureAttrMappings;
                mapping.CaptureSkuMappings = saved.CaptureSkuMappings;
                mapping.CategoryMapRecords = saved.CategoryMapRecords;
            }
            mapping.CaptureSourceAttr = (source.CagegoryProperty ?? new global::GTA.Collect.Model.CollectBox.ProductProperty[0])
                .Select(p => new CaptureAttrMapping { SourceAttrName = p.PropertyName, SourceAttrId = p.PropertyId?.ToString(), CaptureAttrValueMappings = ValueMappings(p, null) }).ToList();
            return mapping;
        }

        /// <summary>
        /// Maps the captured product onto the chosen category record: the target category's attributes and
        /// SKU attributes (read through GetTargetProperties) take the source attribute of the same name,
        /// and each source value the target value of the same name.
        /// </summary>
        public static void GetPropertyValueMap(MappingModel mapping, CategoryMapRecord record)
        {
            mapping.TargeCategoryId = record.MapPlatformId;
            mapping.TargeCategoryName = record.MapCategoryName;
            var target = mapping.GetTargetProperties?.Invoke(record.MapPlatformId.ToString());
            if (target == null)
                return;
            var source = mapping.SourceProductInfo;
            mapping.CaptureAttrMappings = Match(target.AttrProperty, source?.CagegoryProperty);
            mapping.CaptureSkuMappings = Match(target.SkuProperty, source?.FilterSkuPropertys);
        }

        private static List<CaptureAttrMapping> Match(List<CaptureAttrMapping> targets, global::GTA.Collect.Model.CollectBox.ProductProperty[] sources)
        {
            var result = new List<CaptureAttrMapping>();
            foreach (var target in targets ?? new List<CaptureAttrMapping>())
            {
                var property = sources?.FirstOrDefault(p => string.Equals(p.PropertyName, target.TargeAttrName, StringComparison.OrdinalIgnoreCase));
                result.Add(property == null ? target : new CaptureAttrMapping
                {
                    TargeAttrName = target.TargeAttrName,
                    TargeAttrId = target.TargeAttrId,
                    SourceAttrName = property.PropertyName,
                    SourceAttrId = property.PropertyId?.ToString(),
                    HasSelect = true,
                    CaptureAttrValueMappings = ValueMappings(property, target.CaptureAttrValueMappings)
                });
            }
            return result;
        }

        private static List<CaptureAttrValueMapping> ValueMappings(global::GTA.Collect.Model.CollectBox.ProductProperty property, List<CaptureAttrValueMapping> targetValues)
        {
            return (property.PropertyValueName ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(value =>
            {
                var targetValue = targetValues?.FirstOrDefault(t => string.Equals(t.TargeAttrValueName, value, StringComparison.OrdinalIgnoreCase));
                return new CaptureAttrValueMapping { SourceAttrValueId = property.PropertyValueId, SourceAttrValueName = value, TargeAttrValueId = targetValue?.TargeAttrValueId, TargeAttrValueName = targetValue?.TargeAttrValueName };
            }).ToList();
        }
    }
}
