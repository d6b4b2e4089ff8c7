/*
 * Holds an editable copy of a host order for the SF order service. The constructor requires a
 * source order and calls Reset, which fills fixed defaults, receiver fields and cargo lines and
 * derives the declared value and weight when the host gives none. The indexer and Error implement
 * IDataErrorInfo over Contact, Address, City, Country and Type. SFOrderProduct holds one cargo
 * line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.SFHLExpressIBS.Properties;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// A host order as the SF order service takes it: service type, currency and payers, receiver,
    /// declared value and weight, cargo lines and the label size; filled from the host order and editable.
    /// </summary>
    public class SFOrder : NotifyPropertyBase, IDataErrorInfo
    {
        /// <summary>
        /// The label print sizes (printSize); the order window keeps the last one chosen.
        /// </summary>
        public static List<MyTypes> MyTypes { get; } = new List<MyTypes>
        {
            new MyTypes { Name = "标签纸", Value = "0" },
            new MyTypes { Name = "A4纸", Value = "1" }
        };

        public SFOrder(LogisticsOrder2 source)
        {
            // A null source throws before Reset, which reads it.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Reset();
        }

        /// <summary>
        /// Reloads every field from the host order, dropping the edits.
        /// </summary>
        public void Reset()
        {
            // A missing receiver is replaced by an empty one, so the receiver fields become null
            // instead of throwing.
            var receiver = Source.Receiver ?? new Receiver();
            OrderID = Source.Number;
            // These four are fixed defaults, restored on every Reset.
            ExpressType = ExpressType.国际电商专递;
            DeclaredCurrency = CurrencyCode.USD;
            PayMethod = PayMethod.寄方付;
            TaxPayMethod = TaxPayMethod.收方付;
            // A label size already chosen survives Reset; only a null one falls back to the first
            // entry (label paper).
            Type = Type ?? MyTypes[0];
            Contact = receiver.Name;
            Company = receiver.CompanyName;
            Tel = receiver.Tel;
            Mobile = receiver.Mobile;
            Email = receiver.Email;
            // Joins the non-blank street lines with spaces. Example: "1 Main St", null, "Apt 2"
            // gives "1 Main St Apt 2".
            Address = string.Join(" ", new[] { receiver.Street, receiver.Street1, receiver.Street2 }.Where(s => !string.IsNullOrWhiteSpace(s)));
            City = receiver.City;
            Province = receiver.Province;
            Country = receiver.Country?.Code;
            ReceiverPostCode = receiver.Postcode;
            Remark = Source.Remark;
            // DeclaredCurrency is set above so that each line takes this order's currency.
            ContainProduct = new ObservableCollection<SFOrderProduct>((Source.Products ?? new List<LogisticsProduct2>()).Select(p => new SFOrderProduct(p, DeclaredCurrency)));
            // The lines must exist before this sum. Example: 2 x 5.0 plus 1 x 3.0 gives 13.0 when
            // the host's value is 0.
            DeclaredValue = Source.DeclareValue > 0 ? Source.DeclareValue : ContainProduct.Sum(p => p.Amount * p.Count);
            // Same fallback for weight: the per-piece weight times the piece count, summed over
            // the lines.
            TotalWeight = Source.DeclareWeight > 0 ? Source.DeclareWeight : ContainProduct.Sum(p => p.Weight * p.Count);
            ErrorMessage = string.Empty;
            // The plain properties raise nothing themselves; an empty name tells WPF bindings that
            // every property changed.
            OnPropertyChanged(string.Empty);
        }

        public LogisticsOrder2 Source { get; private set; }

        public string OrderID { get; set; }

        public ExpressType ExpressType { get; set; }

        public CurrencyCode DeclaredCurrency { get; set; }

        public double DeclaredValue { get; set; }

        public PayMethod PayMethod { get; set; }

        public TaxPayMethod TaxPayMethod { get; set; }

        /// <summary>The label print size.</summary>
        public MyTypes Type { get; set; }

        public string Contact { get; set; }

        public string Company { get; set; }

        public string Tel { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        /// <summary>The receiver's two-letter country code.</summary>
        public string Country { get; set; }

        public string ReceiverPostCode { get; set; }

        /// <summary>In kilograms.</summary>
        public double TotalWeight { get; set; }

        public string Remark { get; set; }

        public ObservableCollection<SFOrderProduct> ContainProduct { get; private set; }

        private bool _isSubmitted;
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            // Raises on every set, even when the value is unchanged.
            set { _isSubmitted = value; OnPropertyChanged(nameof(IsSubmitted)); }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Contact):
                    case nameof(Address):
                    case nameof(City):
                    case nameof(Country):
                        // Reads the named string property by reflection, so each case name must
                        // match a string property.
                        return string.IsNullOrWhiteSpace((string)GetType().GetProperty(columnName).GetValue(this)) ? columnName + Resources.NotNull : string.Empty;
                    case nameof(Type):
                        return Type == null ? columnName + Resources.NotNull : string.Empty;
                }
                // Columns not listed always pass.
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                // One message per failing field, in this order; empty when all five pass.
                return string.Join(Environment.NewLine, new[] { nameof(Contact), nameof(Address), nameof(City), nameof(Country), nameof(Type) }
                    .Select(p => this[p]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
    }

    /// <summary>
    /// One cargo line: goods name, pieces, unit, and the weight (kg) and value of one piece.
    /// </summary>
    public class SFOrderProduct
    {
        public SFOrderProduct(LogisticsProduct2 product, CurrencyCode currency)
        {
            // Uses the English trade name when present, otherwise the title.
            Name = string.IsNullOrWhiteSpace(product.TradeNameEn) ? product.Title : product.TradeNameEn;
            Count = product.Quantity;
            Weight = product.DeclareWeight ?? 0;
            // Takes the declared per-piece value, falling back to the unit price.
            Amount = product.DeclareValue ?? product.UnitPrice;
            Currency = currency;
            Unit = UnitCode.件;
        }

        public string Name { get; set; }

        public int Count { get; set; }

        public UnitCode Unit { get; set; }

        public double Weight { get; set; }

        public double Amount { get; set; }

        public CurrencyCode Currency { get; set; }
    }
}
