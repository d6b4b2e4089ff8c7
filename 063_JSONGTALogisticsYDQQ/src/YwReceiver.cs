/*
 * Holds one order's receiver fields. A property raises PropertyChanged only when its value really
 * changes, and the compiler supplies the property name through CallerMemberName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Logistics.YDQQ
{
    /// <summary>
    /// The receiver of one order, as the order window edits it.
    /// </summary>
    public class YwReceiver : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the ten properties; every setter writes its field through Set.
        /// </summary>
        string _name, _mobile, _phone, _email, _country, _city, _postcode, _state, _street1, _street2;

        public string Name { get { return _name; } set { Set(ref _name, value); } }

        public string Mobile { get { return _mobile; } set { Set(ref _mobile, value); } }

        public string Phone { get { return _phone; } set { Set(ref _phone, value); } }

        public string Email { get { return _email; } set { Set(ref _email, value); } }

        /// <summary>The country code.</summary>
        public string Country { get { return _country; } set { Set(ref _country, value); } }

        public string City { get { return _city; } set { Set(ref _city, value); } }

        public string Postcode { get { return _postcode; } set { Set(ref _postcode, value); } }

        public string State { get { return _state; } set { Set(ref _state, value); } }

        public string Street1 { get { return _street1; } set { Set(ref _street1, value); } }

        public string Street2 { get { return _street2; } set { Set(ref _street2, value); } }

        public event PropertyChangedEventHandler PropertyChanged;

        void Set(ref string field, string value, [CallerMemberName] string name = null)
        {
            // The string comparison is ordinal, so assigning the same text again, or null over
            // null, raises no event and bindings are not refreshed needlessly.
            if (field != value)
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
