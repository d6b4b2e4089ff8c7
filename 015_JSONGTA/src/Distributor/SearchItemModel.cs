using System.Collections.ObjectModel;

namespace JSON.GTA.Distributor
{
    /// <summary>
    /// A node of the DRP category tree the product search offers (FindProducts.CategoryList).
    /// </summary>
    public class SearchItemModel
    {
        public SearchItemModel()
        {
            ChildNodes = new ObservableCollection<SearchItemModel>();
        }

        public string Text { get; set; }

        /// <summary>
        /// The category's id on the platform.
        /// </summary>
        public object Tag { get; set; }

        public string Code { get; set; }

        public bool IsExpanded { get; set; }

        public ObservableCollection<SearchItemModel> ChildNodes { get; set; }
    }
}
