/*
 * Address reply wrapped in BaseResponseModel, so its error fields and IsSuccess come from there.
 * The payload holds show_pickup_address and address_list.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetAddressResponse : BaseResponseModel<AddressResponse>
    {
    }
    public class Address_listItem
    {
        public int address_id { get; set; }
        public string region { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        public string zipcode { get; set; }
        public string district { get; set; }
        public string town { get; set; }
        /// <summary>
        /// A single address can carry several types.
        /// </summary>
        public List<string> address_type { get; set; }
    }

    public class AddressResponse
    {
        public string show_pickup_address { get; set; }
        public List<Address_listItem> address_list { get; set; }
    }


}
