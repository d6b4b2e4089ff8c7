namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A car model found in a page of tec ids.
    /// </summary>
    public class CarmodelFindbytecidsDataSourceList : JSON.GTA.Entity.NotifyPropertyBase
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

        public string Country { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public string Year { get; set; }

        public string Trim { get; set; }

        public string Engine { get; set; }

        public string Afid { get; set; }

        public long CarType { get; set; }
    }
}
