/*
 * Declares the request body types for order creation and for the channel list. Each has a params
 * constructor that throws NotSupportedException at once through the shared base class. Any code
 * that builds one of these bodies therefore stops with one of the two messages defined here.
 * Receiver also serves as the order window's editable receiver: its parameterless constructor
 * works normally, and only its positional one throws.
 */
using System;
using System.Collections;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// The order-create and channel-list request bodies, which the plug-in builds from positional values; no
    /// file names their fields, so making one refuses saying so.
    /// </summary>
    public abstract class UnnamedRequest
    {
        /// <summary>
        /// Used by every create-order body, including Receiver's positional constructor.
        /// </summary>
        internal const string CreateOrder = "4PX 创建订单请求(Head、Seller、Receiver、Parcel、Product 等)的字段名不在任何文件中，无法提交运单";

        /// <summary>
        /// Used only by Check.
        /// </summary>
        internal const string ChannelList = "4PX 渠道列表请求(Check)的字段名不在任何文件中，无法获取渠道";

        /// <summary>
        /// Throws every time, so no subclass built through it ever reaches its caller, and the
        /// values passed in are never read.
        /// </summary>
        protected UnnamedRequest(string message)
        {
            throw new NotSupportedException(message);
        }
    }

    public class Head : UnnamedRequest
    {
        public Head(params object[] values) : base(CreateOrder) { }

        /// <summary>
        /// Auto-property initialisers run before the base constructor, so this list is created and
        /// then dropped when the base throws.
        /// </summary>
        public ArrayList parcel_list { get; } = new ArrayList();
    }

    /// <summary>
    /// Its constructor throws with the create-order message, as the other create-order bodies do.
    /// </summary>
    public class B : UnnamedRequest
    {
        public B(params object[] values) : base(CreateOrder) { }
    }

    public class Additional_attribute : UnnamedRequest
    {
        public Additional_attribute(params object[] values) : base(CreateOrder) { }
    }

    public class Seller : UnnamedRequest
    {
        public Seller(params object[] values) : base(CreateOrder) { }
    }

    public class Logistics_options : UnnamedRequest
    {
        public Logistics_options(params object[] values) : base(CreateOrder) { }
    }

    public class Parcel : UnnamedRequest
    {
        public Parcel(params object[] values) : base(CreateOrder) { }

        public ArrayList product_list { get; } = new ArrayList();

        public ArrayList declare_product_info { get; } = new ArrayList();
    }

    public class Product : UnnamedRequest
    {
        public Product(params object[] values) : base(CreateOrder) { }
    }

    public class Declare_product : UnnamedRequest
    {
        public Declare_product(params object[] values) : base(CreateOrder) { }
    }

    /// <summary>
    /// The only body that throws with the channel-list message.
    /// </summary>
    public class Check : UnnamedRequest
    {
        public Check(params object[] values) : base(ChannelList) { }
    }

    /// <summary>
    /// An order's receiver as the order window edits it. Made from positional values it is the create-order
    /// request's receiver, whose fields no file names, and refuses.
    /// </summary>
    public class Receiver : NotifyPropertyBase
    {
        private string _phone, _houseNumber;

        /// <summary>
        /// The constructor the window can use; it leaves every field null.
        /// </summary>
        public Receiver()
        {
        }

        /// <summary>
        /// Does not chain to the base or to the other constructor; it throws at once with the
        /// create-order message.
        /// </summary>
        public Receiver(params object[] values)
        {
            throw new NotSupportedException(UnnamedRequest.CreateOrder);
        }

        public string Name { get; set; }

        public string Mobile { get; set; }

        public string Phone
        {
            get { return _phone; }
            // Raises a change notice on every set, even when the value does not change;
            // HouseNumber does the same.
            set { _phone = value; OnPropertyChanged("Phone"); }
        }

        public string Email { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// The country's Chinese name.
        /// </summary>
        public string SourceCountry { get; set; }

        public string State { get; set; }

        public string City { get; set; }

        public string Postcode { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string Company { get; set; }

        public string HouseNumber
        {
            get { return _houseNumber; }
            set { _houseNumber = value; OnPropertyChanged("HouseNumber"); }
        }

        /// <summary>
        /// Only the name is checked. A null, empty or whitespace name gives the message; anything
        /// else gives an empty string, never null.
        /// </summary>
        public string Error
        {
            get { return string.IsNullOrWhiteSpace(Name) ? "收件人姓名不能为空" : string.Empty; }
        }
    }
}
