/*
 * Defines an attribute that attaches one integer, settable after construction, to whatever it
 * marks.
 */
using System;

namespace JSON.GTA.ERP.Entity
{
    public class BitValueAttribute : System.Attribute
    {
        public BitValueAttribute(int value)
        {
            this.Value = value;
        }

        public int Value { get; set; }
    }
}
