namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A car part (article) found by a car-model search.
    /// </summary>
    public class CarmodelArticleDataSource
    {
        public CarmodelGetArticleArticleCriteria[] ArticleCriteria { get; set; }

        public string ArticleNumber { get; set; }

        public string ArticleStatusDescription { get; set; }

        public long ArticleStatusId { get; set; }

        public string GenericArticleDescription { get; set; }

        public long GenericArticleId { get; set; }

        public string Gtin { get; set; }

        public string ImageUrl { get; set; }

        public long LegacyArticleId { get; set; }

        public long MfrId { get; set; }

        public string MfrName { get; set; }

        public string OemNumber { get; set; }
    }
}
