namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A car part (article) found by a car-model search.
    /// </summary>
    public class CarmodelArticleDataSource : JSON.GTA.Entity.NotifyPropertyBase
    {
        private bool _isSelected;

        /// <summary>
        /// Whether the entry is ticked in the car cascade lists.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// The navigation node (make, model or year) the entry is listed under.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public object Parent { get; set; }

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
