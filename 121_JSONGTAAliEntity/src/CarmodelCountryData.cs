namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A country of the car-model tree and whether it drives on the left or right.
    /// </summary>
    public class CarmodelCountryData
    {
        public string CountryCode { get; set; }

        public string Usage { get; set; }

        public string CountryName { get; set; }
    }
}
