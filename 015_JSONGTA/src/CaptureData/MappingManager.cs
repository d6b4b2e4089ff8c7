using System;
using System.IO;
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
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CaptureMapping", mapping.TargePlatFormType + "_" + mapping.TargetSite);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, source.CaptureUrlType + "_" + source.CategoryId + ".json"), JsonConvert.SerializeObject(mapping));
        }
    }
}
