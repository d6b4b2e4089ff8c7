namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A car brand of the car-model tree.
    /// </summary>
    public class CarmodelBrandData
    {
        public long BrandId { get; set; }

        public string BrandLogoID { get; set; }

        public string BrandName { get; set; }
    }
}
