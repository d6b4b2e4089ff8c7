/*
 * Holds one order's evaluations as plain string properties, dates and ids included, so values keep
 * the platform's text form and nothing here parses or checks them.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The buyer's and the seller's evaluation of one order, as the platform gives them.
    /// </summary>
    public class EvaluationListorderevaluationGetModel
    {
        public string BuyerEvaluation { get; set; }

        public string BuyerFbDate { get; set; }

        public string BuyerFeedback { get; set; }

        public string BuyerLoginId { get; set; }

        public string BuyerReply { get; set; }

        /// <summary>
        /// The Gmt times, the feedback dates and ValidDate are strings too, so any sorting or
        /// comparing of them is by text unless a caller parses them.
        /// </summary>
        public string GmtCreate { get; set; }

        public string GmtModified { get; set; }

        public string GmtOrderComplete { get; set; }

        public string OrderId { get; set; }

        public string ParentOrderId { get; set; }

        public string ProductId { get; set; }

        public string SellerEvaluation { get; set; }

        public string SellerFbDate { get; set; }

        public string SellerFeedback { get; set; }

        public string SellerLoginId { get; set; }

        public string SellerReply { get; set; }

        public string ValidDate { get; set; }
    }
}
