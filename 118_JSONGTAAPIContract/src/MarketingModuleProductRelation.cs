namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A product whose description holds a marketing module.
    /// </summary>
    public class MarketingModuleProductRelation
    {
        public long MarketingID { get; set; }

        public long ProductID { get; set; }

        public string Title { get; set; }

        public string ImageUrl { get; set; }

        public ProductRelationStatus UpdateStatus { get; set; }
    }
}
