namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's receiver as the platform gives it.
    /// </summary>
    public class AliOrderReceiveInfo
    {
        public string BuyerSignerFullname { get; set; }

        public string Oaid { get; set; }

        public long OrderId { get; set; }

        // The receiver's fields the logistics centre fills an order's address from.
        public string ContactPerson { get; set; }

        public string DetailAddress { get; set; }

        public string Address2 { get; set; }

        public string MobileNo { get; set; }

        public string PhoneNumber { get; set; }
    }
}
