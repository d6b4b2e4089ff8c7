namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A car model found by its tec id.
    /// </summary>
    public class CarmodelFindbytecidDatum
    {
        public string Country { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public string Year { get; set; }

        public string Trim { get; set; }

        public string Engine { get; set; }

        public string Afid { get; set; }

        public string CarType { get; set; }
    }
}
