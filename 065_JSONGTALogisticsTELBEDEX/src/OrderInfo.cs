using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.TELBEDEX
{
    /// <summary>
    /// An order as the order window edits it: the receiver, the payment, the delivery method and place, and the
    /// goods declared (DeclareInvoices), read from the shop's order.
    /// </summary>
    public class OrderInfo : NotifyPropertyBase
    {
        private string _city, _errorMessage;
        private int _pay;
        private Map _method;
        private Place _orderCityClass;
        private List<Place> _orderCitys;
        private bool _isSubmitted;

        public OrderInfo(LogisticsOrder2 order)
        {
            Source = order ?? throw new ArgumentNullException("order");
            Reset();
        }

        public LogisticsOrder2 Source { get; private set; }

        public string OrderNo { get; set; }

        public string FullName { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        public string Company { get; set; }

        public string Street { get; set; }

        public string Building1 { get; set; }

        public string PostalCode { get; set; }

        public string State { get; set; }

        public string City
        {
            get { return _city; }
            set { Set(ref _city, value); }
        }

        /// <summary>
        /// The declared weight of the goods: each product's weight times its quantity.
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// The payment: 1 cash, 2 prepaid.
        /// </summary>
        public int Pay
        {
            get { return _pay; }
            set { Set(ref _pay, value); }
        }

        public Map Method
        {
            get { return _method; }
            set { Set(ref _method, value); }
        }

        public Place OrderCityClass
        {
            get { return _orderCityClass; }
            set { Set(ref _orderCityClass, value); }
        }

        public List<Place> OrderCitys
        {
            get { return _orderCitys; }
            set { Set(ref _orderCitys, value); }
        }

        public ObservableCollection<DeclareInvoice> DeclareInvoices { get; private set; }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value); }
        }

        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set { Set(ref _isSubmitted, value); }
        }

        /// <summary>
        /// What the order lacks to be placed: a receiver's name and a delivery place.
        /// </summary>
        public string Error
        {
            get
            {
                if (string.IsNullOrWhiteSpace(FullName))
                    return "收件人不能为空";
                if (OrderCityClass == null)
                    return "请选择配送点";
                return string.Empty;
            }
        }

        /// <summary>
        /// Takes every value back from the shop's order; the method and place stay as chosen.
        /// </summary>
        public void Reset()
        {
            var receiver = Source.Receiver;
            OrderNo = Source.Number;
            FullName = receiver.Name;
            Phone = receiver.Tel;
            Mobile = receiver.Mobile;
            Email = receiver.Email;
            Company = receiver.CompanyName;
            Street = receiver.Street;
            Building1 = receiver.HouseNumber;
            PostalCode = receiver.Postcode;
            State = receiver.Province ?? string.Empty;
            City = receiver.City ?? string.Empty;
            Pay = 2;
            var products = Source.Products ?? new List<LogisticsProduct2>();
            Weight = products.Sum(p => (p.DeclareWeight ?? 0) * p.Quantity);
            DeclareInvoices = new ObservableCollection<DeclareInvoice>(products.Select(p => new DeclareInvoice
            {
                ItemId = p.SkuCode,
                Name = p.TradeNameEn,
                Price = p.DeclareValue ?? 0,
                Quantity = p.Quantity,
                Comment = p.Remark
            }));
            OnPropertyChanged(null);
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }
    }

    /// <summary>
    /// A declared good: its item id, name, excise (Nds), unit price, quantity and comment.
    /// </summary>
    public class DeclareInvoice
    {
        public string ItemId { get; set; }

        public string Name { get; set; }

        public double Nds { get; set; }

        public double Price { get; set; }

        public int Quantity { get; set; }

        public string Comment { get; set; }

        public string Error
        {
            get { return string.IsNullOrWhiteSpace(Name) ? "品名不能为空" : string.Empty; }
        }
    }
}
