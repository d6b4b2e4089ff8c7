using System;

namespace JSON.GTA.Shopee.API
{
    /// <summary>
    /// Data handed to a Shopee call that is wrong or missing, with the value at fault.
    /// </summary>
    public class DataException : Exception
    {
        public DataException(string messge) : this(null, messge)
        {
        }

        public DataException(object code, string messge) : base(messge)
        {
            Code = code?.ToString();
            Messge = messge;
        }

        public string Code { get; }

        public string Messge { get; }
    }
}
