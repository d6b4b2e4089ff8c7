using System.IO;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The capture mapping of a product not yet published, kept as a JSON file per local product
    /// in the shop's folder (CaptureMapping\&lt;localId&gt;.json).
    /// </summary>
    public static class CaptureMappingFileBLL
    {
        private static string GetFilePath(OnlineShop shop, long localId)
        {
            return Path.Combine(shop.GetShopDBPath(true), "CaptureMapping", localId + ".json");
        }

        /// <summary>
        /// Null when the product has no saved mapping.
        /// </summary>
        public static MappingModel GetMappingModel(OnlineShop shop, long localId)
        {
            var path = GetFilePath(shop, localId);
            return File.Exists(path) ? JsonConvert.DeserializeObject<MappingModel>(File.ReadAllText(path)) : null;
        }

        public static void SaveMappingFile(OnlineShop shop, long localId, MappingModel mapping)
        {
            var path = GetFilePath(shop, localId);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(mapping));
        }

        public static void DeleteMappingFile(OnlineShop shop, long localId)
        {
            var path = GetFilePath(shop, localId);
            if (File.Exists(path))
                File.Delete(path);
        }
    }
}
