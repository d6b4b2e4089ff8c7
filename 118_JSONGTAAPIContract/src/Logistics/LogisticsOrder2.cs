using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A host order handed to a carrier plug-in: the receiver, the products to declare, the way
    /// it had and the result the carrier gives back.
    /// </summary>
    public class LogisticsOrder2
    {
        public string Number { get; set; }

        public OnlineShop CurrentShop { get; set; }

        public Receiver Receiver { get; set; }

        /// <summary>The platform's own order (package) the host order was read from.</summary>
        public object Source { get; set; }

        public List<LogisticsProduct2> Products { get; set; }

        /// <summary>The way and tracking number the order had before this submission.</summary>
        public LogisticsResult2 OldLogistics { get; set; }

        /// <summary>What the carrier answered; the host reads it after the dialog closes.</summary>
        public LogisticsResult2 NewLogistics { get; set; }

        public bool IsSubmited { get; set; }

        public string Message { get; set; }

        public string Remark { get; set; }

        /// <summary>The weight to declare, in kilograms.</summary>
        public double DeclareWeight { get; set; }

        /// <summary>The buyer's tax id (CPF/CNPJ) the marketplace gave.</summary>
        public string DutyCpf { get; set; }

        /// <summary>The order's own IOSS number, declared when the VAT was collected at sale.</summary>
        public string IossNum { get; set; }

        /// <summary>The marks set on the order; some say where its IOSS number comes from.</summary>
        public JSON.GTA.API.Contract.MarkCollection Marks { get; set; }

        public EUOrderType AlreadyTaxedType { get; set; }

        /// <summary>The value to declare for the whole order.</summary>
        public double DeclareValue { get; set; }

        /// <summary>The number of pieces to declare.</summary>
        public int Quantity { get; set; }

        /// <summary>The English goods name to declare.</summary>
        public string TradeName { get; set; }

        /// <summary>The Chinese goods name to declare.</summary>
        public string TradeNameCN { get; set; }

        /// <summary>The carrier channel the order's logistics rule chose.</summary>
        public JSON.GTA.LogisticsNew.Model.ThirdChannel ThirdChannel { get; set; }
    }
}
