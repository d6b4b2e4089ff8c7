/*
 * Plain region shapes: ResultRegionModel carries a trimmed area record with ShortName as a
 * read-only alias of Code. Region holds names and a code, and RegionContinent adds a continent.
 */
using JSON.GTA.ERP.Enum;
using System;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 返回Area库中数据，属性被简化
    /// </summary>
    public class ResultRegionModel
    {
        public AreaType AreaType { get; set; }

        public string NameCn { get; set; }

        public string NameEn { get; set; }

        public int ParentId { get; set; }

        public int SeqId { get; set; }

        /// <summary>
        /// 兼容Api
        /// </summary>
        [Obsolete("兼容Api")]
        public string ShortName { get { return Code; } }

        /// <summary>
        /// ShortName returns this value, so changes here also change what ShortName reports.
        /// </summary>
        public string Code { get; set; }
    }

    public class Region
    {
        public string NameCn { get; set; }
        public string NameEn { get; set; }
        public string Code { get; set; }
    }

    public class RegionContinent : Region
    {
        public string Continent { get; set; }
    }
}
