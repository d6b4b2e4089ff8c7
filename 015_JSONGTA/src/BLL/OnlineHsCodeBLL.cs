using System.Collections.Generic;
using System.IO;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The customs HS codes the carrier windows offer as the user types: the list in
    /// Logistics\Setting\HsCode.json (name and code pairs), read once; empty without the file.
    /// </summary>
    public static class OnlineHsCodeBLL
    {
        private static List<HsCodeCommonModel> _onlineHsCodeData;

        public static List<HsCodeCommonModel> OnlineHsCodeData
        {
            get
            {
                if (_onlineHsCodeData == null)
                {
                    var file = Path.Combine(LogisticsHelper.SettingPath, "HsCode.json");
                    _onlineHsCodeData = (File.Exists(file) ? SerializeHelper.Deserialize<List<HsCodeCommonModel>>(file, SerializeType.Json) : null)
                        ?? new List<HsCodeCommonModel>();
                }
                return _onlineHsCodeData;
            }
        }
    }
}
