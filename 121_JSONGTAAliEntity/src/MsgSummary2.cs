/*
 * Holds the product and order links of a message as plain strings, set through the six-argument
 * constructor or one by one after the empty one.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The product or order a message is about.
    /// </summary>
    public class MsgSummary2
    {
        public MsgSummary2()
        {
        }

        /// <summary>
        /// Arguments are stored as given; null or empty addresses are not checked.
        /// </summary>
        public MsgSummary2(string productName, string productImageUrl, string productDetailUrl, string orderUrl, string senderName, string receiverName)
        {
            ProductName = productName;
            ProductImageUrl = productImageUrl;
            ProductDetailUrl = productDetailUrl;
            OrderUrl = orderUrl;
            SenderName = senderName;
            ReceiverName = receiverName;
        }

        public string ProductName { get; set; }

        public string ProductImageUrl { get; set; }

        public string ProductDetailUrl { get; set; }

        public string OrderUrl { get; set; }

        public string SenderName { get; set; }

        public string ReceiverName { get; set; }
    }
}
