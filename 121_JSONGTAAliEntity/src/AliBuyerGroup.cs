using System.Collections.Generic;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A group of buyers, filled by country codes when automatic.
    /// </summary>
    public class AliBuyerGroup
    {
        /// <summary>
        /// The group of buyers no group names.
        /// </summary>
        public static readonly AliBuyerGroup Ungrouped = new AliBuyerGroup { GroupId = 0, GroupName = "未分组" };

        /// <summary>
        /// The countries of ContainCountryCodes.
        /// </summary>
        [JsonIgnore]
        public List<CountryCode> ContainCountries { get; set; }

        public List<string> ContainCountryCodes { get; set; }

        public string GroupDesc { get; set; }

        public long GroupId { get; set; }

        public string GroupName { get; set; }

        public bool IsAutoGroup { get; set; }
    }
}
