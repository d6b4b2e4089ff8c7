/*
 * Holds one warehouse item row as settable properties: sizes and weights, codes, category and
 * brand, title, specification, handling flags, battery and dangerous-goods types, logistics
 * attribute and package pictures.
 */
using System;




using EntityE=JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoiceWarehouseProductEntity
    {
        public string ExtendFields { get; set; }

        public decimal? CustomsUnitPrice { get; set; }

        /// <summary>
        /// The four weights and three dimensions are whole ints, and no unit is stated here.
        /// </summary>
        public int? TWeight { get; set; }

        public int? NWeight { get; set; }

        public int? GWeight { get; set; }

        public string PackageMaterial { get; set; }

        public string Color { get; set; }

        public int? Weight { get; set; }

        public int? Height { get; set; }

        public int? Width { get; set; }

        public int? Length { get; set; }

        public string WhcbarCode { get; set; }

        public string ItemCode { get; set; }

        public string CategoryName { get; set; }

        public long? CategoryId { get; set; }

        public string BrandName { get; set; }

        public long? BrandId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// ScitemId is the only non-nullable value field, and every other field is a string or
        /// nullable, so anything not supplied stays null rather than 0 or false.
        /// </summary>
        public long ScitemId { get; set; }

        public string Specification { get; set; }

        public Boolean? IsHygroscopic { get; set; }

        public Boolean? IsDanger { get; set; }

        public EntityE.Enum.ChoiceBatteryType? IncludeBattery { get; set; }

        public EntityE.Enum.ChoiceDangerousType? DangerousType { get; set; }

        public Boolean? OriginBoxPackage { get; set; }

        public EntityE.Enum.ChoiceFeature? LogisticsAttribute { get; set; }

        public string LogisticsPackagePic { get; set; }

        public string SalesPackagePic { get; set; }
    }
}
