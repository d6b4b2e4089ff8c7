namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A variant's parcel and customs details; saved alone it is a named template (table LogisticsDetailsTemplates).
    /// </summary>
    public class LogisticsDetails
    {
        public int SeqID { get; set; }

        public string TemplateName { get; set; }

        public double CustomsDeclaredValue { get; set; }

        public string CustomsHsCode { get; set; }

        public string OriginCountry { get; set; }

        public RestrictedFlagsEnum[] RestrictedFlags { get; set; } = new RestrictedFlagsEnum[0];

        public int Pieces { get; set; }

        public double Height { get; set; }

        public double Length { get; set; }

        public double Weight { get; set; }

        public double Width { get; set; }
    }
}
