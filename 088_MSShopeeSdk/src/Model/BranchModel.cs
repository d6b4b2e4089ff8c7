/*
 * Json.NET target for a branch list, with one Item per branch. BranchId is an unsigned 32-bit
 * value, so a negative or larger id in the reply fails to deserialize.
 */
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Model
{
    /// <summary>
    /// Drop-off branches read by GetBranchMapping.
    /// </summary>
    public class BranchModel : ErrorBase
    {
        public List<Item> list { get; set; }

        public class Item
        {
            public UInt32 BranchId { get; set; }
            public string Country { get; set; }
            public string State { get; set; }
            public string City { get; set; }
            public string Address { get; set; }
            public string Zipcode { get; set; }
            public string District { get; set; }
            public string Town { get; set; }
        }
    }
}
