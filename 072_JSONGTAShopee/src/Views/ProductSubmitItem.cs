/*
 * Wraps one simplified product for the push list, with a results array that bound views observe
 * through PropertyChanged.
 */
using System.ComponentModel;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// A product in the global-to-site push list, with one result per target shop.
    /// </summary>
    public class ProductSubmitItem : INotifyPropertyChanged
    {
        private SubmitResult[] _results;

        public ProductSubmitItem(ShopeeProductSimply product)
        {
            Product = product;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ShopeeProductSimply Product { get; private set; }

        public SubmitResult[] Results
        {
            get { return _results; }
            set
            {
                _results = value;
                // The event fires on every assignment, even the same array; changing elements
                // inside the current array raises nothing.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Results"));
            }
        }
    }
}
