/*
 * A plain name/value pair used as an entry in selection lists such as OrderProduct's battery
 * types.
 */
using System;

namespace JSON.GTA.Logistics.EbayCL
{
    public class MyTypes
    {
        public String Name { get; set; }
        public String Value { get; set; }
    }
}
