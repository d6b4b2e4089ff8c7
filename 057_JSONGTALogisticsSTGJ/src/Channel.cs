/*
 * Pairs the text shown to the user with a short code, for the option lists in the order window.
 */
using System;

namespace JSON.GTA.Logistics.STGJ
{
    public class Channel
    {
        public Channel(String name, String code)
        {
            this.Name = name;
            this.Code = code;
        }
        public String Name { get; set; }
        public String Code { get; set; }
    }
}
