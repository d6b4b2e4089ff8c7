using System;

namespace JSON.GTA.Shopify.API
{
    /// <summary>
    /// A Shopify call's failure with the platform's code and message; the API methods report it as "Code:Messge".
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string code, string messge) : base(messge)
        {
            Code = code;
            Messge = messge;
        }

        public string Code { get; private set; }

        public string Messge { get; private set; }
    }
}
