/*
 * Carries an order's receiver fields, and Error checks the three the order cannot be sent without:
 * name, country and street. Only Email, Vatnumber and PrePaymentOfVat raise PropertyChanged. The
 * other properties are plain auto-properties, so a binding does not see changes made to them in
 * code.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// The receiver as the order window edits it and the order XML sends it.
    /// </summary>
    public class FenrozaReceiver : INotifyPropertyChanged
    {
        private string _email;
        private string _vatnumber;
        private FenrozaType _prePaymentOfVat;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises no change notification, so code that sets it must refresh the view itself.
        /// </summary>
        public string Name { get; set; }

        public string CompanyName { get; set; }

        public Country2 Country { get; set; }

        /// <summary>The country's Chinese name from the source order.</summary>
        public string SourceCountry { get; set; }

        public string State { get; set; }

        public string City { get; set; }

        public string Street { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string Postcode { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Taxnumber { get; set; }

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("Email"); }
        }

        public string Vatnumber
        {
            get { return _vatnumber; }
            set { _vatnumber = value; OnPropertyChanged("Vatnumber"); }
        }

        public FenrozaType PrePaymentOfVat
        {
            get { return _prePaymentOfVat; }
            set { _prePaymentOfVat = value; OnPropertyChanged("PrePaymentOfVat"); }
        }

        /// <summary>What the order XML cannot go without, one line each; empty when complete.</summary>
        public string Error
        {
            get
            {
                // Each check yields its message or null. Blank Name and Street count as missing,
                // but Country only when null; Street1 and Street2 are not checked.
                var errors = new[]
                {
                    String.IsNullOrWhiteSpace(Name) ? "收件人姓名不能为空" : null,
                    Country == null ? "收件人国家不能为空" : null,
                    String.IsNullOrWhiteSpace(Street) ? "收件人地址不能为空" : null,
                };
                // Nulls are dropped before joining, so a blank Name with a null Country gives two
                // lines, and a complete receiver gives the empty string.
                return String.Join(Environment.NewLine, errors.Where(e => e != null));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
