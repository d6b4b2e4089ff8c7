using System.Collections.Generic;

namespace JSON.GTA.Ebay.Entity
{
    /// <summary>
    /// An eBay package as the host hands it on in LogisticsOrder2.Source: its invoice, whose PayPal payee is
    /// the seller's account.
    /// </summary>
    public class EbayPackage
    {
        public EbayInvoice OwnerInvoice { get; set; }
    }

    public class EbayInvoice
    {
        public List<PayPalDetail> PayPalDetails { get; set; }
    }

    public class PayPalDetail
    {
        public string Payee { get; set; }
    }
}
