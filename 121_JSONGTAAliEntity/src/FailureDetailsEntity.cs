using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 失败明细实体: a product that failed in a batch sync, with the error and the shop.
    /// </summary>
    public class FailureDetailsEntity : NotifyPropertyBase
    {
        private long _id;
        private string _error;

        public FailureDetailsEntity(long id, string error, OnlineShop shop)
        {
            ID = id;
            Error = error;
            Shop = shop;
        }

        public long ID { get => _id; set { if (_id != value) { _id = value; OnPropertyChanged(nameof(ID)); } } }

        public string Error { get => _error; set { if (_error != value) { _error = value; OnPropertyChanged(nameof(Error)); } } }

        public OnlineShop Shop { get; set; }
    }
}
