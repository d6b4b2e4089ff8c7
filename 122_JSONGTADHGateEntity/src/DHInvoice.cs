using JSON.GTA.API.Contract;
using System;

namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// A DHgate invoice: the orders shipped together, addressed by the local InvoiceSeqId.
    /// </summary>
    public class DHInvoice
    {
        public int InvoiceSeqId { get; set; }

        public DHOrder[] Orders { get; set; }

        public DHPackage[] Packages { get; set; }

        public DHReceiver Receiver { get; set; }

        public DHOrderLocalStatus LocalStatus { get; set; }

        public MarkCollection Marks { get; set; }

        public string Remark { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
