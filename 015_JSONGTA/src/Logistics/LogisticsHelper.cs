using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// The program's side of the carrier plug-ins: sandbox switch, shipping-way mappings,
    /// and the package lists' numbers.
    /// </summary>
    public class LogisticsHelper
    {
        public static readonly string SettingPath;

        static LogisticsHelper()
        {
            SettingPath = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");
            Directory.CreateDirectory(SettingPath);
        }

        /// <summary>
        /// Carriers are called at their test hosts when appSettings "LogisticsSandBox" is true.
        /// </summary>
        public static bool IsSandBox()
        {
            bool sandBox;
            return bool.TryParse(ConfigurationManager.AppSettings["LogisticsSandBox"], out sandBox) && sandBox;
        }

        public static List<string> GetTrackingNumberList(IEnumerable<LogisticsPackage> packages)
        {
            return packages.Select(p => p.TrackingNumber).ToList();
        }

        public static List<string> GetPackageCodeList(IEnumerable<LogisticsPackage> packages)
        {
            return packages.Select(p => p.PackageCode).ToList();
        }

        /// <summary>
        /// Lets the user map the shop's shipping ways (keys) to the carrier's channels (values),
        /// starting from the saved choices, and saves what comes back.
        /// </summary>
        public Dictionary<string, string> Mapping(ShopType shopType, LogisticsCompany company, string[] keys, string[] values, bool canCancel)
        {
            var title = shopType.GetDisplayName() + " → " + company.GetDisplayName();
            var maps = UserInterfaceFactory.Common.Mapping<string, string>(title, keys, values, canCancel, ReadMapping(shopType, company));
            SaveMapping(shopType, company, maps);
            return maps;
        }

        private bool SaveMapping(ShopType shopType, LogisticsCompany company, Dictionary<string, string> maps)
        {
            try
            {
                // An empty or cancelled mapping is never written, so the earlier saved file stays.
                if (maps != null && maps.Count > 0)
                {
                    SerializeHelper.Serialize(maps, GetMappingFile(shopType, company), SerializeType.Json);
                    return true;
                }
            }
            catch { }
            return false;
        }

        private Dictionary<string, string> ReadMapping(ShopType shopType, LogisticsCompany company)
        {
            try
            {
                return SerializeHelper.Deserialize<Dictionary<string, string>>(GetMappingFile(shopType, company), SerializeType.Json);
            }
            catch { }
            return null;
        }

        private string GetMappingFile(ShopType shopType, LogisticsCompany company)
        {
            return Path.Combine(SettingPath, shopType + "To" + company + ".json");
        }
    }
}
