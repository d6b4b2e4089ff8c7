// Stand-in for the vendor SDK's failure of a gateway call itself (no answer the gateway could read):
// its code and message.
using System;

namespace MS.Qm.Sdk
{
    public class QimenSysException : Exception
    {
        public QimenSysException(string code, string message, Exception inner = null) : base(message, inner)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
