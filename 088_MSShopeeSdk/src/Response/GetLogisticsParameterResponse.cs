using System;

namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// Reply of /logistics/init_parameter/get: the fields each hand-over mode asks for.
    /// </summary>
    public class GetParameterForInitResponse : BaseResponseDto
    {
        public string[] pickup { get; set; }
        public string[] dropoff { get; set; }
        public string[] non_integrated { get; set; }
    }

    /// <summary>
    /// Reply of /logistics/address/get: the shop's pickup addresses.
    /// </summary>
    public class GetAddressResponse : BaseResponseDto
    {
        public Address[] address_list { get; set; }

        public class Address
        {
            public UInt32 address_id { get; set; }
            public string country { get; set; }
            public string state { get; set; }
            public string city { get; set; }
            public string address { get; set; }
            public string zipcode { get; set; }
            public string district { get; set; }
            public string town { get; set; }
            public string[] address_flag { get; set; }
        }
    }
}
