/*
 * Wraps one handed-in order for editing. Reset copies the receiver, the products and a total
 * weight from the source. The setters raise change notices only on real changes, and the two
 * IDataErrorInfo members report what must be filled in before submit. The source is stored before
 * Reset runs because Reset reads from it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Logistics.ESB.Entity
{
    /// <summary>
    /// One order in the order window: the receiver and products of the order handed in, the channel
    /// (PostType), goods type and battery chosen for it, and its submit state.
    /// </summary>
    public class ESBOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// These stay null until the window chooses them; only a null PostType is reported as an
        /// error.
        /// </summary>
        private ESBPostType _postType, _goodsType, _battery;
        private string _customerOrderNo, _receiverName, _country, _state, _address1, _address2, _zip, _phone, _mobile, _email, _errorMessage;
        private ObservableCollection<ESBOrderProduct> _productList;
        private double _totalWeight;
        private bool _isSubmitted;

        public ESBOrder(LogisticsOrder2 order)
        {
            Source = order;
            Reset();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// Reloads the fields from the order handed in, discarding edits.
        /// </summary>
        public void Reset()
        {
            var receiver = Source.Receiver;
            CustomerOrderNo = Source.Number;
            ReceiverName = receiver.Name;
            // Country holds the country's code; it is null when the receiver has no country, which
            // the Country check then reports.
            Country = receiver.Country?.Code;
            State = receiver.Province;
            // Street1 is used unless it is blank; for example, a blank Street1 with Street "5 Main
            // St" gives "5 Main St".
            Address1 = string.IsNullOrWhiteSpace(receiver.Street1) ? receiver.Street : receiver.Street1;
            Address2 = receiver.Street2;
            Zip = receiver.Postcode;
            Phone = receiver.Tel;
            Mobile = receiver.Mobile;
            Email = receiver.Email;
            // A null product list gives an empty collection, so the weight sum below and the Error
            // check still work.
            ProductList = new ObservableCollection<ESBOrderProduct>((Source.Products ?? new System.Collections.Generic.List<LogisticsProduct2>()).Select(p => new ESBOrderProduct(p)));
            // Sums weight times quantity per line, counting a missing weight as 0; lines of 0.5 ×
            // 2 and unset × 3 give 1.0.
            TotalWeight = ProductList.Sum(p => (p.Weight ?? 0) * p.Num);
            ErrorMessage = string.Empty;
        }

        public string CustomerOrderNo { get { return _customerOrderNo; } set { Set(ref _customerOrderNo, value); } }

        public ESBPostType PostType { get { return _postType; } set { Set(ref _postType, value); } }

        public ESBPostType GoodsType { get { return _goodsType; } set { Set(ref _goodsType, value); } }

        public ESBPostType Battery { get { return _battery; } set { Set(ref _battery, value); } }

        public string ReceiverName { get { return _receiverName; } set { Set(ref _receiverName, value); } }

        public string Country { get { return _country; } set { Set(ref _country, value); } }

        public string State { get { return _state; } set { Set(ref _state, value); } }

        public string Address1 { get { return _address1; } set { Set(ref _address1, value); } }

        public string Address2 { get { return _address2; } set { Set(ref _address2, value); } }

        public string Zip { get { return _zip; } set { Set(ref _zip, value); } }

        public string Phone { get { return _phone; } set { Set(ref _phone, value); } }

        public string Mobile { get { return _mobile; } set { Set(ref _mobile, value); } }

        public string Email { get { return _email; } set { Set(ref _email, value); } }

        public ObservableCollection<ESBOrderProduct> ProductList { get { return _productList; } set { Set(ref _productList, value); } }

        public double TotalWeight { get { return _totalWeight; } set { Set(ref _totalWeight, value); } }

        public string ErrorMessage { get { return _errorMessage; } set { Set(ref _errorMessage, value); } }

        public bool IsSubmitted { get { return _isSubmitted; } set { Set(ref _isSubmitted, value); } }

        public string Error
        {
            get
            {
                // Runs the four column checks and then each product's own Error, drops blank
                // results and joins the rest with new lines; an order with nothing missing gives
                // an empty string.
                return string.Join(System.Environment.NewLine, new[] { "PostType", "ReceiverName", "Country", "Address1" }.Select(c => this[c])
                    .Concat(ProductList.Select(p => p.Error)).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PostType": return PostType == null ? "请选择物流渠道" : null;
                    case "ReceiverName": return string.IsNullOrWhiteSpace(ReceiverName) ? "收件人不能为空" : null;
                    case "Country": return string.IsNullOrWhiteSpace(Country) ? "国家不能为空" : null;
                    case "Address1": return string.IsNullOrWhiteSpace(Address1) ? "地址不能为空" : null;
                    // Any other column, including every product field, reports no error here.
                    default: return null;
                }
            }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // Uses Equals, so reassigning the same string raises nothing, while the new collection
            // Reset builds always differs by reference and always raises. The name comes from the
            // calling property.
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
